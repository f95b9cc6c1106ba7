using System;
using System.Web.Services;
using System.Diagnostics;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
namespace Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService {

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.core.xsd.models.finance.solutions.garretra.com")]
	public class HierarchyChangedMetadataRequest : ChangedMetadataRequest {
		private int dimensionTypeIDField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int dimensionTypeID
		{
			get
			{
				return this.dimensionTypeIDField;
			}
			set
			{
				this.dimensionTypeIDField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://dto.core.xsd.models.finance.solutions.garretra.com")]
	public class VCubeChangedMetadataRequest : ChangedMetadataRequest {
	}
}
