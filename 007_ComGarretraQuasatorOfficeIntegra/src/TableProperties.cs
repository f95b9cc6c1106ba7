using System;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The properties dialog of a table: its pages are wizard steps hosted outside the wizard.
    /// OK stays disabled until a page reports a change through setOK.
    /// </summary>
    public class TableProperties : Form
    {
        private Button _btnOK;

        public TableProperties()
        {
            _btnOK = Helper.addOKCancelButtons(this);
            _btnOK.Enabled = false;
        }

        /// <summary>
        /// A page changed something: OK may now be pressed.
        /// </summary>
        public void setOK()
        {
            _btnOK.Enabled = true;
        }
    }
}
