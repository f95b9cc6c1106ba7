/*
 * Reads configuration values and web-application URLs out of the metadata model by sending XML
 * select requests and walking the objects that come back. Most methods build a request string that
 * puts a search clause in front of a Templates block and pass it to GetObjects, called through the
 * IOMSObject interface. They then read a value from the first match with GetAttributeFromPath,
 * mostly from the "Application Configuration" property set's DefaultValue attributes.
 * GetServicePublicConfigurationProperty is the only method here that keeps state: it fills the
 * m_WebServiceConfigurationProperties cache, keyed by class identifier, with key/value pairs
 * parsed from a stored text note. The eWebApplication overloads map the enum through
 * s_DirectiveNames and hand off to the string overloads.
 */
namespace GARRETRA.EC.Directory.Metadata
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Globalization;
    using log4net;
    using Utilities;

    // <summary>
    // Object handler specific for handling the OMS (BI) metadata model
    // </summary>
    public sealed partial class OMSProvider : Provider, IOMSObject
    {
        /// <summary>
        /// Returns a specific property value from a software component
        /// </summary>
        /// <param name="softwareComponentName">Software component name to search</param>
        /// <param name="propertyName">Name of property value to find</param>
        /// <returns>
        /// Value of property from software component.
        /// If software component doesn't exist, returns nothing.
        /// If property on software component is not found, returns an empty string.
        /// </returns>
        public string GetPropertyFromSoftwareComponent(string softwareComponentName, string propertyName)
        {
            // validate parameters to avoid sending a null to web service
            if (string.IsNullOrWhiteSpace(softwareComponentName))
            {
                // Null, empty and whitespace-only names are rejected here with
                // ArgumentOutOfRangeException rather than ArgumentNullException, so a caller that
                // catches by type must expect this one.
                throw new ArgumentOutOfRangeException("softwareComponentName", "Software component cannot be null or empty.");
            }

            // The property name is checked only after the component name, so when both are blank
            // the error names softwareComponentName.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentOutOfRangeException("propertyName", "Property name cannot be null or empty.");
            }

            // This debug entry is written only after both arguments pass validation, so rejected
            // calls leave no trace in the log.
            s_Logger.Debug("Entered GetPropertyFromSoftwareComponent(componentName=" + softwareComponentName + ", propertyName=" + propertyName + ").");

            // The component name is placed between single quotes in a "contains" search, so "Foo"
            // gives @Name contains 'Foo' and can match several components, not just one named
            // exactly "Foo".
            string template = @"<XMLSelect search=""@Name contains '" + softwareComponentName +
                              @"'""/><Templates><ServiceComponent Name="""" PublicType="""" UsageVersion=""""> <PropertySets/> <Trees/></ServiceComponent><PropertySet Name="""" PropertySetName=""""> <SetProperties/></PropertySet><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><DeployedComponent Name="""" PublicType="""" UsageVersion=""""> <SourceConnections/></DeployedComponent><TCPIPConnection Name="""" HostName="""" Port="""" ApplicationProtocol="""" CommunicationProtocol="""" Service=""""> <Domain/>	<Properties/></TCPIPConnection><AuthenticationDomain Name="""" PublicType="""" UsageVersion=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""" SoftwareVersion="""" SpecVersion="""" >	<SoftwareTrees/>	<Properties/>	<PropertySets/>	<PropertyGroups/>	<DeployedComponents/></SoftwareComponent><PropertyGroup Name="""">	<GroupedProperties/></PropertyGroup><PropertySet Name="""">	<SetProperties/></PropertySet><Tree Name="""">	<SoftwareComponents/>	<Members/></Tree></Templates>";

            // The type argument "SoftwareComponent" goes with the search clause above, and the
            // result is a collection that may be empty or hold more than one object.
            Collection<OMSObject> softwareComponentObjects = ((IOMSObject)this).GetObjects("SoftwareComponent", template);

            // When nothing matches, the method falls through to return null, which callers can
            // tell apart from whatever GetAttributeFromPath returns for a missing property.
            if (softwareComponentObjects.Count > 0)
            {
                // Several matches are not an error; this only logs them, and the first object in
                // the returned order wins.
                if (softwareComponentObjects.Count > 1)
                {
                    s_Logger.Debug("Retrieved more than one software component for " +
                                    softwareComponentName + ". Using first one.");
                }

                // The path walks from the component to its PropertySets, into the set named
                // "Application Configuration", through SetProperties to the named property, and
                // reads its DefaultValue; for propertyName "x" the path is
                // "PropertySets/Application Configuration/SetProperties/x/DefaultValue".
                return softwareComponentObjects[0].GetAttributeFromPath(@"PropertySets/Application Configuration/SetProperties/" + propertyName + "/DefaultValue");
            }

            // Reached only when the search matched no software component.
            return null;
        }

        /// <summary>
        /// Returns a specific key property value from a resource file contained within infrastructure
        /// </summary>
        /// <param name="classIdentifier">Class identifier of the software component</param>
        /// <param name="propertyName">Name of property value to find</param>
        /// <returns>
        /// Value of property from software component.
        /// If software component doesn't exist, returns nothing.
        /// If property on software component is not found, returns an empty string.
        /// </returns>
        public string GetServicePublicConfigurationProperty(string classIdentifier, string propertyName)
        {
            // The cache is consulted first, and the metadata is queried only when no entry exists
            // for this class identifier and the provider reports a connection; when not connected
            // and nothing is cached, the method returns null.
            s_Logger.DebugFormat("Called GetServicePublicConfigurationProperty(classID = {0}, prop = {1}", classIdentifier, propertyName);

            // Check if we have a cached dictionary
            if (!m_WebServiceConfigurationProperties.ContainsKey(classIdentifier) && this.IsConnected)
            {
                // Cache entry doesn't exist, add it.
                s_Logger.Debug("ClassIdentifier not found. Adding new dictionary.");
                // StringDictionary treats keys case-insensitively, so later lookups by
                // propertyName ignore case, and keys differing only by case count as duplicates
                // when the note is parsed.
                StringDictionary properties = new StringDictionary();
                // The entry goes into the cache before the query runs, so if the query finds no
                // component, no Notes or no note text, the empty dictionary stays and later calls
                // for this class identifier return null without querying again.
                m_WebServiceConfigurationProperties.Add(classIdentifier, properties);

                // Here the match is exact on ClassIdentifier rather than a "contains" on Name, and
                // the template asks only for the component's Notes and the TextStore attributes,
                // including StoredText.
                string template =
                    @"<XMLSelect search=""@ClassIdentifier = '" + classIdentifier +
                    @"'""/><Templates><SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""">   <Notes/></SoftwareComponent><TextStore Name="""" PublicType="""" UsageVersion="""" StoredText=""""/></Templates>";

                // Logged before the query so a slow or failing call can be tied to the class
                // identifier in the log.
                s_Logger.DebugFormat("Querying metadata for SoftwareComponent with classID = {0}", classIdentifier);
                // An exception from this call is not inside the try below, so it propagates
                // without the error log line written there.
                Collection<OMSObject> softwareComponentObjects = ((IOMSObject)this).GetObjects("SoftwareComponent", template);

                // With no match the else branch only logs; the empty cached dictionary then makes
                // the final lookup return null.
                if (softwareComponentObjects.Count > 0)
                {
                    // Only the first of several matching components is parsed; notes on the others
                    // are ignored.
                    if (softwareComponentObjects.Count > 1)
                    {
                        s_Logger.Debug("Retrieved more than one software component for class Identifier. Using first one.");
                    }

                    // Process properties                    
                    OMSObject softwareComponent = softwareComponentObjects[0];
                    // A component without a Notes association ends the call with null while its
                    // empty cache entry remains.
                    if (!softwareComponent.Associations.ContainsKey("Notes"))
                    {
                        // This path returns before the final cache lookup, so it returns null even
                        // if an earlier call had filled the cache.
                        s_Logger.Debug("Did not locate Notes association on SoftwareComponent.");
                        return null;
                    }

                    // The try covers only the parsing of notes, so it logs parse failures with
                    // context before rethrowing them.
                    try
                    {
                        // Every note is visited, so if more than one note carries the matching
                        // name, all of them feed the same dictionary.
                        foreach (OMSObject note in softwareComponent.Associations["Notes"].Objects)
                        {
                            // The note name must match exactly and with this case; notes with
                            // other names are skipped.
                            if (note.Name == "Public Configuration Properties")
                            {
                                // A matching note without StoredText ends the whole call with
                                // null, even if an earlier matching note already added properties.
                                if (!note.Attributes.ContainsKey("StoredText"))
                                {
                                    s_Logger.Debug("Did not locate StoredText attribute on Public Configuraiton Properties note object.");
                                    return null;
                                }

                                // The text is used as stored: keys and values are not trimmed, so
                                // a line "a = 1" stores key "a " with value " 1".
                                string text = note.Attributes["StoredText"];
                                // The stored text holds one "key=value" per line. Both '\r' and
                                // '\n' end a line, and the blank pieces this leaves are skipped.
                                string[] propertyNames = text.Split(new[] { '\r', '\n' });
                                // The logged count is of split pieces, not properties:
                                // "a=1\r\nb=2" splits into "a=1", "" and "b=2", so it logs 3 for
                                // two properties.
                                s_Logger.DebugFormat("Found {0} properties in public configuration properties text store.", propertyNames.GetLength(0));

                                // Pieces are processed in text order, which decides which value a
                                // repeated key keeps.
                                foreach (string currentProperty in propertyNames)
                                {
                                    // Whitespace-only pieces and pieces without '=' are dropped; a
                                    // line like "=v" passes and stores an empty key.
                                    if (!string.IsNullOrWhiteSpace(currentProperty) && currentProperty.IndexOf('=') >= 0)
                                    {
                                        // Only the first two pieces are used, so "a=b=c" stores
                                        // "b". A line with no '=' is skipped.
                                        string[] pair = currentProperty.Split('=');

                                        // The first occurrence of a key wins; for "a=1" then
                                        // "A=2", the second is reported as a duplicate because the
                                        // dictionary ignores case.
                                        if (!properties.ContainsKey(pair[0]))
                                        {
                                            // Values are written to the debug log as they are
                                            // stored, so anything in this note appears in the log
                                            // when debug logging is on.
                                            s_Logger.DebugFormat("Adding property: key = {0}, value = {1}", pair[0], pair[1]);
                                            // pair[1] always exists here because the piece
                                            // contains at least one '=', so the split yields at
                                            // least two parts.
                                            properties.Add(pair[0], pair[1]);
                                        }
                                        else
                                        {
                                            // We found a key twice
                                            s_Logger.Error("Key found twice in Public Configuration Properties. Key name = " + pair[0]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged before rethrowing so the class identifier's failure is recorded
                        // even if the caller swallows the exception; the empty or partly filled
                        // cache entry is kept.
                        s_Logger.Error("Error while processing Public Configuration Properties.", ex);
                        // A bare throw rethrows the same exception with its original stack trace.
                        throw;
                    }
                }
                else
                {
                    // No component with this class identifier exists; the empty cached dictionary
                    // stops later calls from querying again.
                    s_Logger.Debug("Did not find any softwareComponents.");
                }
            }
            // Get the property from our cache
            if (m_WebServiceConfigurationProperties.ContainsKey(classIdentifier) && m_WebServiceConfigurationProperties[classIdentifier].ContainsKey(propertyName))
            {
                // This serves both a dictionary just filled above and one cached by an earlier
                // call; the lookup ignores case because of StringDictionary.
                string result = m_WebServiceConfigurationProperties[classIdentifier][propertyName];
                // The value is logged in full at debug level.
                s_Logger.DebugFormat("Found value. Returning property value {0} for property {1}", result, propertyName);
                // A value stored from a line like "k=" is an empty string and is returned as such,
                // not as null.
                return result;
            }
            // Reached when not connected and nothing is cached, when the cached dictionary is
            // empty, or when the key is absent.
            s_Logger.DebugFormat("Did not find item for classId {0} for property {1}", classIdentifier, propertyName);
            // Callers cannot tell "no component", "no such key" and "not connected" apart, because
            // each gives null.
            return null;
        }

        /// <summary>
        /// Returns a specific property value from the GARRETRA Application Infrastructure software component
        /// </summary>
        /// <param name="propertyName">Name of property value to find</param>
        /// <returns>
        /// Value of property from software component.
        /// If software component doesn't exist, returns nothing.
        /// If property on software component is not found, returns an empty string.
        /// </returns>
        public string GetGARRETRAApplicationInfrastructureProperty(string propertyName)
        {
            // The search name is fixed, but it is still a "contains" match, so any component whose
            // name includes it can be returned.
            string template =
                @"<XMLSelect search=""@Name contains 'GARRETRA Application Infrastructure'""/><Templates><ServiceComponent Name="""" PublicType="""" UsageVersion=""""> <PropertySets/> <Trees/></ServiceComponent><PropertySet Name="""" PropertySetName=""""> <SetProperties/></PropertySet><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><DeployedComponent Name="""" PublicType="""" UsageVersion=""""> <SourceConnections/></DeployedComponent><TCPIPConnection Name="""" HostName="""" Port="""" ApplicationProtocol="""" CommunicationProtocol="""" Service=""""> <Domain/>	<Properties/></TCPIPConnection><AuthenticationDomain Name="""" PublicType="""" UsageVersion=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""" SoftwareVersion="""" SpecVersion="""" >	<SoftwareTrees/>	<Properties/>	<PropertySets/>	<PropertyGroups/>	<DeployedComponents/></SoftwareComponent><PropertyGroup Name="""">	<GroupedProperties/></PropertyGroup><PropertySet Name="""">	<SetProperties/></PropertySet><Tree Name="""">	<SoftwareComponents/>	<Members/></Tree></Templates>";

            // Unlike GetPropertyFromSoftwareComponent, this neither validates input nor logs, so a
            // null or blank propertyName goes into the path as it is.
            Collection<OMSObject> softwareComponentObjects = ((IOMSObject)this).GetObjects("SoftwareComponent", template);

            // Several matches are not reported here; the first in returned order is used silently.
            if (softwareComponentObjects.Count > 0)
            {
                // The same "Application Configuration" path is read as in
                // GetPropertyFromSoftwareComponent, only from a fixed component.
                return softwareComponentObjects[0].GetAttributeFromPath(@"PropertySets/Application Configuration/SetProperties/" + propertyName + "/DefaultValue");
            }

            // Reached only when no matching component was returned.
            return null;
        }

        /// <summary>
        /// Returns a specific property value for the VA software component
        /// </summary>
        /// <param name="configurationPropertyName">Name of property value to look up.</param>
        /// <returns>
        /// Value of property from Visual Analytics software component for the specific VA GARRETRA repository.
        /// If software component doesn't exist, returns nothing.
        /// If property on software component is not found, returns an empty string.
        /// </returns>
        public string GetVAConfigurationProperty(string configurationPropertyName)
        {
            // The component is chosen by the fixed class identifier "vacommon", not by name, and
            // only the named property's DefaultValue is read.
            s_Logger.DebugFormat("GetVAConfigurationProperty({0}) called", configurationPropertyName);

            // string.Format with the invariant culture only inserts the large template block into
            // {0}; the search clause itself is fixed and takes no caller input.
            string template = string.Format(CultureInfo.InvariantCulture, "<XMLSELECT Search = \"SoftwareComponent[@ClassIdentifier='vacommon']\"/><Templates>{0}</Templates>", @"<SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""">	<SoftwareTrees/>	<Properties/>	<PropertyGroups/>   <PropertySets/>	<DeployedComponents/></SoftwareComponent><Tree Name="""" Desc="""" TreeType="""" UsageVersion="""" PublicType="""" MetadataCreated="""" MetadataUpdated="""">	<ParentTree/>	<Documents/>	<Keywords/></Tree><Document Name="""" URI="""" Id="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name="""" TextRole="""" StoredText=""""/><ExternalIdentity Name="""" Identifier=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><Extension Name="""" Value="""" UsageVersion=""""/><ServerContext Name=""""/><ServerComponent Name=""""/><LogicalServer Name=""""><UsedByComponents/></LogicalServer><GARRETRALibrary Name="""" Desc="""" Libref="""" Engine="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<DeployedComponents/></GARRETRALibrary><ClassifierMap Name="""" Desc="""" TransformRole="""" MetadataCreated="""" MetadataUpdated="""" UsageVersion="""" IsHidden="""" PublicType="""">	<TransformationSources/>	<ComputeLocations/>	<Extensions/>	<ClassifierTargets/>	<Trees/>	<Keywords/> <Notes/> <Prompts/> <ResponsibleParties/></ClassifierMap><TextStore Name="""" StoredText=""""/><Transformation Name="""" Desc="""" TransformRole="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<TransformationSources/>   <ResponsibleParties/>	<Trees/>	<Keywords/>	<Properties/>	<ExternalIdentities/></Transformation>	<ExternalIdentity Name="""" Identifier=""""/><Keyword Name=""""/><Report Name="""" ReportType="""" UsageVersion="""">  <Trees/></Report><PhysicalTable Name="""" Desc="""" GARRETRATableName="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<TablePackage/>	<Keywords/> <Trees/></PhysicalTable><DatabaseSchema Name="""" SchemaName="""">  <UsedByPackages/></DatabaseSchema><Cube Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<AssociatedOLAPSchema/>   <Dimensions/>	<Keywords/> <Trees/></Cube><Dimension Name="""" DimensionType="""">   <Levels/></Dimension><SharedDimension Name="""" DimensionType="""">   <Levels/></SharedDimension><Level Name="""" LevelType="""" /><OLAPSchema Name="""" PublicType="""">	<DeployedComponents/></OLAPSchema><DatabaseSchema Name="""" SchemaName="""">  <DeployedComponents/>  <UsedByPackages/></DatabaseSchema><ServerComponent Name="""">  <SourceConnections/></ServerComponent><GARRETRAClientConnection Name="""">  <Libraries/></GARRETRAClientConnection><Prompt Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""/><PromptGroup Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""/><ResponsibleParty Name="""" Role="""">  <Persons Name=""""/></ResponsibleParty><File Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""/><Person Name="""" DisplayName=""""/><Document Name="""" URI="""" Id="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name="""" TextRole="""" StoredText=""""/><ExternalIdentity Name="""" Identifier=""""/><PrimaryType PublicType=""""/><Document Name="""" URI="""" Id="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name="""" TextRole="""" StoredText=""""/><ExternalIdentity Name="""" Identifier=""""/><PropertySet Name="""" PropertySetName=""""> <SetProperties/></PropertySet><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><PropertyGroup Name="""">	<Properties/></PropertyGroup><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><DeployedComponent Name="""" PublicType="""" UsageVersion=""""> <SourceConnections/></DeployedComponent><TCPIPConnection Name="""" HostName="""" Port="""" ApplicationProtocol="""" CommunicationProtocol="""" Service=""""> <Domain/>	<Properties/></TCPIPConnection><AuthenticationDomain Name="""" PublicType="""" UsageVersion=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/>");

            // Returns every SoftwareComponent whose ClassIdentifier equals "vacommon", in the
            // order the metadata service gives.
            Collection<OMSObject> softwareComponents = ((IOMSObject)this).GetObjects("SoftwareComponent", template);
            // No match ends the call with null before any path is read.
            if (softwareComponents.Count < 1)
            {
                s_Logger.Debug("Did not find the Visual Analytics SoftwareComponent. Returning null.");
                return null;
            }

            // Several matches are logged at info level, a higher level than in the sibling
            // methods, and the first one is still used.
            if (softwareComponents.Count > 1)
            {
                s_Logger.InfoFormat("{0} instances of vacommon softwarecomponent found. Using first one found.", softwareComponents.Count);
            }

            // The choice of component rests entirely on the order GetObjects returns.
            OMSObject vaSoftwareComponent = softwareComponents[0];
            s_Logger.DebugFormat("Calling GetAttributeFromPath for 'PropertySets/Application Configuration/SetProperties/{0}/DefaultValue'", configurationPropertyName);
            // For configurationPropertyName "p" the path read is "PropertySets/Application
            // Configuration/SetProperties/p/DefaultValue".
            string value = vaSoftwareComponent.GetAttributeFromPath(@"PropertySets/Application Configuration/SetProperties/" + configurationPropertyName + "/DefaultValue");

            // A null result is logged as the text "<null>" so it can be told apart from an empty
            // string in the log.
            s_Logger.DebugFormat("Property value is: {0}", value == null ? "<null>" : value);

            // The value is returned exactly as GetAttributeFromPath gave it, null included.
            return value;
        }

        // <summary>
        // Returns a list of HRefs from the BI Web Application Directives
        // </summary>
        // <param name="directiveName">Name of the directive to search for.</param>
        // <returns></returns>
        // <remarks></remarks>
        public ReadOnlyCollection<string> GetDirectiveURIs(string directiveName)
        {
            // The list collects one entry per matching ServiceComponent and is returned read-only,
            // so callers get an empty collection, not null, when nothing matches.
            List<string> list = new List<string>();

            // Everything, including building the request, runs inside this try, so any failure
            // reaches the caller as a MetadataException.
            try
            {
                // directiveName is used in a "contains" search, so a short name can match several
                // directives, each adding an entry.
                string template =
                    @"<XMLSelect search=""@Name contains '" + directiveName +
                    @"'""/><Templates><ServiceComponent Name="""" PublicType="""" UsageVersion=""""> <PropertySets/> <Trees/></ServiceComponent><PropertySet Name="""" PropertySetName=""""> <SetProperties/></PropertySet><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><DeployedComponent Name="""" PublicType="""" UsageVersion=""""> <SourceConnections/></DeployedComponent><TCPIPConnection Name="""" HostName="""" Port="""" ApplicationProtocol="""" CommunicationProtocol="""" Service=""""> <Domain/>	<Properties/></TCPIPConnection><AuthenticationDomain Name="""" PublicType="""" UsageVersion=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""" SoftwareVersion="""" SpecVersion="""" >	<SoftwareTrees/>	<Properties/>	<PropertySets/>	<PropertyGroups/>	<DeployedComponents/></SoftwareComponent><PropertyGroup Name="""">	<GroupedProperties/></PropertyGroup><PropertySet Name="""">	<SetProperties/></PropertySet><Tree Name="""">	<SoftwareComponents/>	<Members/></Tree></Templates>";

                // Here the type argument is "ServiceComponent", unlike the software-component
                // lookups above.
                Collection<OMSObject> objs = ((IOMSObject)this).GetObjects("ServiceComponent", template);

                // This probably isn't going to happen, but it generates an
                // exception below, so...
                if (objs.Count < 1)
                {
                    // Returns the empty read-only list rather than throwing when nothing matches.
                    return list.AsReadOnly();
                }

                // Objects are visited in returned order, so the list order follows the metadata
                // service's order.
                foreach (OMSObject o in objs)
                {
                    // Reads the DefaultValue of the "uri" property in each directive's "Directive"
                    // property set.
                    string href = o.GetAttributeFromPath(
                        @"PropertySets/Directive/SetProperties/uri/DefaultValue");
                    // The value is added as returned, without a null or empty check, so the list
                    // can hold such entries.
                    list.Add(href);
                }
            }
            catch (Exception ex)
            {
                // Any exception, whatever its real cause, is wrapped with the XMLParse code,
                // keeping the original as the inner exception.
                throw new MetadataException(eErrorCode.XMLParse,
                    @"Error parsing BI Web Application Directives", ex);
            }

            // The list is wrapped by AsReadOnly, so callers cannot add or remove entries through
            // the returned collection.
            return list.AsReadOnly();
        }

        /// <summary>
        /// Returns the URI associated with the software component with the specified name
        /// </summary>
        /// <param name="softwareComponent">Name of the software component</param>
        /// <param name="fLooseSearch">If true, this method will search for an occurrance
        /// of softwareComponent in the software component name</param>
        /// <returns>The URI of the software component, or null if the software component
        /// did not exist or more than one was found.</returns>
        //         
        // Summary: Returns the URI with the Software Component Name.
        //Sample Web Service Message:  
        // <XMLSELECT Search = "SoftwareComponent[@Name='Web Report Studio']"/><Templates><SoftwareComponent Name="" Desc="" PublicType="" UsageVersion="">   <SoftwareTrees/>   <Properties/>    <PropertyGroups/>    <PropertySets/>   <DeployedComponents/></SoftwareComponent>...</Templates>
        //Behavior Notes: Search attempts to find the @Name exactly as displayed in GARRETRA Management Console
        //Returns Uri if exactly one softwareComponent is found, otherwise null.
        //Note that not everything is returned with the object.
        public Uri GetSoftwareComponentURI(string softwareComponent, bool fLooseSearch)
        {
            // Only null and empty are rejected; a whitespace-only name goes into the search as it
            // is.
            if (string.IsNullOrEmpty(softwareComponent))
            {
                throw new ArgumentNullException("softwareComponent");
            }

            // The template fills {0} with ":" when fLooseSearch is true and with nothing
            // otherwise, so "Web Report Studio" gives @Name=:'Web Report Studio' or @Name='Web
            // Report Studio'; {1} is the name and {2} the template block.
            string template = string.Format(CultureInfo.InvariantCulture, "<XMLSELECT Search = \"SoftwareComponent[@Name={0}'{1}']\"/><Templates>{2}</Templates>",
                fLooseSearch ? ":" : string.Empty,
                softwareComponent,
                @"<SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""">	<SoftwareTrees/>	<Properties/>	<PropertyGroups/>   <PropertySets/>	<DeployedComponents/></SoftwareComponent><Tree Name="""" Desc="""" TreeType="""" UsageVersion="""" PublicType="""" MetadataCreated="""" MetadataUpdated="""">	<ParentTree/>	<Documents/>	<Keywords/></Tree><Document Name="""" URI="""" Id="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name="""" TextRole="""" StoredText=""""/><ExternalIdentity Name="""" Identifier=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><Extension Name="""" Value="""" UsageVersion=""""/><ServerContext Name=""""/><ServerComponent Name=""""/><LogicalServer Name=""""><UsedByComponents/></LogicalServer><GARRETRALibrary Name="""" Desc="""" Libref="""" Engine="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<DeployedComponents/></GARRETRALibrary><ClassifierMap Name="""" Desc="""" TransformRole="""" MetadataCreated="""" MetadataUpdated="""" UsageVersion="""" IsHidden="""" PublicType="""">	<TransformationSources/>	<ComputeLocations/>	<Extensions/>	<ClassifierTargets/>	<Trees/>	<Keywords/> <Notes/> <Prompts/> <ResponsibleParties/></ClassifierMap><TextStore Name="""" StoredText=""""/><Transformation Name="""" Desc="""" TransformRole="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<TransformationSources/>   <ResponsibleParties/>	<Trees/>	<Keywords/>	<Properties/>	<ExternalIdentities/></Transformation>	<ExternalIdentity Name="""" Identifier=""""/><Keyword Name=""""/><Report Name="""" ReportType="""" UsageVersion="""">  <Trees/></Report><PhysicalTable Name="""" Desc="""" GARRETRATableName="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<TablePackage/>	<Keywords/> <Trees/></PhysicalTable><DatabaseSchema Name="""" SchemaName="""">  <UsedByPackages/></DatabaseSchema><Cube Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion="""">	<AssociatedOLAPSchema/>   <Dimensions/>	<Keywords/> <Trees/></Cube><Dimension Name="""" DimensionType="""">   <Levels/></Dimension><SharedDimension Name="""" DimensionType="""">   <Levels/></SharedDimension><Level Name="""" LevelType="""" /><OLAPSchema Name="""" PublicType="""">	<DeployedComponents/></OLAPSchema><DatabaseSchema Name="""" SchemaName="""">  <DeployedComponents/>  <UsedByPackages/></DatabaseSchema><ServerComponent Name="""">  <SourceConnections/></ServerComponent><GARRETRAClientConnection Name="""">  <Libraries/></GARRETRAClientConnection><Prompt Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""/><PromptGroup Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""/><ResponsibleParty Name="""" Role="""">  <Persons Name=""""/></ResponsibleParty><File Name="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""/><Person Name="""" DisplayName=""""/><Document Name="""" URI="""" Id="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name="""" TextRole="""" StoredText=""""/><ExternalIdentity Name="""" Identifier=""""/><PrimaryType PublicType=""""/><Document Name="""" URI="""" Id="""" Desc="""" MetadataCreated="""" MetadataUpdated="""" PublicType="""" UsageVersion=""""> <Notes/> <Keywords/> <ExternalIdentities/></Document><TextStore Name="""" TextRole="""" StoredText=""""/><ExternalIdentity Name="""" Identifier=""""/><PropertySet Name="""" PropertySetName=""""> <SetProperties/></PropertySet><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><PropertyGroup Name="""">	<Properties/></PropertyGroup><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><DeployedComponent Name="""" PublicType="""" UsageVersion=""""> <SourceConnections/></DeployedComponent><TCPIPConnection Name="""" HostName="""" Port="""" ApplicationProtocol="""" CommunicationProtocol="""" Service=""""> <Domain/>	<Properties/></TCPIPConnection><AuthenticationDomain Name="""" PublicType="""" UsageVersion=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/>");

            // All matches are fetched so their number can be checked below.
            Collection<OMSObject> softwareComponents = ((IOMSObject)this).GetObjects("SoftwareComponent", template);

            // Only an exact count of one yields a URI; zero matches and two or more matches both
            // give null, so a loose search that hits several components fails.
            if (softwareComponents.Count == 1)
            {
                // new Uri throws UriFormatException if the string from UrlFromSoftwareComponent is
                // not an absolute URI, and that exception is not caught here.
                return new Uri(this.UrlFromSoftwareComponent(softwareComponents[0]));
            }

            // Null covers both "not found" and "ambiguous"; the log does not record which.
            return null;
        }

        // <summary>
        // Returns the Client URLs from the Web Applications' Directives in the BI Metadata
        // </summary>
        // <param name="webApp"> </param>
        // <param name="appendURIProperty"> </param>
        // <returns></returns>
        // <remarks></remarks>
        public ReadOnlyCollection<string> URLsForWebApplication(eWebApplication webApp, bool appendURIProperty = true)
        {
            // The enum value is turned into a service component name through s_DirectiveNames, and
            // the call is passed on with the same appendURIProperty flag.
            return URLsForWebApplication(s_DirectiveNames[webApp], appendURIProperty);
        }

        /// <summary>
        /// Returns the Client URLs from the Web Applications' Directives in the BI Metadata
        /// </summary>
        /// <param name="serviceComponentName">Name of the service component to find.</param>
        /// <param name="appendURIProperty">If true, appends the 'uri' property in the ServiceComponent object along with the server component's URL.</param>
        /// <returns></returns>
        /// <remarks></remarks>
        public ReadOnlyCollection<string> URLsForWebApplication(string serviceComponentName, bool appendURIProperty)
        {
            // URLs are collected in the order found and returned read-only; an empty collection
            // means nothing matched.
            List<string> lstUrls = new List<string>();

            // Everything below, including the fallback search and association walking, is wrapped
            // so that failures surface as MetadataException.
            try
            {               
                // serviceComponentName goes into a "contains" name search over service components.
                string template =
                    @"<XMLSelect search=""@Name contains '" + serviceComponentName +
                    @"'""/><Templates><ServiceComponent Name="""" PublicType="""" UsageVersion=""""> <PropertySets/> <Trees/></ServiceComponent><PropertySet Name="""" PropertySetName=""""> <SetProperties/></PropertySet><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><DeployedComponent Name="""" PublicType="""" UsageVersion=""""> <SourceConnections/></DeployedComponent><TCPIPConnection Name="""" HostName="""" Port="""" ApplicationProtocol="""" CommunicationProtocol="""" Service=""""> <Domain/>	<Properties/></TCPIPConnection><AuthenticationDomain Name="""" PublicType="""" UsageVersion=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""" SoftwareVersion="""" SpecVersion="""" >	<SoftwareTrees/>	<Properties/>	<PropertySets/>	<PropertyGroups/>	<DeployedComponents/></SoftwareComponent><PropertyGroup Name="""">	<GroupedProperties/></PropertyGroup><PropertySet Name="""">	<SetProperties/></PropertySet><Tree Name="""">	<SoftwareComponents/>	<Members/></Tree></Templates>";

                // The ServiceComponent query runs first, even for the name that has a fallback
                // below.
                Collection<OMSObject> objs = ((IOMSObject)this).GetObjects("ServiceComponent",
                    template);

                // The fallback applies only to this exact string; any other name with no service
                // component match goes on to return an empty list.
                if (serviceComponentName ==                    
                    "VisualAnalyticsTransportService" && objs.Count < 1)
                {
                    // Not found as a service component, so try again as a software component
                    template =
                        @"<XMLSelect search=""@Name contains 'Visual Analytics Transport Service'""/><Templates><ServiceComponent Name="""" PublicType="""" UsageVersion=""""> <PropertySets/> <Trees/></ServiceComponent><PropertySet Name="""" PropertySetName=""""> <SetProperties/></PropertySet><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><DeployedComponent Name="""" PublicType="""" UsageVersion=""""> <SourceConnections/></DeployedComponent><TCPIPConnection Name="""" HostName="""" Port="""" ApplicationProtocol="""" CommunicationProtocol="""" Service=""""> <Domain/>	<Properties/></TCPIPConnection><AuthenticationDomain Name="""" PublicType="""" UsageVersion=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><Property Name="""" PropertyName="""" Delimiter="""" DefaultValue="""" UseValueOnly=""""/><SoftwareComponent Name="""" Desc="""" PublicType="""" UsageVersion="""" SoftwareVersion="""" SpecVersion="""" >	<SoftwareTrees/>	<Properties/>	<PropertySets/>	<PropertyGroups/>	<DeployedComponents/></SoftwareComponent><PropertyGroup Name="""">	<GroupedProperties/></PropertyGroup><PropertySet Name="""">	<SetProperties/></PropertySet><Tree Name="""">	<SoftwareComponents/>	<Members/></Tree></Templates>";

                    // The fallback searches software components whose names contain the spaced
                    // form of the name.
                    Collection<OMSObject> objs1 = ((IOMSObject)this).GetObjects(
                        "SoftwareComponent", template);

                    // If the fallback also finds nothing, an empty list is returned.
                    if (objs1.Count < 1)
                    {
                        return lstUrls.AsReadOnly();
                    }

                    // Only the first fallback match contributes, and it yields one URL with no uri
                    // property appended and no address override check.
                    lstUrls.Add(this.UrlFromSoftwareComponent(objs1[0]));
                   
                    // Returns at once so the general service component handling below never runs
                    // for the fallback.
                    return lstUrls.AsReadOnly();
                }

                // This probably isn't going to happen, but it generates an
                // exception below, so...
                if (objs.Count < 1)
                {
                    // An empty match ends here with an empty list.
                    return lstUrls.AsReadOnly();
                }

                // Each matching service component contributes URLs for every software component in
                // its first tree.
                foreach (OMSObject o in objs)
                {
                    // This expects every matched service component to have a "Trees" association
                    // with at least one tree that has "SoftwareComponents"; if not, the indexer or
                    // Objects[0] throws, and the catch turns that into a MetadataException.
                    Collection<OMSObject> softwareComponents =
                        o.Associations["Trees"].Objects[0].Associations[
                        "SoftwareComponents"].Objects;

                    // One software component can add several URLs when its address override lists
                    // more than one.
                    foreach (OMSObject sc in softwareComponents)
                    {
                        // Check if it overrides the amo.address
                        string clientUrls = sc.GetAttributeFromPath("PropertySets/Application Configuration/SetProperties/EG.AMO.address/DefaultValue");
                        
                        // A non-empty override replaces the computed URL completely, and the
                        // directive's uri property is not appended to it.
                        if (!string.IsNullOrEmpty(clientUrls))
                        {
                            string[] urlStrings = clientUrls.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);   
                            foreach (string urlString in urlStrings)
                            {
                                lstUrls.Add(urlString);
                            }
                        }
                        else
                        {                            
                            // Without an override, the base URL comes from the software
                            // component's own data.
                            string url = UrlFromSoftwareComponent(sc);
                            // Starting from an empty string means that when nothing is appended,
                            // the base URL is added as it is.
                            string uri = string.Empty;
                            // The uri property is skipped for the exact name "LogonManager" and
                            // whenever the caller passes appendURIProperty false.
                            if (appendURIProperty && serviceComponentName != "LogonManager")
                            {
                                 // The uri comes from the service component o, not from the
                                 // software component sc, so every software component under o gets
                                 // the same suffix.
                                 uri = o.GetAttributeFromPath(@"PropertySets/Directive/SetProperties/uri/DefaultValue");
                            }

                            // Only one leading slash is removed, so "/app" becomes "app" while
                            // "//app" becomes "/app".
                            if (uri.StartsWith("/", StringComparison.Ordinal))
                            {
                                uri = uri.Substring(1);                                
                            }

                            // Blank uri values leave the base URL unchanged.
                            if (!string.IsNullOrWhiteSpace(uri))
                            {
                                url = string.Format("{0}/{1}", url, uri);
                            }

                            // Exactly one entry is added per software component on this branch.
                            lstUrls.Add(url);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including a missing association, is reported with
                // the XMLParse code and the same message as GetDirectiveURIs.
                throw new MetadataException(eErrorCode.XMLParse,
                    @"Error parsing BI Web Application Directives", ex);
            }

            // Reached after all service components are processed; the list may still be empty if
            // their trees held no software components.
            return lstUrls.AsReadOnly();
        }

        /// <summary>
        /// Returns a set of information (name/value) pairs for each
        /// directive associated with the web application indicated
        /// </summary>
        /// <param name="webApp">Web Application to find.</param>
        /// <returns></returns>
        // <remarks></remarks>
        public ReadOnlyCollection<Dictionary<string, string>> WebApplicationInformation(eWebApplication webApp)
        {
            // Like the URL overload, this only maps the enum to a directive name through
            // s_DirectiveNames and passes it to the string overload.
            return WebApplicationInformation(s_DirectiveNames[webApp]);
        }
    }
}
