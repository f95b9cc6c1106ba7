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
	public class ChangedMetadataChecksumsResponse {
		private long[] checksumsField;

		private long currentTimestampField;

		[System.Xml.Serialization.XmlElementAttribute("checksums", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long[] checksums
		{
			get
			{
				return this.checksumsField;
			}
			set
			{
				this.checksumsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long currentTimestamp
		{
			get
			{
				return this.currentTimestampField;
			}
			set
			{
				this.currentTimestampField = value;
			}
		}
	}
}
