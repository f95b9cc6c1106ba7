/*
 * Returns cubes, all of them or one by name, finds the query linked to a listening query by
 * dimension type code, and checks writable roll-ups.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public interface CubeProviderInterface {
        Cube[ ] getCubes( );
        Cube getCube( string cube );
        Query getLinkedQuery( Query listeningQuery, string dimTypeCode );
        bool isQueryConsumerNonTimeWritableRollUps( Query query );
        bool isQueryConsumerTimeWritableRollUps( Query query );
    }
}
