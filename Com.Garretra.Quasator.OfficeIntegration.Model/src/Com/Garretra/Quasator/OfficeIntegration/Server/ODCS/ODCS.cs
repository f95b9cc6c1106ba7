namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class DimHierDetails {
        
        private int[] _mbrIds;
        
        private int[] _parentMbrIds;
        
        private int[] _childOrdinals;
        
        private int[] _debits;
        
        private bool[] _isLeaf;
        
        private int[] _statAcctMbrIds;
        
        private int[] _userReadableMbrIds;
        
        private long asofField;
        
        private string compressedChildOrdinalsField;
        
        private string compressedDebitsField;
        
        private string compressedLeafsField;
        
        private string compressedMbrIdsField;
        
        private string compressedParentMbrIdsField;
        
        private string compressedStatAcctMbrIdsField;
        
        private string compressedUserReadableMbrIdsField;
        
        private string dfltMbrCodeField;
        
        private string dfltMbrDescField;
        
        private int dfltMbrIdField;
        
        private string dfltMbrNameField;
        
        private string dimCodeField;
        
        private string dimDescField;
        
        private int dimIdField;
        
        private string dimNameField;
        
        private string dimTypeCodeField;
        
        private string dimTypeDescField;
        
        private int dimTypeIdField;
        
        private string dimTypeNameField;
        
        private int dimTypeRoleField;
        
        private bool hiddenField;
        
        private string hierCodeField;
        
        private string hierDescField;
        
        private int hierIdField;
        
        private string hierNameField;
        
        private string[] mbrCodesField;
        
        private string[] mbrDescsField;
        
        private string[] mbrNamesField;
        
        private int ordinalField;
        [System.Xml.Serialization.XmlIgnore]
        public System.Int32[] ignoreBalanceTypeMemIds;
        [System.Xml.Serialization.XmlIgnore]
        public int[] ordinalMemberIds { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public string[] memberAndParentOrdinals { get; set; }

        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> getMemberAndParentOrdinals(ODCSWebServiceInterface owsi, int vcid, int dimTypeId) {
            if(owsi == null) return null;
            if(!(owsi is Garretra.Quasator.OfficeIntegration.Model.ODCSWebServiceLocal)) return null;
            return ((Garretra.Quasator.OfficeIntegration.Model.ODCSWebServiceLocal)owsi).getMemberAndParentOrdinals(vcid, dimTypeId);
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] mbrIds {
            get {
                if(_mbrIds == null) _mbrIds =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedMbrIds);
                return _mbrIds;
            }
            set {
                _mbrIds = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] parentMbrIds {
            get {
                if(_parentMbrIds == null) _parentMbrIds =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedParentMbrIds);
                return _parentMbrIds;
            }
            set {
                _parentMbrIds = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] childOrdinals {
            get {
                if(_childOrdinals == null) _childOrdinals =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedChildOrdinals);
                return _childOrdinals;
            }
            set {
                _childOrdinals = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] debits {
            get {
                if(_debits == null) _debits =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedDebits);
                return _debits;
            }
            set {
                _debits = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public bool[] isLeaf {
            get {
                if(_isLeaf == null) _isLeaf =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToBoolArray(compressedLeafs);
                return _isLeaf;
            }
            set {
                _isLeaf = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] statAcctMbrIds {
            get {
                if(_statAcctMbrIds == null) _statAcctMbrIds =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedStatAcctMbrIds);
                return _statAcctMbrIds;
            }
            set {
                _statAcctMbrIds = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] userReadableMbrIds {
            get {
                if(_userReadableMbrIds == null) _userReadableMbrIds =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedUserReadableMbrIds);
                return _userReadableMbrIds;
            }
            set {
                _userReadableMbrIds = value;
            }
        }
        
        public long asof {
            get {
                return this.asofField;
            }
            set {
                this.asofField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedChildOrdinals {
            get {
                return this.compressedChildOrdinalsField;
            }
            set {
                this.compressedChildOrdinalsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedDebits {
            get {
                return this.compressedDebitsField;
            }
            set {
                this.compressedDebitsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedLeafs {
            get {
                return this.compressedLeafsField;
            }
            set {
                this.compressedLeafsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMbrIds {
            get {
                return this.compressedMbrIdsField;
            }
            set {
                this.compressedMbrIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedParentMbrIds {
            get {
                return this.compressedParentMbrIdsField;
            }
            set {
                this.compressedParentMbrIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedStatAcctMbrIds {
            get {
                return this.compressedStatAcctMbrIdsField;
            }
            set {
                this.compressedStatAcctMbrIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedUserReadableMbrIds {
            get {
                return this.compressedUserReadableMbrIdsField;
            }
            set {
                this.compressedUserReadableMbrIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dfltMbrCode {
            get {
                return this.dfltMbrCodeField;
            }
            set {
                this.dfltMbrCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dfltMbrDesc {
            get {
                return this.dfltMbrDescField;
            }
            set {
                this.dfltMbrDescField = value;
            }
        }
        
        public int dfltMbrId {
            get {
                return this.dfltMbrIdField;
            }
            set {
                this.dfltMbrIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dfltMbrName {
            get {
                return this.dfltMbrNameField;
            }
            set {
                this.dfltMbrNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimCode {
            get {
                return this.dimCodeField;
            }
            set {
                this.dimCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimDesc {
            get {
                return this.dimDescField;
            }
            set {
                this.dimDescField = value;
            }
        }
        
        public int dimId {
            get {
                return this.dimIdField;
            }
            set {
                this.dimIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimName {
            get {
                return this.dimNameField;
            }
            set {
                this.dimNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimTypeCode {
            get {
                return this.dimTypeCodeField;
            }
            set {
                this.dimTypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimTypeDesc {
            get {
                return this.dimTypeDescField;
            }
            set {
                this.dimTypeDescField = value;
            }
        }
        
        public int dimTypeId {
            get {
                return this.dimTypeIdField;
            }
            set {
                this.dimTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string dimTypeName {
            get {
                return this.dimTypeNameField;
            }
            set {
                this.dimTypeNameField = value;
            }
        }
        
        public int dimTypeRole {
            get {
                return this.dimTypeRoleField;
            }
            set {
                this.dimTypeRoleField = value;
            }
        }
        
        public bool hidden {
            get {
                return this.hiddenField;
            }
            set {
                this.hiddenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string hierCode {
            get {
                return this.hierCodeField;
            }
            set {
                this.hierCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string hierDesc {
            get {
                return this.hierDescField;
            }
            set {
                this.hierDescField = value;
            }
        }
        
        public int hierId {
            get {
                return this.hierIdField;
            }
            set {
                this.hierIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string hierName {
            get {
                return this.hierNameField;
            }
            set {
                this.hierNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("mbrCodes")]
        public string[] mbrCodes {
            get {
                return this.mbrCodesField;
            }
            set {
                this.mbrCodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("mbrDescs")]
        public string[] mbrDescs {
            get {
                return this.mbrDescsField;
            }
            set {
                this.mbrDescsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("mbrNames")]
        public string[] mbrNames {
            get {
                return this.mbrNamesField;
            }
            set {
                this.mbrNamesField = value;
            }
        }
        
        public int ordinal {
            get {
                return this.ordinalField;
            }
            set {
                this.ordinalField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.xsd.client.odcs.solutions.garretra.com")]
    public partial class HierarchyMemberPropertyValueResponse {
        
        private int[] _memberIds;
        
        private int[] _indexes;
        
        private string compressedIndexesField;
        
        private string compressedMemberIdsField;
        
        private string[] propertyValuesField;
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] memberIds {
            get {
                if(_memberIds == null) _memberIds =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedMemberIds);
                return _memberIds;
            }
            set {
                _memberIds = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        public int[] indexes {
            get {
                if(_indexes == null) _indexes =  Garretra.Quasator.OfficeIntegration.Model.CommonUtils.uncompressStringToIntArray(compressedIndexes);
                return _indexes;
            }
            set {
                _indexes = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedIndexes {
            get {
                return this.compressedIndexesField;
            }
            set {
                this.compressedIndexesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute()]
        public string compressedMemberIds {
            get {
                return this.compressedMemberIdsField;
            }
            set {
                this.compressedMemberIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("propertyValues")]
        public string[] propertyValues {
            get {
                return this.propertyValuesField;
            }
            set {
                this.propertyValuesField = value;
            }
        }
    }
}
