namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Bit flag properties indicating validity of a metadata entity as a row, page, or slicer dimension.
    /// For example, 
    ///    propertyValue = SupplementalDataDimensionValidity.DetailValid | SupplementalDataDimensionValidity.SlicerValid;
    ///    if ((propertyValue &amp; SupplementalDataDimensionValidity.DetailValid) == SupplementalDataDimensionValidity.DetailValid) {
    ///       // logic to test for this type of validity
    ///    }
    /// </summary>
    public abstract class SupplementalDataDimensionValidity
    {
        /// <summary>
        /// Powers of two so flags can be combined with | and tested with &amp;; NotValid is the
        /// absence of all bits.
        /// </summary>
        public static int NotValid = 0;
        public static int DetailValid = 1;
        public static int MeasureValid = 2;              
        public static int SlicerValid = 4;     
        public static int SlicerMultipleMembersValid = 8;    
    }
}
