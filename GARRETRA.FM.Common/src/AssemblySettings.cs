using System;
using System.Collections;
using System.Configuration;
using System.Xml;
using System.IO;


namespace GARRETRA.FM.Common {

	/// <summary>
	/// If no file loads, or it has no assemblySettings element, m_Settings stays null. The indexer
	/// then returns an empty string for every key.
	/// </summary>
	public class AssemblySettings {
		private IDictionary m_Settings = null;
		private string m_SettingsFile = string.Empty;



		public AssemblySettings() {
			_LoadSettings(_DefaultConfigName);
		}

		/// <summary>
		/// Falls back to the default config beside the application base directory when the given
		/// file is missing, or when the existence check throws.
		/// </summary>
		public AssemblySettings(string configFile) {
			bool configFileExists = false;
			try {
				configFileExists = File.Exists(configFile);
			} catch (Exception) {
				CommonGlobal.DebugMessage("Exception testing existence of config file.", CommonGlobal.DebugMessageLevel.Warn);
			}

			if (configFileExists)
				_LoadSettings(configFile);
			else
				_LoadSettings(_DefaultConfigName);
		}



		private string _DefaultConfigName {
			get {
				string strDefaultConfigFile = string.Empty;

				try {
					strDefaultConfigFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GARRETRA.FM.Common.Constants.ConfigurationFile);
				} catch (Exception e) {
					CommonGlobal.TraceException(e, "Global.Init:  Error finding config file", CommonGlobal.DebugMessageLevel.Error);
				}

				return strDefaultConfigFile;
			}
		}

		private void _LoadSettings(string configFile) {

			try {
				XmlDocument xmlDocument = new XmlDocument();

				// check to see if the file exists, load it if it does, inform if it doesn't
				if (File.Exists(configFile) == false) {
					CommonGlobal.DebugMessage("AssemblySettings:  Config file not found (" + configFile + ").", CommonGlobal.DebugMessageLevel.Error);
					return;
				} else {
					XmlTextReader reader = new XmlTextReader(configFile);
					// A null resolver stops the reader from fetching external DTDs or entities.
					reader.XmlResolver = null;
					xmlDocument.Load(reader);
				}


				// start looking for the right sections
				foreach (XmlNode sectionNode in xmlDocument.GetElementsByTagName("assemblySettings")) {

					// verify we have the right element
					if (sectionNode.LocalName == "assemblySettings") {

						// create a dictionary from the settings found in the file
						DictionarySectionHandler sectionHandler = new DictionarySectionHandler();
						// Only the first assemblySettings element is used.
						m_Settings = (IDictionary) sectionHandler.Create(null, null, sectionNode);

						// we don't allow more than one, so quit now
						break;
					}//if
				}//foreach

				// remember which file we used (useful for later)
				m_SettingsFile = configFile;

			} catch (ConfigurationException) {
				CommonGlobal.DebugMessage("AssemblySettings:  Config file contained errors (" + configFile + ").", CommonGlobal.DebugMessageLevel.Error);
			} catch (Exception e) {
				CommonGlobal.DebugMessage("AssemblySettings:  Unexpected config file error (" + configFile + "): " + e.Message, CommonGlobal.DebugMessageLevel.Error);
			}

		}//_LoadSettings



		#region properties
		/// <summary>
		/// A missing key, a non-string value or no settings at all give an empty string, never
		/// null.
		/// </summary>
		public string this[string key] {
			get {
				string ret = null;

				if (m_Settings != null)
					ret = m_Settings[key] as string;

				if (ret != null)
					return ret;
				return "";
			}
		}

		public IDictionary Settings {
			get {
				return m_Settings;
			}
		}

		internal string SettingsFile {
			get {
				return m_SettingsFile;
			}
		}
		#endregion properties

		/// <summary>
		/// Write our settings dictionary to the debug log.
		/// </summary>
		public void DumpSettings() {

			if (m_Settings != null) {
				IDictionaryEnumerator e = m_Settings.GetEnumerator();
				while (e.MoveNext())
					CommonGlobal.DebugMessage(String.Format("Name:  [{0}]    Value:  [{1}]", e.Key, e.Value), CommonGlobal.DebugMessageLevel.Info);
			}//if

		}//DumpSettings

	}//class AssemblySettings
}//namespace
