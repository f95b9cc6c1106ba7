using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Linq;
using Microsoft.Win32;
using Core = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using GARRETRA.Shared.MSOffice;
using GARRETRA.FM.ExcelAddin;

using stdole;
using GARRETRA.FM.Utilities;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// This is the base class for creating menus in Excel 2007.
	/// It extends the OfficeMenuBase class and overrrides the methods for creating
	/// and removing the menus.  It also contains handlers for calling SolutionsServer
	/// methods and similar functionality for a Ribbon menu.
	/// </summary>
	public class RibbonManager : OfficeMenuBase
	{
        //fields
        private static RibbonManager s_Instance;
        private Microsoft.Office.Core.IRibbonUI m_RibbonUI;

        private String m_FavoritesMenuXml = String.Empty;

        //client state ids of the menu items
        private const int StateLogon = 200;
        private const int StateLogoff = 201;
        private const int StateViewRefresh = 203;
        private const int StateViewRefreshAll = 204;
        private const int StateToolsGroup = 208;
        private const int StateInsertGroup = 209;
        private const int StateDataGroup = 212;
        private const int StateAnalyticsGroup = 213;

        //connection state of a connected session
        private const int ConnectedSession = 300;

		//strings will contain the text for each of the accelerator options.  This is to 
		//avoid resource calls each time the menus are refreshed
		private string DescNavigate = String.Empty;
		private string DescDrillDown = String.Empty;
		private string DescExpand = String.Empty;
		private string DescDrillUp = String.Empty;
		private string DescCollapse = String.Empty;
		private string DescExpandAll = String.Empty;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public RibbonManager()
        {
            s_Instance = this;
		}

        public static RibbonManager Instance
        {
            get { return s_Instance; }
            internal set { s_Instance = value; }
        }

        public Microsoft.Office.Core.IRibbonUI RibbonUI
        {
            get { return m_RibbonUI; }
            set { m_RibbonUI = value; }
        }

        private void invalidateMenus()
        {
            // Invalidate and process all the menus on the ribbon.
            if (m_RibbonUI != null)
                m_RibbonUI.Invalidate();
        }

        #region Ribbon XML Methods
        internal String FixAmp(String s)
        {
            return s.Replace("&", "&amp;").Replace("\r", String.Empty).Replace("\n", "&#xa;");
        }
        internal String RemoveAmp(String s)
        {
            return s.Replace("&", "").Replace("\r", String.Empty).Replace("\n", "&#xa;");
        }
		/// <summary>
		/// Extracts the menu from resource file.
		/// </summary>
		/// <returns>a string containing the menu</returns>
        internal String GetCustomUI()
		{
			ResourceManager rm = new ResourceManager(typeof(Translate));
			ResourceManager rmFMSMenu = new ResourceManager (typeof (TranslateFMMenu));

			StringBuilder sb = new StringBuilder(this.GetResource("CustomRibbon.xml"));

            string s = null;

			// Fill in params for top menu
			s = string.Format(
				sb.ToString(), 
				FixAmp(rm.GetString("Menu.TopMenu")),
				FixAmp(rm.GetString("Menu.File")),
				FixAmp(rm.GetString("Menu.Publish")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemPublish")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemCreateIMap")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemGoOffline")),
				FixAmp(rm.GetString("Menu.Save")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemSaveTemplate")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemSaveUserForm")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemValidateForWeb")),
				FixAmp(rm.GetString("Menu.Edit")),
				FixAmp(rm.GetString("Menu.InsertCmd")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemInsertDataEntryTable")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemCreateTable")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemCreateCDATable")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemInsertSupplementalTable")),

				FixAmp(rmFMSMenu.GetString("FMSMenuItemMemberBrowser")),

				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBEdit")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBCopyTable")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBExportToCDA")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBConvertToCDA")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBCreateChart")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBSpread")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBRepeatSpread")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBAdjustValues")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBUnassign")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableAllocate")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableAllocWeighting")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBCellRealloc")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableRealloc")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBSaveModifications")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemClear")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBRemoveModifications")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBRemoveAllModifications")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableProperties")),

				FixAmp(rm.GetString("Menu.View")),
				FixAmp(rm.GetString("Menu.RefreshCmd")),
				FixAmp(rm.GetString("Menu.RefreshAllCmd")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemNavigate")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemDrillDown")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemExpand")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemDrillUp")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemCollapse")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemExpandAll")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBPivot")),

				FixAmp(rmFMSMenu.GetString("FMSMenuFilter")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableFilterMembers")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableUnfilterMembers")),

				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableMembers")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableShowMembers")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemHideMember")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableShowCalulatedMembers")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTableFormatMembers")),

				FixAmp(rmFMSMenu.GetString("FMSMenuItemData")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemFilter")),
                FixAmp(rmFMSMenu.GetString("SLN.Data.Rank")),
                FixAmp(rmFMSMenu.GetString("FMSMenuItemRankCreate")),
                FixAmp(rmFMSMenu.GetString("FMSMenuItemRankEdit")),
                FixAmp(rmFMSMenu.GetString("FMSMenuItemRemoveRank")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBVisibilityRules")),

				
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBEditProtectionMap")),
				FixAmp(rmFMSMenu.GetString("FMSMenuProtectable")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBProtectCell")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBUnprotectCell")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBUnprotectAllCells")),

				//Cell tagging
				FixAmp(rmFMSMenu.GetString("FMSMenuHoldable")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBHoldCell")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBUnHoldCell")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBUnHoldAllCells")),
				
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBCheckValidation")),

				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBSupplementalGroup")),

				FixAmp(rmFMSMenu.GetString("FMSMenuDetails")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBNew")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBDelete")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBSuppEdit")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBSuppCopy")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBSuppPaste")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemSaveSupplementalTable")),

				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBTools")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBCellInformation")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemRMBShowDetails")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemComments")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemAnalytics")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemForecast")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemOpRisk")),
				FixAmp(rm.GetString("Menu.GroupHelp")),
				FixAmp(rm.GetString("Menu.HelpCmd")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemHelp")),
				FixAmp(rmFMSMenu.GetString("FMSMenuItemAbout"))
				);

			// Store accelerator strings
			try
			{ 
                DescNavigate = this.RemoveAmp(rmFMSMenu.GetString("FMSMenuItemNavigate"));
                DescDrillDown = this.RemoveAmp(rmFMSMenu.GetString("FMSMenuItemDrillDown"));
                DescExpand = this.RemoveAmp(rmFMSMenu.GetString("FMSMenuItemExpand"));
                DescDrillUp = this.RemoveAmp(rmFMSMenu.GetString("FMSMenuItemDrillUp"));
                DescCollapse = this.RemoveAmp(rmFMSMenu.GetString("FMSMenuItemCollapse"));
                DescExpandAll = this.RemoveAmp(rmFMSMenu.GetString("FMSMenuItemExpandAll"));
			} 
			catch
			{
			}

            return s;
		}

		/// <summary>
		/// Extracts a resource from the resource file.
		/// 
		/// </summary>
		/// <param name="resourceName">String containing the name of the resource to retrieve.</param>
		/// <returns>String containg the resource</returns>
		private string GetResource(string resourceName)
		{
            Assembly a = Assembly.GetExecutingAssembly();

			//get an array of all resource names that are embedded in the
			//current assembly, loop through the resources
			//looking for a match with the resourceName passed in.
            foreach (string r in a.GetManifestResourceNames())
            {
                if (r.EndsWith(resourceName))
                {
                    //When the resource name has be found, read it out of the embedded 
                    //resource and return it as a string.
                    System.IO.StreamReader reader = new System.IO.StreamReader(a.GetManifestResourceStream(r));
                    string retresource = reader.ReadToEnd();
                    reader.Close();
                    return retresource;
                }
            }

            return null;
		}
        #endregion

        #region Methods to load images
        /// <summary>
        /// Called by Ribbon to return the IPictureDisp version of a given icon.
        /// </summary>
        /// <param name="imageID">the image name as called by the Ribbon XML</param>
        /// <returns>IPictureDisp version of the requested icon</returns>
        internal IPictureDisp GetImage(String imageID)
        {
            Icon icon = null;
            switch (imageID)
            {
                case "SLN.LogOn":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.LogonSecure, 32, 32);
                    break;
                case "SLN.Edit.Insert":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.InsertMenu, 32, 32);
                    break;
                case "SLN.Edit.Edit":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Edit, 32, 32);
                    break;
                case "SLN.Menu.Filter":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Filter, 16, 16);
                    break;
                case "SLN.Menu.Save":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Save, 16, 16);
                    break;
                case "SLN.File.ShareReport":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Publish, 16, 16);
                    break;
                case "SLN.File.Publish":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Publish, 16, 16);
                    break;
                case "SLN.Publish.CreateIMap":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.CreateIMAP, 16, 16);
                    break;
                case "SLN.File.CheckOutForm":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.CheckOutForm, 16, 16);
                    break;
                case "SLN.View.Pivot":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Pivot, 16, 16);
                    break;
                case "SLN.View.Refresh":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Refresh, 16, 16);
                    break;
                case "SLN.View.RefreshAll":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.RefreshMultiple, 16, 16);
                    break;
                case "SLN.Edit.TableProperties":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Properties, 32, 32);
                    break;
                case "SLN.View.Members":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.ShowMembers, 16, 16);
                    break;
                case "SLN.Menu.Navigate":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Navigate, 16, 16);
                    break;
                case "SLN.NavigateMenu.DrillDown":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.DrillDown, 12, 12);
                    break;
                case "SLN.NavigateMenu.DrillUp":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.DrillUp, 12, 12);
                    break;
                case "SLN.NavigateMenu.Expand":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Expand, 12, 12);
                    break;
                case "SLN.NavigateMenu.ExpandAll":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.ExpandAll, 16, 16);
                    break;
                case "SLN.NavigateMenu.Collapse":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Collapse, 12, 12);
                    break;
                case "SLN.Edit.InsertReadTable":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.InsertReadOnly, 16, 16);
                    break;
                case "SLN.Edit.InsertCDA":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.InsertCDA, 16, 16);
                    break;
                case "SLN.Edit.InsertDataTable":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.InsertDataEntry, 16, 16);
                    break;
                case "SLN.Edit.MemberLabels":
                    // Does not have an icon.
                    icon = null;
                    break;
                case "SLN.Tools.CellInformation":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Metadata, 16, 16);
                    break;
                case "SLN.Tools.Comments":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Comments, 16, 16);
                    break;
                case "SLN.Tools.ContributingData":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.ContributingData, 16, 16);
                    break;
                case "SLN.Supplemental.Edit":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.ChangeDescription, 16, 16);
                    break;
                case "SLN.Menu.Details":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.SuppDetails, 16, 16);
                    break;
                case "SLN.Supplemental.New":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.NewPosition, 16, 16);
                    break;
                case "SLN.Supplemental.Delete":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.DeletePosition, 16, 16);
                    break;
                case "SLN.Supplemental.SaveSuppData":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.SaveSuppData, 16, 16);
                    break;
                case "SLN.Supplemental.CopyDetailValues":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.SuppCopy, 16, 16);
                    break;
                case "SLN.Supplemental.PasteDetailValues":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.SuppPaste, 16, 16);
                    break;
                case "SLN.Edit.InsertSuppSchedule":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.InsertSuppTable, 16, 16);
                    break;
                case "SLN.Analytics.Forecast":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Forecast, 16, 16);
                    break;
                case "SLN.Analytics.OpRisk":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.OpRisk, 16, 16);
                    break;
                case "SLN.Data.Filter":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.DataFilter, 16, 16);
                    break;
                case "SLN.Data.Rank":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Rank, 16, 16);
                    break;
                case "SLN.Data.CheckValidation":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.DataValidation, 16, 16);
                    break;
                case "SLN.Data.Protectable":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Protectable, 16, 16);
                    break;
                case "SLN.Data.EditProtectionMap":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.EditProtectionMap, 16, 16);
                    break;
                case "SLN.Data.VisibilityRules":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.VisibilityRules, 16, 16);
                    break;
                case "SLN.Data.Holdable":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.Holdable, 16, 16);
                    break;
                case "Menu.HelpCmd":
                    icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.HelpMenu, 16, 16);
                    break;
                default:
                    break;
            }
            // Convert the icon to IPicture and return it.
            if (icon != null)
                return PictureConverter.IconToPictureDisp(icon);

            return null;
        }
        internal IPictureDisp OnGetImage(Core.IRibbonControl control)
        {
            Icon icon = null;

            switch (control.Id)
            {
                case "SLN.Edit.AutoRefreshTables":
                    if (Addin.Events.FireOnGetImage(control.Tag))
                    {
                        // Refresh is pressed, so show the clock icon.
                        icon = GARRETRA.FM.Images.Images.GetIcon(GARRETRA.FM.Images.Images.IMAGEID.LoadingSpinner, 16, 16);
                    }
                    else
                    {
                        // Refresh is not pressed, so show no icon.
                        icon = null;
                    }
                    break;
                default:
                    break;
            }

            // Convert the icon to IPicture and return it.
            if (icon != null)
                return PictureConverter.IconToPictureDisp(icon);

            return null;
        }
        #endregion Methods to load images

        #region Ribbon UI event handlers
        /// <summary>
        /// This methods handles all Button clicks for the CustomUI Object.
        /// </summary>
        /// <param name="control">The control ID, object containing the specific control thatwas clicked, 
        /// pressed state (for toggle buttons) or  the selected item ID (for Combobox or Gallery clicks).</param>
		internal void OnButtonClick(Core.IRibbonControl control)
        {
            try
            {
                //The About and Help items do not have Server state, so the checks
                //below are skipped for them.
                if ((control.Id != "SLN.Help.FMSAbout") && (control.Id != "SLN.Help.FMSHelp"))
                {
                    // Do some checks before proceeding with the clicked command.
                    if (!this.preButtonClick())
                    {
                        return;
                    }
                }

                //switch using the Control Component IDs defined in custom XML
                switch (control.Id)
                {
                    #region Data Menu items
                    case "SLN.LogOn":
                        if (Addin.Server().ClientState.returnState(StateLogoff).enabled)
                        {
                            this.LogOff();
                        }
                        else
                        {
                            LogonUser lu = new LogonUser(new LogonUser.AuthenticationType[] { LogonUser.AuthenticationType.AuthExistingInfo, LogonUser.AuthenticationType.AuthDialog});
                            this.LogOn(lu);
                        }
                        break;
                        #endregion
                    #region View Menu items
                    case "SLN.View.Refresh":
                        this.Refresh();
                        break;
                    case "SLN.View.RefreshAll":
                        this.RefreshAll();
                        break;
                    case "SLN.Edit.AutoRefreshTables":
                        Addin.Events.FireOnButtonClick(control.Tag);
                        m_RibbonUI.InvalidateControl(control.Id);
                        break;
                    #endregion
                    default:
                        Addin.Events.FireOnButtonClick(control.Tag);
                        break;
                }
            }
            catch (Exception exec)
            {
                string msg;

                msg = String.Format("General Exception in RibbonManager.ButtonClickHandler.\n\tControl ID: {0}\n",
                                    control.Id);
                CommonGlobal.TraceException(exec, msg, CommonGlobal.DebugMessageLevel.Info);
            }
        }

        private bool preButtonClick()
        {
            // Check if there is an active Excel workbook.
            if (Addin.Instance.AppController.hasActiveDocument() == false)
            {
                AppMessageBox.Show(ResourceMgr.GetString("Msg.Error.NoActiveDocument"),
                    ResourceMgr.GetString("Msg.Error.Caption.NoActiveDocument"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Check if Excel is in the cell edit mode.
            if (this.InEditMode())
            {
                AppMessageBox.Show(ResourceMgr.GetString("Msg.Error.InEditMode"),
                    ResourceMgr.GetString("Msg.Error.Caption.InEditMode"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
            return true;
        }

        #endregion Ribbon event handlers
        #region Ribbon CheckBox Handlers (all Togglebuttons)
        /// <summary>
		/// This subroutin handle Ribbons CheckBox Press Events.
		/// </summary>
		/// <param name="control">Actual Control Object that is being clicked</param>
		/// <param name="pressed">is the button being pressed.</param>
        internal void OnCheckBoxClick(Core.IRibbonControl control, bool pressed)
        {
#if DEBUG
            Trace.WriteLine("CheckBoxClickHandler: ");
#endif
        }

        public bool OnGetCheckBoxPressed(Core.IRibbonControl control)
        {
            return false;
        }

        #endregion Checkbox Handlers

        #region Ribbon drop Down Handlers

        public void OnDropDownAction(Core.IRibbonControl control, string selectedID, int selectedIndex)
        {
#if DEBUG
            Trace.WriteLine("DropDownActionHandler");
#endif
        }

        #endregion Ribbon DropDown Handlers

        #region Ribbon Get Visibility Handlers
        /// <summary>
        /// Checks that Tag value and exlude from Onload is set.  If the Tag value 
        /// is set for the requesting control, controls visibility and display is handled
        /// by Call back function.
        /// </summary>
        /// <param name="control">Control Component requesting the visibility</param>
        /// <returns>returns true of the Control Component is to be displayed.</returns>
        public bool OnGetVisible(Core.IRibbonControl control)
        {
            switch (control.Id)
            {
                case "SLN.Ribbon":
                case "SLN.Group.Edit":
                case "SLN.Group.File":
                case "SLN.Group.View":
                case "SLN.ButtonGroup.Navigate":
                case "SLN.View.Members":
                case "SLN.Group.Help":
                case "SLN.Help.FMSAbout":
                case "SLN.Help.FMSHelp":
                case "Menu.HelpCmd":
                    return true;  //These menu items will display regardless of state
                case "SLN.Edit.Insert":
                    return this.getEnabledVisible(StateInsertGroup, ControlArgs.Visibility);
                case "SLN.Group.Tools":
                    return this.getEnabledVisible(StateToolsGroup, ControlArgs.Visibility);
                case "SLN.Group.Data":
                    return this.getEnabledVisible(StateDataGroup, ControlArgs.Visibility);
                case "SLN.LogOn":
                    return true; // only the hyperlink value controls visibilty, not this item directly.
                case "SLN.View.Refresh":
                    return this.getEnabledVisible(StateViewRefresh, ControlArgs.Visibility);
                case "SLN.View.RefreshAll":
                    return this.getEnabledVisible(StateViewRefreshAll, ControlArgs.Visibility);
                default:
                    bool result = Addin.Events.FireOnGetVisible(control.Tag);
                    if (result == false)
                    {
                        CommonGlobal.DebugMessage("OnGetVisible menu id not being displayed: " + control.Id,
                                                  CommonGlobal.DebugMessageLevel.Dev);
                    }
                    return result;
            }
        }
        enum ControlArgs { Enabled, Visibility };
        /// <summary>
        /// Helper class to break out duplicated code.
        /// </summary>
        /// <param name="id">id of the menu item</param>
        /// <param name="arg">check whether this function is being called for enabled or visibility</param>
        /// <returns>Returns the enabled or visible state for the called menu item.</returns>
        private bool getEnabledVisible(int id, ControlArgs arg)
        {
            ItemDisplayState ei;
            SolutionsClientState scs = null;

            scs = Addin.Server().ClientState;

            try
            {
                ei = scs.returnState(id);
                if (arg == ControlArgs.Visibility)
                {
                    return ei.visible;
                }
                else
                {
                    if (Addin.Instance.AppController.hasActiveDocument())
                        return ei.enabled;
                    else
                        return false;
                }
            }
            catch
            {
#if DEBUG
                Trace.WriteLine("Exception with button: " + id);
#endif
                return false;
            }
        }
        #endregion Ribbon Get Visibility Handlers

        #region Ribbon Get Enabled Handlers
        /// <summary>
        /// returns if the control object should be enabled or disabled.  default value is false.
        /// </summary>
        /// <param name="control">contains a reference to the control object that needs to be set.</param>
		public bool OnGetEnabled(Core.IRibbonControl control)
        {
            switch (control.Id)
            {
            case "SLN.Ribbon":
            case "SLN.Group.Edit":
            case "SLN.Group.File":
            case "SLN.Group.View":
            case "Menu.HelpCmd":
            case "SLN.Group.Help":
            case "SLN.Help.FMSHelp":
            case "SLN.Help.FMSAbout":
                return true;
            case "SLN.Group.Tools":
                return this.getEnabledVisible(StateToolsGroup, ControlArgs.Enabled);
            case "SLN.Group.Data":
                return this.getEnabledVisible(StateDataGroup, ControlArgs.Visibility);
            case "SLN.Group.Analytics":
                return this.getEnabledVisible(StateAnalyticsGroup, ControlArgs.Visibility);
            case "SLN.LogOn":
                return this.getEnabledVisible(StateLogon, ControlArgs.Enabled);
            case "SLN.View.Refresh":
                return this.getEnabledVisible(StateViewRefresh, ControlArgs.Enabled);
            case "SLN.View.RefreshAll":
                return this.getEnabledVisible(StateViewRefreshAll, ControlArgs.Enabled);
            case "SLN.Edit.Insert":
                return this.getEnabledVisible(StateInsertGroup, ControlArgs.Enabled);
            default:
                return Addin.Events.FireOnGetEnabled(control.Tag);
            }
        }
        #endregion Ribbon Get Enabled Handlers

        #region Ribbon Get Label Handlers
        public string OnGetLabel(Core.IRibbonControl control)
        {
            SolutionsClientState scs = null;
            scs = Addin.Server().ClientState;

            string label = control.Id;
            if (control.Id == "SLN.LogOn")
            {
                ResourceManager rmTranslate = new ResourceManager(typeof(Translate));
                try
                {
                    string result = Addin.Events.FireOnGetLabel(control.Tag);
                    if ((result == null) || (result.Length <= 0))
                    {
                        if (scs.getConnectionState() == ConnectedSession)
                        {
                            label = FixAmp(rmTranslate.GetString("Menu.Ribbon.LogOffCmd"));
                        }
                        else
                        {
                            label = FixAmp(rmTranslate.GetString("Menu.Ribbon.LogOnCmd"));
                        }
                    }
                    else
                    {
                        label = result;
                    }
                }
                catch
                {
                    label = String.Empty;
                }
            }
            else
            {
                ResourceManager rm = new ResourceManager(typeof(TranslateFMMenu));
                string result = Addin.Events.FireOnGetLabel(control.Tag);
                if (result == "" || result == null)
                {
                    if (control.Id.CompareTo("SLN.Group.Supplemental") == 0)
                        return String.Format(rm.GetString(control.Tag),
                                             rm.GetString("FMSMenuItemRMBSupplementalGroupGenericName"));
                    else
                        return String.Format(rm.GetString(control.Tag),
                                             rm.GetString("FMSMenuItemRMBGenericLabels"));
                }
                return String.Format(rm.GetString(control.Tag), result);
            }
            return label;
        }

        #endregion Ribbon Get Label Handlers

        #region Ribbon Get ScreenTip Handlers

        public string OnGetScreenTip(Core.IRibbonControl control)
        {
            ResourceManager rm = new ResourceManager(typeof(Translate));
            string tip = control.Id;
            switch (control.Id)
            {
                case "SLN.NavigateMenu.DrillDown":
                    return DescDrillDown;
                case "SLN.NavigateMenu.Expand":
                    return DescExpand;
                case "SLN.NavigateMenu.DrillUp":
                    return DescDrillUp;
                case "SLN.NavigateMenu.Collapse":
                    return DescCollapse;
                case "SLN.NavigateMenu.ExpandAll":
                    return DescExpandAll;
                case "SLN.LogOn":
                    SolutionsClientState scs = null;
                    scs = Addin.Server().ClientState;

                    try
                    {
                        if (scs.returnState(StateLogoff).enabled)
                        {
                            tip = rm.GetString("RibbonID.LogOff");
                        }
                        else
                        {
                            tip = rm.GetString("RibbonID.LogOn");
                        }
                    }
                    catch
                    {
                        tip = String.Empty;
                    }
                    break;
                case "SLN.File.ShareReport":
                    return rm.GetString("RibbonID.ShareReport");
                default:
                    string result = Addin.Events.FireOnGetScreenTip(control.Tag);
                    if (result == null || result == "")
                    {
                        if (control.Id.CompareTo("SLN.View.Refresh") == 0)
                            return rm.GetString("RibbonID.Refresh");
                        else if (control.Id.CompareTo("SLN.View.RefreshAll") == 0)
                            return rm.GetString("RibbonID.RefreshAll");
                    }
                    return result;
            }
            return tip;
        }
        #endregion Ribbon Get ScreenTip Handlers

        #region Ribbon Dual Menus
        public string OnGetMenuXml(Core.IRibbonControl control)
        {
            return string.Empty;

        }

        #endregion Ribbon Dual Menus

        #region Ribbon Drop Down Menu Handlers
        public int OnGetDropDownItemCount(Core.IRibbonControl control)
        {
            return 0;
        }

        public string OnGetDropDownItemID(Core.IRibbonControl control, int index)
        {
            return string.Empty;
        }

        public string OnGetDropDownItemLabel(Core.IRibbonControl control, int index)
        {
            return string.Empty;
        }

        public int OnGetSelectedDropDownItemIndex(Core.IRibbonControl control)
        {
            return 0;
        }
        #endregion Ribbon Drop Down Menu Handlers

        /// <summary>
        /// Creates the Application menus.
        /// </summary>
        public override void CreateApplicationMenus()
        {
            Addin.Events.FireAfterCreateMenus();
        }

        /// <summary>
        /// Removes the Application menus.
        /// </summary>
        public override void RemoveApplicationMenus()
        {
            RemoveApplicationObject();
        }

        /// <summary>
        /// Checks if Excel is in edit mode.
        /// </summary>
        /// <returns>True, if so, otherwise, false.</returns>
        protected override bool InEditMode()
        {
            try
            {
                using (ExcelTypeWrapper<Excel.Worksheet> objW =
                    m_excelApp.eoa_ActiveSheet("InEditMode - ActiveSheet"))
                {
                    if (objW.excelObject == null)
                    {
                        return false;
                    }
                }

                m_excelApp.Goto(m_excelApp.Selection, false);
                return false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return true;
            }
        }

		/// <summary>
		/// Determines if File Open should be enabled.
		/// </summary>
		/// <returns>True, if so, otherwise, False.</returns>
		private bool isFileOpenEnabled()
		{
                return false;
		}

		/// <summary>
		/// This method determines the state of the current worksheet and sets
		/// the visibility of the menu items appropriately.
		/// </summary>
		public override bool UpdateMenus()
		{
            bool result = true;

            this.invalidateMenus();

			return result;
		}

        /// <summary>
        /// This method processes the File menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processLogonLogoff(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.LogOn");
            return result;
        }

        /// <summary>
        /// This method processes the File menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processFileMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.Group.File");
            return result;
        }

        /// <summary>
        /// This method processes the View menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processViewMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.Group.View");
            return result;
        }

        /// <summary>
        /// This method processes the Edit menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processEditMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.Group.Edit");
            return result;
        }

        /// <summary>
        /// This method processes the Members menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processMembersMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.View.Members");
            return result;
        }

        /// <summary>
        /// This method processes the Tools menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processToolsMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.Group.Tools");
            return result;
        }

        /// <summary>
        /// This method processes the Data menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processDataMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.Group.Data");
            return result;
        }

        /// <summary>
        /// This method processes the Analytics menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processAnalyticsMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.Group.Analytics");
            return result;
        }

        /// <summary>
        /// This method processes the Help menu if the SolutionsServer state changes.
        /// </summary>
        /// <param name="scs">Containes the SS client state, which tells us which menu item has changed.</param>
        /// <returns>Returns a value of true if it is handled successfully.</returns>
        protected override bool processHelpMenu(SolutionsClientState scs)
        {
            bool result = true;
            if (m_RibbonUI != null)
                m_RibbonUI.InvalidateControl("SLN.Group.Help");
            return result;
        }

        #region Vars and Methods used by ribbonmanager
        /// <summary>
        /// This property is syntatic sugar to access the Excel application object stored
        /// in the ExcelAddin	class.
        /// </summary>
        private Excel.Application m_excelApp
        {
            get { return Singleton.Instance.xlApp; }
        }

        private void OnUpdate()
        {
        }
        #endregion
        #region Deprecated methods
        /// <summary>
        /// To remove the Custom Menu from Excel 
        /// </summary>
        private void RemoveApplicationObject()
        {
            try 
			{
                CommonGlobal.ReleaseComObject("RemoveApplicationObject:ExcelMenu - ApplicationObject", m_excelApp); 
			}
			catch{}
        }
        #endregion
    }
}
