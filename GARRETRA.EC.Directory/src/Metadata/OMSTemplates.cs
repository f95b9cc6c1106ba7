/*
 * Keeps XML fragments as public string constants in one static class with no methods and no
 * mutable state. Apart from FolderCheck, each string is one element or a run of sibling elements.
 * Their attributes all carry empty values and their child lists are empty self-closing elements.
 * Larger strings are built by typing the smaller ones' element text again, so the same snippet
 * recurs many times within and across constants, and changing one constant does not change those
 * copies. FolderCheck is a full GetMetadataObjects request with three composite-format
 * placeholders, and its Templates element holds the same kind of fragment.
 */
namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>
    /// Declared static, so it can be neither instantiated nor inherited, and every member is a
    /// const string. C# folds each "a" + "b" chain here into one literal at compile time. Callers
    /// compile a constant's value into their own code, so a changed string reaches code in another
    /// assembly only after that assembly is rebuilt. Most strings have more than one top-level
    /// element, which XML allows only in a fragment, so a reader expecting a single-rooted document
    /// would have to wrap them first.
    /// </summary>
    public static class OMSTemplates
    {
        /// <summary>
        /// A single self-closing Property element with five attributes: Name, PropertyName,
        /// Delimiter, DefaultValue and UseValueOnly. The same characters are typed again inside
        /// PropertyGroup, PropertySet, ServiceComponent, Directory, TCPIPConnection,
        /// DeployedComponent, SoftwareComponent, Action, BIContent, WRSProfiles,
        /// WebApplicationURLs, Folder, RootFolder, UserFolder, Server and Library rather than built
        /// from this constant. Adding or dropping an attribute here therefore leaves all of those
        /// strings as they are.
        /// </summary>
        public const string Property = "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// One self-closing Extension element with three attributes, Name, Value and UsageVersion,
        /// and no children. Its text is written out again in SoftwareComponent, BIContent,
        /// WRSProfiles, Folder, RootFolder, UserFolder, Server and Library. In those strings it
        /// comes right after a Property element, except in Server, where it is the last element and
        /// follows Machine. ServerContext, LogicalServer, ClassifierMap and Library's
        /// GARRETRALibrary carry an Extensions child list instead of this element.
        /// </summary>
        public const string Extension = "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>";
        /// <summary>
        /// One self-closing Machine element with only Name and UsageVersion. Spawner and Server
        /// each write this text out again after their ServerComponent and related elements, and
        /// both of those begin with a ServerComponent whose child lists include AssociatedMachine.
        /// The ServerComponent constant has that AssociatedMachine list too, but no Machine element
        /// follows it.
        /// </summary>
        public const string Machine = "<Machine Name=\"\" UsageVersion=\"\"/>";
        /// <summary>
        /// The constant is named AuthDomain, but the element it holds is AuthenticationDomain, so a
        /// search by element name finds this text only under the longer name. It has Name,
        /// PublicType and UsageVersion and no children. In the other strings it comes right after
        /// each TCPIPConnection or Login element that has a Domain child list. Server carries it
        /// twice and Library three times, each time with the same three attributes.
        /// </summary>
        public const string AuthDomain = "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>";
        /// <summary>
        /// A self-closing IdentityGroup element with six attributes: Name, Desc, PublicType,
        /// UsageVersion, DisplayName and GroupType. Its text is repeated only in Login and Library.
        /// In both it follows the first Login, after AuthenticationDomain and Person, so the order
        /// there is Login, AuthenticationDomain, Person, IdentityGroup. In Library a DatabaseSchema
        /// follows it, while in Login it is the final element.
        /// </summary>
        public const string IdentityGroup = "<IdentityGroup Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" DisplayName=\"\" GroupType=\"\"/>";
        /// <summary>
        /// A self-closing Person element with only Name and DisplayName. It recurs widely: after
        /// File in BIContent and in each string that repeats that run (SoftwareComponent,
        /// WRSProfiles, Folder, RootFolder, UserFolder), and after AuthenticationDomain in Login
        /// and Library. UserFolder adds a second copy as its final element. ResponsibleParty is a
        /// different element: it holds a Persons child list that itself carries a Name attribute,
        /// not this Person element.
        /// </summary>
        public const string Person = "<Person Name=\"\" DisplayName=\"\"/>";
        /// <summary>
        /// Two top-level elements. The first is a PropertyGroup with only a Name attribute and an
        /// empty Properties child list, with a tab inside the literal before that list. The second
        /// is a Property element identical to the Property constant. The tab, like other whitespace
        /// between tags, is part of the value and becomes whitespace text when parsed.
        /// SoftwareComponent and WRSProfiles contain this same pair, while WebApplicationURLs has a
        /// PropertyGroup whose child list is GroupedProperties, so the two strings differ in that
        /// child's name.
        /// </summary>
        public const string PropertyGroup = "<PropertyGroup Name=\"\">" +
                                                "	<Properties/>" +
                                            "</PropertyGroup>" +
                                            "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// A PropertySet element with Name and PropertySetName and a SetProperties child list,
        /// followed by a Property element like the Property constant. The space before
        /// SetProperties is part of the text. ServiceComponent ends with exactly these two
        /// elements, and SoftwareComponent, WRSProfiles and WebApplicationURLs include them too.
        /// The second PropertySet in WebApplicationURLs drops PropertySetName, so an edit meant for
        /// every PropertySet template has to handle that one separately.
        /// </summary>
        public const string PropertySet = "<PropertySet Name=\"\" PropertySetName=\"\"> <SetProperties/></PropertySet>" +
                                            "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// A ServiceComponent element with Name, PublicType and UsageVersion and two child lists,
        /// PropertySets and Trees, followed by the same two elements the PropertySet constant
        /// holds. The string's text is therefore this ServiceComponent element plus the PropertySet
        /// constant's text, written out rather than concatenated from it. WebApplicationURLs opens
        /// with the same ServiceComponent on one source line, and the characters match because the
        /// spaces before each child tag are kept.
        /// </summary>
        public const string ServiceComponent = "<ServiceComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                " <PropertySets/>" +
                                                " <Trees/>" +
                                                "</ServiceComponent>" +
                                                "<PropertySet Name=\"\" PropertySetName=\"\"> <SetProperties/></PropertySet>" +
                                                "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// A Tree element with seven attributes (Name, Desc, TreeType, UsageVersion, PublicType,
        /// MetadataCreated, MetadataUpdated) and child lists ParentTree, Documents and Keywords.
        /// The three elements of the Document constant follow it: Document, TextStore with
        /// TextRole, and ExternalIdentity. A space precedes ParentTree here, and Folder opens with
        /// this same spaced form. RootTree, RootFolder, UserFolder, SoftwareComponent and
        /// WRSProfiles put a tab there instead. Keywords appears on both Tree and Document, so a
        /// template change aimed at one of them must target the right element.
        /// </summary>
        public const string Tree = "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                    " <ParentTree/>" +
                                    "	<Documents/>" +
                                    "	<Keywords/>" +
                                    "</Tree>" +
                                    "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                    " <Notes/>" +
                                    " <Keywords/>" +
                                    " <ExternalIdentities/>" +
                                    "</Document>" +
                                    "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                    "<ExternalIdentity Name=\"\" Identifier=\"\"/>";
        /// <summary>
        /// Holds the same four elements, attributes and child lists as Tree, in the same order. The
        /// only difference between the two strings is the tab instead of a space ahead of
        /// ParentTree. As strings they are therefore unequal, although a parse that ignores
        /// whitespace yields the same elements. RootFolder and UserFolder begin with this tabbed
        /// form, and both then continue with the long run that BIContent holds.
        /// </summary>
        public const string RootTree = "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                        "	<ParentTree/>" +
                                        "	<Documents/>" +
                                        "	<Keywords/>" +
                                        "</Tree>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>";
        /// <summary>
        /// Unlike Tree and RootTree, this string is one top-level element: a Tree with the same
        /// seven attributes and a single SubTrees child list. No Document, TextStore or
        /// ExternalIdentity follows it, and two spaces precede SubTrees. Action also has a Tree
        /// with SubTrees but adds Members and Properties lists, and Spawner's Tree has Members and
        /// no SubTrees, so these three Tree shapes are different text.
        /// </summary>
        public const string TreeHierarchy = "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                            "  <SubTrees/>" +
                                            "</Tree>";
        /// <summary>
        /// Six top-level elements. The Directory element (Name, DirectoryName) has Properties and
        /// DeployedComponents lists. A Property element follows it, then the four elements of the
        /// DeployedComponent constant: DeployedComponent, TCPIPConnection, AuthenticationDomain and
        /// Property. Property therefore appears twice, once before DeployedComponent and once at
        /// the end. Library starts with these same six elements and adds an Extension right after
        /// them, so editing this constant leaves Library's copy unchanged.
        /// </summary>
        public const string Directory = "<Directory Name=\"\" DirectoryName=\"\">" +
                                        "	<Properties/>" +
                                        "	<DeployedComponents/>" +
                                        "</Directory>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            " <SourceConnections/>" +
                                            "</DeployedComponent>" +
                                        "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                            " <Domain/>" +
                                            "	<Properties/>" +
                                            "</TCPIPConnection>" +
                                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// Three elements: a TCPIPConnection with six attributes (Name, HostName, Port,
        /// ApplicationProtocol, CommunicationProtocol, Service) and Domain and Properties lists,
        /// then an AuthenticationDomain and a Property. This exact run closes DeployedComponent,
        /// Directory, SoftwareComponent and WRSProfiles. Server holds it followed by a further
        /// AuthenticationDomain and Property, and Library holds it twice. WIP carries a much
        /// smaller TCPIPConnection that is self-closing, has no ApplicationProtocol and no child
        /// lists, and orders its single-quoted attributes differently, so it is not a copy of this
        /// one.
        /// </summary>
        public const string TCPIPConnection = "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                                " <Domain/>" +
                                                "	<Properties/>" +
                                                "</TCPIPConnection>" +
                                            "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                            "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// A DeployedComponent element with Name, PublicType and UsageVersion and one
        /// SourceConnections list, followed by the three elements of the TCPIPConnection constant.
        /// The text is thus DeployedComponent plus TCPIPConnection, typed again. Directory,
        /// SoftwareComponent and WRSProfiles end with this run. WebApplicationURLs places it right
        /// after its first PropertySet and Property. WIP has its own DeployedComponent with only a
        /// Name attribute.
        /// </summary>
        public const string DeployedComponent = "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                    " <SourceConnections/>" +
                                                    "</DeployedComponent>" +
                                                "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                                    " <Domain/>" +
                                                    "	<Properties/>" +
                                                    "</TCPIPConnection>" +
                                                "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                                "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// The longest run, assembled from smaller pieces typed again in this order: a
        /// SoftwareComponent element (Name, Desc, PublicType, UsageVersion) with five child lists,
        /// then the RootTree text with its tab before ParentTree. The whole BIContent text from
        /// Property to PrimaryType comes next, then the Document, PropertySet, PropertyGroup and
        /// DeployedComponent texts. As a result Document, TextStore and ExternalIdentity each occur
        /// several times, as do DatabaseSchema and ServerComponent with differing child lists.
        /// WRSProfiles lists the same elements in the same order, and a change here does not reach
        /// that copy.
        /// </summary>
        public const string SoftwareComponent = "<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                "	<SoftwareTrees/>" +
                                                "	<Properties/>" +
                                                "	<PropertyGroups/>" +
                                                "   <PropertySets/>" +
                                                "	<DeployedComponents/>" +
                                                "</SoftwareComponent>" +
                                                "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                                "	<ParentTree/>" +
                                                "	<Documents/>" +
                                                "	<Keywords/>" +
                                                "</Tree>" +
                                                "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                " <Notes/>" +
                                                " <Keywords/>" +
                                                " <ExternalIdentities/>" +
                                                "</Document>" +
                                                "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                                "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                                "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                                "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
                                                "<ServerContext Name=\"\"/>" +
                                                "<ServerComponent Name=\"\"/>" +
                                                "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
                                                "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                "	<DeployedComponents/>" +
                                                "</GARRETRALibrary>" +
                                                "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">" +
                                                "	<TransformationSources/>" +
                                                "	<ComputeLocations/>" +
                                                "	<Extensions/>" +
                                                "	<ClassifierTargets/>" +
                                                "	<Trees/>" +
                                                "	<Keywords/>" +
                                                " <Notes/>" +
                                                " <Prompts/>" +
                                                " <ResponsibleParties/>" +
                                                "</ClassifierMap>" +
                                                "<TextStore Name=\"\" StoredText=\"\"/>" +
                                                "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                "	<TransformationSources/>" +
                                                "   <ResponsibleParties/>" +
                                                "	<Trees/>" +
                                                "	<Keywords/>" +
                                                "	<Properties/>" +
                                                "	<ExternalIdentities/>" +
                                                "</Transformation>" +
                                                "	<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                                "<Keyword Name=\"\"/>" +
                                                "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
                                                "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                "	<TablePackage/>" +
                                                "	<Keywords/>" +
                                                " <Trees/>" +
                                                "</PhysicalTable>" +
                                                "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
                                                "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                "	<AssociatedOLAPSchema/>" +
                                                "   <Dimensions/>" +
                                                "	<Keywords/>" +
                                                " <Trees/>" +
                                                "</Cube>" +
                                                "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
                                                "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
                                                "<Level Name=\"\" LevelType=\"\" />" +
                                                "<OLAPSchema Name=\"\" PublicType=\"\">" +
                                                "	<DeployedComponents/>" +
                                                "</OLAPSchema>" +
                                                "<DatabaseSchema Name=\"\" SchemaName=\"\">" +
                                                "  <DeployedComponents/>" +
                                                "  <UsedByPackages/>" +
                                                "</DatabaseSchema>" +
                                                "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
                                                "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
                                                "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                                "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                                "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
                                                "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                                "<Person Name=\"\" DisplayName=\"\"/>" +
                                                "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                " <Notes/>" +
                                                " <Keywords/>" +
                                                " <ExternalIdentities/>" +
                                                "</Document>" +
                                                "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                                "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                                "<PrimaryType PublicType=\"\"/>" +
                                                "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                " <Notes/>" +
                                                " <Keywords/>" +
                                                " <ExternalIdentities/>" +
                                                "</Document>" +
                                                "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                                "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                                "<PropertySet Name=\"\" PropertySetName=\"\"> <SetProperties/></PropertySet>" +
                                                "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                                "<PropertyGroup Name=\"\">" +
                                                "	<Properties/>" +
                                                "</PropertyGroup>" +
                                                "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                                "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                                " <SourceConnections/>" +
                                                "</DeployedComponent>" +
                                                "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                                " <Domain/>" +
                                                "	<Properties/>" +
                                                "</TCPIPConnection>" +
                                                "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                                "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// Two elements. The first is a SoftwareComponent with the same four attributes as the
        /// SoftwareComponent constant but a single Notes child list. The second is a TextStore with
        /// Name, PublicType, UsageVersion and StoredText. This is the only TextStore here with
        /// PublicType and UsageVersion and without TextRole. Elsewhere TextStore has either Name,
        /// TextRole and StoredText or just Name and StoredText, so the three shapes must be kept
        /// apart when editing.
        /// </summary>
        public const string WIPNotes = "<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "   <Notes/>" +
                                        "</SoftwareComponent>" +
                                        "<TextStore Name=\"\" PublicType=\"\" UsageVersion=\"\" StoredText=\"\"/>";
        /// <summary>
        /// Four elements: a SoftwareComponent with only a SoftwareTrees list, and a Tree with the
        /// usual seven attributes and SubTrees, Members and Properties lists. An ApplicationAction
        /// with Name and Desc follows, then a Property like the Property constant. This is the only
        /// string here containing ApplicationAction. Its Tree is also the only one carrying both
        /// SubTrees and Members, which sets it apart from TreeHierarchy and Spawner.
        /// </summary>
        public const string Action = "<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<SoftwareTrees/>" +
                                        "</SoftwareComponent>" +
                                        "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                        "	<SubTrees/>" +
                                        " <Members/>" +
                                        " <Properties/>" +
                                        "</Tree>" +
                                        "<ApplicationAction Name=\"\" Desc=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// Three elements. The first is a Document with eight attributes (Name, URI, Id, Desc,
        /// MetadataCreated, MetadataUpdated, PublicType, UsageVersion) and Notes, Keywords and
        /// ExternalIdentities lists. A TextStore with Name, TextRole and StoredText follows, then
        /// an ExternalIdentity with Name and Identifier. This run is the tail of Tree and RootTree
        /// and appears once inside BIContent after Person. It is also retyped in SoftwareComponent,
        /// WRSProfiles, Folder, RootFolder and UserFolder, more than once in some of them.
        /// </summary>
        public const string Document = "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>";
        /// <summary>
        /// A run of elements with no container of its own, beginning with Property and ending with
        /// PrimaryType. ClassifierMap and Transformation each carry several child lists, and a
        /// TextStore without TextRole follows ClassifierMap. The ExternalIdentity after
        /// Transformation has a tab inside its literal. DatabaseSchema appears twice, first with
        /// only UsedByPackages and later with DeployedComponents as well, and ServerComponent
        /// appears twice, bare and with SourceConnections. Folder, RootFolder, UserFolder,
        /// SoftwareComponent and WRSProfiles contain this whole run after their Tree, Document,
        /// TextStore and ExternalIdentity elements, so an edit here is not carried into them.
        /// </summary>
        public const string BIContent = "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
                                        "<ServerContext Name=\"\"/>" +
                                        "<ServerComponent Name=\"\"/>" +
                                        "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
                                        "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</GARRETRALibrary>" +
                                        "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">" +
                                        "	<TransformationSources/>" +
                                        "	<ComputeLocations/>" +
                                        "	<Extensions/>" +
                                        "	<ClassifierTargets/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        " <Notes/>" +
                                        " <Prompts/>" +
                                        " <ResponsibleParties/>" +
                                        "</ClassifierMap>" +
                                        "<TextStore Name=\"\" StoredText=\"\"/>" +
                                        "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TransformationSources/>" +
                                        "   <ResponsibleParties/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        "	<Properties/>" +
                                        "	<ExternalIdentities/>" +
                                        "</Transformation>" +
                                        "	<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<Keyword Name=\"\"/>" +
                                        "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
                                        "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TablePackage/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</PhysicalTable>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
                                        "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<AssociatedOLAPSchema/>" +
                                        "   <Dimensions/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</Cube>" +
                                        "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
                                        "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
                                        "<Level Name=\"\" LevelType=\"\" />" +
                                        "<OLAPSchema Name=\"\" PublicType=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</OLAPSchema>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">" +
                                        "  <DeployedComponents/>" +
                                        "  <UsedByPackages/>" +
                                        "</DatabaseSchema>" +
                                        "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
                                        "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
                                        "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
                                        "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Person Name=\"\" DisplayName=\"\"/>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            " <Notes/>" +
                                            " <Keywords/>" +
                                            " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<PrimaryType PublicType=\"\"/>";
        /// <summary>
        /// Four elements: a Login with UserID, Password, Id and PublicType and with Domain and
        /// AssociatedIdentity lists, then an AuthenticationDomain, a Person and an IdentityGroup.
        /// The Login has no Name attribute, unlike most elements in this class. This text is the
        /// same as the first Login block inside Library, where it follows the GARRETRALibrary
        /// element, so the two have to be edited separately to stay equal.
        /// </summary>
        public const string Login = "<Login UserID=\"\" Password=\"\" Id=\"\" PublicType=\"\">" +
                                        "	<Domain/>" +
                                        "	<AssociatedIdentity/>" +
                                        "</Login>" +
                                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Person Name=\"\" DisplayName=\"\"/>" +
                                        "<IdentityGroup Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" DisplayName=\"\" GroupType=\"\"/>";
        /// <summary>
        /// Lists the same elements, attributes and order as SoftwareComponent. That is the
        /// SoftwareComponent element, the tabbed Tree with its Document, TextStore and
        /// ExternalIdentity, and the BIContent run. The Document, PropertySet, PropertyGroup and
        /// DeployedComponent runs follow. Several source lines are merged here, such as Document's
        /// three child lists and the DeployedComponent with SourceConnections, but the kept spaces
        /// make the joined text match the split form. The two strings are separate literals, so
        /// changing one leaves the other untouched.
        /// </summary>
        public const string WRSProfiles = "<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            "	<SoftwareTrees/>" +
                                            "	<Properties/>" +
                                            "	<PropertyGroups/>" +
                                            "   <PropertySets/>" +
                                            "	<DeployedComponents/>" +
                                            "</SoftwareComponent>" +
                                            "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                            "	<ParentTree/>" +
                                            "	<Documents/>" +
                                            "	<Keywords/>" +
                                            "</Tree>" +
                                            "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            " <Notes/> <Keywords/> <ExternalIdentities/>" +
                                            "</Document>" +
                                            "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                            "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                            "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                            "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
                                            "<ServerContext Name=\"\"/>" +
                                            "<ServerComponent Name=\"\"/>" +
                                            "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
                                            "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            "	<DeployedComponents/>" +
                                            "</GARRETRALibrary>" +
                                            "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">" +
                                            "	<TransformationSources/>" +
                                            "	<ComputeLocations/>" +
                                            "	<Extensions/>" +
                                            "	<ClassifierTargets/>" +
                                            "	<Trees/>" +
                                            "	<Keywords/>" +
                                            " <Notes/>" +
                                            " <Prompts/>" +
                                            " <ResponsibleParties/>" +
                                            "</ClassifierMap>" +
                                            "<TextStore Name=\"\" StoredText=\"\"/>" +
                                            "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            "	<TransformationSources/>" +
                                            "   <ResponsibleParties/>" +
                                            "	<Trees/>" +
                                            "	<Keywords/>" +
                                            "	<Properties/>" +
                                            "	<ExternalIdentities/>" +
                                            "</Transformation>" +
                                            "	<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                            "<Keyword Name=\"\"/>" +
                                            "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
                                            "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            "	<TablePackage/>" +
                                            "	<Keywords/>" +
                                            " <Trees/>" +
                                            "</PhysicalTable>" +
                                            "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
                                            "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            "	<AssociatedOLAPSchema/>" +
                                            "   <Dimensions/>" +
                                            "	<Keywords/>" +
                                            " <Trees/>" +
                                            "</Cube>" +
                                            "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
                                            "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
                                            "<Level Name=\"\" LevelType=\"\" />" +
                                            "<OLAPSchema Name=\"\" PublicType=\"\">" +
                                            "	<DeployedComponents/>" +
                                            "</OLAPSchema>" +
                                            "<DatabaseSchema Name=\"\" SchemaName=\"\">" +
                                            "  <DeployedComponents/>" +
                                            "  <UsedByPackages/>" +
                                            "</DatabaseSchema>" +
                                            "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
                                            "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
                                            "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                            "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                            "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
                                            "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                            "<Person Name=\"\" DisplayName=\"\"/>" +
                                            "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            " <Notes/> <Keywords/> <ExternalIdentities/>" +
                                            "</Document>" +
                                            "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                            "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                            "<PrimaryType PublicType=\"\"/>" +
                                            "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            " <Notes/> <Keywords/> <ExternalIdentities/>" +
                                            "</Document>" +
                                            "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                            "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                            "<PropertySet Name=\"\" PropertySetName=\"\"> <SetProperties/></PropertySet>" +
                                            "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                            "<PropertyGroup Name=\"\">" +
                                            "	<Properties/>" +
                                            "</PropertyGroup>" +
                                            "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                            "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\"> <SourceConnections/></DeployedComponent>" +
                                            "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                            " <Domain/>" +
                                            "	<Properties/>" +
                                            "</TCPIPConnection>" +
                                            "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                            "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>";
        /// <summary>
        /// Holds two groups. The first is the ServiceComponent run with its PropertySet and
        /// Property, followed by the DeployedComponent run and one more Property, so three Property
        /// elements sit here and the last two are adjacent. The second is a SoftwareComponent that
        /// adds SoftwareVersion and SpecVersion, has a space before its closing bracket and lists
        /// PropertySets ahead of PropertyGroups. A PropertyGroup whose list is GroupedProperties
        /// follows it, then a PropertySet with only Name, then a Tree with only Name and
        /// SoftwareComponents and Members lists. These differ from the same-named elements
        /// elsewhere.
        /// </summary>
        public const string WebApplicationURLs = "<ServiceComponent Name=\"\" PublicType=\"\" UsageVersion=\"\"> <PropertySets/> <Trees/></ServiceComponent>" +
                                                    "<PropertySet Name=\"\" PropertySetName=\"\"> <SetProperties/></PropertySet>" +
                                                    "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                                    "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\"> <SourceConnections/></DeployedComponent>" +
                                                    "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                                    " <Domain/>" +
                                                    "	<Properties/>" +
                                                    "</TCPIPConnection>" +
                                                    "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                                    "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                                    "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                                    "<SoftwareComponent Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" SoftwareVersion=\"\" SpecVersion=\"\" >" +
                                                    "	<SoftwareTrees/>" +
                                                    "	<Properties/>" +
                                                    "	<PropertySets/>" +
                                                    "	<PropertyGroups/>" +
                                                    "	<DeployedComponents/>" +
                                                    "</SoftwareComponent>" +
                                                    "<PropertyGroup Name=\"\">" +
                                                    "	<GroupedProperties/>" +
                                                    "</PropertyGroup>" +
                                                    "<PropertySet Name=\"\">" +
                                                    "	<SetProperties/>" +
                                                    "</PropertySet>" +
                                                    "<Tree Name=\"\">" +
                                                    "	<SoftwareComponents/>" +
                                                    "	<Members/>" +
                                                    "</Tree>";
        /// <summary>
        /// Three elements in a different style from the rest: attribute values use single quotes
        /// and have spaces around the equals sign, both of which XML accepts. The SoftwareComponent
        /// and the DeployedComponent carry only Name, plus one child list each, DeployedComponents
        /// and SourceConnections. The TCPIPConnection is self-closing with Name,
        /// CommunicationProtocol, HostName, Port and Service in that order. Because of the
        /// different quoting and spacing, text searches for patterns such as Name="" do not find
        /// these elements.
        /// </summary>
        public const string WIP = "<SoftwareComponent Name = ''>" +
                                        "	<DeployedComponents/>" +
                                        "</SoftwareComponent>" +
                                        "<DeployedComponent Name = ''>" +
                                        "	<SourceConnections/>" +
                                        "</DeployedComponent>" +
                                        "<TCPIPConnection Name = '' CommunicationProtocol = '' HostName = '' Port = '' Service = ''/>";
        public const string FolderCheck = "<GetMetadataObjects>" +
                                            "	<Reposid>{0}</Reposid>" +
                                            "	<Type>Tree</Type>" +
                                            "	<Objects/>" +
                                            "	<NS>GARRETRA</NS>" +
                                            "	<Flags>388</Flags>" +
                                            "	<Options>" +
                                            "		<XMLSelect search =\"*[@Id='{1}']\"/>" +
                                            "		<Templates>" +
                                            "			<Tree Name=\"\">" +
                                            "				<{2}/>" +
                                            "			</Tree>" +
                                            "		</Templates>" +
                                            "	</Options>" +
                                            "</GetMetadataObjects>";
        /// <summary>
        /// Made of the Tree constant's four elements, with a space before ParentTree, followed
        /// directly by the whole BIContent run from Property through PrimaryType. The second
        /// DatabaseSchema is written on one source line, but its spacing gives the same characters
        /// as BIContent's split form. The string differs from RootFolder only in that leading
        /// space, since RootFolder uses a tab there. Each part is typed out again, so an edit to
        /// Tree, Document or BIContent is not carried into this string.
        /// </summary>
        public const string Folder = "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                        " <ParentTree/>" +
                                        "	<Documents/>" +
                                        "	<Keywords/>" +
                                        "</Tree>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
                                        "<ServerContext Name=\"\"/>" +
                                        "<ServerComponent Name=\"\"/>" +
                                        "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
                                        "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</GARRETRALibrary>" +
                                        "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">" +
                                        "	<TransformationSources/>" +
                                        "	<ComputeLocations/>" +
                                        "	<Extensions/>" +
                                        "	<ClassifierTargets/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        " <Notes/>" +
                                        " <Prompts/>" +
                                        " <ResponsibleParties/>" +
                                        "</ClassifierMap>" +
                                        "<TextStore Name=\"\" StoredText=\"\"/>" +
                                        "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TransformationSources/>" +
                                        "   <ResponsibleParties/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        "	<Properties/>" +
                                        "	<ExternalIdentities/>" +
                                        "</Transformation>" +
                                        "	<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<Keyword Name=\"\"/>" +
                                        "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
                                        "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TablePackage/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</PhysicalTable>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
                                        "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<AssociatedOLAPSchema/>" +
                                        "   <Dimensions/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</Cube>" +
                                        "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
                                        "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
                                        "<Level Name=\"\" LevelType=\"\" />" +
                                        "<OLAPSchema Name=\"\" PublicType=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</OLAPSchema>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">  <DeployedComponents/>  <UsedByPackages/></DatabaseSchema>" +
                                        "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
                                        "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
                                        "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
                                        "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Person Name=\"\" DisplayName=\"\"/>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<PrimaryType PublicType=\"\"/>";
        /// <summary>
        /// The RootTree text, with a tab before ParentTree, followed by the BIContent run from
        /// Property through PrimaryType. Apart from that whitespace it has the same elements as
        /// Folder. UserFolder is this same text with one more Person element at the end. The three
        /// folder strings are separate literals, so changing the shared run in one leaves the
        /// others, and BIContent, SoftwareComponent and WRSProfiles, as they were.
        /// </summary>
        public const string RootFolder = "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                        "	<ParentTree/>" +
                                        "	<Documents/>" +
                                        "	<Keywords/>" +
                                        "</Tree>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
                                        "<ServerContext Name=\"\"/>" +
                                        "<ServerComponent Name=\"\"/>" +
                                        "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
                                        "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</GARRETRALibrary>" +
                                        "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">" +
                                        "	<TransformationSources/>" +
                                        "	<ComputeLocations/>" +
                                        "	<Extensions/>" +
                                        "	<ClassifierTargets/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        " <Notes/>" +
                                        " <Prompts/>" +
                                        " <ResponsibleParties/>" +
                                        "</ClassifierMap>" +
                                        "<TextStore Name=\"\" StoredText=\"\"/>" +
                                        "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TransformationSources/>" +
                                        "   <ResponsibleParties/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        "	<Properties/>" +
                                        "	<ExternalIdentities/>" +
                                        "</Transformation>" +
                                        "	<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<Keyword Name=\"\"/>" +
                                        "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
                                        "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TablePackage/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</PhysicalTable>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
                                        "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<AssociatedOLAPSchema/>" +
                                        "   <Dimensions/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</Cube>" +
                                        "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
                                        "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
                                        "<Level Name=\"\" LevelType=\"\" />" +
                                        "<OLAPSchema Name=\"\" PublicType=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</OLAPSchema>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">" +
                                        "  <DeployedComponents/>" +
                                        "  <UsedByPackages/>" +
                                        "</DatabaseSchema>" +
                                        "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
                                        "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
                                        "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
                                        "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Person Name=\"\" DisplayName=\"\"/>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<PrimaryType PublicType=\"\"/>";
        /// <summary>
        /// Matches RootFolder up to PrimaryType, then adds a second Person element. Person
        /// therefore appears twice: once after File within the BIContent run and once as the final
        /// element. Both copies have the same two attributes, Name and DisplayName, so they can be
        /// told apart only by position, not by content.
        /// </summary>
        public const string UserFolder = "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                        "	<ParentTree/>" +
                                        "	<Documents/>" +
                                        "	<Keywords/>" +
                                        "</Tree>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
                                        "<ServerContext Name=\"\"/>" +
                                        "<ServerComponent Name=\"\"/>" +
                                        "<LogicalServer Name=\"\"><UsedByComponents/></LogicalServer>" +
                                        "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" Engine=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</GARRETRALibrary>" +
                                        "<ClassifierMap Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" UsageVersion=\"\" IsHidden=\"\" PublicType=\"\">" +
                                        "	<TransformationSources/>" +
                                        "	<ComputeLocations/>" +
                                        "	<Extensions/>" +
                                        "	<ClassifierTargets/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        " <Notes/>" +
                                        " <Prompts/>" +
                                        " <ResponsibleParties/>" +
                                        "</ClassifierMap>" +
                                        "<TextStore Name=\"\" StoredText=\"\"/>" +
                                        "<Transformation Name=\"\" Desc=\"\" TransformRole=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TransformationSources/>" +
                                        "   <ResponsibleParties/>" +
                                        "	<Trees/>" +
                                        "	<Keywords/>" +
                                        "	<Properties/>" +
                                        "	<ExternalIdentities/>" +
                                        "</Transformation>" +
                                        "	<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<Keyword Name=\"\"/>" +
                                        "<Report Name=\"\" ReportType=\"\" UsageVersion=\"\">  <Trees/></Report>" +
                                        "<PhysicalTable Name=\"\" Desc=\"\" GARRETRATableName=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<TablePackage/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</PhysicalTable>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">  <UsedByPackages/></DatabaseSchema>" +
                                        "<Cube Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<AssociatedOLAPSchema/>" +
                                        "   <Dimensions/>" +
                                        "	<Keywords/>" +
                                        " <Trees/>" +
                                        "</Cube>" +
                                        "<Dimension Name=\"\" DimensionType=\"\">   <Levels/></Dimension>" +
                                        "<SharedDimension Name=\"\" DimensionType=\"\">   <Levels/></SharedDimension>" +
                                        "<Level Name=\"\" LevelType=\"\" />" +
                                        "<OLAPSchema Name=\"\" PublicType=\"\">" +
                                        "	<DeployedComponents/>" +
                                        "</OLAPSchema>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\">" +
                                        "  <DeployedComponents/>" +
                                        "  <UsedByPackages/>" +
                                        "</DatabaseSchema>" +
                                        "<ServerComponent Name=\"\">  <SourceConnections/></ServerComponent>" +
                                        "<GARRETRAClientConnection Name=\"\">  <Libraries/></GARRETRAClientConnection>" +
                                        "<Prompt Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<PromptGroup Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<ResponsibleParty Name=\"\" Role=\"\">  <Persons Name=\"\"/></ResponsibleParty>" +
                                        "<File Name=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Person Name=\"\" DisplayName=\"\"/>" +
                                        "<Document Name=\"\" URI=\"\" Id=\"\" Desc=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <Notes/>" +
                                        " <Keywords/>" +
                                        " <ExternalIdentities/>" +
                                        "</Document>" +
                                        "<TextStore Name=\"\" TextRole=\"\" StoredText=\"\"/>" +
                                        "<ExternalIdentity Name=\"\" Identifier=\"\"/>" +
                                        "<PrimaryType PublicType=\"\"/>" +
                                        "<Person Name=\"\" DisplayName=\"\"/>";
        /// <summary>
        /// One ServerComponent element with Name and ClassIdentifier and six child lists:
        /// Properties, AssociatedMachine, SourceConnections, ServiceTypes, UsingComponents and
        /// SoftwareTrees. Spawner and Server both open with this exact text. It is a fuller form
        /// than the ServerComponent elements inside BIContent, which have only Name and either no
        /// children or SourceConnections. It is also fuller than the one in Library, which lists
        /// ClassIdentifier before Name and has only Properties and SourceConnections.
        /// </summary>
        public const string ServerComponent = "<ServerComponent Name=\"\" ClassIdentifier=\"\">" +
                                            "	<Properties/>" +
                                            "	<AssociatedMachine/>" +
                                            "	<SourceConnections/>" +
                                            "	<ServiceTypes/>" +
                                            "	<UsingComponents/>" +
                                            " <SoftwareTrees/>" +
                                            "</ServerComponent>";
        /// <summary>
        /// One ServerContext element with Name, Desc, PublicType, UsageVersion and SoftwareVersion,
        /// and with UsingComponents, Extensions and ServiceTypes lists. Server repeats this text
        /// right after its ServerComponent. The ServerContext in BIContent has only Name and no
        /// children, and the one in Library has only Name and an Extensions list, so this element
        /// takes three distinct shapes across the class.
        /// </summary>
        public const string ServerContext = "<ServerContext Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" SoftwareVersion=\"\">" +
                                            "	<UsingComponents/>" +
                                            "	<Extensions/>" +
                                            "	<ServiceTypes/>" +
                                            "</ServerContext>";
        /// <summary>
        /// One LogicalServer element with Name, Desc, ClassIdentifier, PublicType and UsageVersion,
        /// and with UsingComponents, Properties and Extensions lists. Server repeats it after its
        /// ServerContext. The LogicalServer inside BIContent is smaller, with only Name and a
        /// UsedByComponents list. The two therefore differ in the name of their component list as
        /// well as in their attributes.
        /// </summary>
        public const string LogicalServer = "<LogicalServer Name=\"\" Desc=\"\" ClassIdentifier=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                            "	<UsingComponents/>" +
                                            "	<Properties/>" +
                                            "	<Extensions/>" +
                                            "</LogicalServer>";
        /// <summary>
        /// Three elements: the ServerComponent constant's text, a Machine like the Machine
        /// constant, and a Tree with the seven Tree attributes whose only list is Members. Unlike
        /// Server, no ServerContext, LogicalServer or TCPIPConnection follows the ServerComponent
        /// here. Spawner's Tree is the only one with Members and nothing else, which distinguishes
        /// it from the Trees in TreeHierarchy and Action.
        /// </summary>
        public const string Spawner = "<ServerComponent Name=\"\" ClassIdentifier=\"\">" +
                                        "	<Properties/>" +
                                        "	<AssociatedMachine/>" +
                                        "	<SourceConnections/>" +
                                        "	<ServiceTypes/>" +
                                        "	<UsingComponents/>" +
                                        " <SoftwareTrees/>" +
                                        "</ServerComponent>" +
                                        "<Machine Name=\"\" UsageVersion=\"\"/>" +
                                        "<Tree Name=\"\" Desc=\"\" TreeType=\"\" UsageVersion=\"\" PublicType=\"\" MetadataCreated=\"\" MetadataUpdated=\"\">" +
                                        "	<Members/>" +
                                        "</Tree>";
        /// <summary>
        /// Built from other constants' text in this order: ServerComponent, ServerContext,
        /// LogicalServer and TCPIPConnection. A second AuthenticationDomain and Property pair
        /// follows, then a Machine and an Extension. AuthenticationDomain and Property thus each
        /// appear twice with the same attributes. The ServerComponent, ServerContext and
        /// LogicalServer parts match the standalone constants exactly, but editing one of those
        /// constants does not update this string.
        /// </summary>
        public const string Server = "<ServerComponent Name=\"\" ClassIdentifier=\"\">" +
                                        "	<Properties/>" +
                                        "	<AssociatedMachine/>" +
                                        "	<SourceConnections/>" +
                                        "	<ServiceTypes/>" +
                                        "	<UsingComponents/>" +
                                        " <SoftwareTrees/>" +
                                        "</ServerComponent>" +
                                        "<ServerContext Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" SoftwareVersion=\"\">" +
                                        "	<UsingComponents/>" +
                                        "	<Extensions/>" +
                                        "	<ServiceTypes/>" +
                                        "</ServerContext>" +
                                        "<LogicalServer Name=\"\" Desc=\"\" ClassIdentifier=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        "	<UsingComponents/>" +
                                        "	<Properties/>" +
                                        "	<Extensions/>" +
                                        "</LogicalServer>" +
                                        "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                        " <Domain/>" +
                                        "	<Properties/>" +
                                        "</TCPIPConnection>" +
                                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<Machine Name=\"\" UsageVersion=\"\"/>" +
                                        "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>";

        /// <summary>
        /// This reads a library's storage. A Directory comes first, with its deployed components
        /// and connections. The GARRETRALibrary follows, with connection, default login, folder and
        /// extensions. Then come the login's owner, the database schema, the client connection with
        /// its server, and the files. Login appears twice: once with Password, Id and associations,
        /// and once with name, user and password only. TCPIPConnection, AuthenticationDomain and
        /// Property are also repeated, so edits need to reach every copy. The final Tree element
        /// follows ParentTree only, which returns the folder that holds the library.
        /// </summary>
        public const string Library = "<Directory Name=\"\" DirectoryName=\"\">" +
                                        "	<Properties/>" +
                                        "	<DeployedComponents/>" +
                                        "</Directory>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<DeployedComponent Name=\"\" PublicType=\"\" UsageVersion=\"\">" +
                                        " <SourceConnections/>" +
                                        "</DeployedComponent>" +
                                        "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                        " <Domain/>" +
                                        "	<Properties/>" +
                                        "</TCPIPConnection>" +
                                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<Extension Name=\"\" Value=\"\" UsageVersion=\"\"/>" +
                                        "<GARRETRALibrary Name=\"\" Desc=\"\" Libref=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" PublicType=\"\" UsageVersion=\"\" IsDBMSLibname=\"\" IsPreassigned=\"\" Engine=\"\">" +
                                        "	<LibraryConnection/>" +
                                        "	<DeployedComponents/>" +
                                        "	<UsingPackages/>" +
                                        "	<Properties/>" +
                                        "	<Extensions/>" +
                                        " <Trees/>" +
                                        " <DefaultLogin/>" +
                                        "</GARRETRALibrary>" +
                                        "<Login UserID=\"\" Password=\"\" Id=\"\" PublicType=\"\">" +
                                        "	<Domain/>" +
                                        "	<AssociatedIdentity/>" +
                                        "</Login>" +
                                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Person Name=\"\" DisplayName=\"\"/>" +
                                        "<IdentityGroup Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" DisplayName=\"\" GroupType=\"\"/>" +
                                        "<DatabaseSchema Name=\"\" SchemaName=\"\"/>" +
                                        "<GARRETRAClientConnection Name=\"\" AuthenticationType=\"\" ApplicationProtocol=\"\" RemoteAddress=\"\" Port=\"\">" +
                                        "	<Properties/>" +
                                        "	<Domain/>" +
                                        "	<Source/>" +
                                        "</GARRETRAClientConnection>" +
                                        "<ServerContext Name=\"\">" +
                                        "	<Extensions/>" +
                                        "</ServerContext>" +
                                        "<ServerComponent ClassIdentifier=\"\" Name=\"\">" +
                                        "   <Properties/>" +
                                        "   <SourceConnections/>" +
                                        "</ServerComponent>" +
                                        "<TCPIPConnection Name=\"\" HostName=\"\" Port=\"\" ApplicationProtocol=\"\" CommunicationProtocol=\"\" Service=\"\">" +
                                        " <Domain/>" +
                                        "	<Properties/>" +
                                        "</TCPIPConnection>" +
                                        "<AuthenticationDomain Name=\"\" PublicType=\"\" UsageVersion=\"\"/>" +
                                        "<Property Name=\"\" PropertyName=\"\" Delimiter=\"\" DefaultValue=\"\" UseValueOnly=\"\"/>" +
                                        "<Login Name=\"\" UserID=\"\" Password=\"\"/>" +
                                        "<File Name=\"\" FileName=\"\" TextRole=\"\"/>" +
                                        "<Tree Name=\"\"> <ParentTree/></Tree>";
    }
}
