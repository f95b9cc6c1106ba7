using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// This interface is just to make a hack that stores information about Excel events so they're not lost when a user presses the Invalidate button.
    /// </summary>
    public interface QueryEventInterface {
        /// <summary>
        /// The returned object is opaque state and must be handed back unchanged to
        /// postQueryExecute.
        /// </summary>
        Object preQueryExecute( );

        void postQueryExecute( Object o );
    }
}
