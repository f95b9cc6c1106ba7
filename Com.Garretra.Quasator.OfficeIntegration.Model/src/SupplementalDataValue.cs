namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Represents a single value in a multidimensional array and the coordinates for that value.
    /// </summary>
    public class SupplementalDataValue
    {
        /// <summary>
        /// Numeric value; stringValue holds text for string measures. memberCodes gives this cell's
        /// coordinates.
        /// </summary>
        public double value;
        public string stringValue;
        public string[] memberCodes;

        public SupplementalDataValue() { } // for XML serialization

        public SupplementalDataValue(double value, string stringValue, string[] memberCodes)
        {
            this.value = value;
            this.stringValue = stringValue;
            this.memberCodes = SupplementalUtils.stripVCArray(memberCodes);
        }
    }
}
