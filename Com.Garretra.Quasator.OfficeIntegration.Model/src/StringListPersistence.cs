using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Stores a list of strings as one string: every element is written as its length, a colon and
    /// its text, so elements may hold any character. {"AC", "1000"} gives "2:AC4:1000". A null
    /// element is written as "-1:" when nulls are kept, otherwise as an empty element.
    /// </summary>
    public static class StringListPersistence
    {
        public static string encode(string[] strings, bool keepNulls = true)
        {
            if (strings == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (string s in strings)
            {
                if (s == null && keepNulls)
                {
                    sb.Append("-1:");
                    continue;
                }
                string element = s ?? string.Empty;
                sb.Append(element.Length.ToString(CultureInfo.InvariantCulture)).Append(':').Append(element);
            }
            return sb.ToString();
        }

        public static string[] decode(string encoded)
        {
            if (encoded == null)
            {
                return null;
            }
            List<string> result = new List<string>();
            int pos = 0;
            while (pos < encoded.Length)
            {
                int colon = encoded.IndexOf(':', pos);
                if (colon < 0)
                {
                    throw new FormatException("Length prefix without ':' at position " + pos + ".");
                }
                int length = int.Parse(encoded.Substring(pos, colon - pos), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
                pos = colon + 1;
                if (length < 0)
                {
                    result.Add(null);
                    continue;
                }
                if (pos + length > encoded.Length)
                {
                    throw new FormatException("Element of length " + length + " runs past the end of the list.");
                }
                result.Add(encoded.Substring(pos, length));
                pos += length;
            }
            return result.ToArray();
        }
    }
}
