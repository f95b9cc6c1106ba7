/*
 * Carries four integer arrays for SOAP serialization, on top of whatever its base type holds. Each
 * array is a plain get/set property with no checks, so callers decide the lengths and contents.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    public class WritebackDTO : Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.AbstractWritebackDTO {
        private int[] dimensionIdsField;
        private int[] memberIdsField;
        private int[] readMemberIdsField;
        private int[] writeableTimeMemberIdsField;
        
        /// <summary>
        /// IsNullable=true makes the XML serializer write a null array as an element marked nil
        /// instead of leaving it out, and the same holds for the three properties below.
        /// </summary>
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public int[] dimensionIds {
            get {
                return this.dimensionIdsField;
            }
            set {
                // The setter keeps the caller's array reference rather than a copy, so later edits
                // to that array show through this property.
                this.dimensionIdsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public int[] memberIds {
            get {
                return this.memberIdsField;
            }
            set {
                this.memberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public int[] readMemberIds {
            get {
                return this.readMemberIdsField;
            }
            set {
                this.readMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public int[] writeableTimeMemberIds {
            get {
                return this.writeableTimeMemberIdsField;
            }
            set {
                this.writeableTimeMemberIdsField = value;
            }
        }
    }
}
