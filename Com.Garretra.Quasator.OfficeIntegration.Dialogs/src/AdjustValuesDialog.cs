using System;
using System.Globalization;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The Adjust Values dialog: a percentage (multiplier) or an amount (offset) to change the
    /// selected cells by, the offset optionally shared out in proportion to the cells' values.
    /// It shows the selected and the adjusted totals, computed by the spreading helper without
    /// writing. On OK it holds the AdjustData.
    /// </summary>
    public class AdjustValuesDialog : Form
    {
        private SpreadingHelperInterface _shi;
        private RadioButton _multiplier;
        private RadioButton _offset;
        private TextBox _value;
        private CheckBox _proportional;
        private Label _totals;

        public AdjustValuesDialog(SpreadingHelperInterface shi)
        {
            _shi = shi;
            Text = "Adjust Values";
            StartPosition = FormStartPosition.CenterParent;
            Width = 340;
            Height = 240;

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            _multiplier = new RadioButton { Name = "multiplier", Text = "By percent", AutoSize = true, Checked = true };
            _offset = new RadioButton { Name = "offset", Text = "By amount", AutoSize = true };
            _value = new TextBox { Name = "value", Text = "0", Width = 120 };
            _proportional = new CheckBox { Name = "proportional", Text = "Share the amount in proportion to the values", AutoSize = true };
            _totals = new Label { AutoSize = true };
            panel.Controls.AddRange(new Control[] { _multiplier, _offset, _value, _proportional, _totals });
            Controls.Add(panel);
            Helper.addOKCancelButtons(this);

            _multiplier.CheckedChanged += new EventHandler(onChange);
            _value.TextChanged += new EventHandler(onChange);
            _proportional.CheckedChanged += new EventHandler(onChange);
            onChange(null, EventArgs.Empty);
        }

        /// <summary>
        /// The adjustment entered; adjustValue is 0 while the text is not a number.
        /// </summary>
        public AdjustData adjustData
        {
            get
            {
                AdjustData adj = new AdjustData();
                adj.adjustType = _multiplier.Checked ? AdjustType.MULTIPLIER : AdjustType.OFFSET;
                double value;
                adj.adjustValue = double.TryParse(_value.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : 0;
                adj.adjustProportional = _proportional.Checked;
                return adj;
            }
        }

        private void onChange(object sender, EventArgs e)
        {
            _proportional.Enabled = _offset.Checked;
            double selected, adjusted;
            if (_shi.processAdjustmentChange(null, false, adjustData, out selected, out adjusted) == SpreadReturnCode.SPREADOK)
                _totals.Text = "Selected total: " + selected.ToString("N2", CultureInfo.CurrentCulture) + Environment.NewLine + "Adjusted total: " + adjusted.ToString("N2", CultureInfo.CurrentCulture);
        }
    }
}
