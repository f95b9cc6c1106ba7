/*
 * Turns a QueryChunk into an int array giving the sort result.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {

    public interface SortInterface {
        int [] sort(QueryChunk qc);
    }
}
