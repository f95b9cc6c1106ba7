/*
 * Turns a QueryChunk into a bool array of filter results.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public interface FilterInterface {
        bool[ ] filter( QueryChunk qc );
    }
}
