using System.IO;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.SOAPServiceSupplementalData;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// The supplemental data service proxy: it can only be created when every model class its
    /// requests and responses carry can be written and read as XML.
    /// </summary>
    public class SupplementalServiceTests
    {
        [Fact]
        public void ProxyIsCreatedAndAValuesRequestRoundTripsWithItsAxes()
        {
            new SOAPServiceSupplementalDataService("http://localhost:1/supplemental", "ticket");
            SupplementalDataHierarchy products = new SupplementalDataHierarchy("PRODUCT", 3, "PRODUCT", "PRODUCT");
            getValuesRequest request = new getValuesRequest
            {
                scheduleId = 4,
                axes = new[] { new SupplementalDataCubeAxis(products, new[] { "Bikes", "Cars" }) }
            };

            XmlSerializer serializer = new XmlSerializer(typeof(getValuesRequest));
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, request);
            getValuesRequest read = (getValuesRequest)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(4, read.scheduleId);
            Assert.Equal(new[] { "Bikes", "Cars" }, read.axes[0].memberCodes);
            Assert.Equal("PRODUCT", read.axes[0].dimension.dimensionTypeCode);
        }
    }
}
