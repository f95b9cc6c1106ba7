using System;
using System.IO;
using Microsoft.Office.Core;
using GARRETRA.FM.ExcelAddin;
using Excel = Microsoft.Office.Interop.Excel;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The controller for Excel: the ribbon as menu, the workbook events, and the workbook as the
	/// document the add-in works on.
	/// </summary>
	public class ExcelController : OfficeControllerBase
	{
		private CommonExcelEventHandler m_EventHandler;
		private RedirectLoader m_RedirectLoader;

		internal ExcelController()
		{
			m_Menu = RibbonManager.Instance ?? new RibbonManager();
		}

		private Excel.Application m_excelApp
		{
			get { return Singleton.Instance.xlApp; }
		}

		private Excel.Workbook activeWorkbook
		{
			get { return m_excelApp == null ? null : m_excelApp.ActiveWorkbook; }
		}

		/// <summary>The loader of the last launcher workbook opened, or null.</summary>
		public RedirectLoader RedirectLoader
		{
			get { return m_RedirectLoader; }
		}

		#region Workbook events
		/// <summary>
		/// A launcher workbook gets a loader, which replaces it by the workbook it names once it is
		/// activated.
		/// </summary>
		internal void OnWorkbookOpen(Excel.Workbook Wb)
		{
			if (HiddenWorksheet.IsLauncher(Wb))
			{
				m_RedirectLoader = new RedirectLoader(Wb);
			}
			m_Menu.UpdateMenus();
		}

		/// <summary>
		/// Listeners may save their data first; the closing workbook's connection is dropped once
		/// Excel has closed it (LogOffClosedDocuments on the next activation).
		/// </summary>
		internal void OnWorkbookBeforeClose(Excel.Workbook Wb, ref bool Cancel)
		{
			Addin.Events.FireSaveChanges(false);
		}

		internal void OnWorkbookActivate(Excel.Workbook Wb)
		{
			if (m_RedirectLoader != null)
			{
				m_RedirectLoader.HandleOnWorkbookActivate(Wb);
			}
			Addin.LogOffClosedDocuments();
			m_Menu.UpdateMenus();
		}

		internal void OnWorkbookDeactivate(Excel.Workbook Wb)
		{
			if (m_RedirectLoader != null)
			{
				m_RedirectLoader.HandleOnWorkbookDeactivate(Wb);
			}
			m_Menu.UpdateMenus();
		}
		#endregion

		public override bool DocumentExists(object document)
		{
			if (m_excelApp == null)
			{
				return false;
			}
			if (document is IntPtr)
			{
				return m_excelApp.Workbooks.Count > 0;
			}
			foreach (Excel.Workbook wb in m_excelApp.Workbooks)
			{
				if (wb == document)
				{
					return true;
				}
			}
			return false;
		}

		public override object ActiveDocument()
		{
			return activeWorkbook;
		}

		public override bool hasActiveDocument()
		{
			return activeWorkbook != null;
		}

		public override object ActiveSelection()
		{
			return m_excelApp == null ? null : m_excelApp.Selection;
		}

		/// <summary>
		/// A saved workbook with a file is published as it is; otherwise a temporary copy is made.
		/// </summary>
		public override string SaveDocumentForPublish()
		{
			Excel.Workbook wb = activeWorkbook;
			if (wb != null && wb.Saved && File.Exists(wb.FullName))
			{
				return wb.FullName;
			}
			return SaveTempDocument(false);
		}

		/// <summary>Excel keeps no menus in a normal template, so there is nothing to remove.</summary>
		public override void RemoveFromNormalTemplate(string PopUpName)
		{
		}

		/// <summary>Inserting needs a workbook: one is added when none is open.</summary>
		public override void PrepareDocumentForInsert()
		{
			if (activeWorkbook == null)
			{
				m_excelApp.Workbooks.Add(Type.Missing);
			}
		}

		internal override void MarkAsWebDocument()
		{
			SetProperty(true, Constants.DocProp_GARRETRAWebDocument, "1");
		}

		internal override void MarkAsSaved(bool value)
		{
			if (activeWorkbook != null)
			{
				activeWorkbook.Saved = value;
			}
		}

		/// <summary>
		/// Writes the active workbook's dynamic data to a file in the temporary folder (through the
		/// saveDynamicData listeners) and returns its path.
		/// </summary>
		public override string SaveTempDocument(bool bAllowRefresh)
		{
			Excel.Workbook wb = activeWorkbook;
			string name = wb == null ? "Book" : Path.GetFileNameWithoutExtension(wb.Name);
			string tempFileName = Path.Combine(Path.GetTempPath(), name + Constants.Excel2007_ExtX);
			if (bAllowRefresh)
			{
				Addin.Events.FireRefreshAll();
			}
			Addin.Events.FireSaveDynamicData(tempFileName);
			return tempFileName;
		}

		/// <summary>Hooks the workbook events and brings the menus up to date.</summary>
		public override void Load()
		{
			if (m_EventHandler == null)
			{
				m_EventHandler = new CommonExcelEventHandler(this);
			}
			m_Menu.UpdateMenus();
		}

		public override void OnStartup()
		{
			m_Menu.UpdateMenus();
		}

		protected override DocumentProperties Properties(bool custom)
		{
			Excel.Workbook wb = activeWorkbook;
			if (wb == null)
			{
				return null;
			}
			return (DocumentProperties)(custom ? wb.CustomDocumentProperties : wb.BuiltinDocumentProperties);
		}

		public override string MetadataType(FileType fileType)
		{
			switch (fileType)
			{
				case FileType.EXCELSTATIC:
					return Constants.MetaType_ExcelStatic;
				case FileType.IMAP:
					return Constants.MetaType_InformationMap;
				case FileType.SRX:
					return Constants.MetaType_Report;
				case FileType.PDF:
					return Constants.MetaType_PDF;
				default:
					return Constants.MetaType_ExcelWorkbook;
			}
		}

		/// <summary>The file extension for an Excel file format number.</summary>
		public override string DAVType(int fileFormat)
		{
			if (fileFormat == Constants.Excel_2003_File_Format_xls_C)
			{
				return Constants.Excel2003_Ext;
			}
			if (fileFormat == Constants.Excel_2007_File_Format_xlsB_C)
			{
				return Constants.Excel2007_ExtB;
			}
			return Constants.Excel2007_ExtX;
		}

		public override int getIconIndex(FileType fileType)
		{
			return (int)fileType;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_EventHandler != null)
			{
				m_EventHandler.Dispose();
				m_EventHandler = null;
			}
			base.Dispose(disposing);
		}
	}
}
