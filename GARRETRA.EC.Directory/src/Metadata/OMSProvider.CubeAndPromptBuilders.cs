using GARRETRA.OMI.Service.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace GARRETRA.EC.Directory.Metadata
{
	/// <summary>
	/// This is the metadata class that can browse the metadata repository of a GARRETRA Workspace Server.
	/// </summary>
	public sealed partial class OMSProvider: Provider, IOMSObject
	{
		#region Object Builder Methods

		/// <summary>
		/// This method constructs the XML package that describes an OLAP Cube object in GARRETRA Metadata.
		/// </summary>
		/// <param name="cube">Represents an instance of an OLAP Cube in GARRETRA Metadata.</param>
		/// <returns>A string representing package of XML that wraps all of the exposed object attributes.</returns>
		private static string BuildCube(OMSObject cube)
		{
			// Returns null when the cube is hidden by its usage version or lacks expected
			// metadata, so callers must treat null as "leave this object out". Any other failure
			// is logged with the object's XML and rethrown.
			try
			{
				// Setup reference pointers
				OMSDictionary<string, string> moCube = cube.Attributes;

				// Check usage version
				VersionChecker vc = new VersionChecker(cube.Name, OMSPropertyName.OMCube, cube.ID, moCube["UsageVersion"]);
				// Check access before any writer is created, so a NoAccess object costs nothing
				// and yields the same null as a skipped one.
				if (vc.AccessAllowed == VersionChecker.eAccess.NoAccess)
					return null;

				// Initialize class file
				StringWriter s = new StringWriter(CultureInfo.InvariantCulture);
				// WriteStartDocument is never called, so the package has no XML declaration and
				// can be embedded as a fragment in a larger document.
				XmlTextWriter xml = new XmlTextWriter(s);

				// Format the content into a class like XML document
				xml.Formatting = Formatting.Indented;
				xml.WriteStartElement(OMSPropertyName.OMCube);

				xml.WriteElementString("Name", moCube["Name"]);
				xml.WriteElementString("Description", moCube["Desc"]);
				xml.WriteElementString("ID", moCube["Id"]);
				// Only Read access gives "True"; every other level that gets this far gives
				// "False". Boolean.ToString writes "True" or "False" with a capital letter.
				xml.WriteElementString("ReadOnly", (vc.AccessAllowed == VersionChecker.eAccess.Read).ToString());
				xml.WriteElementString("CreateDate", moCube["MetadataCreated"]);
				xml.WriteElementString("ModifyDate", moCube["MetadataUpdated"]);

				// Only the first associated schema and that schema's first deployed component are
				// reported. If either association name is missing, the KeyNotFoundException is
				// caught below and the whole cube is skipped.
				OMSObject schema = cube.Associations["AssociatedOLAPSchema"].Objects[0];
				xml.WriteElementString("Schema", schema.Name);
				OMSObject server = schema.Associations["DeployedComponents"].Objects[0];
				xml.WriteElementString("Server", server.Name);

				// Add the Keywords
				ExtractKeywords(cube, ref xml);


				// Flag whether the cube has a time dimension and a year level.
				// We chase the type time UP and not the hierarchies
				// down, prooved more efficient.
				bool time = false, year = false;
				// Only the first dimension typed TIME is inspected; the outer break stops the
				// scan, so a year level in a second time dimension is never seen. The upper-case
				// comparison matches the type in any casing. A dimension with no DimensionType
				// attribute throws KeyNotFoundException, which skips the cube.
				if (cube.Associations.ContainsKey("Dimensions"))
					foreach (OMSObject d in cube.Associations["Dimensions"].Objects)
						if (d.Attributes["DimensionType"].ToUpperInvariant() == "TIME")
						{
							time = true;
							// Levels without a LevelType attribute are passed over instead of
							// failing. The value is compared as the exact string "16", so a padded
							// or differently written value does not match.
							if (d.Associations.ContainsKey("Levels"))
								foreach (OMSObject l in d.Associations["Levels"].Objects)
									if (l.Attributes.ContainsKey("LevelType") && l.Attributes["LevelType"] == "16")
									{
										year = true;
										break;
									}
							// Leaves the dimension loop after the first time dimension, whether or
							// not a year level was found.
							break;
						}
				// Both flags are always written, as "False" when the cube has no Dimensions
				// association.
				xml.WriteElementString("HasTimeDim", time.ToString());
				xml.WriteElementString("HasYearLevel", year.ToString());


				// Add the final closure tag
				xml.WriteEndElement();

				return s.ToString();
			}
			catch (KeyNotFoundException e)
			{
				// A missing attribute or association is treated as malformed metadata. The object
				// is logged and skipped with null, so one bad object does not break the whole
				// listing.
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Skipping Cube Name = {0}, ID = {1}. Unexpected metadata in BuildCube\r\nObject XML:\r\n{2}",
						cube.Name, cube.ID, cube.ToXML()), e);
				return null;
			}
			catch (Exception e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Exception processing Cube Name = {0}, ID = {1}. Exception in BuildCube\r\nObject XML:\r\n{2}",
						cube.Name, cube.ID, cube.ToXML()), e);
				// Unexpected errors are rethrown after logging so the caller decides whether the
				// listing fails.
				throw;
			}
		}

		/// <summary>
		/// This method constructs the XML package that describes a GARRETRA Library object in GARRETRA Metadata.
		/// </summary>
		/// <param name="library">Represents an instance of an GARRETRA Library in GARRETRA Metadata.</param>
		/// <returns>A string representing package of XML that wraps all of the exposed object attributes.</returns>
		private static string BuildLibrary(OMSObject library)
		{
			try
			{
				// Setup reference pointers
				OMSDictionary<string, string> moLibrary = library.Attributes;

				// Check usage version
				VersionChecker vc = new VersionChecker(library.Name, OMSPropertyName.OMLibrary, library.ID, moLibrary["UsageVersion"]);
				// Same access gate as the other builders: NoAccess yields null, as does a skipped
				// object.
				if (vc.AccessAllowed == VersionChecker.eAccess.NoAccess)
					return null;


				// Initialize class file
				StringWriter s = new StringWriter(CultureInfo.InvariantCulture);
				XmlTextWriter xml = new XmlTextWriter(s);

				// Format the content into a class like XML document
				xml.Formatting = Formatting.Indented;
				xml.WriteStartElement(OMSPropertyName.OMLibrary);

				xml.WriteElementString("Name", moLibrary["Name"]);
				xml.WriteElementString("Description", moLibrary["Desc"]);
				xml.WriteElementString("ID", moLibrary["Id"]);
				xml.WriteElementString("ReadOnly", (vc.AccessAllowed == VersionChecker.eAccess.Read).ToString());
				// Libref and Engine are required here; if either is absent the library is skipped
				// through the KeyNotFoundException handler.
				xml.WriteElementString("Libref", moLibrary["Libref"]);
				xml.WriteElementString("Engine", moLibrary["Engine"]);
				xml.WriteElementString("CreateDate", moLibrary["MetadataCreated"]);
				xml.WriteElementString("ModifyDate", moLibrary["MetadataUpdated"]);

				// Add the Keywords
				ExtractKeywords(library, ref xml);

				// Add the final closure tag
				xml.WriteEndElement();

				return s.ToString();
			}
			catch (KeyNotFoundException e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Skipping Library Name = {0}, ID = {1}. Unexpected metadata in BuildLibrary\r\nObject XML:\r\n{2}",
						library.Name, library.ID, library.ToXML()), e);
				return null;
			}
			catch (Exception e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Exception processing Library Name = {0}, ID = {1}. Exception in BuildLibrary\r\nObject XML:\r\n{2}",
						library.Name, library.ID, library.ToXML()), e);
				throw;
			}
		}

		/// <summary>
		/// This method constructs the XML package that describes a Prompt object in GARRETRA Metadata.
		/// </summary>
		/// <param name="prompt">Represents an instance of a Prompt in GARRETRA Metadata.</param>
		/// <returns>A string representing package of XML that wraps all of the exposed object attributes.</returns>
		private static string BuildPrompt(OMSObject prompt)
		{
			try
			{
				// Setup reference pointers
				OMSDictionary<string, string> moPrompt = prompt.Attributes;

				// Check usage version
				VersionChecker vc = new VersionChecker(prompt.Name, OMSPropertyName.Prompt, prompt.ID, moPrompt["UsageVersion"]);
				if (vc.AccessAllowed == VersionChecker.eAccess.NoAccess)
					return null;


				// Initialize class file
				StringWriter s = new StringWriter(CultureInfo.InvariantCulture);
				XmlTextWriter xml = new XmlTextWriter(s);

				// Format the content into a class like XML document
				xml.Formatting = Formatting.Indented;
				xml.WriteStartElement(OMSPropertyName.Prompt);

				xml.WriteElementString("Name", moPrompt["Name"]);
				xml.WriteElementString("Description", moPrompt["Desc"]);
				xml.WriteElementString("ID", moPrompt["Id"]);
				xml.WriteElementString("ReadOnly", (vc.AccessAllowed == VersionChecker.eAccess.Read).ToString());
				xml.WriteElementString("CreateDate", moPrompt["MetadataCreated"]);
				xml.WriteElementString("ModifyDate", moPrompt["MetadataUpdated"]);

				// Add the Keywords
				ExtractKeywords(prompt, ref xml);

				// Add the final closure tag
				xml.WriteEndElement();

				return s.ToString();
			}
			catch (KeyNotFoundException e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Skipping Prompt Name = {0}, ID = {1}. Unexpected metadata in BuildPrompt\r\nObject XML:\r\n{2}",
						prompt.Name, prompt.ID, prompt.ToXML()), e);
				return null;
			}
			catch (Exception e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Exception processing Prompt Name = {0}, ID = {1}. Exception in BuildPrompt\r\nObject XML:\r\n{2}",
						prompt.Name, prompt.ID, prompt.ToXML()), e);
				throw;
			}
		}

		/// <summary>
		/// This method constructs the XML package that describes a PromptGroup object in GARRETRA Metadata.
		/// </summary>
		/// <param name="promptgroup">Represents an instance of a PromptGroup in GARRETRA Metadata.</param>
		/// <returns>A string representing package of XML that wraps all of the exposed object attributes.</returns>
		private static string BuildPromptGroup(OMSObject promptgroup)
		{
			try
			{
				// Setup reference pointers
				OMSDictionary<string, string> moPromptGroup = promptgroup.Attributes;

				// Check usage version
				var vc = new VersionChecker(promptgroup.Name, OMSPropertyName.PromptGroup, promptgroup.ID, moPromptGroup["UsageVersion"]);
				if (vc.AccessAllowed == VersionChecker.eAccess.NoAccess)
					return null;

				// Initialize class file
				var s = new StringWriter(CultureInfo.InvariantCulture);
				var xml = new XmlTextWriter(s);

				// Format the content into a class like XML document
				xml.Formatting = Formatting.Indented;
				xml.WriteStartElement(OMSPropertyName.PromptGroup);

				xml.WriteElementString("Name", moPromptGroup["Name"]);
				xml.WriteElementString("Description", moPromptGroup["Desc"]);
				xml.WriteElementString("ID", moPromptGroup["Id"]);
				xml.WriteElementString("ReadOnly", (vc.AccessAllowed == VersionChecker.eAccess.Read).ToString());
				xml.WriteElementString("CreateDate", moPromptGroup["MetadataCreated"]);
				xml.WriteElementString("ModifyDate", moPromptGroup["MetadataUpdated"]);

				ExtractKeywords(promptgroup, ref xml);

				// Add the final closure tag
				xml.WriteEndElement();

				return s.ToString();
			}
			catch (KeyNotFoundException e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Skipping PromptGroup Name = {0}, ID = {1}. Unexpected metadata in BuildPromptGroup\r\nObject XML:\r\n{2}",
						promptgroup.Name, promptgroup.ID, promptgroup.ToXML()), e);
				return null;
			}
			catch (Exception e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Exception processing PromptGroup Name = {0}, ID = {1}. Exception in BuildPromptGroup\r\nObject XML:\r\n{2}",
						promptgroup.Name, promptgroup.ID, promptgroup.ToXML()), e);
				throw;
			}
		}

		/// <summary>
		/// This method constructs the XML package that describes a Dashboard object in GARRETRA Metadata.
		/// </summary>
		/// <param name="dashboard">Represents an instance of a Dashboard in GARRETRA Metadata.</param>
		/// <returns>A string representing package of XML that wraps all of the exposed object attributes.</returns>
		private static string BuildDashboard(OMSObject dashboard)
		{
			try
			{
				// Setup reference pointers
				OMSDictionary<string, string> moDashboard = dashboard.Attributes;

				// Check usage version
				VersionChecker vc = new VersionChecker(dashboard.Name, OMSPropertyName.Dashboard, dashboard.ID, moDashboard["UsageVersion"]);
				if (vc.AccessAllowed == VersionChecker.eAccess.NoAccess)
					return null;

				// Initialize class file
				StringWriter s = new StringWriter(CultureInfo.InvariantCulture);
				XmlTextWriter xml = new XmlTextWriter(s);

				// Format the content into a class like XML document
				xml.Formatting = Formatting.Indented;
				xml.WriteStartElement(OMSPropertyName.Dashboard);

				xml.WriteElementString("Name", moDashboard["Name"]);
				xml.WriteElementString("Description", moDashboard["Desc"]);
				xml.WriteElementString("ID", moDashboard["Id"]);
				xml.WriteElementString("ReadOnly", (vc.AccessAllowed == VersionChecker.eAccess.Read).ToString());
				xml.WriteElementString("CreateDate", moDashboard["MetadataCreated"]);
				xml.WriteElementString("ModifyDate", moDashboard["MetadataUpdated"]);

				// The optional dashboard properties below are written only when they have a
				// non-empty value. Consumers must treat a missing element as unset, not as empty.
				string hasPrompts = dashboard.GetAttributeFromPath(@"Properties\hasPrompts\DefaultValue");

				if (!string.IsNullOrEmpty(hasPrompts))
				{
					xml.WriteElementString("HasPrompts", hasPrompts);
				}

				string width = dashboard.GetAttributeFromPath(@"Properties\width\DefaultValue");
				if (!string.IsNullOrEmpty(width))
				{
					xml.WriteElementString("Width", width);
				}

				string height = dashboard.GetAttributeFromPath(@"Properties\height\DefaultValue");
				if (!string.IsNullOrEmpty(height))
				{
					xml.WriteElementString("Height", height);
				}

				string runtimes = dashboard.GetAttributeFromPath(@"Properties\runtimes\DefaultValue");
				if (!string.IsNullOrEmpty(runtimes))
				{
					xml.WriteElementString("Runtimes", runtimes);
				}

				// Add the ResponsibleParties references
				ExtractResponsibleParties(dashboard, ref xml);
				// Add the Keywords
				ExtractKeywords(dashboard, ref xml);

				// Add the final closure tag
				xml.WriteEndElement();

				return s.ToString();
			}
			catch (KeyNotFoundException e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Skipping Dashboard Name = {0}, ID = {1}. Unexpected metadata in BuildDashboard\r\nObject XML:\r\n{2}",
						dashboard.Name, dashboard.ID, dashboard.ToXML()), e);
				return null;
			}
			catch (Exception e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Exception processing Dashboard Name = {0}, ID = {1}. Exception in BuildDashboard\r\nObject XML:\r\n{2}",
						dashboard.Name, dashboard.ID, dashboard.ToXML()), e);
				throw;
			}
		}

		/// <summary>
		/// This method constructs the XML package that describes a Indicator object in GARRETRA Metadata.
		/// </summary>
		/// <param name="indicator">Represents an instance of a Indicator in GARRETRA Metadata.</param>
		/// <returns>A string representing package of XML that wraps all of the exposed object attributes.</returns>
		private static string BuildIndicator(OMSObject indicator)
		{
			try
			{
				// Setup reference pointers
				OMSDictionary<string, string> moIndicator = indicator.Attributes;

				// Check usage version
				VersionChecker vc = new VersionChecker(indicator.Name, OMSPropertyName.Indicator, indicator.ID, moIndicator["UsageVersion"]);
				if (vc.AccessAllowed == VersionChecker.eAccess.NoAccess)
					return null;

				// Initialize class file
				StringWriter s = new StringWriter(CultureInfo.InvariantCulture);
				XmlTextWriter xml = new XmlTextWriter(s);

				// Format the content into a class like XML document
				xml.Formatting = Formatting.Indented;
				xml.WriteStartElement(OMSPropertyName.Indicator);

				xml.WriteElementString("Name", moIndicator["Name"]);
				xml.WriteElementString("Description", moIndicator["Desc"]);
				xml.WriteElementString("ID", moIndicator["Id"]);
				xml.WriteElementString("ReadOnly", (vc.AccessAllowed == VersionChecker.eAccess.Read).ToString());
				xml.WriteElementString("CreateDate", moIndicator["MetadataCreated"]);
				xml.WriteElementString("ModifyDate", moIndicator["MetadataUpdated"]);

				// Same optional-property rule as for dashboards: an element appears only when its
				// DefaultValue is non-empty.
				string hasPrompts = indicator.GetAttributeFromPath(@"Properties\hasPrompts\DefaultValue");
				if (!string.IsNullOrEmpty(hasPrompts))
				{
					xml.WriteElementString("HasPrompts", hasPrompts);
				}

				string width = indicator.GetAttributeFromPath(@"Properties\width\DefaultValue");
				if (!string.IsNullOrEmpty(width))
				{
					xml.WriteElementString("Width", width);
				}

				string height = indicator.GetAttributeFromPath(@"Properties\height\DefaultValue");
				if (!string.IsNullOrEmpty(height))
				{
					xml.WriteElementString("Height", height);
				}

				// The source property is displayType, but the element is named DisplayType.
				string indicatorDisplayType = indicator.GetAttributeFromPath(@"Properties\displayType\DefaultValue");
				if (!string.IsNullOrEmpty(indicatorDisplayType))
				{
					xml.WriteElementString("DisplayType", indicatorDisplayType);
				}

				// Add the ResponsibleParties references
				ExtractResponsibleParties(indicator, ref xml);
				// Add the Keywords
				ExtractKeywords(indicator, ref xml);

				// Add the final closure tag
				xml.WriteEndElement();

				return s.ToString();
			}
			catch (KeyNotFoundException e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Skipping Indicator Name = {0}, ID = {1}. Unexpected metadata in BuildIndicator\r\nObject XML:\r\n{2}",
						indicator.Name, indicator.ID, indicator.ToXML()), e);
				return null;
			}
			catch (Exception e)
			{
				if (s_Logger.IsErrorEnabled)
					s_Logger.Error(String.Format(CultureInfo.CurrentCulture,
						"Exception processing Indicator Name = {0}, ID = {1}. Exception in BuildIndicator\r\nObject XML:\r\n{2}",
						indicator.Name, indicator.ID, indicator.ToXML()), e);
				throw;
			}
		}

		#endregion    

		#region Helper Methods

		/// <summary>
		/// Writes a ResponsibleParties element holding one ResponsibleParty per party that has a
		/// linked person. The outer element is opened only when the association has at least one
		/// object. Parties without persons are dropped, so the element can still end up empty.
		/// </summary>
		private static void ExtractResponsibleParties(OMSObject omsObject, ref XmlTextWriter xml)
		{
			if (omsObject.Associations.ContainsKey("ResponsibleParties") && omsObject.Associations["ResponsibleParties"].Objects.Count > 0)
			{
				xml.WriteStartElement("ResponsibleParties");

				foreach (OMSObject entity in omsObject.Associations["ResponsibleParties"].Objects)
				{
					// Role is read before the person check, so a party with no Role attribute
					// throws KeyNotFoundException even if it has no person. This causes the caller
					// to skip the whole object.
					string role = entity.Attributes["Role"];
					if (entity.Associations.ContainsKey("Persons") && entity.Associations["Persons"].Objects.Count > 0)
					{
						// Only the first person of each party is reported.
						var person = entity.Associations["Persons"].Objects[0];
						xml.WriteStartElement("ResponsibleParty");
						xml.WriteAttributeString("Name", person.Name);
						// Falls back to the account Name when DisplayName is null, empty or
						// whitespace. A person with no DisplayName attribute at all throws
						// KeyNotFoundException.
						xml.WriteAttributeString("DisplayName", string.IsNullOrWhiteSpace(person.Attributes["DisplayName"]) ? person.Name : person.Attributes["DisplayName"]);
						xml.WriteAttributeString("Role", role);
						xml.WriteEndElement();
					}
				}

				xml.WriteEndElement();
			}
		}

		/// <summary>
		/// This method inspects the incoming metadata passed to it to determine if there
		/// are any Keyword references associated with the incoming omsObject object. 
		/// We are only looking for the Keyword references, not the full object graph.
		/// </summary>
		/// <param name="omsObject">Represents an object from GARRETRA Metadata to investigate for
		/// Keyword references.</param>
		/// <param name="xml">Represents the XmlTextWriter we are writing our output to. This
		/// method specifically looks for the Associations/Keyword element in the GARRETRA Metadata object.</param>
		static private void ExtractKeywords(OMSObject omsObject, ref XmlTextWriter xml)
		{
			// The Keywords element is written whenever the association exists, so an empty
			// association still gives an empty Keywords element. When there is no association,
			// nothing is written.
			if (omsObject.Associations.ContainsKey("Keywords"))
			{
				xml.WriteStartElement("Keywords");
				OMSAssociation ass = omsObject.Associations["Keywords"];
				for (int i = 0; i < ass.Objects.Count; i++)
				{
					OMSObject keyword = ass.Objects[i];
					// Element names are positional, so three keywords become key0, key1 and key2
					// in association order. The index is formatted with the invariant culture, so
					// the names never carry culture-specific digits.
					xml.WriteElementString(
						string.Format(System.Globalization.CultureInfo.CurrentCulture.NumberFormat, "key{0}",
						i.ToString(System.Globalization.CultureInfo.InvariantCulture)), keyword.Name);
				}
				xml.WriteEndElement();
			}
		}

		#endregion

		#region IOMSObject Members

		/// <summary>
		/// Initializes the cache that maps each object type to its resolved entity lists by path.
		/// </summary>
		private void InitCache()
		{
			// Initialize the cache
			m_Cache = new Dictionary<string, Dictionary<string, List<string>>>(StringComparer.CurrentCultureIgnoreCase);
			// Each object type must be seeded here, because the cache is read and written by
			// indexing on the type name, and an unseeded type would throw KeyNotFoundException.
			// The type keys and the path keys both ignore case under the current culture, so
			// "/Shared" and "/shared" share one entry.
			m_Cache[OMSPropertyName.OMFolder] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.OMCube] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.OMDataset] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.OMFile] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.OMLibrary] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.StoredProcess] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.InformationMap] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.EGProject] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.SGAWorkspace] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			// These three types are keyed by literal names, not by OMSPropertyName constants.
			// Lookups must use exactly these spellings, apart from case.
			m_Cache["AMOExcelDocument"] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache["AMOWordDocument"] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache["AMOPPDocument"] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.Report] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.Dashboard] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.Indicator] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.Prompt] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.PromptGroup] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.StMReport] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
			m_Cache[OMSPropertyName.BIReport] = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
		}

		/// <summary>
		/// Builds the "/" listing: the component's root folder trees in association order, followed
		/// by the user's own folder. The listing is stored under the folder cache.
		/// </summary>
		private void PopulateRootFolders()
		{
			List<string> result = new List<string>();
			string data;
			// Initialize parameters
			string templateObject = "<Templates><SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\">\t<SoftwareTrees/>\t<Properties/>\t<PropertyGroups/>   <PropertySets/>\t<DeployedComponents/></SoftwareComponent>" +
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
				"<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">\t<TransformationSources/>   <ResponsibleParties/>\t<Trees/>\t<Keywords/>\t<Properties/>\t<ExternalIdentities/></Transformation>" +
				"\t<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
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
				"<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"> <Notes/> <Keywords/> <ExternalIdentities/></Document>" +
				"<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
				"<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
				"<PropertySet Name=\"\" PropertySetName=\"\"> <SetProperties/></PropertySet>" +
				"<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
				"<PropertyGroup Name=\"\">\t<Properties/></PropertyGroup>" +
				"<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
				"<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\"> <SourceConnections/></DeployedComponent>" +
				"<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\"> <Domain/>\t<Properties/></TCPIPConnection>" +
				"<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
				"<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/></Templates>";
			// The prototype asks only for the Subtrees of the software component. The template
			// lists the attributes and associations returned for each class reached, so a field
			// the builders read must appear in the template or it will be missing.
			string prototypeXML = @"<Subtrees/>";

			// Retrieve the content package
			OMSObject results = m_iOMSObject.GetObject(OMSPropertyName.SoftwareComponent, m_BIPServiceID, prototypeXML, templateObject);

			// The SoftwareTrees association must be present. A missing key throws out of this
			// method, because it is outside the per-folder handler.
			foreach (OMSObject folder in results.Associations["SoftwareTrees"].Objects)
			{
				// Each folder is guarded on its own, so one malformed tree is logged and skipped
				// while the rest of the roots are still listed.
				try
				{
					// Add it to our Dictionary if it is a folder
					if (folder.Attributes["PublicType"] == "Folder")
					{
						// A null result means the folder was excluded and is not added.
						data = BuildFolder(folder, true, false);
						if (data != null)
							result.Add(data);
					}

				}
				catch (Exception e)
				{
					LogMetadataError(folder.Name, folder.Attributes["PublicType"], folder.ClassName, folder.ID, e.Message);
				}
			}

			// Get the users My Folder
			data = GetUserFolder("My Folder");
			// The user's folder always comes after the shared roots. It is omitted when the lookup
			// returns null.
			if (data != null)
				result.Add(data);

			// Cache the "/" entity list
			m_Cache[OMSPropertyName.OMFolder].Add("/", result);
		}
		#endregion
	}
}
