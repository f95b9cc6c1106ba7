using System.Configuration;

namespace GARRETRA.EC.Utilities
{
    /// <summary>Settings of the host application (appSettings of its configuration file).</summary>
    public static class SystemSettings
    {
        /// <summary>The setting's value, or "" when it is not set.</summary>
        public static string Get(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }
    }
}
