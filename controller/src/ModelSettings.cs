/*
 * Passes the model's requests to its host straight on to the add-in's common services: debug
 * messages and exception traces go to CommonGlobal, setting lookups go to its configuration table,
 * and every message box overload goes to AppMessageBox with the same arguments. No state is kept;
 * each method makes a single forwarding call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using GARRETRA.FM.Common;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// What the model (Global) asks of its host: its debug messages, exception reports, settings
    /// and message boxes go through the add-in's own (CommonGlobal, AppMessageBox).
    /// </summary>
    public class ModelSettings : ConfigurationsSettingsInterface
    {
        public void DebugMessage(String msg, Global.DebugMessageLevel dbgMsgLvl)
        {
            // The level is cast between the two enums by its numeric value, so each level must
            // have the same number in both enums.
            CommonGlobal.DebugMessage(msg, (CommonGlobal.DebugMessageLevel)dbgMsgLvl);
        }

        public void TraceException(Exception ex, String message, Global.DebugMessageLevel dbgMsgLvl)
        {
            CommonGlobal.TraceException(ex, message, (CommonGlobal.DebugMessageLevel)dbgMsgLvl);
        }

        public String getConfigSetting(String key)
        {
            return CommonGlobal.ConfigSettings[key];
        }

        public DialogResult CommonMessageBox(String text, String caption)
        {
            return AppMessageBox.Show(text, caption);
        }

        public DialogResult CommonMessageBox(String text, String caption, MessageBoxButtons buttons)
        {
            return AppMessageBox.Show(text, caption, buttons);
        }

        public DialogResult CommonMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return AppMessageBox.Show(text, caption, buttons, icon);
        }

        public DialogResult CommonMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return AppMessageBox.Show(text, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// Unlike the other overloads, this one takes custom button captions and returns an int
        /// rather than a DialogResult.
        /// </summary>
        public int CommonMessageBox(String text, String caption, List<String> buttons)
        {
            return AppMessageBox.Show(text, caption, buttons);
        }
    }
}
