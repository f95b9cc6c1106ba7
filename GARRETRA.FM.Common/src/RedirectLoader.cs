using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using System.Text;
using System.Resources;
using System.Reflection;
using GARRETRA.FM.Utilities;
using GARRETRA.Shared.MSOffice;
using System.Web;

namespace GARRETRA.FM.Common
{
	//
	// This is the main workbook which gets substituted for a .redirect file.
	//
	public class RedirectLoader
	{
		private Excel.Workbook redirectFrom;
		private Excel.Application excelApp;
		private HiddenWorksheet wsHidden;
		private System.Resources.ResourceManager resources;
		private LoadStateEnum loadState;
		private Excel.Workbook loadedWorkbook;

		bool menusOK;
		bool isValid;
		int workbookRef;	//this is an index into the workbook object

		/// <summary>
		/// Static, so every loader shares one pending close timer; it is null whenever no close is
		/// scheduled.
		/// </summary>
		public static System.Timers.Timer _timerCloseLoaderWorkbook = null;
		public static int _timerDefaultInterval = CommonGlobal.DefaultTimerInterval;
		private static System.Collections.ArrayList _alCloseWorkBooks = new System.Collections.ArrayList();

		//
		// These are the states of the loader.
		//
		public enum LoadStateEnum
		{
			NotStarted,	// not yet opened
			Opening,	// opening the workbook
			Opened,		// workbook opened
			Complete,	// finished
			LoadFailed	// Something is wrong
		};

