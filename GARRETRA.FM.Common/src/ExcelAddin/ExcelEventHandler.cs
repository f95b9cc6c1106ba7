/*
 * Forwards the Excel application's four workbook events to multicast delegates held here.
 * getInstance keeps one shared handler and builds a new one when Singleton.Instance.xlApp is no
 * longer the application the current handler hooked. The constructor subscribes to that
 * application once, and each On method calls whatever delegates are added at the moment the event
 * fires. Delegates added to an earlier instance are not carried over to a new one.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace GARRETRA.FM.ExcelAddin
{
	/// <summary>
	/// Hooks the Excel application's workbook events once and passes each one on to the delegates
	/// added here, so handlers can come and go without touching Excel's event lists.
	/// </summary>
	public sealed class ExcelEventHandler
	{
		private static ExcelEventHandler s_Instance;

		private Application m_App;
		private AppEvents_WorkbookOpenEventHandler m_Open;
		private AppEvents_WorkbookBeforeCloseEventHandler m_BeforeClose;
		private AppEvents_WorkbookActivateEventHandler m_Activate;
		private AppEvents_WorkbookDeactivateEventHandler m_Deactivate;

		private ExcelEventHandler(Application app)
		{
			m_App = app;
			// With a null application nothing is hooked; delegates can still be added but are
			// never called.
			if (m_App != null)
			{
				m_App.WorkbookOpen += OnWorkbookOpen;
				m_App.WorkbookBeforeClose += OnWorkbookBeforeClose;
				m_App.WorkbookActivate += OnWorkbookActivate;
				m_App.WorkbookDeactivate += OnWorkbookDeactivate;
			}
		}

		/// <summary>
		/// The handler for Singleton.Instance.xlApp; a new one is made when the application changes.
		/// </summary>
		public static ExcelEventHandler getInstance()
		{
			// Compares object references, so only a different application object, not a change in
			// its state, causes a new handler to be built.
			if (s_Instance == null || s_Instance.m_App != Singleton.Instance.xlApp)
			{
				s_Instance = new ExcelEventHandler(Singleton.Instance.xlApp);
			}
			return s_Instance;
		}

		/// <summary>
		/// Adding the same delegate twice calls it twice; removing one that was never added leaves
		/// the list unchanged, and removing the last one sets the field back to null.
		/// </summary>
		public void addDelegate(AppEvents_WorkbookOpenEventHandler d) { m_Open += d; }
		public void addDelegate(AppEvents_WorkbookBeforeCloseEventHandler d) { m_BeforeClose += d; }
		public void addDelegate(AppEvents_WorkbookActivateEventHandler d) { m_Activate += d; }
		public void addDelegate(AppEvents_WorkbookDeactivateEventHandler d) { m_Deactivate += d; }

		public void removeDelegate(AppEvents_WorkbookOpenEventHandler d) { m_Open -= d; }
		public void removeDelegate(AppEvents_WorkbookBeforeCloseEventHandler d) { m_BeforeClose -= d; }
		public void removeDelegate(AppEvents_WorkbookActivateEventHandler d) { m_Activate -= d; }
		public void removeDelegate(AppEvents_WorkbookDeactivateEventHandler d) { m_Deactivate -= d; }

		private void OnWorkbookOpen(Workbook Wb)
		{
			// A null field means no delegates are added, so the event is ignored.
			if (m_Open != null)
				m_Open(Wb);
		}

		private void OnWorkbookBeforeClose(Workbook Wb, ref bool Cancel)
		{
			// Cancel is passed by reference through every delegate in order, so each sees the
			// value left by the one before, and the last write is what Excel receives.
			if (m_BeforeClose != null)
				m_BeforeClose(Wb, ref Cancel);
		}

		private void OnWorkbookActivate(Workbook Wb)
		{
			if (m_Activate != null)
				m_Activate(Wb);
		}

		private void OnWorkbookDeactivate(Workbook Wb)
		{
			if (m_Deactivate != null)
				m_Deactivate(Wb);
		}
	}
}
