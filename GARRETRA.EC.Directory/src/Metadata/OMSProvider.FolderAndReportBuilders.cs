using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using GARRETRA.EC.Directory.WebServices;
using SASOMI;
using log4net;


namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>
    ///	<para>Implements the <see cref="GARRETRA.EC.Directory.Metadata.IOMSObject" /> interface to wrap the complexity
    /// of GARRETRA Metadata and present a clean and simple interface for working with the metadata repository</para>
    /// </summary> 
    public sealed partial class OMSProvider : Metadata.Provider, IOMSObject
    {

        /// <summary>
        /// Utility function to go get the BIP and WIP service IDs needed to operate
        /// </summary>
        private void GetServices()
        {
            // Create one XmlDocument used for all extraction, in an effort to minimize memory usage
            XmlDocument xm = new XmlDocument();
            // Resolving is turned off so that loading XML returned by the server never fetches
            // external entities or DTDs.
            xm.XmlResolver = null;

            // Get the XML from OMI for the BIP Service
            string sBIPServices;
            // This matches on the exact Name attribute, so a renamed component is not found and
            // the method throws below.
            string sSearch = "<XMLSelect search=\"*[@Name='BIP Service']\"/>";
            m_iOMI.GetMetadataObjects(m_FoundationID, "SoftwareComponent", out sBIPServices, "GARRETRA", c_OMSFlags, sSearch);

            // Extract the ID for the first entry (subsequent ones would be cluster entries) 
            xm.LoadXml(sBIPServices);
            // LastChild holds the result list of the query. No children means the search returned
            // nothing this session can see.
            if (xm.LastChild.HasChildNodes == false)
            {
                // If the PUBLIC user had any authorization basic, this error could not occur
                if (m_OMSPerson == null)
                    throw new MetadataException(eErrorCode.UserNotDefined, "PUBLIC user is lacking basic authorization to continue");
                else
                    throw new MetadataException(eErrorCode.CorruptMetadata, "BIP Service Software Component is missing");
            }
            // Only the first match is used. Any further entries are ignored.
            XmlNode xEntry = xm.LastChild.ChildNodes[0];
            // A missing Id attribute makes this a NullReferenceException, which is not caught here
            // and reaches the caller.
            this.m_BIPServiceID = xEntry.Attributes["Id"].Value;

            // Attempt to look up the WIP Service
            try
            {
                // The WIP lookup is optional. Every failure from here on is logged and swallowed,
                // so GetServices still succeeds with only the BIP service ID set.
                s_Logger.Info("Searching for WIP URL");
                Uri uri = this.GetSoftwareComponentURI("Web Infra Platfrm Soap Svcs", true);
                // A null URI leaves m_WIPURI and the unsecured registry untouched, so they keep
                // whatever values they had before.
                if (uri == null)
                    s_Logger.Info("WIP Software Component not found");
                else
                {
                    // WIP URI found, so initialize the ReadOnly service collection if successful
                    this.m_WIPURI = uri.ToString();
                    s_Logger.Info("WIP URI is: " + m_WIPURI);
                    // The registry is built from the string form of the URI, with null for the
                    // second argument.
                    this.m_ServiceRegistryUnsecured = new WebServices.RallaDex(new Uri(m_WIPURI), null);
                }
            }
            catch (Exception e)
            {
                // Swallowing here keeps a missing or unreachable WIP from blocking the metadata
                // connection.
                s_Logger.Error("Exception while connecting to WIP.", e);
            }
        }

        /// <summary>
        /// Examine the exception and determine wether it means the session has been lost
        /// </summary>
        /// <param name="ex"></param>
        /// <returns>True if one of the errors that indicate session timeout</returns>
        private bool NeedRestore(Exception ex)
        {
            // A disconnected COM object while connected means the session has been lost
            COMException c = ex as COMException;
            // A lost session is reported only while the state is Connected. Restore changes the
            // state before reconnecting, so the same COM error raised during a reconnect returns
            // false and cannot trigger a nested restore.
            if (c != null && c.ErrorCode == -2147417848 && this.m_State == eConnectionState.Connected)
            {
                // Any other exception, or this error code in any other state, is left for the
                // caller to handle as an ordinary failure.
                return true;
            }

            // None of the cases in which we need to restore a lost session were found
            return false;
        }

        /// <summary>
        /// Handle the re-establishing of a lost session, transparently if possible
        /// </summary>
        private void Restore()
        {
            // The warning is logged before any state changes, so the log shows the restore even if
            // Connect then throws.
            s_Logger.Warn("Lost connection detected - automatic restore initiated");
            // The state must change before Connect is called. NeedRestore checks it, so errors
            // raised while reconnecting are not treated as another lost session.
            m_State = eConnectionState.Restore;
            // Both references are cleared before Connect, so no reference from the lost session is
            // still held even if Connect fails partway.
            m_iOMSObject = null;
            m_Connection = null;
            // Exceptions from Connect are not caught here and reach the caller of Restore.
            this.Connect();
        }

        /// <summary>
        ///	Debugging function used to log metadata failure messages from invalid
        ///	objects that are suspected of being in existance in SMC.
        /// </summary>
        /// <param name="name">An attribute that holds the name of the object</param>
        /// <param name="publicType">An attribute that holds the publicType of the object, also known as type</param>
        /// <param name="className">The metadata className of the object</param>
        /// <param name="id">The metadata ID of the object</param>
        /// <param name="msg">The issue in question</param>
        private static void LogMetadataError(string name, string publicType, string className, string id, string msg)
        {
            // Empty or null names and types are logged as a placeholder. className and id are
            // logged exactly as passed.
            name = String.IsNullOrEmpty(name) ? "<no value>" : name;
            publicType = String.IsNullOrEmpty(publicType) ? "<no value>" : publicType;

            s_Logger.Warn(c_BadMetadata);
            s_Logger.Warn(String.Format(CultureInfo.InvariantCulture, "  Name = {0}, PublicType = {1}, Class = {2}, ID = {3}", name, publicType, className, id));
            s_Logger.Warn(String.Format(CultureInfo.InvariantCulture, "  Exception: {0}", msg));
        }
        /// <summary>
        /// This overload produces the same output but takes its message from the exception and adds
        /// the stack trace.
        /// </summary>
        private static void LogMetadataError(string name, string publicType, string className, string id, Exception e)
        {
            name = String.IsNullOrEmpty(name) ? "<no value>" : name;
            publicType = String.IsNullOrEmpty(publicType) ? "<no value>" : publicType;

            s_Logger.Warn(c_BadMetadata);
            s_Logger.Warn(String.Format(CultureInfo.InvariantCulture, "  Name = {0}, PublicType = {1}, Class = {2}, ID = {3}", name, publicType, className, id));
            s_Logger.Warn(String.Format(CultureInfo.InvariantCulture, "  Exception: {0}", e.Message));
            s_Logger.Warn(e.StackTrace);
        }

        /// <summary>
        ///	Returns the XML for a folder object returned by the search or browse methods.
        /// </summary>
        ///	<param name="tree">Object holding the metadata of an OMSFolder.</param>
        /// <param name="fRoot">True if folder is a Registered Root.</param>
        /// <param name="fPersonal">True if folder is a Personal Folder.</param>
        /// <returns>The generated XML for the OMSFolder</returns>
        private string BuildFolder(OMSObject tree, bool fRoot, bool fPersonal)
        {
            // Every Build method follows one rule. A KeyNotFoundException, meaning a required
            // attribute or association is missing, is logged and returns null so the object is
            // skipped. Any other exception is logged and rethrown. Callers must treat a null
            // result as "omit this object".
            try
            {
                var amap = tree.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(tree.Name, "OMFolder", tree.ID, amap["UsageVersion"]);
                // Hidden objects return null before any XML is written, so the caller sees them
                // the same way as skipped objects.
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                // The invariant culture keeps the output the same whatever the server locale is.
                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;
                xw.WriteStartElement("OMFolder");
                xw.WriteElementString("Name", tree.Name);
                xw.WriteElementString("ID", tree.ID);
                xw.WriteElementString("Description", amap["Desc"]);
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);

                // RootPath is written only for registered roots. Other folders have no RootPath
                // element.
                if (fRoot)
                    xw.WriteElementString("RootPath", this.GetPath(tree, true));

                string sType;
                string sReadOnly;
                // System trees are always read-only, and so are personal folders. Other folders
                // are read-only only when access is Read. System and Personal write lowercase
                // "true", while Normal folders write "True" or "False" from bool.ToString, so
                // readers of ReadOnly should compare without regard to case.
                switch (amap["TreeType"])
                {
                    case "System":
                        sType = "System";
                        sReadOnly = "true";
                        break;
                    default:
                        if (fPersonal)
                        {
                            sType = "Personal";
                            sReadOnly = "true";
                        }
                        else
                        {
                            sType = "Normal";
                            sReadOnly = (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString();
                        }
                        break;
                }


                xw.WriteElementString("Type", sType);
                xw.WriteElementString("ReadOnly", sReadOnly);
                // Responsible parties and keywords are added as child elements before OMFolder is
                // closed. Calling them after WriteEndElement would place them outside the object.
                ExtractResponsibleParties(tree, ref xw);
                ExtractKeywords(tree, ref xw);
                xw.WriteEndElement();
                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping Folder Name = {0}, ID = {1}, fRoot = {2}, fPersonal = {3}. Unexpected metadata in BuildFolder\r\nObject XML:\r\n{4}",
                        tree.Name, tree.ID, fRoot.ToString(CultureInfo.InvariantCulture), fPersonal.ToString(CultureInfo.InvariantCulture), tree.ToXML()), e);

                // Folders can also be returned from the various association enumerators, and those should likely not throw exceptions
                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing Folder Name = {0}, ID = {1}, fRoot = {2}, fPersonal = {3}. Exception in BuildFolder\r\nObject XML:\r\n{4}",
                        tree.Name, tree.ID, fRoot.ToString(CultureInfo.InvariantCulture), fPersonal.ToString(CultureInfo.InvariantCulture), tree.ToXML()), e);

                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }


        /// <summary>
        ///	Returns the XML for a stored process object returned by the search or browse methods.
        /// </summary>
        ///	<param name="sp">Object holding the metadata of a StoredProcess.</param>
        /// <returns>The generated XML for the StoredProcess</returns>
        private static string BuildSP(OMSObject sp)
        {
            try
            {
                var amap = sp.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(sp.Name, "StoredProcess", sp.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;
                xw.WriteStartElement("StoredProcess");
                // Name and ID come from the attribute map here. BuildFolder uses the object
                // properties instead.
                xw.WriteElementString("Name", amap["Name"]);
                xw.WriteElementString("Description", amap["Desc"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);

                // Look up the ServerName from its association to a ServerContext
                string sServerName = sp.GetAttributeFromPath(@"ComputeLocations\*\UsedByComponents\class=ServerContext\Name");
                if (String.IsNullOrEmpty(sServerName))
                    sServerName = sp.GetAttributeFromPath(@"ComputeLocations\class=ServerContext\Name");
                xw.WriteElementString("Server", sServerName);
                // For example, major 3 and minor 0 give "3.0".
                xw.WriteElementString("Version", String.Format(CultureInfo.InvariantCulture, "{0}.{1}", omh.MajorVersion, omh.MinorVersion));

                // HasPrompts means that this StoredProcess has parameters that need to be set
                if (sp.Associations.ContainsKey("Prompts") && sp.Associations["Prompts"].Objects.Count > 0)
                    xw.WriteElementString("HasPrompts", "True");

                // Is it streaming or non-streaming, and does it use the package concept for output
                if (sp.Associations.ContainsKey("Notes"))
                {
                    foreach (OMSObject m_omsObjs in sp.Associations["Notes"].Objects)
                    {
                        // A note without a TextRole attribute throws KeyNotFoundException, which
                        // skips the whole stored process and not just that note.
                        if (m_omsObjs.Attributes["TextRole"] == "StoredProcessConfiguration")
                        {
                            string configStr = m_omsObjs.Attributes["StoredText"];
                            XmlDocument configDoc = new XmlDocument();
                            configDoc.XmlResolver = null;
                            // Malformed configuration XML throws an XmlException. That goes to the
                            // general catch and is rethrown, not skipped.
                            configDoc.LoadXml(configStr);
                            XmlNode resultCapabilities = configDoc.SelectSingleNode("StoredProcess/ResultCapabilities");
                            // If several notes carry the configuration role, each one adds its own
                            // Streaming and Package elements.
                            if (resultCapabilities != null)
                            {
                                xw.WriteElementString("Streaming", resultCapabilities.Attributes["Streaming"].Value);
                                xw.WriteElementString("Package", resultCapabilities.Attributes["Package"].Value);
                            }
                        }
                    }
                }

                ExtractResponsibleParties(sp, ref xw);
                ExtractKeywords(sp, ref xw);

                // Close up shop
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping StoredProcess Name = {0}, ID = {1}. Unexpected metadata in BuildSP\r\nObject XML:\r\n{2}",
                        sp.Name, sp.ID, sp.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing StoredProcess Name = {0}, ID = {1}. Exception in BuildSP\r\nObject XML:\r\n{2}",
                        sp.Name, sp.ID, sp.ToXML()), e);

                throw;
            }
        }

        /// <summary>
        /// Code to generate the Project XML for SMV-shaped objects
        /// </summary>
        /// <param name="project">The project object to extract from</param>
        /// <param name="className">The class name of this object, used as the element name</param>
        /// <returns>The XML for this object, or NULL if it is hidden or its metadata is unexpected</returns>
        private string BuildProject(OMSObject project, string className)
        {
            try
            {
                var amap = project.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(project.Name, className, project.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;
                // Debug logging lets a failing project be identified even when the later error
                // text is cut off.
                s_Logger.DebugFormat("Building project named {0}, ID = {1}", amap["Name"], amap["Id"]);

                // The class name passed in becomes the element name, so one builder serves several
                // project-shaped classes.
                xw.WriteStartElement(className);
                xw.WriteElementString("Name", amap["Name"]);
                xw.WriteElementString("Description", amap["Desc"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);

                // Handle the transformation sources
                if (project.Associations.ContainsKey("TransformationSources"))
                {
                    string sDBPath;
                    OMSAssociation assoc;
                    OMSObject omLib;
                    string sLocation;

                    // Sources is written whenever the association exists, even if it produces no
                    // child elements.
                    xw.WriteStartElement("Sources");
                    OMSAssociation sources = project.Associations["TransformationSources"];
                    foreach (OMSObject source in sources.Objects)
                    {
                        // Check for missing PublicType, which might happen in a filtered public mode
                        if (!source.Attributes.ContainsKey("PublicType"))
                        {
                            s_Logger.WarnFormat("Skipping TransformationSource. PublicType attribute not found for TransformSource with ID = {0}, in project named {1}", amap["Id"], amap["Name"]);
                            continue;
                        }

                        switch (source.Attributes["PublicType"])
                        {
                            case "Table":
                                {
                                    // Only the first table package is used. If the association is
                                    // missing, KeyNotFoundException skips the whole project.
                                    OMSObject tablePackage = source.Associations["TablePackage"].Objects[0];

                                    // Process accordingly based on the package type
                                    assoc = null;
                                    sLocation = string.Empty;
                                    switch (tablePackage.ClassName)
                                    {
                                        // A DatabaseSchema reaches its library through the first
                                        // UsedByPackages entry, and the library supplies both the
                                        // name and the deployed servers. A GARRETRALibrary serves
                                        // directly as its own library.
                                        case "DatabaseSchema":
                                            OMSObject localLibrary = tablePackage.Associations["UsedByPackages"].Objects[0];
                                            assoc = localLibrary.Associations["DeployedComponents"];
                                            sLocation = localLibrary.Name;
                                            break;
                                        case "GARRETRALibrary":
                                            assoc = tablePackage.Associations["DeployedComponents"];
                                            sLocation = tablePackage.Name;
                                            break;
                                        // Any other package class leaves assoc null, so the source
                                        // is logged and left out. The project itself is still
                                        // built.
                                        default:
                                            break;
                                    }
                                    if (assoc != null)
                                    {
                                        // Only the first deployed component names the server in
                                        // the path.
                                        omLib = assoc.Objects[0];

                                        // For example, server "GARRETRAApp", library "Sales" and table
                                        // "ORDERS" give "GARRETRAApp/Sales/ORDERS".
                                        sDBPath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}", omLib.Name, sLocation, source.Attributes["GARRETRATableName"]);
                                        xw.WriteElementString("Dataset", sDBPath);
                                    }
                                    else
                                    {
                                        s_Logger.WarnFormat("Skipping TransformationSource for project ID {0}. No server found for datasource ID = {1}", amap["Id"], source.Attributes["Id"]);
                                    }
                                }
                                break;
                            case "Cube":
                                // These public types are written as their metadata path from
                                // GetPath, under an element named for the type.
                                sDBPath = this.GetPath(source, true);
                                xw.WriteElementString("OMCube", sDBPath);
                                break;
                            case "StoredProcess":
                                sDBPath = this.GetPath(source, true);
                                xw.WriteElementString("StoredProcess", sDBPath);
                                break;
                            case "InformationMap.Relational":
                                sDBPath = this.GetPath(source, true);
                                xw.WriteElementString("InformationMap", sDBPath);
                                break;
                            case "Report":
                                sDBPath = this.GetPath(source, true);
                                xw.WriteElementString("Report", sDBPath);
                                break;
                            default:
                                // Unknown types are logged and left out. This does not fail the
                                // project.
                                s_Logger.WarnFormat("Skipping TransformationSource for project ID {0}. Unexpected PublicType {1}", amap["Id"], source.Attributes["PublicType"]);
                                break;
                        }
                    }
                    xw.WriteEndElement();
                }

                // Projects get keywords but no responsible parties.
                ExtractKeywords(project, ref xw);
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping Project Name = {0}, ID = {1}, ClassName = {2}. Unexpected metadata in BuildProject\r\nObject XML:\r\n{3}",
                        project.Name, project.ID, className, project.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing Project Name = {0}, ID = {1}, ClassName = {2}. Exception in BuildProject\r\nObject XML:\r\n{3}",
                        project.Name, project.ID, className, project.ToXML()), e);

                throw;
            }
        }

        /// <summary>
        ///	Returns the XML for a document object returned by the search or browse methods.
        /// </summary>
        ///	<param name="file">Object holding the metadata of an OMSFile.</param>
        /// <returns>The generated XML for the OMSFile</returns>
        private static string BuildFile(OMSObject file)
        {
            try
            {
                OMSDictionary<string, string> amap = file.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(file.Name, "Document", file.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;

                xw.WriteStartElement("File");
                xw.WriteElementString("Name", amap["Name"]);
                xw.WriteElementString("Description", amap["Desc"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);

                ExtractResponsibleParties(file, ref xw);
                ExtractKeywords(file, ref xw);
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping File Name = {0}, ID = {1}. Unexpected metadata in BuildFile\r\nObject XML:\r\n{2}",
                        file.Name, file.ID, file.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing File Name = {0}, ID = {1}. Exception in BuildFile\r\nObject XML:\r\n{2}",
                        file.Name, file.ID, file.ToXML()), e);

                throw;
            }
        }


        /// <summary>
        ///	Returns the XML for a report object returned by the search or browse methods.
        /// </summary>
        ///	<param name="report">Object holding the metadata of an OMSReport.</param>
        /// <returns>The generated XML for the OMSReport</returns>
        private static string BuildReport(OMSObject report)
        {
            try
            {
                OMSDictionary<string, string> amap = report.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(report.Name, "Report", report.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;

                xw.WriteStartElement("Report");
                xw.WriteElementString("Name", amap["Name"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);
                xw.WriteElementString("Description", amap["Desc"]);
                // GUID comes from the first external identity and is written only when non-empty.
                // Absent means no identifier is recorded.
                if (!string.IsNullOrEmpty(report.GetAttributeFromPath(@"ExternalIdentities\*\Identifier")))
                    xw.WriteElementString("GUID", report.GetAttributeFromPath(@"ExternalIdentities\*\Identifier"));

                ExtractResponsibleParties(report, ref xw);
                ExtractKeywords(report, ref xw);

                // Close up shop
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping Report Name = {0}, ID = {1}. Unexpected metadata in BuildReport\r\nObject XML:\r\n{2}",
                        report.Name, report.ID, report.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing Report Name = {0}, ID = {1}. Exception in BuildReport\r\nObject XML:\r\n{2}",
                        report.Name, report.ID, report.ToXML()), e);

                throw;
            }
        }

        /// <summary>
        ///	Returns the XML for a StMReport object returned by the search or browse methods.
        /// </summary>
        ///	<param name="report">Object holding the metadata of a StMReport.</param>
        /// <returns>The generated XML for the StMReport</returns>
        private static string BuildStMReport(OMSObject report)
        {
            try
            {
                OMSDictionary<string, string> amap = report.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(report.Name, "StMReport", report.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;

                xw.WriteStartElement("StMReport");
                xw.WriteElementString("Name", amap["Name"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);
                // URI is required, so a missing one skips the report through KeyNotFoundException.
                // URIType is optional.
                xw.WriteElementString("URI", amap["URI"]);
                if (amap.ContainsKey("URIType"))
                    xw.WriteElementString("URIType", amap["URIType"]);
                // Unlike the other report builders, StMReport adds no responsible parties or
                // keywords.
                xw.WriteElementString("Description", amap["Desc"]);
                if (!string.IsNullOrEmpty(report.GetAttributeFromPath(@"ExternalIdentities\*\Identifier")))
                    xw.WriteElementString("GUID", report.GetAttributeFromPath(@"ExternalIdentities\*\Identifier"));

                // Close up shop
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping StMReport Name = {0}, ID = {1}. Unexpected metadata in BuildStMReport\r\nObject XML:\r\n{2}",
                        report.Name, report.ID, report.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing StMReport Name = {0}, ID = {1}. Exception in BuildStMReport\r\nObject XML:\r\n{2}",
                        report.Name, report.ID, report.ToXML()), e);

                throw;
            }
        }

        /// <summary>
        ///	Returns the XML for a BIReport object returned by the search or browse methods.
        /// </summary>
        ///	<param name="report">Object holding the metadata of a BIReport.</param>
        /// <returns>The generated XML for the BIReport</returns>
        private static string BuildBIReport(OMSObject report)
        {
            try
            {
                OMSDictionary<string, string> amap = report.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(report.Name, "BIReport", report.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;

                xw.WriteStartElement("BIReport");
                xw.WriteElementString("Name", amap["Name"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);
                xw.WriteElementString("Description", amap["Desc"]);
                if (!string.IsNullOrEmpty(report.GetAttributeFromPath(@"ExternalIdentities\*\Identifier")))
                    xw.WriteElementString("GUID", report.GetAttributeFromPath(@"ExternalIdentities\*\Identifier"));
                ExtractResponsibleParties(report, ref xw);
                ExtractKeywords(report, ref xw);

                // Close up shop
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping BIReport Name = {0}, ID = {1}. Unexpected metadata in BuildBIReport\r\nObject XML:\r\n{2}",
                        report.Name, report.ID, report.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing BIReport Name = {0}, ID = {1}. Exception in BuildBIReport\r\nObject XML:\r\n{2}",
                        report.Name, report.ID, report.ToXML()), e);

                throw;
            }
        }

        /// <summary>
        ///	Returns the XML for an information map object returned by the search or browse methods.
        /// </summary>
        ///	<param name="imap">Object holding the metadata of an InformationMap.</param>
        /// <returns>The generated XML for the InformationMap</returns>
        private static string BuildIMap(OMSObject imap)
        {
            try
            {
                OMSDictionary<string, string> amap = imap.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(imap.Name, "InformationMap", imap.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;
                xw.WriteStartElement("InformationMap");
                xw.WriteElementString("Name", amap["Name"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);
                xw.WriteElementString("Description", amap["Desc"]);

                // For an IMap the transformation source is the database table or multidimensional fact table upon
                // which it's based.
                if (imap.Associations.ContainsKey("TransformationSources"))
                {
                    OMSAssociation aTransSources = imap.Associations["TransformationSources"];
                    // The first transformation source alone decides the data type. PhysicalTable
                    // means Relational, and any other class means Multidimensional. No DataType is
                    // written when the association is absent.
                    OMSObject firstSource = aTransSources.Objects[0];
                    if (firstSource.ClassName == "PhysicalTable")
                        xw.WriteElementString("DataType", "Relational");
                    else
                        xw.WriteElementString("DataType", "Multidimensional");
                }

                ExtractResponsibleParties(imap, ref xw);
                ExtractKeywords(imap, ref xw);

                // Close up shop
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping IMap Name = {0}, ID = {1}. Unexpected metadata in BuildIMap\r\nObject XML:\r\n{2}",
                        imap.Name, imap.ID, imap.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing IMap Name = {0}, ID = {1}. Exception in BuildIMap\r\nObject XML:\r\n{2}",
                        imap.Name, imap.ID, imap.ToXML()), e);

                throw;
            }
        }

        /// <summary>
        ///	Returns the XML for a table object returned by the search or browse methods.
        /// </summary>
        ///	<param name="dataset">Object holding the metadata of a table.</param>
        /// <returns>The generated XML for the OMDataset.</returns>
        private static string BuildDataset(OMSObject dataset)
        {
            try
            {
                var amap = dataset.Attributes;

                // Check authorization to view if instructed
                VersionChecker omh = new VersionChecker(dataset.Name, "OMDataset", dataset.ID, amap["UsageVersion"]);
                if (omh.AccessAllowed == VersionChecker.eAccess.Hide)
                    return null;

                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;

                xw.WriteStartElement("OMDataset");
                xw.WriteElementString("Name", amap["Name"]);
                // Name is written twice, once as Name and once as DisplayName. TableName carries
                // the GARRETRATableName attribute, and a missing one skips the table.
                xw.WriteElementString("TableName", amap["GARRETRATableName"]);
                xw.WriteElementString("DisplayName", amap["Name"]);
                xw.WriteElementString("Description", amap["Desc"]);
                xw.WriteElementString("ID", amap["Id"]);
                xw.WriteElementString("ReadOnly", (omh.AccessAllowed == VersionChecker.eAccess.Read).ToString());
                xw.WriteElementString("CreateDate", amap["MetadataCreated"]);
                xw.WriteElementString("ModifyDate", amap["MetadataUpdated"]);

                // Need to use this sequence to determine if it's in a library or package
                if (dataset.Associations.ContainsKey("TablePackage"))
                {
                    OMSObject libSource = null;
                    // Only the first table package is considered.
                    OMSObject databaseSchema = dataset.Associations["TablePackage"].Objects[0];
                    // A GARRETRALibrary is the library itself. A DatabaseSchema must reach one through
                    // UsedByPackages, or the table is skipped.
                    if (databaseSchema.ClassName == "GARRETRALibrary")
                        libSource = databaseSchema;
                    else if (databaseSchema.ClassName == "DatabaseSchema")
                    {
                        if (databaseSchema.Associations.ContainsKey("UsedByPackages"))
                            libSource = databaseSchema.Associations["UsedByPackages"].Objects[0];
                        else
                        {
                            s_Logger.Warn("Did not find a UsedByPackages association for a DatabaseSchema. Cannot determine library for table: " + amap["GARRETRATableName"]);
                            s_Logger.Warn(String.Format("Skipping table because it cannot be accessed. Name = {0}, ID = {1}", dataset.Name, dataset.ID));
                            return null;
                        }
                    }
                    else
                        s_Logger.Warn("Object type of object in TablePackage association unknown for table: " + amap["GARRETRATableName"] + ". Type is: " + databaseSchema.ClassName);

                    if (libSource != null)
                    {
                        // Engine is optional on the library.
                        if (libSource.Attributes.ContainsKey("Engine"))
                            xw.WriteElementString("Engine", libSource.Attributes["Engine"]);

                        // Write the library that holds the dataset
                        xw.WriteElementString("Library", libSource.Name);

                        // Get the association to the server that this is deployed on
                        if (libSource.Associations.ContainsKey("DeployedComponents"))
                        {
                            xw.WriteStartElement("Servers");
                            // One Server element is written for each deployed component, in
                            // association order.
                            foreach (var deployedServerRef in libSource.Associations["DeployedComponents"].Objects)
                                xw.WriteElementString("Server", deployedServerRef.Name);
                            xw.WriteEndElement();
                        }
                        else
                        {
                            // A library without deployed servers cannot be opened, so the table is
                            // skipped and returns null just like a hidden object.
                            s_Logger.Warn("Did not find a DeployedComponents association in the library for table: " + amap["GARRETRATableName"]);
                            s_Logger.Warn(String.Format("Skipping table because it cannot be accessed. Name = {0}, ID = {1}", dataset.Name, dataset.ID));
                            return null;
                        }
                    }
                }
                else
                {
                    // Without a TablePackage there is no way to find the library, so the table is
                    // omitted.
                    s_Logger.Warn("Did not find a TablePackage association. Cannot determine library for table: " + amap["GARRETRATableName"]);
                    s_Logger.Warn(String.Format("Skipping table because it cannot be accessed. Name = {0}, ID = {1}", dataset.Name, dataset.ID));
                    return null;
                }

                // Responsible parties and keywords come last, after the library and server
                // details.
                ExtractResponsibleParties(dataset, ref xw);
                ExtractKeywords(dataset, ref xw);
                xw.WriteEndElement();

                return sw.ToString();
            }
            catch (KeyNotFoundException e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Skipping Dataset Name = {0}, ID = {1}. Unexpected metadata in BuildDataset\r\nObject XML:\r\n{2}",
                        dataset.Name, dataset.ID, dataset.ToXML()), e);

                return null;
            }
            catch (Exception e)
            {
                // If error logging is enabled, dump the metadata to review
                if (s_Logger.IsErrorEnabled)
                    s_Logger.Error(String.Format("Exception processing Dataset Name = {0}, ID = {1}. Exception in BuildDataset\r\nObject XML:\r\n{2}",
                        dataset.Name, dataset.ID, dataset.ToXML()), e);

                throw;
            }
        }

    }
}
