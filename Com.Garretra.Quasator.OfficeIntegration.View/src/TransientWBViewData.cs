using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Immutable pair of a data chunk coordinate and a view name, set once in the constructor.
    /// </summary>
    public class TransientWBViewData
    {
        private DataChunkCoordinate _dcoord;
        private String _viewName;
        // The type of this property is DataChunkCoordinate because is has the 
        // dimTypeIds and memberIds arrays which serve to uniquely identify the data
        // chunk so it can be colored in Excel client.
        public DataChunkCoordinate dcoord { get { return _dcoord; } }
        public string viewName { get { return _viewName; } }

        public TransientWBViewData(DataChunkCoordinate dcoord, String viewName)
        {
            _dcoord = dcoord;
            _viewName = viewName;
        }
    }
}
