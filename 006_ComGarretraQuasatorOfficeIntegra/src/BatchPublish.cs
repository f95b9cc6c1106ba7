using System.IO;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public enum BatchPublishReportType
    {
        Dynamic,
        Report
    }

    /// <summary>
    /// The settings of a batch publish (the file named by FM_BatchPublishSettingsFile): whom to log
    /// on as, what kind of report to publish and where it goes (a Distribution, e.g. a portal folder).
    /// </summary>
    [XmlRoot("BatchPublish")]
    public class BatchPublish
    {
        [XmlAttribute]
        public BatchPublishReportType ReportType;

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
