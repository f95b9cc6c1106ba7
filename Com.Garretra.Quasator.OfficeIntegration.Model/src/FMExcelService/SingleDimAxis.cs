using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService
{
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://soap.xsd.client.odcs.solutions.garretra.com")]
    public class SingleDimAxis
    {

        private int[] _memberIDs;
        private int[] _excludedMemberIDs;

        private string compressedExcludedMemberIDsField;

        private string compressedMemberIDsField;

        private int dimensionIDField;

        private int hierarchyIDField;

        public int[] getMemberIDs()
        {
            if (_memberIDs == null)
            {
                _memberIDs = CommonUtils.uncompressStringToIntArray(compressedMemberIDs);
            }
            return _memberIDs;
        }
        public void setMemberIDs(int[] memberIDs)
        {
            this._memberIDs = memberIDs;
            this.compressedMemberIDs = CommonUtils.compressIntArrayToString(this._memberIDs, 1, false);
        }

        public int[] getExcludedMemberIDs()
        {
            if (_excludedMemberIDs == null)
            {
                _excludedMemberIDs = CommonUtils.uncompressStringToIntArray(compressedExcludedMemberIDs);
            }
            return _excludedMemberIDs;
        }
        public void setExcludedMemberIDs(int[] excludedMemberIDs)
        {
            this._excludedMemberIDs = excludedMemberIDs;
            this.compressedExcludedMemberIDs = CommonUtils.compressIntArrayToString(this._excludedMemberIDs, 1, false);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedExcludedMemberIDs
        {
            get
            {
                return this.compressedExcludedMemberIDsField;
            }
            set
            {
                this.compressedExcludedMemberIDsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIDs
        {
            get
            {
                return this.compressedMemberIDsField;
            }
            set
            {
                this.compressedMemberIDsField = value;
            }
        }

        /// <remarks/>
        public int dimensionID
        {
            get
            {
                return this.dimensionIDField;
            }
            set
            {
                this.dimensionIDField = value;
            }
        }

        /// <remarks/>
        public int hierarchyID
        {
            get
            {
                return this.hierarchyIDField;
            }
            set
            {
                this.hierarchyIDField = value;
            }
        }
    }
}
