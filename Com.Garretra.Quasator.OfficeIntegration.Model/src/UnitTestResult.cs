/*
 * Stores one query's expected outcome: the values as a comma-separated string, error codes for NaN
 * cells, timing, a comment and optionally the target dimension, hierarchy and member.
 * formatResultString parses that string into doubles and arrayToString builds it. Both use the
 * invariant culture and write NaN as Constants.Character_NaN. convertResultsErrorCodesToString
 * keeps one code for each NaN value.
 */
using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class UnitTestResult
    {
        string _queryName = "";

        [XmlAttribute(AttributeName = "queryName")]
        public string queryName { get { return _queryName; } set { _queryName = value; } }

        /// <summary>
        /// Text in the form arrayToString writes, which formatResultString reads back.
        /// </summary>
        public string resultString = null;

        public string errorCodes = null;

        /// <summary>
        /// This is to keep track of the total retrieval time per UnitTestResult
        /// </summary>
        public long queryTime = 0;

        public string comment = null;

        /// <summary>
        /// Set to true only when addTargetHierarchyAndMember has read all three target values.
        /// While it is false, the three ints below carry no meaning from this call.
        /// </summary>
        public bool tpiExists = false;
        public int targetDimension;
        public int targetHierarchy;
        public int targetMember;

        long _id;

        [XmlAttribute(AttributeName = "id")]
        public long id { get { return _id; } set { _id = value; } }

        public UnitTestResult()
        {
            // The id comes from clock ticks, so two results made within one tick share an id, and
            // UnitTest.myContains would treat them as the same.
            _id = DateTime.Now.Ticks;
            this.queryTime = 0;
            this.tpiExists = false;
        }

        /// <summary>
        /// This is to format a result string into a list of values
        /// </summary>
        /// <returns>
        /// an array of values 
        /// </returns>
        public double[] formatResultString()
        {
            List<double> doubleValues = new List<double>();

            // Each pass takes the text from currPos to the next comma, converts it and moves past
            // the comma. With no comma left, the rest is the final value and the loop ends.
            // Example: "1.5,N,2", where N is Character_NaN, gives [1.5, NaN, 2]. A trailing comma
            // adds nothing, an empty string gives an empty array and null gives null.
            int currPos = 0;

            if (resultString != null)
            {
                while (currPos < resultString.Length)
                {
                    int currPosComma = resultString.IndexOf(",", currPos);

                    if (currPosComma > 0)
                    {
                        string strtemp = resultString.Substring(currPos, currPosComma - currPos);
                        if (strtemp.CompareTo(Constants.Character_NaN) == 0)
                        {
                            doubleValues.Add(Double.NaN);
                        }
                        else
                        {
                            // Conversion uses the invariant culture, as arrayToString does when it
                            // writes, so the string reads back the same under any culture.
                            doubleValues.Add(Convert.ToDouble(strtemp, CultureInfo.InvariantCulture));
                        }
                        //update currPos
                        currPos = currPosComma + 1;
                    }
                    else
                    {
                        // The last piece runs to the end of the string; break ends the loop after
                        // it.
                        string strtemp = resultString.Substring(currPos, resultString.Length - currPos);
                        if (strtemp.CompareTo(Constants.Character_NaN) == 0)
                        {
                            doubleValues.Add(Double.NaN);
                            break;
                        }
                        doubleValues.Add(Convert.ToDouble(strtemp, CultureInfo.InvariantCulture));
                        break;
                    }
                }
            }
            else
            {
                return null;
            }

            return doubleValues.ToArray();
        }

        /// <summary>
        /// The same parsing applied to a given string, so the same text gives the same array as the
        /// instance method.
        /// </summary>
        public static double[] formatResultString(String stringData)
        {
            List<double> doubleValues = new List<double>();

            int currPos = 0;
            if (stringData != null)
            {
                while (currPos < stringData.Length)
                {
                    int currPosComma = stringData.IndexOf(",", currPos);

                    if (currPosComma > 0)
                    {
                        string strtemp = stringData.Substring(currPos, currPosComma - currPos);
                        if (strtemp.CompareTo(Constants.Character_NaN) == 0)
                        {
                            doubleValues.Add(Double.NaN);
                        }
                        else
                        {
                            doubleValues.Add(Convert.ToDouble(strtemp, CultureInfo.InvariantCulture));
                        }
                        //update currPos
                        currPos = currPosComma + 1;
                    }
                    else
                    {
                        string strtemp = stringData.Substring(currPos, stringData.Length - currPos);
                        if (strtemp.CompareTo(Constants.Character_NaN) == 0)
                        {
                            doubleValues.Add(Double.NaN);
                            break;
                        }
                        doubleValues.Add(Convert.ToDouble(strtemp, CultureInfo.InvariantCulture));
                        break;
                    }
                }
            }
            else
            {
                return null;
            }

            return doubleValues.ToArray();
        }

        /// <summary>
        /// Puts Character_Comma after every value but the last. Example: [1.5, NaN] gives "1.5", a
        /// comma, then Character_NaN. An empty array gives "", and a null array throws.
        /// </summary>
        public static string arrayToString(double[] arr)
        {
            string result = "";
            for (int i = 0; i < arr.Length; i++)
            {
                if (i == arr.Length - 1)
                {
                    if (Double.IsNaN(arr[i]))
                    {
                        result = result + Constants.Character_NaN;
                    }
                    else
                    {
                        result = result + arr[i].ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    if (Double.IsNaN(arr[i]))
                    {
                        result = result + Constants.Character_NaN + Constants.Character_Comma;
                    }
                    else
                    {
                        result = result + arr[i].ToString(CultureInfo.InvariantCulture) + Constants.Character_Comma;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Appends ecA[i] for each NaN at vA[i], writing '\0' as "0"; non-NaN values add nothing.
        /// Example: vA [1, NaN, NaN] with ecA ['\0', 'e', '\0'] gives "e0". An ecA shorter than vA
        /// throws on an index past its end.
        /// </summary>
        public static string convertResultsErrorCodesToString(char[] ecA, double[] vA)
        {
            if (ecA == null || ecA.Length == 0) return "";
            if (vA == null || vA.Length == 0) return "";

            string errorCode = "";

            for (int i = 0; i < vA.Length; i++)
            {
                if (Double.IsNaN(vA[i]))
                {
                    if (ecA[i] == '\0')
                    {
                        errorCode = errorCode + "0";
                    }
                    else
                    {
                        errorCode = errorCode + ecA[i];
                    }

                }
            }

            return errorCode;
        }

        /// <summary>
        /// Having these data would help correctly generate all available 
        /// Cube Views from the same cube.
        /// </summary>
        /// <param name="q">
        /// The xml of the result will be created after a query.
        /// </param>
        public void addTargetHierarchyAndMember(Query q)
        {
            // This is reset first, so a null query, provider or target provider, or an exception,
            // leaves it false. Target fields already set from an earlier call keep their values.
            this.tpiExists = false;
            try
            {

                if (q == null) return;
                ServerProviderInterface spi = q.serverProvider;
                if (spi == null) return;

                TargetProviderInterface tpi = spi.getTPI();
                if (tpi == null)
                {
                    return;
                }
                // Each lookup depends on the one before: the hierarchy is read for the dimension,
                // and the member for both. If a later call throws, the earlier fields are already
                // overwritten.
                this.targetDimension = tpi.getTargetDimension();
                this.targetHierarchy = tpi.getTargetHierarchy(this.targetDimension);

                this.targetMember = tpi.getTargetMember(this.targetDimension, this.targetHierarchy);
                this.tpiExists = true;
            }
            catch (Exception e)
            {
                // The exception is traced and not rethrown, so the caller sees only tpiExists
                // staying false.
                Global.TraceException(e, string.Empty, Global.DebugMessageLevel.Error);
            }

        }
    }
}
