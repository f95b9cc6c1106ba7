using Microsoft.Office.Core;
using GARRETRA.Shared.MSOffice;
using System;
using System.Globalization;
using System.Resources;

namespace GARRETRA.FM.Common
{
	public abstract class OfficeControllerBase : System.IDisposable
	{
		protected OfficeMenuBase m_Menu;
		protected OfficeVersion m_AppVersion;

		private static OfficeControllerBase _Instance;

		public enum refreshDialogueCall
		{
			NotShow = 0,
			Refresh = 1,
			RefreshAll = 2
		}
	
					
		/// <summary>
		/// NotShow, Refresh or RefreshAll, shared by every controller because it is static.
		/// </summary>
		public static OfficeControllerBase.refreshDialogueCall docRefreshCall;

		public static int docRefreshFlag;

		internal OfficeMenuBase Menu
		{
			get {return m_Menu;}
		}

		/// <summary>
		/// Init the static refletor with a culture
		/// </summary>
		/// <remarks>
		/// <para>
		/// The preferred culture is the one specified in the 
		/// "ExcelReflectionCultureOverride" configuration prameter.  If that culture
		/// is missing, cannot be created or is not valid for the installed Excel
		/// version, a valid culture is obtained from the reflector instead.
		/// </para>
		/// </remarks>
		private static void InitializeReflector()
		{
			// This gives Reflector the thread culture first; the checks below then replace it with
			// a culture that is valid for Excel.
			Reflector.DefaultCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Globalization.CultureInfo checkedCulture = null;
			System.Globalization.CultureInfo cultureOverride = null;

			string cultureName = CommonGlobal.ConfigSettings["ExcelReflectionCultureOverride"];
			if ( !String.IsNullOrEmpty( cultureName ) ) 
			{
				CommonGlobal.DebugMessage( string.Format( "Reflection:  Reflection override culture name: {0}", cultureName ), CommonGlobal.DebugMessageLevel.Info );

				// Try... to avoid Errors if we should find an illegal string in the configuration
				try 
				{
					// The second argument lets the user's Windows overrides apply to the named
					// culture. A name that cannot be built throws and is only logged, leaving the
					// override null.
					cultureOverride = new System.Globalization.CultureInfo( cultureName, true );
					CommonGlobal.DebugMessage( string.Format( "Reflection:  Override culture: {0}, LCID: {1}", cultureOverride.EnglishName, cultureOverride.LCID ), CommonGlobal.DebugMessageLevel.Info );
				}
				catch ( Exception e )
				{
					CommonGlobal.TraceException( e, "InitializeReflection:  Exception creating reflection override culture.", CommonGlobal.DebugMessageLevel.Error );
				}
			}
			else
			{
				CommonGlobal.DebugMessage( "Reflection:  No reflection override culture provided.", CommonGlobal.DebugMessageLevel.Info );
			}

			// The override is used only if the running Excel accepts it; otherwise the reflector
			// supplies its own valid culture.
			if ( cultureOverride != null && Reflector.IsValidCulture( ExcelAddin.Singleton.Instance.xlApp, cultureOverride ) )
			{
				checkedCulture = cultureOverride;
			}

			if ( checkedCulture == null )
			{
				Reflector.GetValidCulture( ExcelAddin.Singleton.Instance.xlApp, out checkedCulture );
			}
			Reflector.DefaultCulture = checkedCulture;
			CommonGlobal.DebugMessage( string.Format( "Reflection:  After init:  Reflector.DefaultCulture: {0}, LCID: {1}", Reflector.DefaultCulture.EnglishName, Reflector.DefaultCulture.LCID ), CommonGlobal.DebugMessageLevel.Info );
		}

		/// <summary>
		/// The reflector is set up before the version is read, and both use the same Excel
		/// application object from the add-in singleton.
		/// </summary>
		internal OfficeControllerBase()
		{
			InitializeReflector();
			OfficeEnvironment.Excel.SetVersionFromApp( ExcelAddin.Singleton.Instance.xlApp );
			m_AppVersion = OfficeEnvironment.Excel.Version;
		}

