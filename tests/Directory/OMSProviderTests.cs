/*
 * Tests OMSProvider against in-process MetadataServer instances that are registered under a host
 * name and port, with a separate host for each test. StartServer seeds a user, a login linked to a
 * person, root folder trees and a component that refers to them. Each test connects a provider to
 * its host and queries it with GetObjects. It then parses the returned XML strings and checks
 * folder fields, connection state or the order of hosts. Each test unregisters its host in a
 * finally block, so the host is released even when an assertion fails.
 */
using System.Collections.Generic;
using System.Xml;

using GARRETRA.EC.Directory.Metadata;
using SASOMI;
using Xunit;

namespace Garretra.Tests.Directory
{
    public class OMSProviderTests
    {
        /// <summary>
        /// Every fake server registers on this port, and the provider receives it as a string; it
        /// appears after each host in DisplayName.
        /// </summary>
        private const int c_Port = 8561;

        /// <summary>A metadata server with the BIP service and its root folders (usage versions as given).</summary>
        private static MetadataServer StartServer(string host, params string[] folders)
        {
            MetadataServer server = new MetadataServer("Foundation", "A5000001");
            server.AddUser("planner", "secret");
            string trees = "";
            string refs = "";
            // folders holds pairs of name and usage version, so the loop steps by two; for
            // ("Cubes", "1000000") in second place, i is 2 and the tree id becomes $t2.
            for (int i = 0; i < folders.Length; i += 2)
            {
                // The same $t id is used again in the component's SoftwareTrees through ObjRef, so
                // the component refers to every folder built here.
                trees += string.Format("<Tree Id=\"$t{0}\" Name=\"{1}\" Desc=\"\" TreeType=\"BIP Folder\" PublicType=\"Folder\" UsageVersion=\"{2}\" MetadataCreated=\"01Jan2020\" MetadataUpdated=\"02Jan2020\"/>", i, folders[i], folders[i + 1]);
                refs += string.Format("<Tree ObjRef=\"$t{0}\"/>", i);
            }
            // Objects refer to one another's Id values through ObjRef, which ties the login to the
            // person and the trees to the component.
            server.Add("<Login Id=\"$l\" UserID=\"planner\" Password=\"\"/>" +
                       "<Person Id=\"$p\" Name=\"Plan Demo\" DisplayName=\"Plan Demo User\"><Logins><Login ObjRef=\"$l\"/></Logins></Person>" +
                       trees +
                       "<SoftwareComponent Id=\"$bip\" Name=\"BIP Service\" PublicType=\"\" UsageVersion=\"1000000\"><SoftwareTrees>" + refs + "</SoftwareTrees></SoftwareComponent>");
            // Registering makes this server answer any provider built with the same host and port;
            // each test undoes it with Unregister.
            MetadataServer.Register(host, c_Port, server);
            return server;
        }

        /// <summary>
        /// Turns each XML string from GetObjects into its root element so tests can read child
        /// elements by name; a string that is not well-formed makes LoadXml throw.
        /// </summary>
        private static List<XmlElement> Parse(List<string> xml)
        {
            List<XmlElement> result = new List<XmlElement>();
            foreach (string s in xml)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(s);
                result.Add(doc.DocumentElement);
            }
            return result;
        }

        [Fact]
        public void ListsTheRootFoldersOfTheMetadataServer()
        {
            StartServer("omshost-list", "Shared Data", "1000000");
            try
            {
                OMSProvider provider = new OMSProvider("omshost-list", c_Port.ToString(), "planner", "secret", null);
                provider.Connect();

                // "/" asks for the root folders; the test expects one element per tree, with
                // RootPath made of "/" and the folder name.
                List<XmlElement> folders = Parse(provider.GetObjects("OMFolder", new[] { "/" }));

                XmlElement folder = Assert.Single(folders);
                Assert.Equal("Shared Data", folder["Name"].InnerText);
                Assert.Equal("/Shared Data", folder["RootPath"].InnerText);
                Assert.Equal("Normal", folder["Type"].InnerText);
                Assert.Equal("False", folder["ReadOnly"].InnerText);
                // Connect also resolves the person behind the login, and the test checks the
                // person's Name rather than its DisplayName.
                Assert.Equal("Plan Demo", provider.Person.Name);
            }
            finally
            {
                MetadataServer.Unregister("omshost-list", c_Port);
            }
        }

