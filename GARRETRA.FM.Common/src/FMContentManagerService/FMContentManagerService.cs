/*
 * Defines the data carriers of the content manager's SOAP operations and a client for them. Each
 * client method passes its request to SOAPService's Invoke and casts element 0 of the returned
 * array to the expected type. CommonServerProvider.getContentManagerService builds a fresh client
 * with the service URL and the session's current ticket granting ticket, which is null before
 * logon or after logoff. ContentTree reads the store through getRootFolders and getFolderContents
 * and tolerates null arrays; the other operations create folders, check permissions, resolve paths
 * and publish documents.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace GARRETRA.FM.Common.FMContentManagerService
{
	/// <summary>A folder of the server's content store.</summary>
	public class FolderTO
	{
		public string id;
		/// <summary>
		/// ContentTree sends a folder's guid, not its id, as getFolderContentsRequest.id.
		/// </summary>
		public string guid;
		public string name;
		public string description;
	}

	/// <summary>A folder or document inside a folder.</summary>
	public class DetailedContentTO
	{
		public string id;
		public string guid;
		public string name;
		/// <summary>
		/// ContentTree compares this with Constants.MetaType_Folder; any other value is treated as
		/// a document node.
		/// </summary>
		public string type;
		public string description;
	}

	/// <summary>Where a published document went.</summary>
	public class FolderDAVTo
	{
		public string folderID;
		public string pathUrl;
	}

	/// <summary>What the server knows of one path: its folder, its document (if any) and type.</summary>
	public class PathDataTO
	{
		public string path;
		public string parentFolderID;
		public string documentID;
		public string documentType;
	}

	public class getFolderContentsRequest
	{
		/// <summary>
		/// Holds the GUID of the folder whose children are listed.
		/// </summary>
		public string id;
		/// <summary>Comma-separated content types to list; folders are always listed.</summary>
		public string types;
	}

	public class createFolderRequest
	{
		public string parentGUID;
		public string name;
		public string description;
	}

	public class isPermissionGrantedRequest
	{
		public string GUID;
		public string permission;
	}

	public class isPermissionGrantedResponse
	{
		public bool permissionGranted;
	}

	public class validateMetadataPathsRequest
	{
		public string[] pathList;
		public string[] pathTypeList;
	}

	public class addReportDocumentRequest
	{
		/// <summary>
		/// The whole document is sent inline as one byte array.
		/// </summary>
		public byte[] data;
		public string parentFolderID;
		public string publicType;
		public string description;
		public string name;
		/// <summary>The document replaced, or null for a new one.</summary>
		public string reportID;
	}

	public class addReportDocumentResponse
	{
		public FolderDAVTo folderDAVTo;
	}

	/// <summary>
	/// SOAP client of the server's content manager: folders, their contents and permissions, and
	/// publishing documents into them.
	/// </summary>
	[WebServiceBinding(Name = "FMContentManagerServiceSoapBinding", Namespace = FMContentManagerService.ServiceNamespace)]
	public class FMContentManagerService : GARRETRA.FM.Common.SOAPService
	{
		/// <summary>
		/// Must be const, because the attributes below combine it into compile-time constant
		/// arguments.
		/// </summary>
		public const string ServiceNamespace = "urn:GARRETRA.FM.Common.FMContentManagerService";

		public FMContentManagerService(string entireURL, string ticketGrantingTicket)
			: base(entireURL, ticketGrantingTicket, false)
		{
		}

		/// <summary>
		/// The SOAP action is the namespace plus "/getRootFolders", and requests and responses use
		/// the same namespace; each method below follows this pattern with its own name.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "/getRootFolders", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public FolderTO[] getRootFolders()
		{
			// An empty array stands for no parameters; a null result passes through the cast as
			// null, while a result of another type throws InvalidCastException.
			return (FolderTO[])this.Invoke("getRootFolders", new object[0])[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/getFolderContents", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public DetailedContentTO[] getFolderContents(getFolderContentsRequest request)
		{
			return (DetailedContentTO[])this.Invoke("getFolderContents", new object[] { request })[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/createFolder", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public FolderTO createFolder(createFolderRequest request)
		{
			return (FolderTO)this.Invoke("createFolder", new object[] { request })[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/isPermissionGranted", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public isPermissionGrantedResponse isPermissionGranted(isPermissionGrantedRequest request)
		{
			return (isPermissionGrantedResponse)this.Invoke("isPermissionGranted", new object[] { request })[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/validateMetadataPaths", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public PathDataTO[] validateMetadataPaths(validateMetadataPathsRequest request)
		{
			return (PathDataTO[])this.Invoke("validateMetadataPaths", new object[] { request })[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "/addReportDocument", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
		public addReportDocumentResponse addReportDocument(addReportDocumentRequest request)
		{
			return (addReportDocumentResponse)this.Invoke("addReportDocument", new object[] { request })[0];
		}
	}
}
