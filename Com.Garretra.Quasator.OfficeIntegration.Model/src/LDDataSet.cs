using System.Data;
using System.Data.SqlTypes;
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class LDDataSet : DataSet
    {
        /// <summary>
        /// These statics are shared by every LDDataSet instance; the cached table index is not.
        /// </summary>
        private static string string_table_name = "FM_STRING_TABLE";
        /// <summary>
        /// -1 means not looked up yet. The index belongs to this instance and is set when this
        /// instance creates or keys the string table.
        /// </summary>
        private int string_table_index = -1;

        private static string string_table_key = "key";
        private static int string_table_key_index = 0;

        private static string string_table_content = "content";
        private static int string_table_content_index = 1;

        public LDDataSet(string strName) : base(strName) { }

        private DataTable createStringTable()
        {
            DataTable table = Tables.Add(string_table_name);
            string_table_index = Tables.IndexOf(string_table_name);
            DataColumn key = table.Columns.Add(string_table_key, typeof(String));
            DataColumn content = table.Columns.Add(string_table_content, typeof(String));
            // The key column is the primary key, so Rows.Find(key) works and each key appears at
            // most once.
            table.PrimaryKey = new DataColumn[]{key};
            return table;
        }

        /// <summary>
        /// Set string_table_key as the primary key for the string_table. This function should be called
        /// after the table is created.
        /// </summary>
        /// <returns> 
        /// - True if successful in setting the string_table_key as the primary key;
        /// - False otherwise.
        /// </returns>
        public bool setStringTablePrimaryKey()
        {
            DataTable table = Tables[string_table_name];
            if (table == null)
            {
                return false;
            }
            // Refreshes the cached index after a load, where the table may sit at a different
            // position.
            string_table_index = Tables.IndexOf(string_table_name);
            DataColumn key = table.Columns[string_table_key_index];
            // A loaded table may come without a primary key; Rows.Find in read and write needs
            // one.
            table.PrimaryKey = new DataColumn[]{key};
            return true;        
        }

        /// <summary> Try to write to the string table the key-value pair passed in this function.
        /// </summary> 
        /// <param name="key">The key to access the string table content. It has the type of String.</param>
        /// <param name="content">The content is the value to be added into at a particular place of a 
        /// particular row. It has the type of String.</param>
        /// <returns> 
        /// - True if the write successes;
        /// - False otherwise.
        /// </returns>
        public bool write(string key, string content)
        {
            try
            {
                DataTable table;
                // A cached index is used as it stands; it was set by this instance.
                if (string_table_index > -1)
                {
                    table = Tables[string_table_index];
                }
                else
                {
                    table = Tables[string_table_name];
                }
                // The table is not found. This may signal that the original table load from offline 
                // storage failed. Then we should use createStringTable to create a string table 
                // now to hold the value to write. 
                if (table == null)
                {
                    table = createStringTable();
                    // If any error occurs during the creation of string table, then
                    // the tableadd will return a null and consequently the table would be null.
                    // If this happens, we have to let the function return false immediately
                    // without completing the operations below.
                    if (table == null)
                    {
                        return false;
                    }
                }
                //try to find the row
                DataRow row = table.Rows.Find(key);
                // Inserts the key when it is absent and otherwise overwrites its value, so writes
                // to a key never create duplicate rows.
                if (row == null)
                {
                    //row does not exist yet
                    row = table.Rows.Add(new Object[]{key, content});
                }
                else
                {
                    //update the value
                    row[string_table_content_index] = content;
                }

                return true;
            }
            catch (Exception exp)
            {
                Global.TraceException(exp);
                return false;
            }
	    }

        /// <summary> Try to read a value out from a table using a key.
        /// </summary> 
        /// <param name="key"> The key to access the string table content. It has the type of String.</param>
        /// <param name="content">The content is the value to be read out from that particular table
        /// using key. It has the type of String.</param>  
        /// <returns>
	    /// - True if the operations is successful;
	    /// - False otherwise.
        /// </returns>       
        public bool read(string key, out string content)
        {
            // content stays null whenever false is returned.
            content = null;
            DataTable table;
            if (string_table_index > -1)
            {
                table = Tables[string_table_index];
            }
            else
            {
                table = Tables[string_table_name];
            }
    
            if (table == null)
            {
                return false;
            }
    
            DataRow row = table.Rows.Find(key);
            if (row == null)
            {
                return false;
            }
            // A DBNull content value throws here instead of returning false.
            content = (String)row[string_table_content_index];
    
            return true;
        }

        public DataTable createTable(string strTableName, out int nTableIndex, string[] arColumns, Type[] arTypes)
        {
            // Stays -1 only if Tables.Add returns null.
            nTableIndex = -1;

            DataTable table = Tables[strTableName];
            if (table == null)
            {
                table = Tables.Add(strTableName);
                if (table == null)
                {
                    return null;
                }
            }
            nTableIndex = Tables.IndexOf(table);

            if (arColumns == null || arTypes == null)
            {
                return table;
            }

            // Checked only after the table has been created, so a mismatch leaves an empty table
            // behind and throws.
            if (arColumns.Length != arTypes.Length)
            {
                throw new Exception("Invaid argument: columns length does not match types length");
            }

            for (int i = 0; i < arColumns.Length; ++i)
            {
                // Existing columns are kept with their original type, even when arTypes names a
                // different type.
                DataColumn column = table.Columns[arColumns[i]];
                if (column == null)
                {
                    table.Columns.Add(arColumns[i], arTypes[i]);
                }
            }
            return table;
        }

        public bool read(int nTableIndex, string select, out Object[][] results)
        {
            results = null;
            // An index out of range returns false instead of throwing.
            if(nTableIndex >= 0 && nTableIndex < Tables.Count){
                DataTable dt = Tables[nTableIndex];
                return read(dt, select, out results);
            }
            return false;
        }

        public bool read(string strTableName, string select, out Object[][] results)
        {
            results = null;
            DataTable dt = Tables[strTableName];
            if (dt == null)
            {
                return false;
            }

            return read(dt, select, out results);
        }

        private bool read(DataTable dt, string select, out Object[][] results)
        {
            results = null;
            try
            {
                // A null or empty filter selects every row; an invalid filter is caught below and
                // gives false.
                DataRow[] rows = dt.Select(select);
                if (rows == null)
                {
                    return false;
                }
                //select may return muliple rows
                results = new Object[rows.Length][];
                for(int i = 0; i < rows.Length; ++i){
                    // ItemArray returns a new array for each row, so results can be changed
                    // without affecting the table.
                    results[i] = rows[i].ItemArray;
                }
                return true;
            }
            catch (Exception exp)
            {
                Global.TraceException(exp);
            }

            return false;
        }
        
        public bool write(int nTableIndex, string select, Object[] values)
        {
            if (nTableIndex >= 0 && nTableIndex < Tables.Count)
            {
                DataTable dt = Tables[nTableIndex];
                return write(dt, select, values);
            }
            return false;
        }

        public bool write(string strTableName, string select, Object[] values)
        {
            DataTable dt = Tables[strTableName];
            if (dt == null)
            {
                return false;
            }

            return write(dt, select, values);
        }

        private bool write(DataTable dt, string select, Object[] values)
        {
            try
            {
                DataRow[] rows = dt.Select(select);
                // No matching row means the values are added as a new row; their count and order
                // must match the table's columns.
                if (rows == null || rows.Length == 0)
                {
                    dt.Rows.Add(values);
                    return true;
                }

                if (rows.Length == 1)
                {
                    // Exactly one match is replaced as a whole. More than one match throws, is
                    // traced, and returns false.
                    rows[0].ItemArray = values;
                    return true;
                }
                throw new Exception("Select statement returned more than one row to write to.");
            }
            catch (Exception exp)
            {
                Global.TraceException(exp);
            }

            return false;
        }
    }

}
