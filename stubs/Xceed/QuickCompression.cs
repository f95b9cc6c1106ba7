// Stand-in for Xceed.Compression (Licenser, QuickCompression): the members the add-in calls,
// handing the work on to System.IO.Compression (deflate).
using System;
using System.IO;
using System.IO.Compression;

namespace Xceed.Compression
{
    /// <summary>Holds the licence key the caller sets before each call.</summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    /// <summary>Compresses and expands whole byte arrays in one call.</summary>
    public static class QuickCompression
    {
        public static byte[] Compress(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            using (MemoryStream output = new MemoryStream())
            {
                using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    deflate.Write(buffer, 0, buffer.Length);
                }
                return output.ToArray();
            }
        }

        public static byte[] Decompress(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            using (MemoryStream input = new MemoryStream(buffer))
            using (DeflateStream inflate = new DeflateStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                inflate.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
