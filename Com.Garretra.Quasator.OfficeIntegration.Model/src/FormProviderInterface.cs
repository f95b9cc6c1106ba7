using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// An interface used by code that needs to relay information back to a form and its elements
    /// through the WriteBack path.  This interface accepts a WriteBackProviderInterface object
    /// which will really be the providing object itself, but because of the nature of the
    /// COM interface, we are unable to supply the providing object as the interface.  So,
    /// we just give it, and when we need to use it, we will send it back to the user to ensure
    /// that it is the provider we started with.
    /// </summary>
    public interface FormProviderInterface {
        /// <summary>
        /// The provider is passed back in so the implementer can confirm it is the same provider it
        /// started with.
        /// </summary>
        bool providerAvailable( WriteBackProviderInterface wbpi );
    }
}
