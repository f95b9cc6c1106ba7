namespace GARRETRA.FM.Utilities
{
	using System;


	/// <summary>
	/// Process-wide static settings with no locking. Every thread sees and changes the same values.
	/// </summary>
	public static class EnvironmentVariables
	{
		static bool s_DisplayAlerts = true;
		public static bool DisplayAlerts
		{ 
			get { return s_DisplayAlerts; }
			set { s_DisplayAlerts = value; }
		}

		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		static string s_SiteId = string.Empty;
		public static string SiteId
		{ 
			get { return s_SiteId; }
			set { s_SiteId = value; }
		}

		/// <summary>
		/// Gets the version of the GARRETRA OLEDB PROVIDERS this application depends on.
		/// </summary>
		public static String GARRETRAOledbProvidersVersion
		{
			get
			{
				// When the provider is updated, this will need to be changed to the expected
				// provider version.  The provider registers a file version of 9.00.xxxx, where
				// xxxx is the minor version and the build number of the provider.
				// 
				// Minor versions are intended to be backwards compatible with respect to the 'API', 
				// so it's safe to use a minor version of the provider that matches or exceeds the value
				// specified here.
				return ".1";
			}
		}

		/// <summary>
		/// Defaults to NameOnly until a caller sets it.
		/// </summary>
		static InfoMapLabelFormat s_InfoMapLabelFormat = InfoMapLabelFormat.NameOnly;
		public static InfoMapLabelFormat InfoMapLabelFormat
		{ 
			get { return s_InfoMapLabelFormat; }
			set { s_InfoMapLabelFormat = value; }
		}

	}// class EnvironmentVariables
}
