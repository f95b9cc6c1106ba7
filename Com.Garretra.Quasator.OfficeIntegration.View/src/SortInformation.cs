/*
 * Bundles the query chunk of a measure, the view coordinate of that measure's header and the sort
 * operation to apply. The setters are private, so the constructor is the only place the three
 * values are set.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class SortInformation
    {
        public QueryChunk measureQueryChunk { get; private set; }
        public ViewCoordinate measureHeaderCoordinate { get; private set; }
        public SortSliceTransform.Operation operation { get; private set; }

        public SortInformation(QueryChunk measureQueryChunk, ViewCoordinate measureHeaderCoordinate, SortSliceTransform.Operation operation)
        {
            this.measureQueryChunk = measureQueryChunk;
            this.measureHeaderCoordinate = measureHeaderCoordinate;
            this.operation = operation;
        }
    }
}
