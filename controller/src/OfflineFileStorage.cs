using System.Data;
using System.IO;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// A workbook's offline data (the local data set of Go Offline) kept in one XML file beside the
    /// workbook, schema included, so the tables refresh from it with no server.
    /// </summary>
    public class OfflineFileStorage : OfflineStorage
    {
        private readonly string _fileName;

        public OfflineFileStorage(string fileName)
        {
            _fileName = fileName;
        }

        public bool saveToOfflineStorage(DataSet ldds)
        {
            ldds.WriteXml(_fileName, XmlWriteMode.WriteSchema);
            return true;
        }

        /// <summary>Reads the file into the caller's data set, adding what its tables lack.</summary>
        public bool retrieveFromOfflineStorage(DataSet ldds)
        {
            DataSet stored = new DataSet(ldds.DataSetName);
            stored.ReadXml(_fileName, XmlReadMode.ReadSchema);
            ldds.Merge(stored, false, MissingSchemaAction.Add);
            return true;
        }

        public bool offlineStorageExists()
        {
            return File.Exists(_fileName);
        }

        public void destroy()
        {
            File.Delete(_fileName);
        }
    }
}
