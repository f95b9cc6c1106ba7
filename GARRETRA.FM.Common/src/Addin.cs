/*
 * Hosts the FM add-in in Excel as a COM-visible object that Office drives through IExtension and
 * the ribbon callbacks. Initialize sets up logging, the per-document server table and the event
 * hub, and stores itself in a static field. It then builds the Excel controller and its menus.
 * Terminate reverses this by logging off the servers, removing the menus and disposing the
 * controller. Most ribbon callbacks forward to the RibbonManager singleton, and the static
 * accessors only work once Initialize has set the instance.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using Excel = Microsoft.Office.Interop.Excel;
using System.Diagnostics;

using GARRETRA.Shared;
using System.Collections.Generic;
using GARRETRA.Shared.MSOffice;
using GARRETRA.FM.ExcelAddin;
using System.Security.Policy;

namespace GARRETRA.FM.Common {
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Addin : IRibbonExtensibility, IExtension {
        /// <summary>
        /// Static, so the last successful logon is shared process-wide and reached only through
        /// LastGoodLogon.
        /// </summary>
        private static string m_LastGoodLogon = "";
        /// <summary>
        /// Set in Initialize; every static accessor dereferences it, so calling them earlier throws
        /// NullReferenceException.
        /// </summary>
        private static Addin pThis = null;
        /// <summary>
        /// Maps each document (or IntPtr.Zero when there is none) to its own ServerConnection;
        /// created in Initialize.
        /// </summary>
        private Hashtable m_Servers;
        private AddinEvents m_Events = null;
		private OfficeControllerBase m_AppController = null;
		/// <summary>
		/// When true, Terminate returns at once and nothing is unloaded.
		/// </summary>
		private bool m_Embedded;
		private OfficeVersion m_AppVersion;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Addin() {
        }

		/// <summary>
		/// Returns early when Singleton has no Excel application, leaving the controller null and
		/// AppVersion at its default.
		/// </summary>
		private void CreateAddIn() {
            // aborting when called from Excel FM Manager
            if (m_Application == null)
                return;


			CommonGlobal.SwitchThreadUICulture();

			// The controller must exist before Create runs, because Create works entirely through
			// its Menu and Load.
			m_AppController = OfficeControllerBase.Create(m_Application);

            //get version of Excel for windowinptr calls
            GARRETRA.Shared.MSOffice.OfficeEnvironment.Excel.SetVersionFromApp(m_Application);
            m_AppVersion = GARRETRA.Shared.MSOffice.OfficeEnvironment.Excel.Version;

			Create();
		}

        /// <summary>
        /// CommandLineArgs must be constructed before BatchPublishArgs, since BatchPublishArgs
        /// reads CommandLineArgs.Instance while initializing.
        /// </summary>
        private void Create() {
            // FM hard-wired parameters for processing (command line or DB file)
            new CommandLineArgs();

            new BatchPublishArgs();

			//We need to follow Office protocol for all menu system creation. If the office subsystem
			//that supports menus is initialized, we follow Office protocol for initializing
			//the FM menu system. Otherwise, we have the CSEvents class raise a startup event which
			//can be trapped and processed when the subsystem is initialized and ready.
            m_AppController.Menu.CreateApplicationMenus();
            // Load runs now when classic menu controls exist or the ribbon is in use; otherwise it
            // is deferred.
            if ((m_AppController.Menu.Controls != null) || (m_AppController.Menu is RibbonManager)) {
                m_AppController.Load();
            } else {
                // Deferred Load waits for FireAfterCreateMenus; this works only because Initialize
                // created m_Events and set pThis before calling CreateAddIn.
                Events.afterCreateMenus += new AddinEvents.AddinEventHandler(m_AppController.Load);
            }

            if (m_AppController != null && m_AppController.Menu != null)
                m_AppController.Menu.ShowTopMenu();
        }

        /// <summary>
        /// Each cleanup step has its own try block so a failure in one still lets the later steps
        /// run.
        /// </summary>
        private void Unload() {
            //Make sure we log off the servers and release our global reference to the object instance.
            try {
                IDictionaryEnumerator en = m_Servers.GetEnumerator();
                while (en.MoveNext()) {
                    // A failed logoff is swallowed so the remaining connections are still logged
                    // off.
                    try {
                        ((ServerConnection)en.Value).Logoff();
                    } catch {}
                }
                m_Servers.Clear();
            } catch {}
			
            //Delete the menus off of Excel so that we don't have the add-in cached until we are done cleaning up.
            try {
                // Menus are removed before the controller is disposed.
                if (m_AppController.Menu != null) {
                    m_AppController.Menu.RemoveApplicationMenus();
                }
            } catch {}

            //Now clean up the controller.
            try {
				if (m_AppController != null) {
					m_AppController.Dispose();
				}
            } catch {
            } finally {
                // Collecting twice lets objects released by finalizers in the first pass be
                // reclaimed in the second.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
           }
        }

        public static OfficeMenuBase Menu {
            get {
				return Addin.Instance.AppController.Menu;
            }
        }

        /// <summary>
        /// Yields null instead of throwing when the controller is not an ExcelController or the
        /// add-in is not initialized.
        /// </summary>
        public static ExcelController Excel {
            get {
				ExcelController ret = null;
				try {
					ret = (ExcelController) Addin.Instance.m_AppController;
				} catch {}
				return ret;
            }
        }

        /// <summary>
        /// Connections are created lazily and cached per key. Calling Server(null) twice turns both
        /// calls into the key IntPtr.Zero, so both return the same connection.
        /// </summary>
        public static ServerConnection Server(object document) {
            if (document == null)
                document = IntPtr.Zero;
            if (Addin.Instance.m_Servers.ContainsKey(document)) {
                return (ServerConnection) Addin.Instance.m_Servers[document];
            } else {
                ServerConnection conn = new ServerConnection();
                Addin.Instance.m_Servers.Add(document, conn);
                return conn;
            }
        }

        public static ServerConnection Server() {
            return Server(Addin.Instance.AppController.ActiveDocument());
        }

        /// <summary>
        /// Logs off and drops connections whose document no longer exists. It enumerates a clone so
        /// removing entries from m_Servers does not break the enumerator.
        /// </summary>
        internal static void LogOffClosedDocuments() {
            //Since "open" documents are either of type XL97 (document pointer) or XLX (IntPtr.Zero), we
            //should be able to determine which are still open when we process the request to logoff. 
            IDictionaryEnumerator en = ((Hashtable)Addin.Instance.m_Servers.Clone()).GetEnumerator();

            while (en.MoveNext()) {
                //Make sure we log off all concurrent servers that may have been left behind.
                try {
                    // The per-entry try means one failing document does not stop the rest from
                    // being checked.
                    if (!Addin.Instance.m_AppController.DocumentExists(en.Key)) {
                        ((ServerConnection) en.Value).Logoff();
                        Addin.Instance.m_Servers.Remove(en.Key);
                    }
                } catch {}
            }
        }

        public static AddinEvents Events {
            get {
                return Addin.Instance.m_Events;
            }
        }

		public static object OfficeApplication {
			get {
				return Addin.Instance.m_Application;
			}
		}

        public static string LastGoodLogon {
            get {
				return Addin.m_LastGoodLogon;
            }
            set {
				Addin.m_LastGoodLogon = value;
            }
        }

        public static CultureInfo ReflectorDefaultCulture {
            get {
                return GARRETRA.Shared.MSOffice.Reflector.DefaultCulture;
            }
        }

		/// <summary>
		/// Read from Singleton on every access rather than cached.
		/// </summary>
		private Excel.Application m_Application {
			get {
				return Singleton.Instance.xlApp;
			}
		}

		internal OfficeControllerBase AppController {
			get {
				return m_AppController;
			}
		}

		internal static Addin Instance {
			get {
				return pThis;
			}
		}

		public static OfficeVersion AppVersion {
			get { return Instance.m_AppVersion; }
		}

		#region IRibbonExtensibility Members

		/// <summary>
		/// Creates a RibbonManager if none exists yet; the other callbacks use
		/// RibbonManager.Instance without a null check.
		/// </summary>
		public string GetCustomUI(string ribbonID) {
			RibbonManager ribbon = RibbonManager.Instance;
			if (ribbon == null) {
				ribbon = new RibbonManager();
			}
			return ribbon.GetCustomUI();
		}

		public void OnStartup() {
			m_AppController.OnStartup();
		}

		#endregion

		#region Ribbon Callbacks

		/// <summary>
		/// Stores the ribbon handle for the manager's later use.
		/// </summary>
		public void OnRibbonLoad(IRibbonUI ribbonUI) {
			RibbonManager.Instance.RibbonUI = ribbonUI;
		}

		public stdole.IPictureDisp OnLoadImage(string id) {
			return RibbonManager.Instance.GetImage(id);
		}

		public stdole.IPictureDisp OnGetImage(Object control) {
			return RibbonManager.Instance.OnGetImage((IRibbonControl)control);
		}

		public void OnButtonClick(Object control) {
			RibbonManager.Instance.OnButtonClick((IRibbonControl)control);
		}

		public string OnGetLabel(Object control) {
			return RibbonManager.Instance.OnGetLabel((IRibbonControl)control);
		}

		public string OnGetScreenTip(Object control) {
			return RibbonManager.Instance.OnGetScreenTip((IRibbonControl)control);
		}

		public bool OnGetVisible(Object control) {
			return RibbonManager.Instance.OnGetVisible((IRibbonControl)control);
		}

		public bool OnGetEnabled(Object control) {
			return RibbonManager.Instance.OnGetEnabled((IRibbonControl)control);
		}

		public void OnDropDownAction(Object control, string selectedID, int selectedIndex) {
			RibbonManager.Instance.OnDropDownAction((IRibbonControl)control, selectedID, selectedIndex);
		}

		public int OnGetDropDownItemCount(Object control) {
			return RibbonManager.Instance.OnGetDropDownItemCount((IRibbonControl)control);
		}

		public string OnGetDropDownItemID(Object control, int index) {
			return RibbonManager.Instance.OnGetDropDownItemID((IRibbonControl)control, index);
		}

		public string OnGetDropDownItemLabel(Object control, int index) {
			return RibbonManager.Instance.OnGetDropDownItemLabel((IRibbonControl)control, index);
		}

		public stdole.IPictureDisp OnGetDropDownItemImage(Object control, int index) {
			return null;
		}

		public string OnGetSelectedDropDownItemID(Object control) {
			return String.Empty;
		}

		public int OnGetSelectedDropDownItemIndex(Object control) {
			return RibbonManager.Instance.OnGetSelectedDropDownItemIndex((IRibbonControl)control);
		}

		public string OnGetMenuXml(Object control) {
			return RibbonManager.Instance.OnGetMenuXml((IRibbonControl)control);
		}

		public void OnToggleButtonClick(Object control, bool pressed) {
		}

		public void OnCheckBoxClick(Object control, bool pressed) {
			RibbonManager.Instance.OnCheckBoxClick((IRibbonControl)control, pressed);
		}

		public bool OnGetCheckBoxPressed(Object control) {
			return RibbonManager.Instance.OnGetCheckBoxPressed((IRibbonControl)control);
		}

		#endregion

        #region IExtension Members

        /// <summary>
        /// Order matters: the server table and event hub must exist and pThis must be set before
        /// CreateAddIn, because Create subscribes through the static Events.
        /// </summary>
        public void Initialize() {

            Trace.WriteLine("Entering GARRETRA.FM.Common:InitializeForOfficeApplication");

            CommonGlobal.Init();
            // Version logging is best effort, and any failure is ignored.
            try {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                CommonGlobal.DebugMessage(version.ToString(), CommonGlobal.DebugMessageLevel.Info);
                CommonGlobal.DebugMessage(">>>>>> Excel FM Add-in v" + version.ToString() + " <<<<<<", CommonGlobal.DebugMessageLevel.Info);
                CommonGlobal.DebugMessage(">>>>>> Built for the 9.4 Platform <<<<<<", CommonGlobal.DebugMessageLevel.Info);               
            } catch {
                //Don't care.
            }

            m_Servers = new Hashtable();
            m_Events = new AddinEvents();

            pThis = this;
            CreateAddIn();
        }

        /// <summary>
        /// Every exception is swallowed so shutdown never fails back into Office.
        /// </summary>
        public void Terminate() {
            try {
                if (m_Embedded)
                    return;

                CommonGlobal.DebugMessage("starting Destroy", CommonGlobal.DebugMessageLevel.Info);
                Unload();
            } catch {
            }
        }

        /// <summary>
        /// Exposes the same object as the static Menu property.
        /// </summary>
        public object UIManager {
            get {
                return Addin.Menu;
            }
        }

        #endregion
    }
}
