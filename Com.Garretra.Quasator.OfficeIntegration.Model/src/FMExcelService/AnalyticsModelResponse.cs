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
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://client.core.xsd.models.finance.solutions.garretra.com")]
	public class AnalyticsModelResponse {
		private string[] sPDescriptionsField;

		private int failedReasonField;

		private string promptValsXMLField;

		private int requestIdField;

		private int resultCodeField;

		private string[] storedProcessesField;


		[System.Xml.Serialization.XmlElementAttribute("SPDescriptions", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string[] SPDescriptions
		{
			get
			{
				return this.sPDescriptionsField;
			}
			set
			{
				this.sPDescriptionsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int failedReason
		{
			get
			{
				return this.failedReasonField;
			}
			set
			{
				this.failedReasonField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string promptValsXML
		{
			get
			{
				return this.promptValsXMLField;
			}
			set
			{
				this.promptValsXMLField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int requestId
		{
			get
			{
				return this.requestIdField;
			}
			set
			{
				this.requestIdField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int resultCode
		{
			get
			{
				return this.resultCodeField;
			}
			set
			{
				this.resultCodeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("storedProcesses", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string[] storedProcesses
		{
			get
			{
				return this.storedProcessesField;
			}
			set
			{
				this.storedProcessesField = value;
			}
		}
	}
}
