/*
 * Holds a local copy of an analytics model request. The constructor that takes an
 * AnalyticsModelRequest copies each of its thirteen values into private fields, and public
 * properties read and write those fields. Most properties keep the lower-camel names of the source
 * request; CubeId is the exception and is filled from the source's vCubeId. Two of the four array
 * properties carry SOAP nullability markers for XML serialization.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class AnalyticsModelRequestLocal
    {
        /// <summary>
        /// Leaves every field at its default of zero, false or null. XML serialization needs a
        /// public parameterless constructor to create an instance before it sets the properties.
        /// </summary>
        public AnalyticsModelRequestLocal()
        {
        }

        /// <summary>
        /// Copies field by field, so a null amr throws NullReferenceException on its first read.
        /// The four string arrays are copied as references. A later change to an element of one of
        /// amr's arrays therefore shows up here, and a change made here shows up in amr.
        /// </summary>
        public AnalyticsModelRequestLocal(AnalyticsModelRequest amr)
        {
            this.cubeId = amr.vCubeId;
            this.analyticsPromptValuesXMLField = amr.analyticsPromptValuesXML;
            this.analyticsStoredProcessNameField = amr.analyticsStoredProcessName;
            this.applyVCDeltaLogicField = amr.applyVCDeltaLogic;
            this.byVarDIMCodesField = amr.byVarDIMCodes;
            this.clientTableIdField = amr.clientTableId;
            this.encodedByVarDIMMemberCodesField = amr.encodedByVarDIMMemberCodes;
            this.encodedSlicerDIMMemberCodesField = amr.encodedSlicerDIMMemberCodes;
            this.formIdField = amr.formId;
            this.formsetIdField = amr.formsetId;
            this.lockTokenField = amr.lockToken;
            this.requestTypeField = amr.requestType;
            this.slicerDIMCodesField = amr.slicerDIMCodes;
        }

        /// <summary>
        /// Filled from the source request's vCubeId, so the name differs between the two types.
        /// Unlike the other fields, it has no Field suffix and its property is Pascal-cased.
        /// </summary>
        int cubeId;
        public int CubeId { get { return this.cubeId; } set { this.cubeId = value; } }

        private string analyticsPromptValuesXMLField;

        private string analyticsStoredProcessNameField;

        private bool applyVCDeltaLogicField;

        private string[] byVarDIMCodesField;

        private string clientTableIdField;

        private string[] encodedByVarDIMMemberCodesField;

        private string[] encodedSlicerDIMMemberCodesField;

        private int formIdField;

        private int formsetIdField;

        private int lockTokenField;

        private int requestTypeField;

        private string[] slicerDIMCodesField;

        public string analyticsPromptValuesXML
        {
            get
            {
                return this.analyticsPromptValuesXMLField;
            }
            set
            {
                this.analyticsPromptValuesXMLField = value;
            }
        }

        public string analyticsStoredProcessName
        {
            get
            {
                return this.analyticsStoredProcessNameField;
            }
            set
            {
                this.analyticsStoredProcessNameField = value;
            }
        }

        public bool applyVCDeltaLogic
        {
            get
            {
                return this.applyVCDeltaLogicField;
            }
            set
            {
                this.applyVCDeltaLogicField = value;
            }
        }

        public string[] byVarDIMCodes
        {
            get
            {
                return this.byVarDIMCodesField;
            }
            set
            {
                this.byVarDIMCodesField = value;
            }
        }

        public string clientTableId
        {
            get
            {
                return this.clientTableIdField;
            }
            set
            {
                this.clientTableIdField = value;
            }
        }

        public string[] encodedByVarDIMMemberCodes
        {
            get
            {
                return this.encodedByVarDIMMemberCodesField;
            }
            set
            {
                this.encodedByVarDIMMemberCodesField = value;
            }
        }

        /// <summary>
        /// Under SOAP-encoded XML serialization, IsNullable makes a null array appear as an element
        /// marked nil instead of being left out. byVarDIMCodes and encodedByVarDIMMemberCodes do
        /// not carry this attribute.
        /// </summary>
        [SoapElement(IsNullable = true)]
        public string[] encodedSlicerDIMMemberCodes
        {
            get
            {
                return this.encodedSlicerDIMMemberCodesField;
            }
            set
            {
                this.encodedSlicerDIMMemberCodesField = value;
            }
        }

        public int formId
        {
            get
            {
                return this.formIdField;
            }
            set
            {
                this.formIdField = value;
            }
        }

        public int formsetId
        {
            get
            {
                return this.formsetIdField;
            }
            set
            {
                this.formsetIdField = value;
            }
        }

        public int lockToken
        {
            get
            {
                return this.lockTokenField;
            }
            set
            {
                this.lockTokenField = value;
            }
        }

        public int requestType
        {
            get
            {
                return this.requestTypeField;
            }
            set
            {
                this.requestTypeField = value;
            }
        }

        /// <summary>
        /// Marked nullable like encodedSlicerDIMMemberCodes, so both slicer arrays are written as
        /// nil elements when they are null.
        /// </summary>
        [SoapElement(IsNullable = true)]
        public string[] slicerDIMCodes
        {
            get
            {
                return this.slicerDIMCodesField;
            }
            set
            {
                this.slicerDIMCodesField = value;
            }
        }
    }
}
