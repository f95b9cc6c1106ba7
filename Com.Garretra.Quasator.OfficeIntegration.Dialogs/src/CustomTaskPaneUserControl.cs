using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// This class allows to call visibilityChanged method defined in ICustomTaskPane interface.
    /// </summary>
    public class CustomTaskPaneUserControl : UserControl
    {
        /// <summary>
        /// Creates new instance of CustomTaskPaneUserControl and sets its VisibleChanged member to CustomTaskPaneUserControl_VisibleChanged.
        /// </summary>
        public CustomTaskPaneUserControl()
        {
            // Subscribed once in the constructor so every Visible change, shown or hidden, is
            // forwarded to the hosted view.
            this.VisibleChanged += new EventHandler(CustomTaskPaneUserControl_VisibleChanged);
        }

        /// <summary>
        /// Calls visibilityChanged method of the hosted task pane with new Visible value.
        /// </summary>
        public void CustomTaskPaneUserControl_VisibleChanged(object sender, EventArgs e)
        {
            // Only the first child is checked, and only when it is an ElementHost; a task pane
            // without one ignores visibility changes, and a hosted child that is not an
            // ICustomTaskPane would fail on the call.
            if (this.Controls != null && this.Controls.Count > 0 && (Controls[0] is ElementHost))
            {
                (((Controls[0] as ElementHost).Child) as ICustomTaskPane).visibilityChanged(this.Visible);
            }
        }
    }
}
