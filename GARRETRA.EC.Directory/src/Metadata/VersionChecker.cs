using System;
using System.Globalization;

namespace GARRETRA.EC.Directory.Metadata
{
    /// <summary>
    /// Decides from an object's UsageVersion how this client may use it. A usage version is a
    /// number whose millions are the major version and whose ten-thousands the minor
    /// one (1010000 is 1.1). Newer minor versions are
    /// read only, a newer major version is hidden, and a missing or unreadable one gives no access.
    /// </summary>
    public class VersionChecker
    {
        public enum eAccess
        {
            NoAccess,
            Hide,
            Read,
            Full
        }

        private const double c_Major = 1000000;

        // The usage version this client writes and fully understands.
        private const double c_SupportedUsageVersion = 1000000;

        /// <summary>For a new object of the class: only the UsageVersion to give it.</summary>
        public VersionChecker(string className)
        {
            UsageVersion = c_SupportedUsageVersion.ToString("0.0", CultureInfo.InvariantCulture);
            AccessAllowed = eAccess.Full;
        }

        public VersionChecker(string name, string className, string id, string usageVersion)
        {
            UsageVersion = usageVersion;
            double version;
            if (!double.TryParse(usageVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out version))
            {
                AccessAllowed = eAccess.NoAccess;
            }
            else if (Math.Floor(version / c_Major) > Math.Floor(c_SupportedUsageVersion / c_Major))
            {
                AccessAllowed = eAccess.Hide;
            }
            else if (version > c_SupportedUsageVersion)
            {
                AccessAllowed = eAccess.Read;
            }
            else
            {
                AccessAllowed = eAccess.Full;
            }
            if (AccessAllowed != eAccess.NoAccess)
            {
                MajorVersion = (int)Math.Floor(version / c_Major);
                MinorVersion = (int)Math.Floor((version % c_Major) / 10000);
            }
        }

        public eAccess AccessAllowed { get; private set; }

        public string UsageVersion { get; private set; }

        /// <summary>Of the object's usage version: 3010000 is major 3, minor 1.</summary>
        public int MajorVersion { get; private set; }

        public int MinorVersion { get; private set; }
    }
}
