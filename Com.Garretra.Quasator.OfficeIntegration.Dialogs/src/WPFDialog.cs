using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Shows a WPF control in a Windows Forms window.
    /// </summary>
    public static class WPFDialog
    {
        /// <summary>
        /// A new window of type T whose whole client area hosts the control.
        /// </summary>
        public static T GetWPFControlWithinContainer<T>(System.Windows.UIElement control) where T : Form, new()
        {
            T form = new T();
            ElementHost host = new ElementHost();
            host.Dock = DockStyle.Fill;
            host.Child = control;
            form.Controls.Add(host);
            return form;
        }
    }
}
