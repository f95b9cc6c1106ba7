/*
 * Builds and maintains an add-in's top-level popup on an Office command bar, with submenus, log on
 * and log off buttons, refresh items and help items, and routes their clicks to server and event
 * calls. A derived class supplies m_MainMenu and implements the abstract create, remove and
 * edit-mode members. CreateCommonMenus inserts the popup and fills the private control fields,
 * which UpdateMenus and the process*Menu methods later read to set each control's Enabled and
 * Visible state from the server's SolutionsClientState. Menu clicks reach OnMenuClick, and batch
 * callers use executeBatchRequest*. Both store an ApplicationUser in m_Officeuser and call
 * processAction, which dispatches on its command ID and then clears that field.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using GARRETRA.Shared.MSOffice;
using System.IO;
using Microsoft.Office.Core;
namespace GARRETRA.FM.Common
{
	public abstract class OfficeMenuBase
	{
		/// <summary>
		/// Tags given to the submenu popups by CreateCommonMenus; they are public and settable, so
		/// a derived class can change them before the menus are built.
		/// </summary>
		public string SolutionFileTag = "XL_File";
		public string SolutionEditTag = "XL_Edit";
		public string SolutionViewTag = "XL_View";
		public string SolutionInsertTag = "XL_Insert";
		public string SolutionMembersTag = "XL_Members";
		public string SolutionToolsTag = "XL_Tools";
		public string SolutionHelpTag = "XL_Help";

		
		/// <summary>
		/// Controls of the top popup, set by CreateCommonMenus; this and the popup properties below
		/// stay null until that method has run with m_MainMenu set.
		/// </summary>
		public Microsoft.Office.Core.CommandBarControls Controls 
		{
			get { return m_Controls;}
		}
		public Microsoft.Office.Core.CommandBarPopup FileMenu 
		{
			get { return m_FilePopup;}
		}
		public Microsoft.Office.Core.CommandBarPopup EditMenu 
		{
			get { return m_EditPopup;}
		}
		public Microsoft.Office.Core.CommandBarPopup ViewMenu 
		{
			get { return m_ViewPopup;}
		}
		public Microsoft.Office.Core.CommandBarPopup InsertMenu 
		{
			get { return m_InsertPopup;}
		}
		public Microsoft.Office.Core.CommandBarPopup MembersMenu 
		{
			get { return m_MembersPopup;}
		}
		public Microsoft.Office.Core.CommandBarPopup ToolsMenu 
		{
			get { return m_ToolsPopup;}
		}
		public Microsoft.Office.Core.CommandBarPopup DataMenu
		{
			get { return m_DataPopup; }
		}

		public Microsoft.Office.Core.CommandBarPopup AnalyticsMenu
		{
			get { return m_AnalyticsPopup; }
		}

		public Microsoft.Office.Core.CommandBarPopup ReportMenu 
		{
			get { return m_ReportPopup;}
		}
		public Microsoft.Office.Core.CommandBarPopup HelpMenu 
		{
			get { return m_HelpPopup;}
		}

		/// <summary>
		/// Derived classes build their menus here; CreateCommonMenus adds nothing unless m_MainMenu
		/// has been set first.
		/// </summary>
		public abstract void CreateApplicationMenus();

		/// <summary>
		/// Derived classes remove their menus here; RemoveCommonMenus is the shared helper that
		/// deletes the top popup by caption.
		/// </summary>
		public abstract void RemoveApplicationMenus();

		/// <summary>
		/// getSatelliteAssemblyVersion.
		/// </summary>
		/// <returns></returns>
		internal string getSatelliteAssemblyVersion()
		{
			// The lookup tries the current UI culture first and then its parent culture, for
			// example de-CH and then de.
			CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
			// The satellite is searched for the assembly that called this method, so the result
			// depends on where the call comes from.
			Assembly currentAssembly = Assembly.GetCallingAssembly();
			Assembly satelliteAssembly = null;

			// GetSatelliteAssembly throws when no satellite exists for the culture; the error is
			// only logged and the parent culture is tried next.
			try
			{
				satelliteAssembly = currentAssembly.GetSatelliteAssembly(ci);
			}
			catch (Exception ex)
			{
				CommonGlobal.DebugMessage(string.Format("{0}. Assembly for culture info {1} not found. Will use parent. ", ex.Message, ci.Name),CommonGlobal.DebugMessageLevel.Error);
			}

			if(satelliteAssembly == null)
			{
				try
				{
					satelliteAssembly = currentAssembly.GetSatelliteAssembly(ci.Parent);
				}
				catch (Exception ex)
				{
					CommonGlobal.DebugMessage(string.Format("{0}. Assembly for parent culture info {1} not found. ", ex.Message, ci.Name), CommonGlobal.DebugMessageLevel.Error);
				}
			}
			
			
			// When neither lookup found a satellite, null is returned and HelpAbout shows the
			// version caption without the satellite part.
			if(satelliteAssembly != null)
			{				
				FileVersionInfo vi = FileVersionInfo.GetVersionInfo(satelliteAssembly.Location);
				
				// For any culture name starting with zh-, the culture name, such as zh-CN,
				// replaces the native name.
				string nativeName = ci.NativeName;
				/* If the native name is in Chinese for Traditional or Simple, this will not handle non-ANSI in CodePage */ 
				if(ci.Name.ToLower().StartsWith("zh-"))
				{
					nativeName = ci.Name;
				}

				return string.Format("{0} {1}",nativeName, vi.FileVersion); 
				
			}
			return null;
		}
		
		/// <summary>
		/// Finds the compiled help file and opens it at a fixed topic, letting the user browse for
		/// the file when none of the candidate paths exists.
		/// </summary>
		internal void HelpContents()
		{
			string helpFilename = "spmrc.chm";
			// All candidate paths are built from the folder holding the calling assembly's file,
			// taken from its CodeBase URI.
			Uri codeBaseUri = new Uri(Assembly.GetCallingAssembly().CodeBase);
			string localPath = Path.GetDirectoryName(codeBaseUri.LocalPath);
			string userHelpFilePath = Path.Combine(localPath, helpFilename);
			string cultureName = Thread.CurrentThread.CurrentUICulture.Name;
			// The first two characters of the UI culture name give the language folder, for
			// example fr from fr-CA.
			string twoLetterLang = cultureName.Substring(0,2);

			string spmrcLocaleFilepath = Path.Combine(Path.Combine(localPath, cultureName), helpFilename);
			string spmrcLocaleTwoLetterPath = Path.Combine(Path.Combine(localPath, twoLetterLang), helpFilename);
			string spmrcEnglishFilepath;
			// The English path and the initial choice are both the file beside the assembly.
			spmrcEnglishFilepath = userHelpFilePath = Path.Combine(localPath, helpFilename);

			// This check uses the application's current culture, not the UI culture. When its
			// language is not English, the default becomes that language's folder, for example
			// localPath\es\spmrc.chm.
			string systemDefaultTwoLetterCodePage = Application.CurrentCulture.TwoLetterISOLanguageName;
			if (String.Compare(systemDefaultTwoLetterCodePage, "EN", true) != 0) // NOT ENGLISH
			{
				userHelpFilePath = Path.Combine(Path.Combine(localPath, systemDefaultTwoLetterCodePage), helpFilename);
			}

			DialogResult result = System.Windows.Forms.DialogResult.OK;

			// The search order overrides that default: the full UI culture folder, then the
			// two-letter UI language folder, then the file beside the assembly. Only when none of
			// them exists does the default from above remain.
			if (File.Exists(spmrcLocaleFilepath)) {
				userHelpFilePath = spmrcLocaleFilepath;
			} else if (File.Exists(spmrcLocaleTwoLetterPath)) {
				userHelpFilePath = spmrcLocaleTwoLetterPath;
			} else if (File.Exists(spmrcEnglishFilepath)) {
				userHelpFilePath = spmrcEnglishFilepath;
			}
			
			// When the chosen file is missing, answering Yes leads to the file dialog below, and
			// No cancels without opening help.
			if (!File.Exists(userHelpFilePath))
			{
				DialogResult langmsgresult = AppMessageBox.Show(ResourceMgr.GetString("Msg.Error.CantFindHelp"), ResourceMgr.GetString("Msg.Error.Caption.CantFindHelp"), MessageBoxButtons.YesNo, MessageBoxIcon.Stop);
				if (langmsgresult == DialogResult.No)
				{
					result = System.Windows.Forms.DialogResult.Cancel;
				}
			}

			// The file dialog keeps coming back until the user picks an existing file or closes it
			// with anything other than OK.
			while (result == System.Windows.Forms.DialogResult.OK && !File.Exists(userHelpFilePath))
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.InitialDirectory = localPath;
				dlg.Filter = ResourceMgr.GetString("Menu.HelpFileFilterText") + " (*.chm)|*.chm";
				result = dlg.ShowDialog();
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					userHelpFilePath = dlg.FileName;
				}
			}

			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					// Exceptions from showing help are ignored, so a bad help file cannot make the
					// menu click fail.
					Help.ShowHelp(new Control(), userHelpFilePath, @"spmrc.hlp/addinover.htm");
				}
				catch(Exception){}
			}
		}

		
		/// <summary>
		/// Any existing session is ended before logging on with the given user. Callers learn of
		/// success only by asking IsLoggedOn afterwards, as processAction does.
		/// </summary>
		public void LogOn(LogonUser lu)
		{
				try
				{
					Addin.Server().Logoff();
					Addin.Server().Logon(lu);
				}
				catch (Exception ex)
				{
					CommonGlobal.TraceException(ex, "OfficeMenuBase:Login", CommonGlobal.DebugMessageLevel.Error);
					serverLogoff(); // called to make sure that the logout is complete, but otherwise ignore the result
				}
		}

		private bool serverLogoff()
		{
			return Addin.Server().Logoff();
		}

		/// <summary>
		/// The after-logoff event is raised only when the server reports that the logoff succeeded;
		/// every exception is swallowed.
		/// </summary>
		public void LogOff()
		{
			try
			{
				if (!serverLogoff())
				{
					return;
				}
				Addin.Events.FireAfterLogOff();
			}
			catch
			{
				// Nothing can be done if the logoff screws up
			}
		}

		public void Refresh()
		{
			Addin.Events.FireRefresh();
		}
		
		public void RefreshAll()
		{
			// The parameterless form shows the refresh dialogue.
			RefreshAll(true);
		}

		/// <summary>
		/// docRefreshCall is a static flag on OfficeControllerBase that refresh handlers read while
		/// the event runs. It is set before firing and reset to NotShow in finally, so it holds
		/// RefreshAll only during this call, even if a handler throws.
		/// </summary>
		public void RefreshAll(bool dialogue)
		{
			try
			{
				if (dialogue)
				{
					OfficeControllerBase.docRefreshCall = OfficeControllerBase.refreshDialogueCall.RefreshAll;
				}
				else
				{
					OfficeControllerBase.docRefreshCall = OfficeControllerBase.refreshDialogueCall.NotShow;
				}
				Addin.Events.FireRefreshAll();
			}
			catch
			{
			}
			finally
			{
				OfficeControllerBase.docRefreshCall = OfficeControllerBase.refreshDialogueCall.NotShow;
			}
		}

		/// <summary>
		/// Fills the About dialogue from resources and shows it modally; the satellite culture and
		/// version are added only when getSatelliteAssemblyVersion returned one.
		/// </summary>
		public void HelpAbout()
		{
			HelpAboutDlg hd = new HelpAboutDlg();
			
			string assemblyVersion = getSatelliteAssemblyVersion();
			
			hd.Text = ResourceMgr.GetString("CommonHelpAboutCaption");
			hd.label1.Text = ResourceMgr.GetString("CommonHelpAboutLegend");
			if(assemblyVersion != null)
			{
				// The CommonHelpSatelliteVersion resource is a format string whose {0} receives
				// the culture name and version text.
				hd.label2.Text = ResourceMgr.GetString("CommonHelpAboutVersion") + string.Format(ResourceMgr.GetString("CommonHelpSatelliteVersion"), assemblyVersion);
			}
			else
			{
				hd.label2.Text = ResourceMgr.GetString("CommonHelpAboutVersion");				
			}
			hd.ShowDialog();
		}
		
		/// <summary>
		/// Every menu click comes here. The click is marked handled and the button is wrapped in a
		/// TraditionalUser. The command runs only when a document is active and the host is not in
		/// edit mode. When a check fails, m_Officeuser is left set, because only processAction
		/// clears it.
		/// </summary>
		protected virtual void OnMenuClick(CommandBarButton sender, ref bool bHandled)
		{
			bHandled = true;
			m_Officeuser = new TraditionalUser(sender);

			if (!Addin.Instance.AppController.hasActiveDocument())
			{
				AppMessageBox.Show(ResourceMgr.GetString("Msg.Error.NoActiveDocument"), ResourceMgr.GetString("Msg.Error.Caption.NoActiveDocument"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			if (InEditMode())
			{
				AppMessageBox.Show(ResourceMgr.GetString("Msg.Error.InEditMode"), ResourceMgr.GetString("Msg.Error.Caption.InEditMode"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			processAction(ref bHandled);
		}

		/// <summary>
		/// Derived classes report whether the host is in a state that must block menu commands.
		/// </summary>
		protected abstract bool InEditMode();

		/// <summary>
		/// Runs a logon for batch callers without the document and edit-mode checks and returns
		/// processAction's result. That result is false only after a logon that did not leave the
		/// session logged on.
		/// </summary>
		public bool executeBatchRequestLogon(string environment, string username, string password)
		{
			bool bHandled = true;
			m_Officeuser = new BatchUser(environment, username, password);
				
			return processAction(ref bHandled);
		}
		
		/// <summary>
		/// Runs one command without the UI checks, then puts back the user that was set before,
		/// because processAction sets m_Officeuser to null.
		/// </summary>
		public bool executeBatchRequest(CommandIDs request)
		{
			bool bHandled = true;
			ApplicationUser holdUser = m_Officeuser;
			m_Officeuser = new BatchUser(request);
			bool success = processAction(ref bHandled);
			m_Officeuser = holdUser;
			return success;
		}

		/// <summary>
		/// Runs the command of the current m_Officeuser and then clears it, so a user object serves
		/// one action only. Unknown command IDs do nothing. The result is false only when a logon
		/// does not leave the session logged on.
		/// </summary>
		private bool processAction(ref bool bHandled)
		{
			bool rc = true;
			
			CommandIDs cmdId = m_Officeuser.getCommandId();
			switch(cmdId)
			{
				case CommandIDs.LogOn:
					// A null logon user skips the logon and leaves rc true.
					LogonUser lu = m_Officeuser.getLogonUser();
					if(lu != null)
					{
						LogOn(lu);
						rc = Addin.Server().IsLoggedOn();
					}
					bHandled = true;
					break;

				case CommandIDs.LogOff:
					LogOff();
					bHandled = true;
					break;
				
				case CommandIDs.Refresh:
					Refresh();
					bHandled = true;
					break;

				case CommandIDs.RefreshAll:
					RefreshAll();
					bHandled = true;
					break;
			
				case CommandIDs.Help_About:
					HelpAbout();
					bHandled = true;
					break;

				case CommandIDs.Help_Contents:
					HelpContents();
					bHandled = true;
					break;
			}
			m_Officeuser = null;

			return rc;
		}

		/// <summary>
		/// Adds nothing when m_MainMenu is null.
		/// </summary>
		protected void CreateCommonMenus()
		{
			if (this.m_MainMenu != null)
			{
				// The new popup goes before the popup whose caption equals the
				// Menu.InsertBeforeMenu resource. Without a match the index stays at the control
				// count; with 8 controls it is 8, which places the popup before the last existing
				// control, since Before positions are 1-based.
				int insertBeforeIndex = this.m_MainMenu.Controls.Count;
				string insertBeforeCaption = ResourceMgr.GetString("Menu.InsertBeforeMenu");
				foreach ( CommandBarControl cbc in this.m_MainMenu.Controls)
				{
					CommandBarPopup cbp = cbc as CommandBarPopup;
					if(cbp != null && cbp.Caption.CompareTo(insertBeforeCaption) == 0)
					{
						insertBeforeIndex = cbp.Index;
						break;
					}
				}

				// Temporary is false, so Office may keep this popup between sessions;
				// RemoveCommonMenus finds it again by caption.
				m_SolutionsMenu = (CommandBarPopup) this.m_MainMenu.Controls.Add(MsoControlType.msoControlPopup, System.Reflection.Missing.Value, null, insertBeforeIndex, false);
				m_SolutionsMenu.Caption = ResourceMgr.GetString("Menu.TopMenu");
				m_Controls = m_SolutionsMenu.Controls;

				m_LogOnBtn = AddMenuItem(m_Controls, ResourceMgr.GetString("Menu.LogOnCmd"), CommandIDs.LogOn, true);
				// Log off starts hidden; processLogonLogoff later shows whichever log button the
				// server state allows.
				m_LogOffBtn = AddMenuItem(m_Controls, ResourceMgr.GetString("Menu.LogOffCmd"), CommandIDs.LogOff, false);
				m_LogOffBtn.Visible = false;

				// Every submenu except Help starts disabled, and UpdateMenus enables them from the
				// server state.
				m_FilePopup = AddPopupMenu(m_Controls, SolutionFileTag, ResourceMgr.GetString("Menu.FileCmd"), false);
				m_FilePopup.BeginGroup = true;
				m_EditPopup = AddPopupMenu(m_Controls, SolutionEditTag, ResourceMgr.GetString("Menu.EditCmd"), false);
				m_ViewPopup = AddPopupMenu(m_Controls, SolutionViewTag, ResourceMgr.GetString("Menu.ViewCmd"), false);
				// The refresh items sit under View, and processViewMenu sets their state.
				m_RefreshBtn = AddMenuItem(m_ViewPopup.Controls, ResourceMgr.GetString("Menu.RefreshCmd"), CommandIDs.Refresh, false);
				m_RefreshAllBtn = AddMenuItem(m_ViewPopup.Controls, ResourceMgr.GetString("Menu.RefreshAllCmd"), CommandIDs.RefreshAll, false);
				m_InsertPopup = AddPopupMenu(m_Controls, SolutionInsertTag, ResourceMgr.GetString("Menu.InsertCmd"), false);
				m_MembersPopup = AddPopupMenu(m_Controls, SolutionMembersTag, ResourceMgr.GetString("Menu.MembersCmd"), false);
				m_ToolsPopup = AddPopupMenu(m_Controls, SolutionToolsTag, ResourceMgr.GetString("Menu.ToolsCmd"), false);
				m_DataPopup = AddPopupMenu(m_Controls, SolutionToolsTag, ResourceMgr.GetString("Menu.DataCmd"), false);
				m_AnalyticsPopup = AddPopupMenu(m_Controls, SolutionToolsTag, ResourceMgr.GetString("Menu.AnalyticsCmd"), false);

				// Help is the only submenu created enabled, and its two items are always enabled.
				m_HelpPopup = AddPopupMenu(m_Controls, SolutionHelpTag, ResourceMgr.GetString("Menu.HelpCmd"), true);
				m_HelpPopup.BeginGroup = true;
				AddMenuItem(m_HelpPopup.Controls, ResourceMgr.GetString("Menu.HelpContentsCmd"), CommandIDs.Help_Contents, true);
				AddMenuItem(m_HelpPopup.Controls, ResourceMgr.GetString("Menu.HelpAboutCmd"), CommandIDs.Help_About, true);
			}
		}

		/// <summary>
		/// Adds a temporary button whose Parameter holds the command ID and whose Tag is the
		/// caption. The button is hooked to m_Handler and recorded in m_menuButtons.
		/// </summary>
		protected Microsoft.Office.Core.CommandBarButton AddMenuItem(Microsoft.Office.Core.CommandBarControls addMenu, string caption, CommandIDs id, bool enabled)
		{
			CommandBarButton btn = (CommandBarButton) addMenu.Add(MsoControlType.msoControlButton, System.Reflection.Missing.Value, id, System.Reflection.Missing.Value, true);
			btn.Caption = caption;
			btn.Visible = true;
			btn.Enabled = enabled;
			btn.Tag = caption;
			btn.Click += m_Handler;
			m_menuButtons.Add(btn);
			return btn;
		}
		
		/// <summary>
		/// Adds a temporary popup with the given tag and records it in m_menuButtons, but attaches
		/// no click handler.
		/// </summary>
		protected Microsoft.Office.Core.CommandBarPopup AddPopupMenu(Microsoft.Office.Core.CommandBarControls addMenu, string tag, string caption, bool enabled)
		{		
			CommandBarPopup popupMenu =  (CommandBarPopup) addMenu.Add(MsoControlType.msoControlPopup, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, true);
			popupMenu.Caption = caption;
			popupMenu.Visible = true;
			popupMenu.Enabled = enabled;
			popupMenu.Tag = tag;
			m_menuButtons.Add(popupMenu);
			return 	popupMenu;
		}

		/// <summary>
		/// Deletes each top-level popup whose caption equals Menu.TopMenu once ampersands are
		/// stripped from both, so accelerator marks do not block the match; "&amp;Abc" matches
		/// "Abc". Errors are ignored.
		/// </summary>
		protected void RemoveCommonMenus()
		{
			try
			{
				if (this.m_MainMenu != null)
				{
					// The resource caption, with its ampersands removed, is the value every popup
					// caption is compared against.
					string dataVisMenuCapStart = ResourceMgr.GetString("Menu.TopMenu").Replace("&",null);
					foreach ( CommandBarControl cbc in this.m_MainMenu.Controls)
					{
						CommandBarPopup cbp = cbc as CommandBarPopup;
						if(cbp != null)
						{
							if(cbp.Caption.Replace("&",null).CompareTo(dataVisMenuCapStart) == 0)
							{
								 RemoveSubMenuItem(cbp);
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Deletes buttons outright. For a popup, each child is removed first and the app
		/// controller removes the popup's command bar from the normal template before the popup
		/// itself is deleted.
		/// </summary>
		private void RemoveSubMenuItem(CommandBarControl cbc)
		{
			CommandBarButton cbb = cbc as CommandBarButton;
			if(cbb != null)
			{
				cbb.Delete(true);
			}
			CommandBarPopup cbp = cbc as CommandBarPopup;
			if(cbp != null)
			{
				foreach(CommandBarControl cbcpop in cbp.Controls)
				{
					RemoveSubMenuItem(cbcpop);
				}
	
				Addin.Instance.AppController.RemoveFromNormalTemplate(cbp.CommandBar.Name);
				cbp.Delete(false);
			}
		}

		private Microsoft.Office.Core.CommandBarButton m_RefreshBtn;
		private Microsoft.Office.Core.CommandBarButton m_RefreshAllBtn;
		private Microsoft.Office.Core.CommandBarPopup m_SolutionsMenu;
		private Microsoft.Office.Core.CommandBarPopup m_ReportPopup;
		private Microsoft.Office.Core.CommandBarButton m_LogOnBtn;
		private Microsoft.Office.Core.CommandBarButton m_LogOffBtn;
		private Microsoft.Office.Core.CommandBarPopup m_FilePopup;
		private Microsoft.Office.Core.CommandBarPopup m_EditPopup;
		private Microsoft.Office.Core.CommandBarPopup m_ViewPopup;
		private Microsoft.Office.Core.CommandBarPopup m_InsertPopup;
		private Microsoft.Office.Core.CommandBarPopup m_MembersPopup;
		private Microsoft.Office.Core.CommandBarPopup m_ToolsPopup;
		private Microsoft.Office.Core.CommandBarPopup m_DataPopup;
		private Microsoft.Office.Core.CommandBarPopup m_AnalyticsPopup;
		private Microsoft.Office.Core.CommandBarPopup m_HelpPopup;
		/// <summary>
		/// Click handler that AddMenuItem attaches to every button.
		/// </summary>
		private Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler m_Handler;
		
		/// <summary>
		/// Command source read by processAction; it is set for each action and cleared afterwards.
		/// </summary>
		protected ApplicationUser m_Officeuser;
		protected Microsoft.Office.Core.CommandBarControls m_Controls;
		/// <summary>
		/// Host menu bar; it must be set by a derived class before CreateCommonMenus or
		/// RemoveCommonMenus do anything.
		/// </summary>
		protected Microsoft.Office.Core.CommandBar m_MainMenu = null;
		private System.Collections.ArrayList m_menuButtons = null;
		
		/// <summary>
		/// Menu captions and messages come from the Translate resources; ResourceFMMgr exposes the
		/// TranslateFMMenu set.
		/// </summary>
		private System.Resources.ResourceManager m_ResourceMgr = new System.Resources.ResourceManager(typeof(Translate));
		private System.Resources.ResourceManager m_ResourceFMMgr = new System.Resources.ResourceManager(typeof(TranslateFMMenu));

		protected System.Resources.ResourceManager ResourceMgr
		{
			get { return m_ResourceMgr;}
		}
		protected System.Resources.ResourceManager ResourceFMMgr
		{
			get { return m_ResourceFMMgr;}
		}

		/// <summary>
		/// Returns the first command bar whose name compares equal using culture-sensitive,
		/// case-sensitive comparison, or null when none matches.
		/// </summary>
		protected Microsoft.Office.Core.CommandBar FindMenuBar(Microsoft.Office.Core.CommandBars cmdBars, string menuName)
		{
			foreach( Microsoft.Office.Core.CommandBar cmdBar in cmdBars)
			{
				if (cmdBar.Name.CompareTo(menuName) == 0)
				{
					return cmdBar;
				}
			}
			return null;
		}
		/// <summary>
		/// Called to determine if the menus are in the correct state.
		/// This method will not enable or disable the top control but will hide
		/// the menu if necessary (not likely).
		/// </summary>
		/// <returns></returns>
		public virtual bool UpdateMenus()
		{
			bool bIsLoggedIn = false;
			bool enableMenus = true;
			SolutionsClientState scs = null;
			// Server errors leave bIsLoggedIn false and scs null. The per-menu methods that read
			// scs catch the resulting exception and report false.
			try
			{
				bIsLoggedIn = Addin.Server().IsLoggedOn();
				scs = Addin.Server().ClientState;
			}
			catch{}

			// Every step runs even after an earlier one fails, and the result is false if any of
			// them failed.
			if( !processLogonLogoff(scs) )
			{
				enableMenus = false;
			}
			if(ReportMenu != null && scs != null && !processReportMenu(scs) )
			{
				enableMenus = false;
			}
			if(FileMenu != null && !processFileMenu(scs) )
			{
				enableMenus = false;
			}
			if(ViewMenu != null && !processViewMenu(scs) )
			{
				enableMenus = false;
			}
			if(EditMenu != null && !processEditMenu(scs) )
			{
				enableMenus = false;
			}
			if(MembersMenu != null && !processMembersMenu(scs) )
			{
				enableMenus = false;
			}	
			if(ToolsMenu != null && !processToolsMenu(scs) )
			{
				enableMenus = false;
			}
			if (DataMenu != null && !processDataMenu(scs))
			{
				enableMenus = false;
			}
			if (AnalyticsMenu != null && !processAnalyticsMenu(scs))
			{
				enableMenus = false;
			}
			if(HelpMenu != null && !processHelpMenu(scs) )
			{
				enableMenus = false;
			}

			if (bIsLoggedIn)
			{
				// This menu MUST have a document to work.
				object doc = Addin.Instance.AppController.ActiveDocument();
				
				// The runtime type name identifies an Excel workbook, which is turned into its
				// active sheet; other documents pass through unchanged.
				if(doc != null && doc.GetType().ToString() == "Excel.WorkbookClass")
				{
					doc = GARRETRA.Shared.MSOffice.AMOXL.Workbook.CheckedCreate(doc).ActiveSheet;
				}

				// While logged on, this event is raised with false on every update.
				Addin.Events.FireSetInsertMenu(false);
			}
			return enableMenus;	
		} 

		/// <summary>
		/// Sets both log buttons from the server state, and Log on is also disabled whenever no
		/// document is active. Each button has its own try, so a failure on one still updates the
		/// other.
		/// </summary>
		protected virtual bool processLogonLogoff(SolutionsClientState scs)
		{
			bool rc = true;
			ItemDisplayState ids;

			try
			{
				ids = scs.returnState(CommandIDs.LogOff);
				m_LogOffBtn.Visible = ids.visible;
				m_LogOffBtn.Enabled = ids.enabled;

			}
			catch
			{
				rc = false;
			}
			try
			{
				ids = scs.returnState(CommandIDs.LogOn);
				m_LogOnBtn.Visible = ids.visible;
				if (Addin.Instance.AppController.hasActiveDocument())
				{
					m_LogOnBtn.Enabled = ids.enabled;
				}
				else
				{
					m_LogOnBtn.Enabled = false;
				}

			}
			catch
			{
				rc = false;
			}
			return rc;
		}

		/// <summary>
		/// Always disables the File popup and reports success; derived classes can override this to
		/// enable it.
		/// </summary>
		protected virtual bool processFileMenu(SolutionsClientState scs)
		{
			bool rc = true;
			bool popupEnabled = false;
			m_FilePopup.Enabled = popupEnabled;
			return rc;
		}

		/// <summary>
		/// The View popup is enabled when either refresh item is enabled. Each item is disabled
		/// before its state lookup, so a failed lookup leaves it disabled.
		/// </summary>
		protected virtual bool processViewMenu(SolutionsClientState scs)
		{
			bool rc = true;
			bool popupEnabled = false;
			ItemDisplayState ids;

			try
			{
				m_RefreshBtn.Enabled = false;
				ids = scs.returnState(CommandIDs.Refresh);
				if(ids.enabled) popupEnabled = true;
				m_RefreshBtn.Enabled = ids.enabled;
				m_RefreshBtn.Visible = ids.visible;
			}
			catch
			{
				rc = false;
			}
			try
			{
				m_RefreshAllBtn.Enabled = false;
				ids = scs.returnState(CommandIDs.RefreshAll);
				if(ids.enabled) popupEnabled = true;
				m_RefreshAllBtn.Enabled = ids.enabled;
				m_RefreshAllBtn.Visible = ids.visible;
			}
			catch
			{
				rc = false;
			}
			m_ViewPopup.Enabled = popupEnabled;
			return rc;
		}

		protected virtual bool processEditMenu(SolutionsClientState scs)
		{
			bool rc = true;
			try
			{
				m_EditPopup.Enabled = false;
			}
			catch
			{
				rc = false;
			}
			return rc;
		}

		protected virtual bool processMembersMenu(SolutionsClientState scs)
		{
			bool rc = true;
			try
			{
				m_MembersPopup.Enabled = false;
			}
			catch
			{
				rc = false;
			}
			return rc;
		}

		/// <summary>
		/// Visibility follows the OpenManagerTemplate state. The popup ends up enabled only when
		/// that command is enabled and the server rates the user FullyTrusted, because the
		/// assignment after the try overrides the one inside it.
		/// </summary>
		protected virtual bool processToolsMenu(SolutionsClientState scs)
		{
			bool rc = true;
			bool popupEnabled = false;
			try
			{
				m_ToolsPopup.Enabled = false;
				ItemDisplayState ids = scs.returnState(CommandIDs.OpenManagerTemplate);
				if(ids.enabled && Addin.Server().UserTrustLevel == ServerConnection.TrustRating.FullyTrusted) popupEnabled = true;
				m_ToolsPopup.Enabled = ids.enabled;
				m_ToolsPopup.Visible = ids.visible;
			}
			catch
			{
				rc = false;
			}
			m_ToolsPopup.Enabled = popupEnabled;
			return rc;
		}

		/// <summary>
		/// Uses the same refresh-item logic as processViewMenu, but the result sets the Report
		/// popup; UpdateMenus calls it only when ReportMenu and scs are both non-null.
		/// </summary>
		private bool processReportMenu(SolutionsClientState scs)
		{
			bool rc = true;
			bool popupEnabled = false;
			ItemDisplayState ids;

			try
			{
				m_RefreshBtn.Enabled = false;
				ids = scs.returnState(CommandIDs.Refresh);
				if(ids.enabled) popupEnabled = true;
				m_RefreshBtn.Enabled = ids.enabled;
				m_RefreshBtn.Visible = ids.visible;
			}
			catch
			{
				rc = false;
			}
			try
			{
				m_RefreshAllBtn.Enabled = false;
				ids = scs.returnState(CommandIDs.RefreshAll);
				if(ids.enabled) popupEnabled = true;
				m_RefreshAllBtn.Enabled = ids.enabled;
				m_RefreshAllBtn.Visible = ids.visible;
			}
			catch
			{
				rc = false;
			}
			m_ReportPopup.Enabled = popupEnabled;
			return rc;
		}

		/// <summary>
		/// Disables the Data popup unless a derived class overrides this.
		/// </summary>
		protected virtual bool processDataMenu(SolutionsClientState scs)
		{
			bool rc = true;
			try
			{
				m_DataPopup.Enabled = false;
			}
			catch
			{
				rc = false;
			}
			return rc;
		}

		/// <summary>
		/// Disables the Analytics popup unless a derived class overrides this.
		/// </summary>
		protected virtual bool processAnalyticsMenu(SolutionsClientState scs)
		{
			bool rc = true;
			try
			{
				m_AnalyticsPopup.Enabled = false;
			}
			catch
			{
				rc = false;
			}
			return rc;
		}

		/// <summary>
		/// Keeps Help enabled whatever the server state is.
		/// </summary>
		protected virtual bool processHelpMenu(SolutionsClientState scs)
		{
			bool rc = true;
			try
			{
				m_HelpPopup.Enabled = true;
			}
			catch
			{
				rc = false;
			}
			return rc;
		}

		/// <summary>
		/// Makes the top popup visible once it has been created.
		/// </summary>
		internal void ShowTopMenu() 
		{ 
			if(m_SolutionsMenu != null)
			{
				m_SolutionsMenu.Visible = true;
			}
		}
	}
}
