using System.IO;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// The settings of a batch publish (the file named by FM_BatchPublishSettingsFile): whom to log
    /// on as and where the report goes (a Distribution, e.g. a portal folder).
    /// </summary>
    [XmlRoot("BatchPublish")]
    public class BatchPublish
    {
        [XmlAttribute]
        public string Environment;

        [XmlAttribute]
        public string User;

        [XmlAttribute]
        public string Password;

        public Distribution Distribution;

        public static BatchPublish read(string settingsFile)
        {
            using (StreamReader reader = new StreamReader(settingsFile))
            {
                return (BatchPublish)new XmlSerializer(typeof(BatchPublish)).Deserialize(reader);
            }
        }
    }
}
