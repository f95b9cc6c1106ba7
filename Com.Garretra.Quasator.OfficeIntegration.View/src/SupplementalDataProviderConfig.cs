using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// The supplemental data provider configuration file (the book's
    /// supplementalProviderConfigFileLocation): the providers beyond the built-in ones, each with
    /// its display names per language and the class that implements
    /// SupplementalDataProviderInterface. Such a class has a public constructor taking the server
    /// provider, the provider code and the application context. One instance is kept per file.
    /// </summary>
    [XmlRoot("SupplementalDataProviderConfig")]
    public class SupplementalDataProviderConfig
    {
        public class DisplayName
        {
            [XmlAttribute("LanguageCode")]
            public string LanguageCode;

            [XmlText]
            public string Text;
        }

        public class SupplementalProvider
        {
            [XmlAttribute("ProviderName")]
            public string ProviderName;

            /// <summary>
            /// The assembly file holding the provider class; a relative path is taken from the
            /// configuration file's folder.
            /// </summary>
            [XmlAttribute("Assembly")]
            public string AssemblyPath;

            [XmlAttribute("Type")]
            public string TypeName;

            [XmlElement("DisplayName")]
            public List<DisplayName> DisplayNames = new List<DisplayName>();

            /// <summary>
            /// Null when no display name is given for the language.
            /// </summary>
            public string getDisplayNameForLanguageCode(string languageCode)
            {
                foreach (DisplayName dn in DisplayNames)
                {
                    if (String.Equals(dn.LanguageCode, languageCode, StringComparison.OrdinalIgnoreCase))
                    {
                        return dn.Text;
                    }
                }
                return null;
            }
        }

        private static Dictionary<string, SupplementalDataProviderConfig> _instances = new Dictionary<string, SupplementalDataProviderConfig>();

        [XmlArray("SupplementalProviders")]
        [XmlArrayItem("SupplementalProvider")]
        public List<SupplementalProvider> SupplementalProviders = new List<SupplementalProvider>();

        private string _folder;

        /// <summary>
        /// Reads the file on first use; a file that is missing or not a configuration throws.
        /// </summary>
        public static SupplementalDataProviderConfig getInstance(string configFile)
        {
            lock (_instances)
            {
                SupplementalDataProviderConfig config;
                if (!_instances.TryGetValue(configFile, out config))
                {
                    using (FileStream fs = System.IO.File.OpenRead(configFile))
                    {
                        config = (SupplementalDataProviderConfig)new XmlSerializer(typeof(SupplementalDataProviderConfig)).Deserialize(fs);
                    }
                    config._folder = Path.GetDirectoryName(Path.GetFullPath(configFile));
                    _instances[configFile] = config;
                }
                return config;
            }
        }

        public static void clearCachedInstance(string configFile)
        {
            lock (_instances)
            {
                _instances.Remove(configFile);
            }
        }

        /// <summary>
        /// Null when the file names no provider of that name.
        /// </summary>
        public SupplementalDataProviderInterface createProvider(ServerProviderInterface serverProvider, string providerName, string providerCode, object applicationContext)
        {
            SupplementalProvider provider = SupplementalProviders.Find(p => p.ProviderName == providerName);
            if (provider == null)
            {
                return null;
            }
            Assembly assembly = Assembly.LoadFrom(Path.Combine(_folder, provider.AssemblyPath));
            Type type = assembly.GetType(provider.TypeName, true);
            return (SupplementalDataProviderInterface)Activator.CreateInstance(type, serverProvider, providerCode, applicationContext);
        }
    }
}
