/*
 * Wraps the remote metadata interface calls with restore-and-retry, error wrapping and optional
 * tracing, and turns incoming XML requests for logins, folders, documents, projects and actions
 * into metadata objects written through m_iOMSObject. Each converter loads its request with no XML
 * resolver and walks the children of the document's last top-level node by element name. It builds
 * an OMSObject with attributes and associations, then adds it when no ID was supplied or updates
 * it otherwise. Folder, document and project converters apply access controls only after the
 * write, because a new object's ID is known only once AddObject returns. Action conversion shares
 * the cached m_TaskFolderID, filled on first use by InitTaskFolderID, and the last two methods
 * resolve service URIs from an unsecured registry and a lazily rebuilt secured one.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Globalization;

using GARRETRA.EC.Directory.WebServices;


namespace GARRETRA.EC.Directory.Metadata {
	public sealed partial class OMSProvider : Provider, IOMSObject {

		#region External OMS calls

		/// <summary>
		/// Fetches metadata of type className through m_iOMI with c_OMSFlags and returns the raw
		/// XML reply. A failure that NeedRestore accepts leads to Restore and a recursive repeat of
		/// the same call, so each further qualifying failure restores and retries again. Any other
		/// failure becomes a ProviderCall MetadataException carrying connection info, className and
		/// options.
		/// </summary>
		private string GetMetadataObjects(string className, string options) {
			string rtXML = null;
			string outOptions = null;

			try {
				m_iOMI.GetMetadataObjects(null, className, out rtXML, "GARRETRA", c_OMSFlags, options);
			}
			catch ( Exception e ) {
				if (NeedRestore(e)) {
					Restore();
					return GetMetadataObjects(className, options);
				}

				MetadataException mde = new MetadataException(GARRETRA.EC.Directory.Metadata.eErrorCode.ProviderCall, "Call to GetMetadataObjects failed", e);
				DumpConnectionInfo(mde);
				mde.Data["className"] = className;
				mde.Data["options"] = options;
				throw mde;
			}
			finally {
				// Runs on success, failure and retry alike; after a retry the outer call still
				// traces here with rtXML null, since only the inner call received the reply.
				if (m_fTrace)
					m_Trace.GetMetadataObjects(className, options, rtXML, outOptions);
			}
			return rtXML;
		}

		/// <summary>
		/// Adds inXML to repository repID with the trusted flag and returns the new object's ID cut
		/// out of the reply.
		/// </summary>
		private string AddMetadata(string repID, string inXML, string options) {
			string outXML = null;
			string outOptions = null;
			string objID = null;

			try {
				m_iOMI.AddMetadata(inXML, repID, out outXML, "GARRETRA", c_TrustedOMSFlag, options);
				// IndexOf finds the first "Id=" in any case, and +4 skips those three characters
				// plus the opening quote; 17 characters are then taken, so a reply holding
				// Id="A5B6C7D8.B9000001" yields A5B6C7D8.B9000001. Because this parsing sits
				// inside the try, a failure here goes through the same restore check and wrapping
				// as a failed call.
				int start = outXML.IndexOf("Id=", StringComparison.OrdinalIgnoreCase) + 4;
				objID = outXML.Substring(start, 17);
			}
			catch ( Exception e ) {
				if (NeedRestore(e)) {
					Restore();
					return AddMetadata(repID, inXML, options);
				}

				MetadataException mde = new MetadataException(GARRETRA.EC.Directory.Metadata.eErrorCode.ProviderCall, "Call to AddMetadata failed", e);
				DumpConnectionInfo(mde);
				mde.Data["repID"] = repID;
				mde.Data["inXML"] = inXML;
				mde.Data["options"] = options;
				throw mde;
			}
			finally {
				if (m_fTrace)
					m_Trace.MetadataCall("AddMetadata", inXML, options, outXML, outOptions);
			}
			return objID;
		}

		/// <summary>
		/// Sends an update of inXML with the trusted flag and discards the reply; a restorable
		/// failure restores, retries by recursion and returns, and any other failure throws a
		/// wrapped MetadataException holding the XML and options.
		/// </summary>
		private void UpdateMetadata(string inXML, string options) {
			string outXML = null;
			string outOptions = null;

			try {
				m_iOMI.UpdateMetadata(inXML, out outXML, "GARRETRA", c_TrustedOMSFlag, options);
			}
			catch ( Exception e ) {
				if (NeedRestore(e)) {
					Restore();
					UpdateMetadata(inXML, options);
					return;
				}

				MetadataException mde = new MetadataException(GARRETRA.EC.Directory.Metadata.eErrorCode.ProviderCall, "Call to UpdateMetadata failed", e);
				DumpConnectionInfo(mde);
				mde.Data["inXML"] = inXML;
				mde.Data["options"] = options;
				throw mde;
			}
			finally {
				if (m_fTrace)
					m_Trace.MetadataCall("UpdateMetadata", inXML, options, outXML, outOptions);
			}
		}

		/// <summary>
		/// Follows the same restore, retry and wrapping pattern as UpdateMetadata, but for deletes.
		/// </summary>
		private void DeleteMetadata(string inXML, string options) {
			string outXML = null;
			string outOptions = null;

			try {
				m_iOMI.DeleteMetadata(inXML, out outXML, "GARRETRA", c_TrustedOMSFlag, options);
			}
			catch ( Exception e ) {
				if (NeedRestore(e)) {
					Restore();
					DeleteMetadata(inXML, options);
					return;
				}

				MetadataException mde = new MetadataException(GARRETRA.EC.Directory.Metadata.eErrorCode.ProviderCall, "Call to DeleteMetadata failed", e);
				DumpConnectionInfo(mde);
				mde.Data["inXML"] = inXML;
				mde.Data["options"] = options;
				throw mde;
			}
			finally {
				if (m_fTrace)
					m_Trace.MetadataCall("DeleteMetadata", inXML, "", outXML, outOptions);
			}
		}

		/// <summary>
		/// Passes a raw request straight to m_iOMI.DoRequest and returns its XML reply; unlike the
		/// other wrappers it sends no flags or options, and only inXML is attached to the wrapped
		/// exception.
		/// </summary>
		private string DoRequest(string inXML) {
			string outXML = null;
			string outOptions = null;

			try {
				m_iOMI.DoRequest(inXML, out outXML);
			}
			catch ( Exception e ) {
				if (NeedRestore(e)) {
					Restore();
					return DoRequest(inXML);
				}

				MetadataException mde = new MetadataException(GARRETRA.EC.Directory.Metadata.eErrorCode.ProviderCall, "Call to DoRequest failed", e);
				DumpConnectionInfo(mde);
				mde.Data["inXML"] = inXML;
				throw mde;
			}
			finally {
				if (m_fTrace)
					m_Trace.MetadataCall("DoRequest", inXML, null, outXML, outOptions);
			}
			return outXML;
		}

		#endregion External OMS calls

		#region Domain Conversion

		/// <summary>
		/// Creates or updates the Login of the current person from request XML. It does nothing
		/// when m_OMSPerson is null, since the new login's Name and its AssociatedIdentity both
		/// come from that person.
		/// </summary>
		private void PutLogin(string xml) {
			if (m_OMSPerson == null)
				return;

			string userid = null;
			string password = null;
			string authDomain = null;
			string objID = null;

			XmlDocument p = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities named in the
			// request.
			p.XmlResolver = null;
			p.LoadXml(xml);
			// LastChild is the document's last top-level node, normally the root element; its
			// children are matched by name, and unknown names are ignored.
			XmlNodeList pChildren = p.LastChild.ChildNodes;
			// Userid, Password and AuthDomain are read without a null check, so each must contain
			// text when present; an empty ID element leaves objID null and selects the add path
			// below.
			foreach ( XmlNode pChild in pChildren ) {
				switch ( pChild.Name ) {
					case "Userid":
						userid = pChild.FirstChild.Value;
						break;
					case "Password":
						password = pChild.FirstChild.Value;
						break;
					case "AuthDomain":
						authDomain = pChild.FirstChild.Value;
						break;
					case "ID":
						if (pChild.FirstChild != null)
							objID = pChild.FirstChild.Value;
						break;
				}
			}

			// The request selects AuthenticationDomain objects whose Name equals authDomain.
			// Element [0] is used without a count check, so the domain must already exist.
			string request = string.Format(
				CultureInfo.InvariantCulture,
				"<XMLSelect search=\"*[@Name='{0}']\"/><Templates><Domain Id=\"\"/></Templates>",
				authDomain);

			// Get the AuthenticationDomain
			OMSObject domain = m_iOMSObject.GetObjects("AuthenticationDomain", request)[0];

			// No ID means a new Login. Its Name is built as Login.<person>.<domain>, for example
			// Login.Demo.DefaultAuth for person Demo in domain DefaultAuth, and it is linked to
			// both the domain and the person.
			if (objID == null) {
				// Add the Login

				OMSObject oLogin = new OMSObject("Login");
				oLogin.AddAttribute("Name", string.Format(CultureInfo.InvariantCulture, "Login.{0}.{1}", m_OMSPerson.Name, authDomain));
				oLogin.AddAttribute("UserID", userid);
				oLogin.AddAttribute("Password", password);

				OMSAssociation aDomain = new OMSAssociation("Domain");
				aDomain.Objects.Add(domain);
				oLogin.AddAssociation("Domain", aDomain);

				OMSAssociation aPerson = new OMSAssociation("AssociatedIdentity");
				aPerson.Objects.Add(m_OMSPerson);
				oLogin.AddAssociation("AssociatedIdentity", aPerson);

				m_iOMSObject.AddObject(oLogin.ToXML(), "");
			}
			else {
				// Update password
				OMSObject oLogin = new OMSObject("Login", objID);
				oLogin.AddAttribute("Password", password);
				m_iOMSObject.UpdateObject(null, oLogin.ToXML(), "");
			}
		}

		/// <summary>
		/// Creates or updates a folder as a Tree of type BIP Folder from request XML, then applies
		/// its access list.
		/// </summary>
		private void PutOMFolder(string xmlStr) {
			OMSObject oTree = new OMSObject("Tree");
			oTree.AddAttribute("TreeType", "BIP Folder");
			oTree.AddAttribute("UsageVersion", new VersionChecker("OMFolder").UsageVersion);
			oTree.AddAttribute("PublicType", "Folder");

			string objID = null;
			string parentID = null;
			XmlNode accessXML = null;

			XmlDocument folderDom = new XmlDocument();
			folderDom.XmlResolver = null;
			folderDom.LoadXml(xmlStr);
			
			XmlNodeList folderChildren = folderDom.LastChild.ChildNodes;
			foreach ( XmlNode folderChild in folderChildren ) {
				switch ( folderChild.Name ) {
					case "Name":
						// Name must contain text, and so must ID when present, since both read
						// FirstChild.Value unguarded.
						oTree.AddAttribute("Name", folderChild.FirstChild.Value);
						break;
					case "Description":
						if (folderChild.FirstChild != null)
							oTree.AddAttribute("Desc", folderChild.FirstChild.Value);
						break;
					case "ID":
						objID = folderChild.FirstChild.Value;
						oTree.AddAttribute("ID", folderChild.FirstChild.Value);
						break;
					// An empty ParentID marks a root folder, which gets the description Root
					// Folder and is tied to the software component m_BIPServiceID instead of to a
					// parent tree.
					case "ParentID":
						// Child of someone else. Relate them.
						if (folderChild.FirstChild != null) {
							parentID = folderChild.FirstChild.Value;
							OMSAssociation aTree = new OMSAssociation("ParentTree");
							aTree.Objects.Add(new OMSObject("Tree", parentID));
							oTree.AddAssociation(aTree.Name, aTree);
						}
						else {
							oTree.AddAttribute("Desc", "Root Folder");
							OMSAssociation aSoftware = new OMSAssociation("SoftwareComponents");
							aSoftware.Objects.Add(new OMSObject("SoftwareComponent", m_BIPServiceID));
							oTree.AddAssociation(aSoftware.Name, aSoftware);
						}
						break;
					case "AccessList":
						accessXML = folderChild;
						break;
				}
			}

			// Add
			if (objID == null)
			{
				// The ID handed to AddObject is m_FoundationID for a root folder or when no
				// ParentID element came. Otherwise it is A0000001. followed by the parent ID's
				// first eight characters, so parent A5B6C7D8.B9000001 gives A0000001.A5B6C7D8; the
				// parent ID must therefore be at least eight characters long.
				string id = (parentID == null) ? m_FoundationID :
					string.Format(CultureInfo.InvariantCulture, "A0000001.{0}", parentID.Substring(0, 8));
				// objID is reassigned from AddObject so that PutAccessControls below receives the
				// new folder's ID.
				objID = m_iOMSObject.AddObject(id, oTree.ToXML(), "");
			}
			else {
				// The update passes null as the first argument, where PutOMFile and PutProject
				// pass a freshly fetched object.
				m_iOMSObject.UpdateObject(null, oTree.ToXML(), "");
			}

			// Access controls
			if (accessXML != null)
				PutAccessControls("Tree", objID, accessXML);
		}

		/// <summary>
		/// Creates or updates a Document from request XML, linking it to its folder through a Trees
		/// association.
		/// </summary>
		private void PutOMFile(string xml) {
			OMSObject oDoc = new OMSObject("Document");
			oDoc.AddAttribute("Desc", "");
			oDoc.AddAttribute("UsageVersion", new VersionChecker("Document").UsageVersion);
			oDoc.AddAttribute("PublicType", "Document");

			XmlNode accessXML = null;
			string objID = null;
			string parentID = null;

			XmlDocument pDom = new XmlDocument();
			pDom.XmlResolver = null;
			pDom.LoadXml(xml);
			XmlNodeList pChildren = pDom.LastChild.ChildNodes;
			foreach ( XmlNode pChild in pChildren ) {
				switch ( pChild.Name ) {
					case "ID":
						// Here continue acts like break: an empty ID or Description element is
						// skipped and the loop moves to the next child.
						if (pChild.FirstChild == null)
							continue;
						oDoc.AddAttribute("ID", pChild.FirstChild.Value);
						objID = pChild.FirstChild.Value;
						break;
					case "Name":
						oDoc.AddAttribute("Name", pChild.FirstChild.Value);
						break;
					case "Description":
						if (pChild.FirstChild == null)
							continue;
						oDoc.AddAttribute("Desc", pChild.FirstChild.Value);
						break;
					// ParentID must contain text. The folder is referenced by an ID attribute on a
					// new Tree object, and the parent ID is kept to build the add target below.
					case "ParentID":
						OMSObject oFolder = new OMSObject("Tree");
						parentID = pChild.FirstChild.Value;
						oFolder.AddAttribute("ID", parentID);

						OMSAssociation aFolder = new OMSAssociation("Trees");
						aFolder.Objects.Add(oFolder);
						oDoc.AddAssociation(aFolder.Name, aFolder);
						break;
					case "AccessList":
						accessXML = pChild;
						break;
				}
			}

			// Add
			if (objID == null)
			{
				// Adding requires a ParentID element; the target is built as in PutOMFolder, from
				// A0000001. plus the parent ID's first eight characters.
				string scanID = string.Format(CultureInfo.InvariantCulture, "A0000001.{0}", parentID.Substring(0, 8));
				objID = m_iOMSObject.AddObject(scanID, oDoc.ToXML(), "");
			}
			// Update
			else {
				// For an update the existing Document is fetched first, with a Templates block
				// that lists the attributes and associations to return for each metadata type and
				// with Subtrees and Members options. The fetched object is then handed to
				// UpdateObject together with the new XML.
				string template = string.Format(
					CultureInfo.InvariantCulture,
					"<Templates>{0}</Templates>",
					"<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\"> <ParentTree/>\t<Documents/>\t<Keywords/></Tree><Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/><ExternalIdentity Name=\"\" Identifier=\"\"/><Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/><Extension Name=\"\" Value=\"\" UsageVersion=\"\"/><ServerContext Name=\"\"/><ServerComponent Name=\"\"/><LogicalServer Name=\"\"><UsedByComponents/></LogicalServer><GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<DeployedComponents/></GARRETRALibrary><ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">\t<TransformationSources/>\t<ComputeLocations/>\t<Extensions/>\t<ClassifierTargets/>\t<Trees/>\t<Keywords/> <Notes/> <Prompts/> <ResponsibleParties/></ClassifierMap><TextStore Name=\"\" StoredText=\"\"/><Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TransformationSources/>   <ResponsibleParties/>\t<Trees/>\t<Keywords/>\t<Properties/>\t<ExternalIdentities/></Transformation>\t<ExternalIdentity Name=\"\" Identifier=\"\"/><Keyword Name=\"\"/><Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report><PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TablePackage/>\t<Keywords/> <Trees/></PhysicalTable><DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema><Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<AssociatedOLAPSchema/>   <Dimensions/>\t<Keywords/> <Trees/></Cube><Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension><SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension><Level Name=\"\" LevelType=\"\" /><OLAPSchema Name=\"\" PublicType=\"\">\t<DeployedComponents/></OLAPSchema><DatabaseSchema Name=\"\" SchemaName=\"\">  <DeployedComponents/>  <UsedByPackages/></DatabaseSchema><ServerComponent Name=\"\">  <SourceConnections/></ServerComponent><GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection><Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/><PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/><ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty><File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/><Person Name=\"\" DisplayName=\"\"/><Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/><ExternalIdentity Name=\"\" Identifier=\"\"/><PrimaryType PublicType=\"\"/>");

				string options = "<Subtrees/><Members/>";

				OMSObject pObj = m_iOMSObject.GetObject("Document", objID, options, template);
				m_iOMSObject.UpdateObject(pObj, oDoc.ToXML(), "");
			}

			// Access controls
			if (accessXML != null)
				PutAccessControls("Document", objID, accessXML);
		}

		/// <summary>
		/// Stores a project as a ClassifierMap with TransformRole Project. className only selects
		/// the UsageVersion, and publicType is written as given.
		/// </summary>
		private void PutProject(string xml, string className, string publicType) {
			OMSObject oAdvHost = new OMSObject("ClassifierMap");
			oAdvHost.AddAttribute("Desc", "");
			oAdvHost.AddAttribute("UsageVersion", new VersionChecker(className).UsageVersion);
			oAdvHost.AddAttribute("TransformRole", "Project");
			oAdvHost.AddAttribute("PublicType", publicType);

			// Both associations are attached before parsing, and the Sources and Targets cases add
			// objects to these same instances.
			OMSAssociation aSrcs = new OMSAssociation("TransformationSources");
			oAdvHost.AddAssociation(aSrcs.Name, aSrcs);

			OMSAssociation aTargs = new OMSAssociation("TransformationTargets");
			oAdvHost.AddAssociation(aTargs.Name, aTargs);

			XmlNode accessXML = null;
			string objID = null;
			string parentID = null;

			XmlDocument pDom = new XmlDocument();
			pDom.XmlResolver = null;
			pDom.LoadXml(xml);
			XmlNodeList pChildren = pDom.LastChild.ChildNodes;
			foreach ( XmlNode pChild in pChildren ) {
				switch ( pChild.Name ) {
					case "ID":
						if (pChild.FirstChild != null) {
							oAdvHost.AddAttribute("ID", pChild.FirstChild.Value);
							objID = pChild.FirstChild.Value;
						}
						break;
					case "Name":
						oAdvHost.AddAttribute("Name", pChild.FirstChild.Value);
						break;
					case "Description":
						if (pChild.FirstChild != null)
							oAdvHost.AddAttribute("Desc", pChild.FirstChild.Value);
						break;
					case "ParentID":
						OMSObject oFolder = new OMSObject("Tree");
						parentID = pChild.FirstChild.Value;
						oFolder.AddAttribute("ID", parentID);

						OMSAssociation aFolder = new OMSAssociation("Trees");
						aFolder.Objects.Add(oFolder);
						oAdvHost.AddAssociation(aFolder.Name, aFolder);
						break;
					case "AccessList":
						accessXML = pChild;
						break;
						// Relationships are standard.
						// Request format:
						//		<Sources>
						//			<SrcType>SrcID</SrcType>
						//		</Sources>
					case "Sources":
						// Each child's element name picks the source's metadata type, and its text
						// is the source ID. OMDataset and Dataset map to PhysicalTable,
						// StoredProcess to ClassifierMap, Report and InformationMap to
						// Transformation, and OMCube to Cube. Any other name aborts the whole call
						// with an InvalidOperationException carrying the inputs, before anything
						// is written.
						foreach ( XmlNode srcNode in pChild.ChildNodes ) {
							string srcType;

							switch ( srcNode.Name ) {
								case "OMDataset":
								case "Dataset":
									srcType = "PhysicalTable";
									break;
								case "StoredProcess":
									srcType = "ClassifierMap";
									break;
								case "Report":
								case "InformationMap":
									srcType = "Transformation";
									break;
								case "OMCube":
									srcType = "Cube";
									break;
								default:
									InvalidOperationException ioe = new InvalidOperationException("Unsupported data source type in Project xml");
									ioe.Data["srcNode.Name"] = srcNode.Name;
									ioe.Data["xml"] = xml;
									ioe.Data["className"] = className;
									ioe.Data["publicType"] = publicType;
									throw ioe;
							}

							OMSObject src = new OMSObject(srcType);
							src.AddAttribute("ID", srcNode.FirstChild.Value);
							aSrcs.Objects.Add(src);
						}
						break;
						// Information maps are the only supported target type
						// Request format:
						//		<Targets>
						//			<Report>InfoMapID</Report>
						//		</Targets>
					case "Targets":
						// Only Report children are accepted as targets, and they become
						// Transformation references; any other name throws before anything is
						// written.
						foreach ( XmlNode srcNode in pChild.ChildNodes ) {
							string srcType;

							switch ( srcNode.Name ) {
								case "Report":
									srcType = "Transformation";
									break;
								default:
									InvalidOperationException ioe = new InvalidOperationException("Unsupported target type in Project xml");
									DumpConnectionInfo(ioe);
									ioe.Data["srcNode.Name"] = srcNode.Name;
									ioe.Data["xml"] = xml;
									ioe.Data["className"] = className;
									ioe.Data["publicType"] = publicType;
									throw ioe;
							}

							OMSObject srcObj = new OMSObject(srcType);
							srcObj.AddAttribute("ID", srcNode.FirstChild.Value);
							aTargs.Objects.Add(srcObj);
						}
						break;
				}
			}

			// Add
			if (objID == null)
			{
				// Adding needs a ParentID, as in PutOMFile, to build the A0000001. target ID.
				string id = string.Format(CultureInfo.InvariantCulture, "A0000001.{0}", parentID.Substring(0, 8));
				objID = m_iOMSObject.AddObject(id, oAdvHost.ToXML(), "");
			}
			else {
				// Update
				string template = string.Format(CultureInfo.InvariantCulture, "<Templates>{0}</Templates>", "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\"> <ParentTree/>\t<Documents/>\t<Keywords/></Tree><Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/><ExternalIdentity Name=\"\" Identifier=\"\"/><Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/><Extension Name=\"\" Value=\"\" UsageVersion=\"\"/><ServerContext Name=\"\"/><ServerComponent Name=\"\"/><LogicalServer Name=\"\"><UsedByComponents/></LogicalServer><GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<DeployedComponents/></GARRETRALibrary><ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">\t<TransformationSources/>\t<ComputeLocations/>\t<Extensions/>\t<ClassifierTargets/>\t<Trees/>\t<Keywords/> <Notes/> <Prompts/> <ResponsibleParties/></ClassifierMap><TextStore Name=\"\" StoredText=\"\"/><Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TransformationSources/>   <ResponsibleParties/>\t<Trees/>\t<Keywords/>\t<Properties/>\t<ExternalIdentities/></Transformation>\t<ExternalIdentity Name=\"\" Identifier=\"\"/><Keyword Name=\"\"/><Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report><PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TablePackage/>\t<Keywords/> <Trees/></PhysicalTable><DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema><Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<AssociatedOLAPSchema/>   <Dimensions/>\t<Keywords/> <Trees/></Cube><Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension><SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension><Level Name=\"\" LevelType=\"\" /><OLAPSchema Name=\"\" PublicType=\"\">\t<DeployedComponents/></OLAPSchema><DatabaseSchema Name=\"\" SchemaName=\"\">  <DeployedComponents/>  <UsedByPackages/></DatabaseSchema><ServerComponent Name=\"\">  <SourceConnections/></ServerComponent><GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection><Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/><PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/><ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty><File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/><Person Name=\"\" DisplayName=\"\"/><Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/><ExternalIdentity Name=\"\" Identifier=\"\"/><PrimaryType PublicType=\"\"/>");
				string options = "<Subtrees/><Members/>";
				// Uses the same fetch-then-update sequence and template as PutOMFile, applied to
				// the ClassifierMap class.
				OMSObject pObj = m_iOMSObject.GetObject("ClassifierMap", objID, options, template);
				m_iOMSObject.UpdateObject(pObj, oAdvHost.ToXML(), "");
			}

			// Access controls
			if (accessXML != null)
				PutAccessControls("ClassifierMap", objID, accessXML);
		}

		/// <summary>
		/// Adds a new ApplicationAction from request XML and files it under the custom task folder;
		/// there is no update path, so every call adds an object.
		/// </summary>
		private void PutAction(string xmlStr) {
			OMSObject oAction = new OMSObject("ApplicationAction");
			oAction.AddAttribute("UsageVersion", new VersionChecker("Action").UsageVersion);
			oAction.AddAttribute("PublicType", "ApplicationAction");

			string softwareComponentName = null;

			XmlDocument actionDom = new XmlDocument();
			actionDom.XmlResolver = null;
			actionDom.LoadXml(xmlStr);
			XmlNodeList actionChildren = actionDom.LastChild.ChildNodes;
			foreach ( XmlNode actionChild in actionChildren ) {
				switch ( actionChild.Name ) {
					case "Name":
						oAction.AddAttribute("Name", actionChild.FirstChild.Value);
						break;
					case "Description":
						if (actionChild.FirstChild != null)
							oAction.AddAttribute("Desc", actionChild.FirstChild.Value);
						break;
					// Type maps to ActionType and ProgID to ActionIdentifier; Name, Type, ProgID
					// and SoftwareComponent must contain text when present.
					case "Type":
						oAction.AddAttribute("ActionType", actionChild.FirstChild.Value);
						break;
					case "ProgID":
						oAction.AddAttribute("ActionIdentifier", actionChild.FirstChild.Value);
						break;
					case "SoftwareComponent":
						softwareComponentName = actionChild.FirstChild.Value;
						break;
				}
			}

			// The task folder ID is looked up or created once and cached in m_TaskFolderID, so
			// later actions reuse it whatever SoftwareComponent they name.
			if (m_TaskFolderID == null)
				InitTaskFolderID(softwareComponentName);

			OMSObject oFolder = new OMSObject("Tree", m_TaskFolderID);
			OMSAssociation trees = new OMSAssociation("Trees");
			trees.Objects.Add(oFolder);
			oAction.AddAssociation("Trees", trees);

			m_iOMSObject.AddObject(oAction.ToXML(), "");		// ignore returned ID
		}


		/// <summary>
		/// Finds or creates the task folder under the named software component's ApplicationActions
		/// tree and stores its ID in m_TaskFolderID.
		/// </summary>
		private void InitTaskFolderID(string softwareComponentName) {
			OMSObject softwareComponent = null;
			// The search selects SoftwareComponent objects by Name. The templates request the
			// component's SoftwareTrees, each Tree's SubTrees, Members and Properties, and each
			// Property's DefaultValue, all of which the checks below read.
			string request = string.Format(
				CultureInfo.InvariantCulture,
				"<XMLSelect search=\"*[@Name='{0}']\"/><Templates>{1}</Templates>",
				softwareComponentName,
				"<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\">\t<SoftwareTrees/></SoftwareComponent><Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">\t<SubTrees/> <Members/> <Properties/></Tree><ApplicationAction Name=\"\" Desc=\"\"/><Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>");

			// The loop keeps the first result whose Name matches exactly, in an ordinal,
			// case-sensitive comparison; if none matches, CorruptMetadata is thrown.
			Collection<OMSObject> oSoftwareComponents = m_iOMSObject.GetObjects("SoftwareComponent", request);
			foreach ( OMSObject oSoftwareComponent in oSoftwareComponents ) {
				if (oSoftwareComponent.Name == softwareComponentName) {
					softwareComponent = oSoftwareComponent;
					break;
				}
			}

			if (softwareComponent == null) {
				MetadataException mde = new MetadataException(eErrorCode.CorruptMetadata, "Software Component not defined in metadata");
				mde.Data["softwareComponentName"] = softwareComponentName;
				throw mde;
			}

			OMSObject oActionTree = null;
			// The component must own a software tree named ApplicationActions; if it is missing,
			// the same CorruptMetadata message as for a missing component is raised.
			OMSAssociation aTree = softwareComponent.Associations["SoftwareTrees"];
			foreach ( OMSObject oTree in aTree.Objects ) {
				if (oTree.Name == "ApplicationActions") {
					oActionTree = oTree;
					break;
				}
			}

			if (oActionTree == null) {
				MetadataException mde = new MetadataException(eErrorCode.CorruptMetadata, "Software Component not defined in metadata");
				mde.Data["softwareComponentName"] = softwareComponentName;
				throw mde;
			}

			// Look for existing task folder
			OMSAssociation aSub = oActionTree.Associations["SubTrees"];
			// A subtree counts as an existing task folder only when it has exactly one property,
			// and that CategoryName property's DefaultValue is eguide_CustomTasks or
			// msofficeint_CustomTasks; the first such subtree wins.
			foreach ( OMSObject oSub in aSub.Objects ) {
				// Check to see if it is one of our task folders
				if (oSub.Properties.Count == 1) {
					if (oSub.Properties["CategoryName"].DefaultValue == "eguide_CustomTasks" ||
						oSub.Properties["CategoryName"].DefaultValue == "msofficeint_CustomTasks") {
						m_TaskFolderID = oSub.ID;
						return;
					}
				}
			}

			// Didn't find one so it must be a fresh install
			OMSObject oFolder = new OMSObject("Tree");
			oFolder.Name = "Custom Tasks";
			oFolder.AddAttribute("TreeType", "ApplicationActions");
			oFolder.AddAttribute("UsageVersion", new VersionChecker("OMFolder").UsageVersion);
			oFolder.AddAttribute("PublicType", "Folder");

			OMSAssociation parent = new OMSAssociation("ParentTree");
			parent.Objects.Add(oActionTree);
			oFolder.AddAssociation("ParentTree", parent);

			OMSObject oCategory = new OMSObject("Property");
			oCategory.AddAttribute("Name", "CategoryName");
			oCategory.AddAttribute("PropertyName", "CategoryName");
			oCategory.AddAttribute("DefaultValue", "eguide_CustomTasks");
			OMSAssociation properties = new OMSAssociation("Properties");
			properties.Objects.Add(oCategory);
			oFolder.AddAssociation("Properties", properties);

			// The ID returned by AddObject becomes the cached folder ID that PutAction links new
			// actions to.
			m_TaskFolderID = m_iOMSObject.AddObject(oFolder.ToXML(), "");
		}
		#endregion Domain Conversion

		#region Service URIs

		/// <summary>
		/// Resolves a service name to its URI through the unsecured registry; an empty name is
		/// rejected with ArgumentNullException just as a null one is.
		/// </summary>
		public Uri GetUnsecuredServiceURI(string name) {
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			if (m_ServiceRegistryUnsecured == null)
				throw new GARRETRA.EC.Directory.WebServices.WebServicesException(GARRETRA.EC.Directory.WebServices.WebServicesException.eErrorCode.ServiceRegistry, "No midtier service registry available");

			return m_ServiceRegistryUnsecured.GetURI(name);
		}

		public Uri GetSecuredServiceURI(string name, AuthenticationManager authMgr) {
			if (authMgr == null)
				throw new ArgumentNullException("authMgr");

			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			// The secured lookup still requires the unsecured registry to exist before a secured
			// one is built.
			if (m_ServiceRegistryUnsecured == null)
				throw new GARRETRA.EC.Directory.WebServices.WebServicesException(GARRETRA.EC.Directory.WebServices.WebServicesException.eErrorCode.ServiceRegistry, "No midtier service registry available");

			// The secured registry is built lazily from m_WIPURI and rebuilt whenever a different
			// AuthenticationManager instance is passed, compared by reference, so calls with the
			// same manager reuse it.
			if (m_ServiceRegistrySecured == null || !object.ReferenceEquals(authMgr, m_ServiceRegistrySecured.AuthMgr))
				m_ServiceRegistrySecured = new GARRETRA.EC.Directory.WebServices.RallaDex(new Uri(m_WIPURI), authMgr);

			return m_ServiceRegistrySecured.GetURI(name);
		}
		#endregion Service URIs
		
		}
}
