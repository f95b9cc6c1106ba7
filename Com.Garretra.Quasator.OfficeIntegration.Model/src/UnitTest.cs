/*
 * Holds saved queries and their expected results, and reads and writes them as XML through
 * XmlSerializer. getFromFile loads a file, first creating one that holds an empty instance at the
 * current book version if it is missing. mergeUnitTest joins two instances by pairing each query
 * with its result by name and renaming both from a running counter. convert upgrades the queries
 * of an older file version and then stamps the current version.
 */
using System;
using System.Collections;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Xml.Serialization;
using System.IO;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class UnitTest
    {
        /// <summary>
        /// Stays -1 unless set by the version constructor, the XML attribute or convert.
        /// </summary>
        int _version = -1;
        string _versionString = "";

        [XmlAttribute(AttributeName = "version")]
        public int version { get { return _version; } set { _version = value; } }

        [XmlAttribute(AttributeName = "versionString")]
        public string versionString { get { return _versionString; } set { _versionString = value; } }

        /// <summary>
        /// XmlArrayItem tells the serializer the element type of the untyped ArrayList. The code
        /// elsewhere casts every element to Query, so an element of any other type would fail that
        /// cast.
        /// </summary>
        [XmlArray(ElementName = "Queries")]
        [XmlArrayItem(typeof(Query))]
        public ArrayList alQuery = new ArrayList();

        /// <summary>
        /// A result belongs to the query whose name equals its queryName.
        /// </summary>
        [XmlArray(ElementName = "Results")]
        [XmlArrayItem(typeof(UnitTestResult))]
        public ArrayList alResult = new ArrayList();

        /// <summary>
        /// Counts the pairs mergeUnitTest has added, and supplies the numeric suffix of each new
        /// query name.
        /// </summary>
        long _counter = 0;

        [XmlAttribute(AttributeName = "counter")]
        public long counter { get { return _counter; } set { _counter = value; } }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to deserialize; the version
        /// stays -1 here.
        /// </summary>
        public UnitTest()
        {
            alQuery = new ArrayList();
            alResult = new ArrayList();
            _counter = 0;
        }

        public UnitTest(int version)
        {
            alQuery = new ArrayList();
            alResult = new ArrayList();
            _counter = 0;
            _version = version;
        }

        public static String getTestQueryFileName()
        {
            return Constants.UnitTest_QueryFileInit;
        }

        /// <summary>
        /// A linear search by id that returns on the first match, and returns false for an empty
        /// result list.
        /// </summary>
        public bool myContains(long id)
        {
            foreach (UnitTestResult obj in alResult)
            {
                if (id == obj.id) { return true; };
            }

            return false;
        }

        /// <summary>
        /// Returns null, after tracing the exception, if creating, reading or deserializing the
        /// file fails. The finally block closes the read stream on every path.
        /// </summary>
        public static UnitTest getFromFile(String testFile)
        {
            UnitTest ut = null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(UnitTest));
            FileStream fs = null;
            try
            {
                // A missing file is first written with an empty instance at the current book
                // version, so the read that follows has a document to deserialize.
                if (!File.Exists(testFile))
                {
                    StreamWriter sw = File.CreateText(testFile);
                    ut = new UnitTest(Constants.XML_Book_Version);
                    xmlSerializer.Serialize(sw, ut);
                    if (sw != null) { sw.Close(); }
                }

                fs = File.OpenRead(testFile);
                ut = (UnitTest)xmlSerializer.Deserialize(fs);
            }
            catch (Exception e)
            {
                Global.TraceException(e, string.Empty, Global.DebugMessageLevel.Error);
                ut = null;
            }
            finally
            {
                if (fs != null) { fs.Close(); }
            }

            return ut;
        }

        public static UnitTest mergeUnitTest(UnitTest ut1, UnitTest ut2)
        {
            UnitTest ut = new UnitTest();

            // A null input counts as the current book version, so it cannot pull the merged
            // version down.
            int v1 = Constants.XML_Book_Version;
            int v2 = Constants.XML_Book_Version;

            if (ut1 != null)
            {
                v1 = ut1._version;

                // For each query this takes the first result whose queryName matches the query's
                // name. Queries without a result and results without a query are left out. The
                // matched objects are renamed in place, so the inputs change too. Example: queries
                // A and B, with results for B and then A, become prefix+"0" for A and prefix+"1"
                // for B.
                for (int i = 0; i < ut1.alQuery.Count; i++)
                {
                    Query q = (Query)ut1.alQuery[i];

                    for (int j = 0; j < ut1.alResult.Count; j++)
                    {
                        UnitTestResult rs = (UnitTestResult)ut1.alResult[j];

                        if (rs.queryName.CompareTo(q.name) == 0)
                        {
                            rs.queryName = Constants.UnitTest_QueryName + (ut.counter).ToString();
                            q.name = rs.queryName;

                            ut.alResult.Add(rs);
                            ut.alQuery.Add(q);
                            
                            ut.counter = ut.counter + 1;
                            // Stops at the first match, so a query with several results keeps only
                            // one of them.
                            break;
                        }
                    }
                }
            }


            // The counter carries on from the first instance, so names taken from the second never
            // repeat names from the first.
            if (ut2 != null)
            {
                v2 = ut2._version;

                for (int i = 0; i < ut2.alQuery.Count; i++)
                {
                    Query q = (Query)ut2.alQuery[i];

                    for (int j = 0; j < ut2.alResult.Count; j++)
                    {
                        UnitTestResult rs = (UnitTestResult)ut2.alResult[j];

                        if (rs.queryName.CompareTo(q.name) == 0)
                        {
                            rs.queryName = Constants.UnitTest_QueryName + (ut.counter).ToString();
                            q.name = rs.queryName;
                            ut.alResult.Add(rs);
                            ut.alQuery.Add(q);
                            ut.counter = ut.counter + 1;
                            break;
                        }
                    }
                }
            }



            // The merged instance keeps the lower version. Example: 3 and 5 give 3.
            if (v1 < v2)
            {
                ut._version = v1;
            }
            else
            {
                ut._version = v2;
            }


            return ut;

        }

        /// <summary>
        /// Cube ids are converted to codes for every file version. Frequency conversion runs only
        /// for versions 40, 40x and 41, and id-to-code conversion runs for those and 42, each on
        /// the row, column and slicer chunks, in that order. The method then stamps the current
        /// version and always returns true.
        /// </summary>
        public bool convert(int fileVersion)
        {
            bool booleanFrequencyConversion = false;
            bool booleanCodeConversion = false;
            if (fileVersion == Constants.XML_Book_Version_40 ||
                fileVersion == Constants.XML_Book_Version_40x || 
                fileVersion == Constants.XML_Book_Version_41)
            {
                booleanFrequencyConversion = true;
            }

            if (fileVersion == Constants.XML_Book_Version_40 ||
                fileVersion == Constants.XML_Book_Version_40x || 
                fileVersion == Constants.XML_Book_Version_41 ||
                fileVersion == Constants.XML_Book_Version_42)
            {
                booleanCodeConversion = true;
            }

            // This step runs for any file version, including the current one.
            if (alQuery != null && alQuery.Count > 0)
            {
                for (int i = 0; i < alQuery.Count; i++)
                {
                    Query q = (Query)alQuery[i];
                   
                    q.convertCubeIDtoCode();
                }
            }


            if (booleanFrequencyConversion)
            {
                if (alQuery != null && alQuery.Count > 0)
                {
                    for (int i = 0; i < alQuery.Count; i++)
                    {
                        Query q = (Query)alQuery[i];
                        Query.convertFrequency(q.rowQueryChunk, q);
                        Query.convertFrequency(q.columnQueryChunk, q);
                        Query.convertFrequency(q.slicerQueryChunk, q);

                    }
                }
            }


            if (booleanCodeConversion)
            {
                if (alQuery != null && alQuery.Count > 0)
                {
                    for (int i = 0; i < alQuery.Count; i++)
                    {
                        Query q = (Query)alQuery[i];

                        Query.convertIdToCode(q.rowQueryChunk, q);
                        Query.convertIdToCode(q.columnQueryChunk, q);
                        Query.convertIdToCode(q.slicerQueryChunk, q);
                    }
                }
            }
            this.version = Constants.XML_Book_Version;
            return true;
        }

        /// <summary>
        /// This is the version the code writes, which getFileVersion can differ from after a file
        /// is read.
        /// </summary>
        public int getCodeVersion()
        {
            return Constants.XML_Book_Version;
        }
        public int getFileVersion()
        {
            return version;
        }
        public void setFileVersion(int fileVersion)
        {
            version = fileVersion;
        }

        public string getCodeVersionString()
        {
            return Constants.XML_Book_Version_String;
        }
        public string getFileVersionString()
        {
            return versionString;
        }

        public void setFileVersionString(string fileVersionString)
        {
            versionString = fileVersionString;
        }


    }
}