		/// <summary>
		/// Returns the one cached controller if there is one. Otherwise it builds an
		/// ExcelController while holding a lock on the application object. Any non-Excel object
		/// raises ArgumentException with a localized message.
		/// </summary>
		public static OfficeControllerBase Create(object application)
		{
			if (_Instance != null)
			{
				return _Instance;
			}
						
			ResourceManager rm = new ResourceManager(typeof (Translate));
			System.Threading.Monitor.Enter(application);
			OfficeControllerBase addin;
			if (AMOXL.Application.Is(application))
			{
				addin = new ExcelController();
			}
			else
			{
				throw new System.ArgumentException(rm.GetString("Msg.Error.UnknownAppObjectType"),"application");
			}
			_Instance = addin;
			System.Threading.Monitor.Exit(application);
			return addin;
		}

		public enum FileType
		{
			EXCEL,
			EXCELSTATIC,
			WORD,
			SRX,
			PDF,
			IMAP
		}

		public abstract bool DocumentExists(object document);
		public abstract object ActiveDocument();
		public abstract bool hasActiveDocument();
		public abstract object ActiveSelection();
		public abstract string SaveDocumentForPublish();
		public abstract void RemoveFromNormalTemplate(string PopUpName);
		public abstract void PrepareDocumentForInsert();
		internal abstract void MarkAsWebDocument();
		internal abstract void MarkAsSaved(bool value);
		public abstract string SaveTempDocument(bool bAllowRefresh);
		public abstract void Load();
		public abstract void OnStartup();

		private bool m_Disposed;

		/// <summary>
		/// Provides implmentation of the IDisposable interface 
		/// (Dispose and Finalize)
		/// </summary>
		~OfficeControllerBase()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// There is nothing to release here; the flag only makes repeated calls harmless for
		/// overrides.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				m_Disposed = true;
			}
		}
		#region Document Metadata Support Routines

		protected abstract DocumentProperties Properties(bool custom);
		public abstract string MetadataType(FileType fileType);
		public abstract string DAVType(int fileFormat);
		public abstract int getIconIndex(FileType fileType);

		/// <summary>
		/// Get the value of the requested built-in or custom property
		/// </summary>
		/// <param name="custom">
		/// True if the requested property is of type MsoDocProperties.msoPropertyTypeCustom;
		/// False if the requested property is a built-in property
		/// </param>
		/// <param name="propName">Name of the property</param>
		/// <returns>Value of the requested property as a String</returns>
		public string GetProperty(bool custom, string propName)
		{
			// Any failure, such as a missing property or a null value, gives an empty string, so
			// an absent property reads the same as an empty one.
			try
			{
				return Properties(custom)[propName].Value.ToString();
			}
			catch {}
			return "";
		}

		/// <summary>
		/// Set the value of the requested built-in or custom property
		/// </summary>
		/// <param name="custom">
		/// True if the requested property is of type MsoDocProperties.msoPropertyTypeCustom;
		/// False if the requested property is a built-in property
		/// </param>
		/// <param name="propName">Name of the property</param>
		/// <param name="propValue">New value for the property</param>
		/// <remarks>
		/// <para>
		/// If the property is built-in, no attempt is made to set the value if the 
		/// property does not already exist.
		/// </para>
		/// </remarks>
		internal void SetProperty(bool custom, string propName, string propValue)
		{
			try 
			{
				DocumentProperties docProp = Properties(custom);

				// A custom property is removed and re-added so that an existing one of any type
				// becomes a string property. Add would fail on a name that already exists.
				if (custom)
				{
					// Attempt to delete the property if it exists already
					try
					{
						docProp[propName].Delete();
					}
					catch {}
					
					// Add the new property
					docProp.Add(propName, false, MsoDocProperties.msoPropertyTypeString, propValue, System.Type.Missing);
				}
				else
				{
					// The indexer throws for an unknown built-in name, and the outer catch
					// swallows it, so nothing is created. Every other failure is dropped silently
					// too.
					docProp[propName].Value = propValue;
				}
			}
			catch {}
		}
		#endregion
	}
}
