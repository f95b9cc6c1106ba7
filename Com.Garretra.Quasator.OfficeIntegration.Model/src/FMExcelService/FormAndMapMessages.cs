namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    // The members of the FMExcelService messages that save a form template and create an
    // information map (document/literal, bare; their wrappers are declared with the other requests
    // and responses).

    public partial class updateFormTemplateRequest {
        /// <summary>The template saved; -1 saves a new one (a template of the same path is replaced).</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formTemplateId;
        /// <summary>The midtier lock token held on the template (-1 for a new one).</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int token;
        /// <summary>The template's name (path) and description.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FormTemplateDTO formTemplate;
        /// <summary>The workbook, as saved with its Book.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")]
        public byte[] data;
    }

    public partial class updateFormTemplateResponse {
        /// <summary>The id the template is kept under.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int formTemplateId;
    }

    public partial class createIMAPRequest {
        /// <summary>The map's name and description, and the content folder it goes in.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name;
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string description;
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string parentFolderID;
        /// <summary>The cube the map reads.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int vcubeId;
        /// <summary>The dimension types the map shows, rows then columns then slicers.</summary>
        [System.Xml.Serialization.XmlElementAttribute("dimensionTypeCodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] dimensionTypeCodes;
    }

    public partial class createIMAPResponse {
        /// <summary>Where the map went in the content store.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string path;
    }
}
