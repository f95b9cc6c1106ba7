/*
 * Reads folder trees and server definitions from the metadata service through m_iOMSObject and
 * turns them into string entries from the Build helpers. PopulateFolder fetches one Tree with its
 * subtrees and members, records it in m_FolderCache, sorts the members by PublicType and stores
 * one list per category in m_Cache under the folder path. GetPath walks ParentTree links upward
 * and uses m_FolderCache to replace reference-only entries, so folders that PopulateFolder has
 * already read supply the names. GetUserFolder looks up the user's folder and, while
 * m_fCreateUserFolder is false, asks the service to add one and retries. GetServer and GetServers
 * select server components by name or class identifier and pick a builder by class name.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Globalization;
using System.Collections.ObjectModel;

using log4net;
using Microsoft.Web.Services3;
using GARRETRA.EC.Utilities;

namespace GARRETRA.EC.Directory.Metadata
{
	/// <summary>
	/// Provider class for OMS objects
	/// </summary>
	public sealed partial class OMSProvider : Provider, IOMSObject
	{
		/// <summary>
		/// Fills every category cache for one folder: path is the cache key and id is the Tree to
		/// fetch. Errors on single members or subfolders are logged and skipped, so one bad entry
		/// does not stop the rest of the folder. Any exception from the initial GetObject call is
		/// not caught here and reaches the caller.
		/// </summary>
		private void PopulateFolder(string path, string id)
		{
			// Each list stays null until the first object of its kind is reached. A list is
			// created before its builder runs, so null means no such object reached a builder, and
			// an empty list means objects were found but every builder returned null or threw.
			List<string> folders = null;
			List<string> maps = null;
			List<string> spList = null;
			List<string> egProjects = null;
			List<string> sgaProjects = null;
			List<string> amoExcelDocuments = null;
			List<string> amoWordDocuments = null;
			List<string> amoPPDocuments = null;
			List<string> reportList = null;
			List<string> stmRepList = null;
			List<string> biRepList = null;
			List<string> outputList = null;
			List<string> fileList = null;
			List<string> datasetList = null;
			List<string> cubeList = null;
			List<string> libList = null;
			List<string> promptList = null;
			List<string> promptGroupList = null;
			List<string> dashboardList = null;
			List<string> indicatorList = null;

			// Query for this folder
			string query = @"<Subtrees/><Members/>";
			// The templates name, for each metadata class the service may return, the attributes
			// and associations to fill in. The filters below read Name, PublicType and IsHidden
			// from these results, and GetPath relies on ParentTree and Trees.
			string templates =
				String.Format(CultureInfo.InvariantCulture,
							  @"<Templates>{0}</Templates>",
							  "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\"> <ParentTree/>\t<Documents/>\t<Keywords/></Tree>" +
							  "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document>" +
							  "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
							  "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
							  "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
							  "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
							  "<ServerContext Name=\"\"/>" +
							  "<ServerComponent Name=\"\"/>" +
							  "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
							  "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<DeployedComponents/></GARRETRALibrary>" +
							  "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">\t<TransformationSources/>\t<ComputeLocations/>\t<Extensions/>\t<ClassifierTargets/>\t<Trees/>\t<Keywords/> <Notes/> <Prompts/> <ResponsibleParties/></ClassifierMap>" +
							  "<TextStore Name=\"\" StoredText=\"\"/>" +
							  "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TransformationSources/>   <ResponsibleParties/>\t<Trees/>\t<Keywords/>\t<Properties/>\t<ExternalIdentities/></Transformation>\t" +
							  "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
							  "<Keyword Name=\"\"/>" +
							  "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
							  "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TablePackage/>\t<Keywords/> <Trees/></PhysicalTable>" +
							  "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
							  "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<AssociatedOLAPSchema/>   <Dimensions/>\t<Keywords/> <Trees/></Cube>" +
							  "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
							  "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
							  "<Level Name=\"\" LevelType=\"\" />" +
							  "<OLAPSchema Name=\"\" PublicType=\"\">\t<DeployedComponents/></OLAPSchema>" +
							  "<DatabaseSchema Name=\"\" SchemaName=\"\">  <DeployedComponents/>  <UsedByPackages/></DatabaseSchema>" +
							  "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
							  "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
							  "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
							  "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
							  "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
							  "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
							  "<Person Name=\"\" DisplayName=\"\"/>" +
							  "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document>" +
							  "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
							  "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
							  "<PrimaryType PublicType=\"\"/>");
			// The query asks for the Subtrees and Members associations of the Tree with this id,
			// which feed the two loops below.
			OMSObject topObj = m_iOMSObject.GetObject("Tree", id, query, templates);
			// Stores the full Tree by ID so GetPath can later swap a reference-only parent for
			// this object. A Tree that is already cached is kept and not replaced.
			if (!m_FolderCache.ContainsKey(topObj.ID)) m_FolderCache[topObj.ID] = topObj;

			// Get sub-folders
			if (topObj.Associations.ContainsKey("SubTrees"))
			{
				// Each subfolder is built with BuildFolder(subObj, false, false). A failure is
				// logged against the parent folder's name and ID rather than the subfolder's, and
				// the loop goes on to the next subfolder.
				foreach (OMSObject subObj in topObj.Associations["SubTrees"].Objects)
				{
					try
					{
						// The list is created on the first subfolder even when BuildFolder then
						// returns null or throws, so a folder with only failing subfolders caches
						// an empty list.
						if (folders == null)
						{
							folders = new List<string>();
						}

						string folder = BuildFolder(subObj, false, false);

						if (folder != null)
						{
							folders.Add(folder);
						}
					}
					catch (Exception ex)
					{
						LogMetadataError(topObj.Name,
										 topObj.Attributes["PublicType"],
										 topObj.ClassName,
										 topObj.ID,
										 ex.Message);
					}
				}
			}

			// Get items
			if (topObj.Associations.ContainsKey("Members"))
			{
				// Each member passes three filters (name, public type, hidden flag) and is then
				// sent to a builder chosen by its PublicType.
				foreach (OMSObject obj in topObj.Associations["Members"].Objects)
				{
					try
					{
						// A member without a name is logged with placeholder name and type values
						// and is dropped.
						if (string.IsNullOrEmpty(obj.Name))
						{
							LogMetadataError("<no name>",
											 "<unknown>",
											 obj.ClassName,
											 obj.ID,
											 "Nameless OMR object");
							continue;
						}

						// The switch below indexes PublicType directly, so members without it are
						// logged and skipped here rather than failing inside the switch.
						if (! obj.Attributes.ContainsKey("PublicType"))
						{
							LogMetadataError(obj.Name,
											 "",
											 obj.ClassName,
											 obj.ID,
											 "Metadata item has no public type.");
							continue;
						}

						// Hidden members are dropped unless IncludeHiddenObjects is set. Only the
						// exact value "1" counts as hidden, so "0", "true" or a missing IsHidden
						// attribute all let the member through.
						if ((! IncludeHiddenObjects) &&
							 obj.Attributes.ContainsKey("IsHidden") && obj.Attributes["IsHidden"] == "1")
						{
							s_Logger.InfoFormat("Skipping hidden metadata object: Name = {0}, ClassName = {1}", obj.Name, obj.ClassName);
							continue;
						}

						// Every case follows the same steps: create the list on first use, call
						// the builder and append a non-null result. Public types with no case fall
						// to default and leave no trace in any cache.
						switch (obj.Attributes["PublicType"])
						{
							case "StoredProcess":
								if (spList == null)
								{
									spList = new List<string>();
								}

								string sp = BuildSP(obj);

								if (sp != null)
								{
									spList.Add(sp);
								}

								break;

							case "Project.EG":
								if (egProjects == null)
								{
									egProjects = new List<string>();
								}

								// BuildProject serves all four project kinds. The second argument
								// is the same label used as the m_Cache key for that kind further
								// down, for example "EGProject" here and m_Cache["EGProject"]
								// below.
								string egProj = BuildProject(obj, "EGProject");

								if (egProj != null)
								{
									egProjects.Add(egProj);
								}

								break;

							case "Project.GaWorkspace":
								if (sgaProjects == null)
								{
									sgaProjects = new List<string>();
								}

								string sgaProj = BuildProject(obj, "SGAWorkspace");

								if (sgaProj != null)
								{
									sgaProjects.Add(sgaProj);
								}

								break;

							case "Project.AMOExcel":
								if (amoExcelDocuments == null)
								{
									amoExcelDocuments = new List<string>();
								}

								string amoExcel = BuildProject(obj, "AMOExcelDocument");

								if (amoExcel != null)
								{
									amoExcelDocuments.Add(amoExcel);
								}

								break;

							case "Project.AMOWord":
								if (amoWordDocuments == null)
								{
									amoWordDocuments = new List<string>();
								}

								string amoWord = BuildProject(obj, "AMOWordDocument");

								if (amoWord != null)
								{
									amoWordDocuments.Add(amoWord);
								}

								break;

							case "Project.AMOPowerPoint":
								if (amoPPDocuments == null)
								{
									amoPPDocuments = new List<string>();
								}

								string amoPP = BuildProject(obj, "AMOPPDocument");

								if (amoPP != null)
								{
									amoPPDocuments.Add(amoPP);
								}

								break;

							// Members of public type "Document" are built with BuildFile and end
							// up in the "OMFile" cache, not in a cache named after the type.
							case "Document":
								if (outputList == null)
								{
									outputList = new List<string>();
								}

								string output = BuildFile(obj);

								if (output != null)
								{
									outputList.Add(output);
								}

								break;

							case "Report":
								if (reportList == null)
								{
									reportList = new List<string>();
								}

								string report = BuildReport(obj);

								if (report != null)
								{
									reportList.Add(report);
								}

								break;

							case "StMReport":
									if (stmRepList == null)
									{
										stmRepList = new List<string>();
									}

									string stmReport = BuildStMReport(obj);

									if (stmReport != null)
									{
										stmRepList.Add(stmReport);
									}

									break;

							 // "Report.BI" goes to biRepList and the "BIReport" cache, separate
							 // from plain "Report" members.
							 case "Report.BI":
									if (biRepList == null)
									{
										biRepList = new List<string>();
									}

									string biReport = BuildBIReport(obj);

									if (biReport != null)
									{
										biRepList.Add(biReport);
									}

									break;

							case "InformationMap.Relational":
								if (maps == null)
								{
									maps = new List<string>();
								}

								string mapStr = BuildIMap(obj);

								if (mapStr != null)
								{
									maps.Add(mapStr);
								}

								break;

							// Both "PhysicalTable" and "Table" members share datasetList, so the
							// "OMDataset" cache mixes the two in member order.
							case "PhysicalTable":
								if (datasetList == null)
								{
									datasetList = new List<string>();
								}

								string dsStr = BuildDataset(obj);

								if (dsStr != null)
								{
									datasetList.Add(dsStr);
								}

								break;

							case "Cube":
								if (cubeList == null)
								{
									cubeList = new List<string>();
								}

								string cubeStr = BuildCube(obj);

								if (cubeStr != null)
								{
									cubeList.Add(cubeStr);
								}

								break;

							case "Library":
								if (libList == null)
								{
									libList = new List<string>();
								}

								string libStr = BuildLibrary(obj);

								if (libStr != null)
								{
									libList.Add(libStr);
								}

								break;

							case "Table":
								if (datasetList == null)
								{
									datasetList = new List<string>();
								}

								string dsStr2 = BuildDataset(obj);

								if (dsStr2 != null)
								{
									datasetList.Add(dsStr2);
								}

								break;

							case "Prompt":
								if (promptList == null)
								{
									promptList = new List<string>();
								}

								string promptStr = BuildPrompt(obj);

								if (promptStr != null)
								{
									promptList.Add(promptStr);
								}

								break;

							case "PromptGroup":
								if (promptGroupList == null)
								{
									promptGroupList = new List<string>();
								}

								string promptGroupStr = BuildPromptGroup(obj);

								if (promptGroupStr != null)
								{
									promptGroupList.Add(promptGroupStr);
								}

								break;

							// A "Report.Component" member is passed to both BuildDashboard and
							// BuildIndicator. Each result is added on its own, so one member can
							// appear in both lists, in one, or in neither. Both lists are created
							// before the builders run.
							case "Report.Component":
								if (dashboardList == null)
								{
									dashboardList = new List<string>();
								}

								string dashboardStr = BuildDashboard(obj);

								if (dashboardStr != null)
								{
									dashboardList.Add(dashboardStr);
								}

								if (indicatorList == null)
								{
									indicatorList = new List<string>();
								}

								string indicatorStr = BuildIndicator(obj);

								if (indicatorStr != null)
								{
									indicatorList.Add(indicatorStr);
								}

								break;

							case "Dashboard":
								if (dashboardList == null)
								{
									dashboardList = new List<string>();
								}

								string dashboardStr1 = BuildDashboard(obj);

								if (dashboardStr1 != null)
								{
									dashboardList.Add(dashboardStr1);
								}

								break;

							case "Indicator":
								if (indicatorList == null)
								{
									indicatorList = new List<string>();
								}

								string indicatorStr1 = BuildIndicator(obj);

								if (indicatorStr1 != null)
								{
									indicatorList.Add(indicatorStr1);
								}

								break;

							default:
								break; // Ignore anything else
						}
					}
					catch (Exception ex)
					{
						// Skip entry in case of error
						string pubType = obj.Attributes.ContainsKey("PublicType") ? obj.Attributes["PublicType"] : "";
						// Logs the whole exception, unlike the subfolder loop, which logs only the
						// message. PublicType is looked up with a guard because the failure may
						// come from a member that lacks it.
						LogMetadataError(obj.Name,
										 pubType,
										 obj.ClassName,
										 obj.ID,
										 ex);
					}
				}
			}

			// Update folder cache
			m_Cache["OMFolder"].Add(path, folders);
			// Every category receives an entry for path, including null lists, so after this call
			// each cache holds a record for the folder. The keys here are the category labels,
			// which differ from the PublicType strings in the switch (for example "Project.EG"
			// maps to "EGProject").
			m_Cache["InformationMap"].Add(path, maps);
			m_Cache["StoredProcess"].Add(path, spList);
			m_Cache["EGProject"].Add(path, egProjects);
			m_Cache["SGAWorkspace"].Add(path, sgaProjects);
			m_Cache["AMOExcelDocument"].Add(path, amoExcelDocuments);
			m_Cache["AMOWordDocument"].Add(path, amoWordDocuments);
			m_Cache["AMOPPDocument"].Add(path, amoPPDocuments);
			m_Cache["Report"].Add(path, reportList);
			m_Cache["StMReport"].Add(path, stmRepList);
			m_Cache["BIReport"].Add(path, biRepList);
			m_Cache["OMDataset"].Add(path, datasetList);
			m_Cache["OMCube"].Add(path, cubeList);
			m_Cache["OMFile"].Add(path, outputList);
			m_Cache["OMLibrary"].Add(path, libList);
			m_Cache["Prompt"].Add(path, promptList);
			m_Cache["PromptGroup"].Add(path, promptGroupList);
			m_Cache["Dashboard"].Add(path, dashboardList);
			m_Cache["Indicator"].Add(path, indicatorList);
		}

		/// <summary>
		/// Returns the built user folder named by name, or null when the lookup fails and no
		/// creation attempt succeeds. The first request only locates the folder. Its ID is then
		/// used to fetch the folder again with subtrees, members and templates, and that result is
		/// passed to BuildFolder(folderObj, true, true).
		/// </summary>
		private string GetUserFolder(string name)
		{
			try
			{
				// PersonName is sent empty and only the folder name is filled in.
				string query =
					String.Format(
						CultureInfo.InvariantCulture,
						@"<GetUserFolders><Tree PersonName=""{0}"" FolderName=""{1}""/></GetUserFolders>",
						"", name);

				string result = DoRequest(query);

				XmlDocument resDoc = new XmlDocument();
				resDoc.LoadXml(result);

				// The first child of the response's first node is taken as the folder. Only its ID
				// is used, for the full fetch below.
				OMSObject folderObj = new OMSObject(resDoc.FirstChild.FirstChild);

				string query2 = @"<Subtrees/><Members/>";
				string templates2 =
					String.Format(CultureInfo.InvariantCulture,
					              @"<Templates>{0}</Templates>",
					              "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">\t<ParentTree/>\t<Documents/>\t<Keywords/></Tree>" +
					              "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document>" +
					              "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
					              "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
					              "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
					              "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
					              "<ServerContext Name=\"\"/>" +
					              "<ServerComponent Name=\"\"/>" +
					              "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
					              "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<DeployedComponents/></GARRETRALibrary>" +
					              "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">\t<TransformationSources/>\t<ComputeLocations/>\t<Extensions/>\t<ClassifierTargets/>\t<Trees/>\t<Keywords/> <Notes/> <Prompts/> <ResponsibleParties/></ClassifierMap>" +
					              "<TextStore Name=\"\" StoredText=\"\"/>" +
					              "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TransformationSources/>   <ResponsibleParties/>\t<Trees/>\t<Keywords/>\t<Properties/>\t<ExternalIdentities/></Transformation>\t" +
					              "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
					              "<Keyword Name=\"\"/>" +
					              "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
					              "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TablePackage/>\t<Keywords/> <Trees/></PhysicalTable>" +
					              "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
					              "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<AssociatedOLAPSchema/>   <Dimensions/>\t<Keywords/> <Trees/></Cube>" +
					              "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
					              "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
					              "<Level Name=\"\" LevelType=\"\" />" +
					              "<OLAPSchema Name=\"\" PublicType=\"\">\t<DeployedComponents/></OLAPSchema>" +
					              "<DatabaseSchema Name=\"\" SchemaName=\"\">  <DeployedComponents/>  <UsedByPackages/></DatabaseSchema>" +
					              "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
					              "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
					              "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
					              "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
					              "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
					              "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
					              "<Person Name=\"\" DisplayName=\"\"/>" +
					              "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document>" +
					              "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
					              "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
					              "<PrimaryType PublicType=\"\"/>" +
					              "<Person Name=\"\" DisplayName=\"\"/>");

				// This replaces the lookup result with the fully populated Tree, so BuildFolder
				// sees its members and subtrees.
				folderObj = m_iOMSObject.GetObject("Tree", folderObj.ID, query2, templates2);

				return BuildFolder(folderObj, true, true);
			}
			catch(Exception exception)
			{
				// The inner exception's message is logged when there is one, since it usually
				// carries the service's own error.
				s_Logger.Warn("Query for user folder failed");
				s_Logger.Warn(String.Format(CultureInfo.InvariantCulture, "  Exception: {0}", (exception.InnerException ?? exception).Message));
				// The flag is set before the creation attempt, so the recursive GetUserFolder call
				// below cannot reach this branch again. If the retry also fails, it logs a warning
				// and returns null. While the flag stays true, later calls skip creation as well.
				if(!m_fCreateUserFolder)
				{
					m_fCreateUserFolder = true;

                    // Create and then query
                    string query3 = @"<AddUserFolders><Tree PersonName="""" FolderName=""My Folder""/></AddUserFolders>";

					try
					{
						// The response to the creation request is not read. Only the retry's own
						// lookup decides the result.
						DoRequest(query3);
						return GetUserFolder(name);
					}
					catch (Exception ex)
					{
						s_Logger.Error("Attempt to create user folder failed");
						s_Logger.Error(String.Format(CultureInfo.InvariantCulture, "  Exception: {0}", (ex.InnerException ?? ex).Message));
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Builds a slash-separated path by prepending folder names while walking ParentTree links
		/// up to a folder without a parent. Example: an object "Sales" in folder "Reports", whose
		/// parent "Shared" has no ParentTree, gives "/Shared/Reports/Sales" with fAddSelf true and
		/// "/Shared/Reports" with false. A Tree with no parent and fAddSelf false gives "/".
		/// </summary>
		private string GetPath(OMSObject obj, bool fAddSelf)
		{
			StringBuilder sb = new StringBuilder();

			// Start with the object itself
			if(fAddSelf)
			{
				sb.Append(obj.Name);
			}

			OMSObject folderObj = null;
			// A Tree starts from its ParentTree and any other class starts from the first entry of
			// its Trees association. A non-Tree object must therefore carry Trees with at least
			// one object.
			if(obj.ClassName == "Tree" && obj.Associations.ContainsKey("ParentTree"))
			{
				folderObj = obj.Associations["ParentTree"].Objects[0];
			}
			else if(obj.ClassName != "Tree")
			{
				folderObj = obj.Associations["Trees"].Objects[0];
			}
			while(folderObj != null)
			{
				// Have we really got the object ... 
				if(folderObj.Attributes.Count == 1)
				{
					// ... or was it just a reference to another object?
					OMSObject folderObj2 = GetCachedFolder(folderObj.ID);
					folderObj = folderObj2 != null ? folderObj2 : folderObj;
				}

				// A separator is added only when a segment already exists, so the walk never
				// produces a doubled or trailing slash.
				if(sb.Length > 0)
				{
					sb.Insert(0, '/');
				}

				sb.Insert(0, folderObj.Name);

				// The walk ends at the first folder without a ParentTree association. The leading
				// slash is added after the loop.
				if(folderObj.Associations.ContainsKey("ParentTree"))
				{
					folderObj = folderObj.Associations["ParentTree"].Objects[0];
				}
				else
				{
					folderObj = null;
				}
			}

			// Finally prepend with the root
			sb.Insert(0, '/');

			return sb.ToString();
		}

		/// <summary>
		/// Returns null for IDs that PopulateFolder has not stored yet.
		/// </summary>
		private OMSObject GetCachedFolder(string id)
		{
			if(m_FolderCache.ContainsKey(id))
			{
				return m_FolderCache[id];
			}
			return null;
		}

		/// <summary>
		/// Read by PopulateFolder. When false, members whose IsHidden attribute is "1" are left out
		/// of every cache.
		/// </summary>
		internal bool IncludeHiddenObjects
		{
		    get { return m_IncludeHiddenObjects; }
		    set { m_IncludeHiddenObjects = value; }
		}

		/// <summary>
		/// Finds server components of class omsName whose Name equals name and builds only the
		/// first match. An unknown className or no match returns null. Unlike GetServers, an
		/// exception from a builder is not caught here and reaches the caller.
		/// </summary>
		private string GetServer(string name, string className, string omsName)
		{
			// The name is placed inside the XMLSelect search expression as given. The search
			// element and the templates are joined into one string for GetObjects.
			string path = String.Format(CultureInfo.InvariantCulture,
										@"<XMLSelect search=""*[@Name='{0}']""/>",
										name);

			string templates = String.Format(CultureInfo.InvariantCulture,
				"<Templates>{0}</Templates>",
				"<ServerComponent Name=\"\" ClassIdentifier=\"\">\t<Properties/>\t<AssociatedMachine/>\t<SourceConnections/>\t<ServiceTypes/>\t<UsingComponents/> <SoftwareTrees/></ServerComponent>" +
				"<ServerContext Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" SoftwareVersion=\"\">\t<UsingComponents/>\t<Extensions/>\t<ServiceTypes/></ServerContext>" +
				"<LogicalServer Name=\"\" Desc=\"\" ClassIdentifier=\"\" PublicType=\"\" UsageVersion=\"\">\t<UsingComponents/>\t<Properties/>\t<Extensions/></LogicalServer>" +
				"<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\"> <Domain/>\t<Properties/></TCPIPConnection>" +
				"<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
				"<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
				"<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
				"<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
				"<Machine Name=\"\" UsageVersion=\"\"/>" +
				"<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>");

			// The result order decides which of several same-named components is returned, since
			// only objs[0] is used.
			Collection<OMSObject> objs = m_iOMSObject.GetObjects(omsName, path + templates);
			if(objs.Count > 0)
			{
				switch(className)
				{
					case "Server":
						return BuildServer(objs[0]);

					case "OlapServer":
						return BuildOlapServer(objs[0]);

					case "StoredProcessServer":
						return BuildStoredProcessServer(objs[0]);
				}
			}

			return null;
		}

		/// <summary>
		/// Builds every server component of class omsName whose ClassIdentifier equals classID. The
		/// result is never null: no matches, or an unknown className, give an empty list.
		/// </summary>
		private List<string> GetServers(string className, string omsName, string classID)
		{
			string path = String.Format(CultureInfo.InvariantCulture,
										@"<XMLSelect search=""*[@ClassIdentifier='{0}']""/>",
										classID);

			string templates = String.Format(CultureInfo.InvariantCulture,
				"<Templates>{0}</Templates>",
				"<ServerComponent Name=\"\" ClassIdentifier=\"\">\t<Properties/>\t<AssociatedMachine/>\t<SourceConnections/>\t<ServiceTypes/>\t<UsingComponents/> <SoftwareTrees/></ServerComponent>" +
				"<ServerContext Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" SoftwareVersion=\"\">\t<UsingComponents/>\t<Extensions/>\t<ServiceTypes/></ServerContext>" +
				"<LogicalServer Name=\"\" Desc=\"\" ClassIdentifier=\"\" PublicType=\"\" UsageVersion=\"\">\t<UsingComponents/>\t<Properties/>\t<Extensions/></LogicalServer>" +
				"<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\"> <Domain/>\t<Properties/></TCPIPConnection>" +
				"<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
				"<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
				"<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
				"<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
				"<Machine Name=\"\" UsageVersion=\"\"/>" +
				"<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>");

			List<string> list = new List<string>();

			Collection<OMSObject> objects = m_iOMSObject.GetObjects(omsName, path + templates);
			foreach(OMSObject obj in objects)
			{
				try
				{
					string metaObj = null;

					switch(className)
					{
						case "Server":
							metaObj = BuildServer(obj);
							break;

						case "OlapServer":
							metaObj = BuildOlapServer(obj);
							break;

						case "StoredProcessServer":
							metaObj = BuildStoredProcessServer(obj);
							break;
					}

					// Entries are left out when the builder returns null or when className matches
					// no case, since metaObj then keeps its initial null.
					if(metaObj != null)
						list.Add(metaObj);
				}
				catch (Exception ex)
				{
					// Skip entry in case of error
					LogMetadataError(obj.Name,
									 obj.Attributes["PublicType"],
									 obj.ClassName,
									 obj.ID,
									 ex.Message);
				}
			}
			// Components that threw during building were logged and skipped, so the list may be
			// shorter than the number of objects the service returned.
			return list;
		}
	}
}
