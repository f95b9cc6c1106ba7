using System;
using Microsoft.Office.Interop.Excel;

using GARRETRA.FM.ExcelAddin;
using System.Windows.Forms;

namespace GARRETRA.FM.Common {
	// starting in Excel 2007, the handler names and signatures changed
	// because of this, we could no longer implement the handled interface
	// here.  Instead, we'll call these delegates appropriately so that we
	// can retain the usefullness of this class in the FMDesktopBaseAddin
	class CommonExcelEventHandler {
		private ExcelController m_ExcelAddin;

		private AppEvents_WorkbookOpenEventHandler _workbookOpen;
		private AppEvents_WorkbookBeforeCloseEventHandler _workbookBeforeClose;
		private AppEvents_WorkbookActivateEventHandler _workbookActivate;
		private AppEvents_WorkbookDeactivateEventHandler _workbookDeactivate;

		/// <summary>
		/// Hook our local delegates to the Excel events and pass them on to the controller.
		/// </summary>
		public CommonExcelEventHandler(ExcelController excelAddin) {
			m_ExcelAddin = excelAddin;
			_workbookOpen = new AppEvents_WorkbookOpenEventHandler(WorkbookOpen);
			_workbookBeforeClose = new AppEvents_WorkbookBeforeCloseEventHandler(WorkbookBeforeClose);
			_workbookActivate = new AppEvents_WorkbookActivateEventHandler(WorkbookActivate);
			_workbookDeactivate = new AppEvents_WorkbookDeactivateEventHandler(WorkbookDeactivate);

			ExcelEventHandler eeh = ExcelEventHandler.getInstance();
			eeh.addDelegate(_workbookOpen);
			eeh.addDelegate(_workbookBeforeClose);
			eeh.addDelegate(_workbookActivate);
			eeh.addDelegate(_workbookDeactivate);
		}

		/// <summary>
		/// Unhook our local delegates from the Excel events.
		/// </summary>
		public void Dispose() {
			// unhook our events
			ExcelEventHandler eeh = ExcelEventHandler.getInstance();

			eeh.removeDelegate(_workbookOpen);
			eeh.removeDelegate(_workbookBeforeClose);
			eeh.removeDelegate(_workbookActivate);
			eeh.removeDelegate(_workbookDeactivate);
		}

		public void WorkbookOpen(Workbook Wb) {
			CommonGlobal.DebugMessage("SolutionsOfficeEvent: WorkbookOpen", CommonGlobal.DebugMessageLevel.Info);

			try {
				if (m_ExcelAddin != null) {
					m_ExcelAddin.OnWorkbookOpen(Wb);
				}

			} catch (Exception e) {
				CommonGlobal.TraceException(e, "WorkbookOpen event", CommonGlobal.DebugMessageLevel.Error);
			}
		}

		/// <summary>
		/// Cancel is passed by ref so the controller can stop the close. An exception leaves Cancel
		/// as the controller last set it.
		/// </summary>
		public void WorkbookBeforeClose(Workbook Wb, ref bool Cancel) {
			CommonGlobal.DebugMessage("SolutionsOfficeEvent: WorkbookBeforeClose", CommonGlobal.DebugMessageLevel.Info);
			try {
				if (m_ExcelAddin != null) {
					m_ExcelAddin.OnWorkbookBeforeClose(Wb, ref Cancel);
				}

			} catch (Exception e) {
				CommonGlobal.TraceException(e, "WorkbookBeforeClose event", CommonGlobal.DebugMessageLevel.Error);
			}
		}

		public void WorkbookActivate(Workbook Wb) {
			CommonGlobal.DebugMessage("SolutionsOfficeEvent: WorkbookActivate", CommonGlobal.DebugMessageLevel.Info);
			try {
				if (m_ExcelAddin != null) {
					m_ExcelAddin.OnWorkbookActivate(Wb);
				}

			} catch (Exception e) {
				CommonGlobal.TraceException(e, "WorkbookActivate event", CommonGlobal.DebugMessageLevel.Error);
			}
		}

		public void WorkbookDeactivate(Workbook Wb) {
			CommonGlobal.DebugMessage("SolutionsOfficeEvent: WorkbookDeactivate", CommonGlobal.DebugMessageLevel.Info);
			try {
				if (m_ExcelAddin != null) {
					m_ExcelAddin.OnWorkbookDeactivate(Wb);
					// Wb.Name is read after the controller call, so the name is logged only if
					// that call did not throw.
					CommonGlobal.DebugMessage("SolutionsOfficeEvent: WorkbookDeactivate " + Wb.Name, CommonGlobal.DebugMessageLevel.Info);
				}
			} catch (Exception e) {
				CommonGlobal.TraceException(e, "WorkbookDeactivate event", CommonGlobal.DebugMessageLevel.Error);
			}
		}
	}
}