        [Fact]
        public void FoldersOfANewerUsageVersionAreReadOnlyOrHidden()
        {
            // Three folders at usage versions 1000000, 1010000 and 2000000; the test expects the
            // first to be writable, the second to be read-only and the third to be left out, so
            // two come back.
            StartServer("omshost-versions", "Current", "1000000", "Newer minor", "1010000", "Newer major", "2000000");
            try
            {
                OMSProvider provider = new OMSProvider("omshost-versions", c_Port.ToString(), "planner", "secret", null);
                provider.Connect();

                List<XmlElement> folders = Parse(provider.GetObjects("OMFolder", new[] { "/" }));

                Assert.Equal(2, folders.Count);
                Assert.Equal("False", folders.Find(f => f["Name"].InnerText == "Current")["ReadOnly"].InnerText);
                Assert.Equal("True", folders.Find(f => f["Name"].InnerText == "Newer minor")["ReadOnly"].InnerText);
            }
            finally
            {
                MetadataServer.Unregister("omshost-versions", c_Port);
            }
        }

        [Fact]
        public void AProjectListsItsSourcesAfterOneWithoutAPublicType()
        {
            // There are two root folders: the project goes into "Shared Data" and the cube into
            // "Cubes", so the project's source lies in another folder.
            MetadataServer server = StartServer("omshost-project", "Shared Data", "1000000", "Cubes", "1000000");
            try
            {
                OMSProvider provider = new OMSProvider("omshost-project", c_Port.ToString(), "planner", "secret", null);
                provider.Connect();
                List<XmlElement> folders = Parse(provider.GetObjects("OMFolder", new[] { "/" }));
                // The folder ids come from the provider's answer, not from the $t ids given to the
                // server, and the added XML uses them as ObjRef values.
                string folderId = folders.Find(f => f["Name"].InnerText == "Shared Data")["ID"].InnerText;
                string cubesId = folders.Find(f => f["Name"].InnerText == "Cubes")["ID"].InnerText;
                // The work table's class has no template, so it comes back without a PublicType.
                server.Add("<WorkTable Id=\"$w\" Name=\"Scratch\"/>" +
                           "<Cube Id=\"$c\" Name=\"Sales\" PublicType=\"Cube\" UsageVersion=\"1000000\"><Trees><Tree ObjRef=\"" + cubesId + "\"/></Trees></Cube>" +
                           "<ClassifierMap Id=\"$m\" Name=\"Plan Project\" Desc=\"\" PublicType=\"Project.EG\" UsageVersion=\"1000000\" MetadataCreated=\"01Jan2020\" MetadataUpdated=\"02Jan2020\">" +
                           "<TransformationSources><WorkTable ObjRef=\"$w\"/><Cube ObjRef=\"$c\"/></TransformationSources><Trees><Tree ObjRef=\"" + folderId + "\"/></Trees></ClassifierMap>");

                // EGProject is asked for with both the folder path and the folder id; the
                // project's sources list the work table ahead of the cube.
                XmlElement project = Assert.Single(Parse(provider.GetObjects("EGProject", new[] { "/Shared Data", folderId })));

                Assert.Equal("Plan Project", project["Name"].InnerText);
                // Only the cube is checked, as an OMCube with path /Cubes/Sales, so the listing
                // has to get past the source that lacks a PublicType; with ?. a missing OMCube
                // fails the Equal instead of throwing.
                Assert.Equal("/Cubes/Sales", project["Sources"]["OMCube"]?.InnerText);
            }
            finally
            {
                MetadataServer.Unregister("omshost-project", c_Port);
            }
        }