		//
		// Constructor
		//
		internal RedirectLoader(Excel.Workbook redirectFrom)
		{
			CommonGlobal.DebugMessage("Starting Redirect Loader Default Constructor", CommonGlobal.DebugMessageLevel.Info);
			this.redirectFrom = redirectFrom;
			this.excelApp = redirectFrom.Application;
			this.wsHidden = new HiddenWorksheet(redirectFrom);
			this.resources = new System.Resources.ResourceManager(typeof(GARRETRA.FM.Common.Translate));
			this.loadState = LoadStateEnum.NotStarted;
			this.loadedWorkbook = null;
			this.isValid = true;	//defaults to true since this is called when redirecting a launch form as read in from xml - it is always valid 
			CommonGlobal.DebugMessage("Completed Redirect Loader Default Constructor", CommonGlobal.DebugMessageLevel.Info);
		
			// FMS dump launch info
			//

			CommonGlobal.DebugMessage("", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("Start dump of load info XML...", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("User String:", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage(this.wsHidden.UserString, CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("Form String:", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage(this.wsHidden.FormString, CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("Location String:", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage(this.wsHidden.LocationString, CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("Completed dump of load info XML", CommonGlobal.DebugMessageLevel.Info);
			CommonGlobal.DebugMessage("", CommonGlobal.DebugMessageLevel.Info);		
			
		}

		// Overload Constructor
		internal RedirectLoader(Excel.Workbook redirectFrom, Boolean isValid)
			: this(redirectFrom)
		{
			// Runs after the chained constructor has set isValid to true, so this value replaces
			// that default.
			this.isValid = isValid;
			CommonGlobal.DebugMessage("Completed Redirect Loader Overload Constructor", CommonGlobal.DebugMessageLevel.Info);
		}

		// Property to retrieve the UserString
		public string UserString
		{
			get
			{
				return wsHidden.UserString;
			}
		}

		// Property to retrieve the LoadState
		public RedirectLoader.LoadStateEnum LoadState
		{
			get
			{
				return loadState;
			}
		}

		// Property to retrieve the name of the loadedWorkbook
		public Excel.Workbook LoadedWorkbook
		{
			get
			{
				return loadedWorkbook;
			}
		}


		internal void HandleOnWorkbookActivate(Excel.Workbook wb)
		{
			CommonGlobal.DebugMessage("Entered HandleOnWorkbookActivate", CommonGlobal.DebugMessageLevel.Info);

			//
			// Set the filter for redirecting a .redirect file.
			//
			try
			{
				if (this.loadState == LoadStateEnum.NotStarted && wb == this.redirectFrom)
				{
					this.HideRedirector();
					if (isValid == true)
					{
						this.DownloadAndOpenWorksheet();
					}
					this.CloseRedirector();
				}
			}

			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "Exception while procecssing redirect loader", CommonGlobal.DebugMessageLevel.Error);
			}
			try
			{
				// This runs even if the load above threw, so a failed load still gets its menu
				// update. It stops retrying once UpdateMenus returns true.
				if (!menusOK && wb == this.redirectFrom)
				{
					menusOK = Addin.Menu.UpdateMenus();
				}
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex,"Exception while updating menus", CommonGlobal.DebugMessageLevel.Error);
			}
		}

		internal void HandleOnWorkbookDeactivate(Excel.Workbook wb)
		{
			CommonGlobal.DebugMessage("Entered HandleOnWorkbookDeactivate", CommonGlobal.DebugMessageLevel.Info);

			try
			{
				// Reading Completed can itself move loadState from Opened to Complete through
				// IsVisible. Until then, each deactivation of the loaded workbook shows and
				// reactivates it again.
				if (wb == this.loadedWorkbook && !this.Completed)
				{
					this.MakeVisibleAndActive();
				}
			}
			catch
			{
			}
		}
		#region Redirection and Downloading

		private void HideRedirector()
		{
			CommonGlobal.DebugMessage("Hiding redirect loader", CommonGlobal.DebugMessageLevel.Info);

			// Excel window collections are 1-based, so the loop runs from 1 to Count inclusive.
			// Each COM window reference is released once it has been hidden.
			for (int w = 1; w <= redirectFrom.Windows.Count; w++)
			{
				Excel.Window window = redirectFrom.Windows[w];
				window.Visible = false;
				CommonGlobal.ReleaseComObject("HideRedirector - Excel.Window", window);
			}
		}

		/// <summary>
		/// Builds the local file name from the form set name, adding "-" and the form name when one
		/// is present. For example, set "Budget" with form "Q1" gives "Budget-Q1" before invalid
		/// characters are removed. Without a form set name, the server file's own name is used
		/// instead.
		/// </summary>
		private string getLocalFileNameBasedOnRelease(HiddenWorksheet.Launch.File f, HiddenWorksheet.Launch launch)
		{
			// build local filename and full path 
			if (launch.formData != null && launch.formData.formsetName != null)
			{
				string strfileName = launch.formData.formsetName;
				if (launch.formData.formName != null && launch.formData.formName.Length > 0)
				{
					strfileName = strfileName + "-" + launch.formData.formName;
				}

				// remove invalid chars from the file name
				strfileName = HiddenWorksheet.getValidFileName(strfileName);
				return strfileName;
			}
			else
			{
				// remove invalid chars from the filename
				return HiddenWorksheet.getValidFileName(f.name);
			}

		}

		/// <summary>
		/// Fetches the launch info, then takes one of two paths. With no files, it creates a
		/// workbook under a name built from the form set. Otherwise it downloads and opens each
		/// listed file. Any failure sets loadState to LoadFailed.
		/// </summary>
		private void DownloadAndOpenWorksheet()
		{
			string filename = "";
			char separator = 'x';
			string deffolder;

			CommonGlobal.DebugMessage("Processing Download and Open", CommonGlobal.DebugMessageLevel.Info);

			try
			{
				foreach (Excel.Worksheet ws in redirectFrom.Worksheets)
				{
					// Blanks the first two cells of column A on the first sheet whose name matches
					// Constants.FMS.SheetVisible; the name test is an exact ordinal-sensitive
					// CompareTo.
					if (ws.Name.CompareTo(Constants.FMS.SheetVisible) == 0)
					{
						Excel.Range cell = (Excel.Range)ws.Cells[1, 1];
						Excel.Range cell1 = (Excel.Range)ws.Cells[2, 1];
						cell.Value2 = "";
						cell1.Value2 = "";
						break;
					}
				}

				HiddenWorksheet.Launch location = this.wsHidden.GetLaunchInfo();

				if (location == null)
				{
					loadState = RedirectLoader.LoadStateEnum.LoadFailed;
					return;
				}

				// If necessary, make Excel visible.
				if (!excelApp.Visible && location.batchPublishingLaunchInfo == null)
				{
					// This runs only when the launch info has no batch publishing data, so an
					// Excel hidden for batch work stays hidden.
					excelApp.Visible = true;
				}

				if (location.files == null || location.files.Length == 0)
				{
					// Falls back to the form set id when the name is null or empty. The result is
					// made file-safe and placed in the default documents folder without any
					// extension. OpenAndLogin then sees no files and creates and saves a new
					// workbook at that path.
					string QlikViewFilenameNoExt = this.wsHidden.FormSetName;
					if ((QlikViewFilenameNoExt == null) || (QlikViewFilenameNoExt.Length < 1))
					{
						QlikViewFilenameNoExt = this.wsHidden.FormSetId;
					}
					filename = HiddenWorksheet.getValidFileName(QlikViewFilenameNoExt);
					deffolder = CommonGlobal.DefaultDocumentsFolder;
					separator = Path.DirectorySeparatorChar;
					filename = deffolder + separator + filename;

					OpenAndLogin(filename, false, location);
				}
				else
				{
					//
					// Use the file that we got from the server
					//
					foreach (HiddenWorksheet.Launch.File f in location.files)
					{
						filename = getLocalFileNameBasedOnRelease(f, location);

						// An empty name gets no folder prefix and is passed on unchanged.
						if (filename != null && filename.Length > 0)
						{
							deffolder = CommonGlobal.DefaultDocumentsFolder;
							separator = Path.DirectorySeparatorChar;
							filename = deffolder + separator + filename;
						}
						// check if the file is already open in excel
						if (!IsFileOpen(filename))
						{
							// IsFileOpen did not find the file under this path, so a fresh copy is
							// downloaded over any local file before opening.
							CommonGlobal.DebugMessage("File is not already open", CommonGlobal.DebugMessageLevel.Info);
							if (!f.useContentService)
							{
								// download the file from DAV
								if (!location.downloadFromDAV(f.name, f.path, f.type, filename))
								{
									// A failed download ends the whole method at once: later files
									// are skipped, and the web-document marks below are not
									// applied.
									AppMessageBox.Show(String.Format(this.resources.GetString("Msg.Error.FailedToLoadFile"), filename),
										this.resources.GetString("Msg.Error.Caption.FailedToLoadFile"));
									loadState = RedirectLoader.LoadStateEnum.LoadFailed;
									return;
								}
							}
							else
							{
								// download the file from the content service
								if (!location.downloadFromContentServer(filename, f))
								{
									AppMessageBox.Show(String.Format(this.resources.GetString("Msg.Error.FailedToLoadFile"), filename),
										this.resources.GetString("Msg.Error.Caption.FailedToLoadFile"));
									loadState = RedirectLoader.LoadStateEnum.LoadFailed;
									return;
								}
							}

							OpenAndLogin(filename, f.readOnly, location);

							// At trust level 0, whichever workbook is active right after
							// OpenAndLogin is closed without saving; the wrapper disposes of the
							// COM reference when the block ends.
							if (Addin.Server().UserTrustLevel == 0)
							{
								using (ExcelTypeWrapper<Excel.Workbook> activeWb = excelApp.eoa_ActiveWorkbook())
								{
									RedirectLoader.CloseWorkbook(activeWb.excelObject);
								}
							}
						}
						else
						{
							// IsFileOpen has just set workbookRef to the index of the open copy;
							// the branch below relies on that index.
							CommonGlobal.DebugMessage("File is already open", CommonGlobal.DebugMessageLevel.Info);
							// check if workbook has been saved
							if (!excelApp.Workbooks[workbookRef].Saved)
							{
								// include the name of the form in the message
								string formName = excelApp.Workbooks[workbookRef].Name.Trim();
								// The prompt appears only when the open copy has unsaved changes;
								// a saved copy is left as it is and not downloaded again.
								string msg = System.String.Format(this.resources.GetString("Msg.Prompt.ReOpenForm"),
										formName, formName);

								// ask user if they want to download a new copy and overwrite the opened workbook
								if (AppMessageBox.Show(msg,
										this.resources.GetString("Msg.Prompt.Caption.ReOpenForm"),
										MessageBoxButtons.YesNo) == DialogResult.Yes)
								{
									// close workbook
									excelApp.Workbooks[workbookRef].Close(false, Type.Missing, Type.Missing);

									// download the file from DAV or the content service
									if (!(f.useContentService ? location.downloadFromContentServer(filename, f) : location.downloadFromDAV(f.name, f.path, f.type, filename)))
									{
										// At this point the old copy is already closed, so a
										// failed download leaves neither copy open.
										AppMessageBox.Show(String.Format(this.resources.GetString("Msg.Error.FailedToLoadFile"), filename),
											this.resources.GetString("Msg.Error.Caption.FailedToLoadFile"));
										loadState = RedirectLoader.LoadStateEnum.LoadFailed;
										return;
									}
									// Opens the fresh copy that has just overwritten the local
									// file.
									OpenAndLogin(filename, f.readOnly, location);
								}
							}
						}
					}
					// Reached only when the loop ends without an early return.
					Addin.Instance.AppController.MarkAsWebDocument();
					Addin.Instance.AppController.MarkAsSaved(true);
				}
			}

			catch (Exception ex)
			{
				// Any exception from Excel or the download aborts the remaining files and marks
				// the load as failed.
				CommonGlobal.TraceException(ex, "DownloadAndOpenWorksheet", CommonGlobal.DebugMessageLevel.Error);
				loadState = RedirectLoader.LoadStateEnum.LoadFailed;
			}
		}

		/// <summary>
		/// Uses an exact, case-sensitive match against each workbook's trimmed FullName. On a match
		/// it stores the 1-based index in workbookRef, the shared state that
		/// DownloadAndOpenWorksheet reads next. With no match, workbookRef keeps its old value.
		/// </summary>
		private bool IsFileOpen(string fileName)
		{
			bool open = false;

			for (int wb = 1; wb <= excelApp.Workbooks.Count; wb++)
			{
				if (fileName.Equals(excelApp.Workbooks[wb].FullName.Trim()))
				{
					open = true;
					workbookRef = wb;
					break;
				}
			}
			return open;
		}

		/// <summary>
		/// Returns true only if setting ForceDisable succeeded. If even reading the current value
		/// failed, originalValue is msoAutomationSecurityByUI, because the finally block always
		/// assigns the local default.
		/// </summary>
		bool UpdateExcelAutomationSecurity(out MsoAutomationSecurity originalValue)
		{
			MsoAutomationSecurity originalExcelAutomationSecurityValue = MsoAutomationSecurity.msoAutomationSecurityByUI;
			MsoAutomationSecurity newExcelAutomationSecurityValue = MsoAutomationSecurity.msoAutomationSecurityForceDisable;
			string originalExcelAutomationSecurityValueString;
			string newExcelAutomationSecurityValueString;
			bool wereUpdated = false;
			
			try
			{
				// Retrieve the original Excel AutomationSecurity value.
				originalExcelAutomationSecurityValue = excelApp.AutomationSecurity;
				originalExcelAutomationSecurityValueString = Enum.Format(typeof(MsoAutomationSecurity), originalExcelAutomationSecurityValue, "D");

				// Report it.
				CommonGlobal.DebugMessage("Original Excel AutomationSecurity value is " + originalExcelAutomationSecurityValueString, CommonGlobal.DebugMessageLevel.Error);

				// Attempt to set AutomationSecurity-force-disable in order to suppress any macro security dialog 
				// that might appear when opening a .xls file, without running the file's macros.
				try
				{
					excelApp.AutomationSecurity = newExcelAutomationSecurityValue;

					newExcelAutomationSecurityValueString = Enum.Format(typeof(MsoAutomationSecurity), newExcelAutomationSecurityValue, "D");

					CommonGlobal.DebugMessage("Changed Excel AutomationSecurity value to " + newExcelAutomationSecurityValueString, CommonGlobal.DebugMessageLevel.Error);
					wereUpdated = true;
				}
				catch
				{
					wereUpdated = false;
				}
			}
			catch
			{
			}
			finally
			{
				// Return the original value.
				originalValue = originalExcelAutomationSecurityValue;
			}

			// Signal results.
			return wereUpdated;
		}

		/// <summary>
		/// Counterpart of UpdateExcelAutomationSecurity. OpenAndLogin calls it only when that
		/// update returned true, and a failure here is logged rather than thrown.
		/// </summary>
		void RestoreExcelAutomationSecurity(MsoAutomationSecurity originalValue)
		{
			string originalValueString;

			try
			{
				// Restore the original value.
				excelApp.AutomationSecurity = originalValue;

				originalValueString = Enum.Format(typeof(MsoAutomationSecurity), originalValue, "D");
				CommonGlobal.DebugMessage("Restored the original Excel AutomationSecurity value to " + originalValueString, CommonGlobal.DebugMessageLevel.Error);
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "Exception restoring the original Excel AutomationSecurity value", CommonGlobal.DebugMessageLevel.Error);
			}
		}
		// opens the file supplied in the file parameter. 
		// logs onto the GARRETRA server for the workbook system
		private void OpenAndLogin(string filename, Boolean bReadOnly, HiddenWorksheet.Launch location)
		{
			// Moves the state to Opening before the open is tried. It becomes Opened only after
			// the open and logon steps, so an exception thrown here leaves the state at Opening
			// for the caller's catch to change.
			loadState = RedirectLoader.LoadStateEnum.Opening;

			// Turn off any macro security errors reported when opening a .xls file.
			MsoAutomationSecurity originalAutomationSecurity;
			// Automation security is lowered for the open only; the finally block below restores
			// it whether the open succeeds or throws.
			bool automationSecurityUpdated = UpdateExcelAutomationSecurity(out originalAutomationSecurity);

			bool suppressExceptionReporting = false;

			try
			{
				// An empty name gives a blank, unsaved workbook.
				if (filename == null || filename.Length <= 0)
				{
					loadedWorkbook = excelApp.Workbooks.Add(System.Reflection.Missing.Value);
				}
				else if (location.files == null || location.files.Length == 0)
				{
					// With no server files, a new workbook is saved at the given path.
					// DisplayAlerts is turned off during the save so Excel shows no prompts, and
					// the original setting is restored whether SaveAs succeeds or fails. A failed
					// save is swallowed and leaves the unsaved workbook open.
					bool displayAlerts = excelApp.DisplayAlerts ;

					loadedWorkbook = excelApp.Workbooks.Add(System.Reflection.Missing.Value);
					excelApp.DisplayAlerts = false;
					// save the new workbook in xlsx format it it is a 2007 or greater version
					try
					{
						// Excel version 12 and later save with the format constant
						// Constants.Excel_2007_File_Format_xlsB_C; older versions use Excel's
						// default format.
						if ((int)(Addin.AppVersion) >= 12)
						{
							loadedWorkbook.SaveAs(filename, Constants.Excel_2007_File_Format_xlsB_C, Type.Missing, Type.Missing,
								Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing,
								Type.Missing, Type.Missing);
						
						}
						else // save as an xls workbook
						{
							loadedWorkbook.SaveAs(filename, Type.Missing, Type.Missing, Type.Missing,
								Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing,
								Type.Missing, Type.Missing);
						}
						excelApp.DisplayAlerts = displayAlerts ;
					}
					catch
					{
						excelApp.DisplayAlerts = displayAlerts ;
					} 
				}
				else
				{
					// Try the other Excel file extensions when the file cannot be opened.
					if ((int)(Addin.AppVersion) >= 12)
					{
						bool workbookOpened = false;
						// Builds the list of names to try: the given name first, then the same
						// base name with each alternative extension. For example,
						// "C:\Docs\Budget.xls" gives base "C:\Docs\Budget" plus the three
						// extension constants.
						int i = filename.LastIndexOf('.');
						string temp = filename.Remove(i);
						string alternativeFileName = temp.Insert(temp.Length, Constants.Excel2003_Ext);
						string alternativeFileName_xlsmb = temp.Insert(temp.Length, Constants.Excel2007_ExtM);
						string alternativeFileName_xlsx = temp.Insert(temp.Length, Constants.Excel2007_ExtX);

						string[] filenames = { filename, alternativeFileName, alternativeFileName_xlsmb, alternativeFileName_xlsx };

						for (int index = 0; index < filenames.Length; index++)
						{
							try
							{
								suppressExceptionReporting = GARRETRA.Shared.MSOffice.Reflector.SuppressExceptionReporting;
								// Reflector exception reporting is turned off for each Open
								// attempt, and the saved flag is put back on success, on failure
								// and again in the finally block.
								GARRETRA.Shared.MSOffice.Reflector.SuppressExceptionReporting = true;
								loadedWorkbook = excelApp.Workbooks.Open(filenames[index], Type.Missing, bReadOnly, Type.Missing,
									Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
									Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
								workbookOpened = true;
								GARRETRA.Shared.MSOffice.Reflector.SuppressExceptionReporting = suppressExceptionReporting;
								break;
							}
							catch
							{
								// Logs which names remain. For example, a failure at index 1 lists
								// entries 2 and 3 joined by ", ", with the trailing separator cut
								// off.
								string alternativeFileNamesList = "";

								GARRETRA.Shared.MSOffice.Reflector.SuppressExceptionReporting = suppressExceptionReporting;

								for (int j = index + 1; j < filenames.Length; j++)
								{
									alternativeFileNamesList += filenames[j];
									alternativeFileNamesList += ", ";
								}

								if (alternativeFileNamesList.Length > 2)
								{
									alternativeFileNamesList = alternativeFileNamesList.Substring(0, (alternativeFileNamesList.Length - 2));
								}

								CommonGlobal.DebugMessage(string.Format("Failed load of file, {0}. Will attempt other formats {1}.", filenames[index], alternativeFileNamesList), CommonGlobal.DebugMessageLevel.Error);
							}

							// Rename the file for consequent trials.
							if (index < (filenames.Length - 1))
							{
								// After a failed attempt, the downloaded file is moved to the next
								// candidate name, first deleting any file already there, so the
								// next Open finds it. The last candidate has no successor, so
								// nothing is renamed after it. A successful Open breaks out of the
								// loop before this step.
								if (File.Exists(filenames[index + 1]))
								{
									File.Delete(filenames[index + 1]);
								}

								File.Move(filenames[index], filenames[index + 1]);
							}
						}
					}
					else
					{
						// Older Excel gets one attempt; an exception goes on to
						// DownloadAndOpenWorksheet's catch.
						loadedWorkbook = excelApp.Workbooks.Open(filename, Type.Missing, bReadOnly, Type.Missing,
								Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
								Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
					}
				}
			}
			finally
			{
				if (automationSecurityUpdated)
				{
					// Restore the original value.
					RestoreExcelAutomationSecurity(originalAutomationSecurity);
				}

				GARRETRA.Shared.MSOffice.Reflector.SuppressExceptionReporting = suppressExceptionReporting;
			}

			// Logon to the respective Server.
			try
			{
				// Logs on with the registry URLs and granting ticket from the launch info, against
				// the server tied to the loaded workbook. A logon failure is only traced, so the
				// state still moves to Opened.
				ServiceURLInformation info = new ServiceURLInformation(location.authenticationInfo.soapServiceRegistryURL
					, location.authenticationInfo.restServiceRegistryURL);
				LogonUser user = new LogonUser(new LogonUser.AuthenticationType[]
					{ LogonUser.AuthenticationType.AuthSpecifiedParms },
					  info, location.userInformation.grantingTicket);
					  Addin.Server(loadedWorkbook).Logon(user);
			}

			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "Caught exception in RedirectLoader.OpenAndLogin() - Logon server code ", CommonGlobal.DebugMessageLevel.Error);
			}

			loadState = LoadStateEnum.Opened;
			menusOK = Addin.Menu.UpdateMenus();

		}

		// Test if we have loaded the workbook.
		private bool Completed
		{
			get
			{
				// True once loading has ended or failed, or once every window of the loaded
				// workbook is visible; that last check can change loadState.
				return (this.loadState == LoadStateEnum.Complete ||
						this.loadState == LoadStateEnum.LoadFailed ||
						this.IsVisible()
						);
			}
		}

		// Test if each of the windows is visible.
		private bool IsVisible()
		{
			// Only the Opened state is examined. Any hidden window returns false. If all windows
			// are visible and there is at least one, the state is promoted to Complete; a workbook
			// with no windows stays Opened.
			if (loadState == LoadStateEnum.Opened)
			{
				for (int w = 1; w <= loadedWorkbook.Windows.Count; w++)
				{
					if (!this.loadedWorkbook.Windows[w].Visible)
					{
						return false;
					}
				}
				
				if (this.loadedWorkbook.Windows.Count > 0)
				{
					loadState = LoadStateEnum.Complete;
				}
			}

			return loadState == LoadStateEnum.Complete;
		}

		/// <summary>
		/// Closes without saving changes. A failed cast or a failed Close is traced, not thrown.
		/// </summary>
		internal static void CloseWorkbook(Object objWB)
		{
			CommonGlobal.DebugMessage("RedirectLoader Closeworkbook", CommonGlobal.DebugMessageLevel.Info);

			Excel.Workbook excelWorkbook = default(Excel.Workbook);

			try
			{
				excelWorkbook = (Excel.Workbook)objWB;
				excelWorkbook.Close(false, Type.Missing, Type.Missing);
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "", CommonGlobal.DebugMessageLevel.Error);
			}
		}

		/// <summary>
		/// Runs once, because AutoReset is false. Nulling the static timer first lets
		/// CloseRedirector schedule a new one. The queue is copied and cleared before closing, so
		/// each workbook queued so far is closed and its COM reference released once.
		/// </summary>
		private static void onCloseLoaderFormTimer(object source, System.Timers.ElapsedEventArgs e)
		{
			CommonGlobal.DebugMessage("RedirectLoader onCloseLoaderTimer", CommonGlobal.DebugMessageLevel.Info);

			_timerCloseLoaderWorkbook = null;

			if (_alCloseWorkBooks.Count > 0)
			{
				Object[] mwbs_o = new Object[_alCloseWorkBooks.Count];
				_alCloseWorkBooks.CopyTo(mwbs_o);
				System.Collections.ArrayList wbs_al = new System.Collections.ArrayList(mwbs_o);
				_alCloseWorkBooks.Clear();
				foreach (object wb_o in wbs_al)
				{
					RedirectLoader.CloseWorkbook(wb_o);
					CommonGlobal.ReleaseComObject("onCloseLoaderFormTimer - Excel.Workbook", wb_o);
				}
			}
		}

		private void CloseRedirector()
		{
			CommonGlobal.DebugMessage("Closing redirect loader", CommonGlobal.DebugMessageLevel.Info);
			if (redirectFrom != null)
			{
				Excel.Workbook toFree = redirectFrom;
				redirectFrom = null;

				_alCloseWorkBooks.Add(toFree);
				if (_timerCloseLoaderWorkbook == null)
				{
					_timerCloseLoaderWorkbook = new System.Timers.Timer((double)_timerDefaultInterval);
					_timerCloseLoaderWorkbook.AutoReset = false;
					_timerCloseLoaderWorkbook.Elapsed += new System.Timers.ElapsedEventHandler(onCloseLoaderFormTimer);
					_timerCloseLoaderWorkbook.Enabled = true;
				}
				else
				{
					// try again later...
					_timerCloseLoaderWorkbook.Interval = (double)_timerDefaultInterval;
				}
				if (loadedWorkbook != null)
				{
					// Marks the loaded workbook as unchanged so closing it does not prompt to
					// save.
					loadedWorkbook.Saved = true;
				}

				// With the state at Opened, Completed now depends on IsVisible, and the deactivate
				// handler keeps restoring the windows until they are all visible.
				loadState = LoadStateEnum.Opened;
			}
		}

		// Restore visibility to all the windows associated with the loaded workbook
		private void MakeVisibleAndActive()
		{
			// Shows every window, activates the workbook and marks it saved. Any COM error is
			// ignored, so a workbook that is already closed or null leaves nothing to do here.
			try
			{
				for (int w = 1; w <= this.loadedWorkbook.Windows.Count; w++)
				{
					this.loadedWorkbook.Windows[w].Visible = true;
				}

				// Activate the loaded workbook.
				this.loadedWorkbook.Activate();

				// Simulate not changed.
				this.loadedWorkbook.Saved = true;
			}
			catch
			{
			}
		}
		#endregion
	}
}
