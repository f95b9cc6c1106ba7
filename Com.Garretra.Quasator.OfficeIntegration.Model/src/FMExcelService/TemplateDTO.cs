namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.core.xsd.models.finance.solutions.garretra.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FormTemplateDTO))]
    public abstract partial class TemplateDTO : FinanceDTO {
        
        private string pathField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
    }
}
