namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Provides a dimension/member specification for a single cell of a multidimensional array.
    /// </summary>
    public class SupplementalDataTuple
    {
        public SupplementalDataHierarchy dimension;
        public string memberCode;

        public SupplementalDataTuple() { } // for XML serialization

        public SupplementalDataTuple(SupplementalDataHierarchy dimension, string memberCode)
        {
            this.dimension = dimension;
            // Normalized with stripVC, matching the normalization applied to axis and value member
            // codes.
            this.memberCode = SupplementalUtils.stripVC(memberCode);
        }
    }
}
