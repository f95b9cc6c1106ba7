/*
 * Holds the codes identifying a dimension and its hierarchy, plus an integer role, as public
 * fields set by the constructor or assigned one by one.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Represents a dimension/hierarchy identity.
    /// </summary>
    public class SupplementalDataHierarchy
    {
        public string dimensionTypeCode;
        public int dimensionTypeRole;
        public string dimensionCode;
        public string hierarchyCode;

        /// <summary>
        /// Leaves the strings null and the role 0 until the fields are assigned.
        /// </summary>
        public SupplementalDataHierarchy()
        {
        }

        public SupplementalDataHierarchy(string dimensionTypeCode, int dimensionTypeRole, string dimensionCode, string hierarchyCode)
        {
            this.dimensionTypeCode = dimensionTypeCode;
            this.dimensionTypeRole = dimensionTypeRole;
            this.dimensionCode = dimensionCode;
            this.hierarchyCode = hierarchyCode;
        }

    }
}
