using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System.Reflection;

namespace GARRETRA.FM.Common
{
    /// <summary>
    /// This builds the menu for Excel and links the menu to operations.
    /// </summary>
    public class ExcelMenu : OfficeMenuBase
    {
        private Microsoft.Office.Core.CommandBars _cmdBars = null;
        private Microsoft.Office.Core._CommandBarsEvents_OnUpdateEventHandler _onUpdateHandler = null;
        /// <summary>
        /// Cached on the first call to isFileOpenEnabled and reused after that, so the command bar
        /// lookup runs once per instance.
        /// </summary>
        private Microsoft.Office.Core.CommandBarButton _fileOpenButton = null;

        private Microsoft.Office.Interop.Excel.Application m_excelApp
        {
            get
            {
                return GARRETRA.FM.ExcelAddin.Singleton.Instance.xlApp;
            }
        }

        public ExcelMenu()
        {
        }

        public override void RemoveApplicationMenus()
        {
            RemoveCommonMenus();
        }

        protected override bool InEditMode()
        {
            try
            {
                // Edit mode is taken as the inverse of the button's Enabled state; if reading that
                // state throws, the catch below probes Excel directly instead.
                return !isFileOpenEnabled();
            }
            catch (Exception)
            {
                try
                {
                    // With no active worksheet there is nothing to probe, so the result is not
                    // edit mode.
                    using (ExcelTypeWrapper<Worksheet> activeSheet = m_excelApp.eoa_ActiveSheet("InEditMode - ActiveSheet"))
                    {
                        if (null == activeSheet.excelObject)
                        {
                            return false;
                        }
                    }

                    // Goto on the current selection serves as a probe: if Excel rejects it with a
                    // COMException, the catch below reports edit mode, while success means Excel
                    // is not editing.
                    m_excelApp.Goto(m_excelApp.Selection, false);
                    return false;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Determines whether the file open button is enabled;
        /// when it is not, we're in edit mode.
        /// </summary>
        private bool isFileOpenEnabled()
        {
            // The control is found by type and the ID 23 and cast to a button; any exception from
            // the lookup, the cast or reading Enabled propagates to InEditMode's fallback.
            if (null == _fileOpenButton)
            {
                Microsoft.Office.Core.CommandBars cmdBars = m_excelApp.CommandBars;
                Microsoft.Office.Core.CommandBarControl baseFile = cmdBars.FindControl(Microsoft.Office.Core.MsoControlType.msoControlButton
                                                                , 23
                                                                , Missing.Value, Missing.Value);
                _fileOpenButton = (Microsoft.Office.Core.CommandBarButton)baseFile;
            }

            return _fileOpenButton.Enabled;
        }

        /// <summary>
        /// Logs off closed documents unless a document is being opened.
        /// </summary>
        private void OnUpdate()
        {
            // Closed documents are logged off unless the redirect loader exists and is mid-open,
            // so a document still being opened is left alone; with no loader, logging off always
            // runs.
            if (Addin.Excel.RedirectLoader == null ||
                    Addin.Excel.RedirectLoader.LoadState != RedirectLoader.LoadStateEnum.Opening)
            {
                Addin.LogOffClosedDocuments();
            }
        }
    }
}
