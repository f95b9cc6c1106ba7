using System;
using System.Data;

///@file LocalDataManager.cs
///@brief Class encapsulate a set of data that are stored locally
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /*!
     * This is a class used to encapsulate a set of local data objects such as LDDataSet.
     */
    public class LocalDataManager
    {
        /// <summary>
        /// One dataset is owned per manager; it is created empty and filled only by Load().
        /// </summary>
        private LDDataSet _ldds;
        private string _dataSetName;
        private OfflineStorage _storageObject;

        public LocalDataManager(string dataSetName, OfflineStorage storageObject)
        {
            _dataSetName = dataSetName;
            _storageObject = storageObject;
            // The dataset takes the manager's name; the storage object decides how that dataset is
            // persisted.
            _ldds = new LDDataSet(_dataSetName);
        }

        public bool exists()
        {
            return _storageObject.offlineStorageExists();
        }

        /// <summary>
        ///  Destroy the offline storage object and offline storage as a whole (clean up of file, etc.).
        /// </summary>
        public void destroy()
        {
            // Does nothing when no storage exists, so calling it twice is harmless.
            if (_storageObject.offlineStorageExists()) {
                _storageObject.destroy();
                Global.DebugMessage("Offline storage was destroyed.", Global.DebugMessageLevel.Info);
            }
        }

        /// <summary>
        /// Loads this local data manager's data members from the backing store in which they are persisted locally.
        /// </summary>
        /// <returns>True for a successful load; otherwise, false.</returns>
        public bool Load()
        {
            bool result = false;
            // Returns false without touching the dataset when no storage exists, so any in-memory
            // contents stay as they were.
            if (_storageObject.offlineStorageExists()) {
                result = _storageObject.retrieveFromOfflineStorage(_ldds);
            }
            return result;
        }

        public bool SaveData()
        {
            // Saves whatever is in the dataset, including tables created since the last Load().
            return _storageObject.saveToOfflineStorage(_ldds);
        }

        /// <summary>
        /// Adds a new table to the abstract dataset that holds local data for this manager. If the invoked has specified filtering
        /// columns and types, the invoked can come in later and read from or write to the table using the filter to only affect 
        /// a row in the table, either by getting the values out or replacing those values with a new value array. If omitted, the 
        /// row selection specifier, when operating on the table index, chooses the entire table. Null can be passed into the last
        /// two arguments if table should be created without a definition of columns and types.
        /// </summary>
        /// <param name="strTableName">Proposed name of the table to add. If a table of that name exists, it is reused.</param>
        /// <param name="index">The index of the table after execution. Always check this value.</param>
        /// <param name="arColumns">The table column names.</param>
        /// <param name="arTypes">The table column types, once per column name. A value must be present for all names. The mapping between the 
        /// names and the values is one to one. The invoked can rely on that fact.</param>
        /// <returns>An ADO.net DataTable to use later if access to the table is needed directly.</returns>
        public DataTable createTable(string strTableName, out int index, string[] arColumns, Type[] arTypes)
        {
            // When a table with this name already exists it is reused, and only the columns it
            // lacks are added.
            return _ldds.createTable(strTableName, out index, arColumns, arTypes);
        }

        /// <summary>
        /// Reads from a ODCS-style string table. The overload provides functionality to write to a string table (where the values are
        /// strings).
        /// </summary>
        /// <param name="key">The key whose value is looked up in the string table in an attempt to read content associated with that key.</param>
        /// <param name="content">A string that holds the value in the table for the passed in key, if found.</param>
        /// <returns>True if the invoked was successful in reading the table at the key; false otherwise.</returns>
        public bool read(string key, out string content)
        {
            return _ldds.read(key, out content);
        }

        /// <summary>
        /// Adds a ODCS-style value to the string table. The first argument is the public controller.
        /// </summary>
        /// <param name="key">The key to insert into (or add a new entry for) in the table. If the key is found, its value is replaced.</param>
        /// <param name="content">The new value to insert into the string table for the passed in key.</param>
        /// <returns>True if the invoked was able to write to the table at the passed in key.</returns>
        public bool write(string key, string content)
        {
            // Creates the string table on first write when it is missing, for example after a
            // failed Load().
            if (_ldds.write(key, content))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// General sql-esque command to read from table, access table by index (if created with createTable()) or both.
        /// </summary>
        /// <param name="nTableIndex">Indexes into a generic local data table.</param>
        /// <param name="select">A select criteria, similar to SQL, to select a row or rows from a table. If empty, then results will 
        /// be all rows contained in the selected table.</param>
        /// <param name="results">Object array of results ready for type-casting to type as prescribed by create table.</param>
        /// <returns>True if results found; false otherwise.</returns>
        public bool read(int nTableIndex, string select, out Object[][] results)
        {
            return _ldds.read(nTableIndex, select, out results);
        }

        /// <summary>
        /// General sql-esque command to read from table, access table by name (if created with createTable()) or both.
        /// </summary>
        /// <param name="strTableName">Table to write to if name was created with createTable().</param>
        /// <param name="select">A select criteria, similar to SQL, to select a row or rows from a table. If empty, then results will 
        /// be all rows contained in the selected table.</param>
        /// <param name="results">Object array of results ready for type-casting to type as prescribed by create table.</param>
        /// <returns>True if results found; false otherwise.</returns>
        public bool read(string strTableName, string select, out object[][] results)
        {

            return _ldds.read(strTableName, select, out results);
        }

        /// <summary>
        /// General sql-esque command to write to a table, access table by index (if created with createTable()) or both.
        /// </summary>
        /// <param name="nTableIndex">An index into an encapsulated table.</param>
        /// <param name="select">A select criteria, similar to SQL, to select a row or rows from a table. If empty or no rows are selected, the new
        /// value is inserted into the table.</param>
        /// <param name="values">Object array of values; the individual types are application-determined. Note that if passed into the string table, 
        /// BOTH values must be present (two data members; not a Language Bar-syle string[]).</param>
        /// <returns>True if values were able to be inserted into the table location described by (index, select). False otherwise.</returns>
        public bool write(int nTableIndex, string select, object[] values)
        {
            return _ldds.write(nTableIndex, select, values);
        }

        /// <summary>
        /// General sql-esque command to write to a table, access table by name (if created with createTable()) or both.
        /// </summary>
        /// <param name="strTableName">Table to write to if name was created with createTable(); the encapsulate table collection is searched otherwise.</param>
        /// <param name="select">A select criteria, similar to SQL, to select a row or rows from a table to insert into. If invalid, the new
        /// value will still be inserted into the table. Pass an empty to write to a single row table. Multi-row tables cannot be updated usung write because
        /// it's not clear which layer is more authoritative.</param>
        /// <param name="values">Object array of values; the individual types are application-determined. Note that if passed into the string table, 
        /// BOTH values must be present (two data members; not a Language Bar-syle string[]).</param>
        /// <returns>True if values were able to be inserted into the table location described by (index, select). False otherwise.</returns>
        public bool write(string strTableName, string select, object[] values)
        {
            return _ldds.write(strTableName, select, values);
        }
    }

}
