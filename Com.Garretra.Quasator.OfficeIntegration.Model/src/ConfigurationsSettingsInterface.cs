/*
 * Declares, hidden from COM, the calls for debug messages, exception tracing at a
 * Global.DebugMessageLevel, configuration values read by string key, and a family of message box
 * helpers. The first four CommonMessageBox overloads each add one System.Windows.Forms option and
 * return a DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary> 
    /// Object for handling application configuration settings
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ConfigurationsSettingsInterface {
        void DebugMessage(String msg, Global.DebugMessageLevel dbgMsgLvl);
        void TraceException(Exception ex, String message, Global.DebugMessageLevel dbgMsgLvl);
        String getConfigSetting(String key);
        DialogResult CommonMessageBox(String text, String caption);
        DialogResult CommonMessageBox(String text, String caption, MessageBoxButtons buttons);
        DialogResult CommonMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        DialogResult CommonMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
        /// <summary>
        /// Takes the button captions as a list and returns an int instead of a DialogResult.
        /// </summary>
        int CommonMessageBox(String text, String caption, List<String> buttons);
    }
}
