/*
 * Exposes one read-only integer, currentVersion, used in lists of version dependencies.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public interface IVersion {
        int currentVersion { get; }
    }
}
