namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Represents coordinates and values for cube cells that are actually
    /// provisioned, a subset of a multidimensional array.
    /// </summary>
    public class SupplementalDataCubeCrossings
    {
        /// <summary>
        /// Each entry in values carries memberCodes, expected to be positioned like the entries of
        /// dimensions.
        /// </summary>
        public SupplementalDataHierarchy[] dimensions;
        public SupplementalDataValue[] values;

        public SupplementalDataCubeCrossings() { } // for XML serialization

        public SupplementalDataCubeCrossings(SupplementalDataHierarchy[] dimensions, SupplementalDataValue[] values)
        {
            this.dimensions = dimensions;
            this.values = values;
        }

    }
}