        [Fact]
        public void AWrongPasswordAsksForCredentialsAndCancelsWithoutAnswer()
        {
            StartServer("omshost-logon", "Shared Data", "1000000");
            try
            {
                OMSProvider provider = new OMSProvider("omshost-logon", c_Port.ToString(), "planner", "wrong", null);
                // With the wrong password and no CredentialsNeeded handler, Connect is expected to
                // throw a MetadataException with the code UserCancel.
                MetadataException ex = Assert.Throws<MetadataException>(() => provider.Connect());
                Assert.Equal(eErrorCode.UserCancel, ex.ErrorCode);

                int asked = 0;
                // The handler is asked exactly once and supplies the right password; the same
                // provider then connects, so a failed Connect leaves it usable.
                provider.CredentialsNeeded += (s, e) => { asked++; e.Password = "secret"; };
                provider.Connect();
                Assert.Equal(1, asked);
                Assert.True(provider.IsConnected);
            }
            finally
            {
                MetadataServer.Unregister("omshost-logon", c_Port);
            }
        }

        [Fact]
        public void AnUnreachableClusterNodeIsSkippedAndMovedToTheEnd()
        {
            StartServer("omshost-node2", "Shared Data", "1000000");
            try
            {
                // Two hosts separated by a space, of which only node2 is registered; the test
                // expects a connection to node2 and DisplayName to list node1 last, each host as
                // host:port.
                OMSProvider provider = new OMSProvider("omshost-node1 omshost-node2", c_Port.ToString(), "planner", "secret", null);
                provider.Connect();

                Assert.Equal("omshost-node2", provider.HostName);
                Assert.Equal("omshost-node2:8561 omshost-node1:8561", provider.DisplayName);
            }
            finally
            {
                MetadataServer.Unregister("omshost-node2", c_Port);
            }
        }

        [Fact]
        public void AProxyNameOutsideTheClusterConnectsAndTakesTheClusterNodes()
        {
            MetadataServer server = StartServer("omshost-proxy", "Shared Data", "1000000");
            // Describes a cluster on the server: a logical server, used by a server context, uses
            // two server components, and each has a TCP/IP connection to one cnode host on the
            // same port.
            server.Add("<ServerContext Id=\"$sc\" Name=\"GARRETRAMeta\"/>" +
                       "<LogicalServer Id=\"$ls\" Name=\"Meta - Logical Server\" ClassIdentifier=\"0217E202-B560-11DB-AD91-001083FF6836\"><UsedByComponents><ServerContext ObjRef=\"$sc\"/></UsedByComponents><UsingComponents><ServerComponent ObjRef=\"$n1\"/><ServerComponent ObjRef=\"$n2\"/></UsingComponents></LogicalServer>" +
                       "<ServerComponent Id=\"$n1\" Name=\"Node 1\"><SourceConnections><TCPIPConnection ObjRef=\"$c1\"/></SourceConnections></ServerComponent>" +
                       "<ServerComponent Id=\"$n2\" Name=\"Node 2\"><SourceConnections><TCPIPConnection ObjRef=\"$c2\"/></SourceConnections></ServerComponent>" +
                       "<TCPIPConnection Id=\"$c1\" Name=\"Connection 1\" HostName=\"omshost-cnode1\" Port=\"8561\"/>" +
                       "<TCPIPConnection Id=\"$c2\" Name=\"Connection 2\" HostName=\"omshost-cnode2\" Port=\"8561\"/>");
            try
            {
                // The proxy name comes first; the second name is one of the cluster's nodes.
                OMSProvider provider = new OMSProvider("omshost-proxy omshost-cnode1", c_Port.ToString(), "planner", "secret", null);
                // Only omshost-proxy is registered, so the connection goes through it; afterwards
                // DisplayName is expected to hold the two nodes read from the connections, without
                // the proxy.
                provider.Connect();

                Assert.True(provider.IsConnected);
                Assert.Equal("omshost-cnode1:8561 omshost-cnode2:8561", provider.DisplayName);
            }
            finally
            {
                MetadataServer.Unregister("omshost-proxy", c_Port);
            }
        }
    }
}
