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
        private Button _btnCancel;

        public TableProperties()
        {
            _btnOK = new Button();
            _btnOK.Text = "OK";
            _btnOK.DialogResult = DialogResult.OK;
            _btnOK.Enabled = false;
            _btnCancel = new Button();
            _btnCancel.Text = "Cancel";
            _btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 35;
            buttons.Controls.Add(_btnCancel);
            buttons.Controls.Add(_btnOK);
            Controls.Add(buttons);
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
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
