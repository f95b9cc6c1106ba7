using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The spread dialog that SpreadingHelperInterface.ShowSpreadDialog shows: the pattern the
    /// source is spread by (even, 4-4-5 quarters or custom weights) and what happens to the
    /// values already in the destination (replace them, add to them or keep them). On OK it holds
    /// the chosen SpreadOptions.
    /// </summary>
    public class SpreadDialog : Form
    {
        private ComboBox _pattern;
        private TextBox _weights;
        private RadioButton _replace;
        private RadioButton _add;
        private RadioButton _keep;
        private SpreadOptions _options;

        /// <param name="patternsAllowed">false when the spread runs over one time member, where
        /// the quarter patterns mean nothing (SpreadItem.moreThanOneTimeInSpreadDirection)</param>
        public SpreadDialog(SpreadOptions current, bool patternsAllowed, string sourceStr, string destStr)
        {
            Text = "Spread";
            StartPosition = FormStartPosition.CenterParent;
            Width = 360;
            Height = 300;

            TableLayoutPanel grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            _pattern = new ComboBox { Name = "pattern", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            foreach (SpreadPattern p in Enum.GetValues(typeof(SpreadPattern)))
                if (patternsAllowed || (p != SpreadPattern.SP445 && p != SpreadPattern.SP454 && p != SpreadPattern.SP544))
                    _pattern.Items.Add(p);
            _pattern.SelectedItem = _pattern.Items.Contains(current.spreadPattern) ? (object)current.spreadPattern : SpreadPattern.EVEN;
            _weights = new TextBox { Name = "weights", Width = 180 };
            if (current.customValues != null)
                _weights.Text = string.Join(" ", current.customValues.Select(v => v.ToString(CultureInfo.CurrentCulture)));
            _replace = new RadioButton { Name = "replace", Text = "Replace existing values", AutoSize = true };
            _add = new RadioButton { Name = "add", Text = "Add to existing values", AutoSize = true };
            _keep = new RadioButton { Name = "keep", Text = "Keep existing values", AutoSize = true };
            _add.Checked = current.spreadAddExisting;
            _keep.Checked = !current.spreadAddExisting && current.spreadKeepExisting;
            _replace.Checked = !_add.Checked && !_keep.Checked;

            grid.Controls.Add(new Label { Text = "Source", AutoSize = true });
            grid.Controls.Add(new Label { Text = sourceStr, AutoSize = true });
            grid.Controls.Add(new Label { Text = "Destination", AutoSize = true });
            grid.Controls.Add(new Label { Text = destStr, AutoSize = true });
            grid.Controls.Add(new Label { Text = "Pattern", AutoSize = true });
            grid.Controls.Add(_pattern);
            grid.Controls.Add(new Label { Text = "Custom weights", AutoSize = true });
            grid.Controls.Add(_weights);
            grid.Controls.Add(new Label { Text = "Existing values", AutoSize = true });
            FlowLayoutPanel existing = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            existing.Controls.AddRange(new Control[] { _replace, _add, _keep });
            grid.Controls.Add(existing);
            Controls.Add(grid);
            Helper.addOKCancelButtons(this);
            FormClosing += new FormClosingEventHandler(onClosing);
        }

        /// <summary>
        /// The options chosen (after OK).
        /// </summary>
        public SpreadOptions options
        {
            get { return _options; }
        }

        /// <summary>
        /// Closing on OK takes the options; custom weights it can't read (none typed, or one that
        /// is no number) are refused and the dialog stays open.
        /// </summary>
        private void onClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            _options = new SpreadOptions();
            _options.spreadPattern = (SpreadPattern)_pattern.SelectedItem;
            if (_options.spreadPattern == SpreadPattern.CUSTOM)
            {
                _options.spreadCustomType = SpreadCustomType.WEIGHTVALUES;
                double weight;
                _options.customValues = _weights.Text.Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(w => double.TryParse(w, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out weight) ? weight : double.NaN).ToArray();
                if (_options.customValues.Length == 0 || _options.customValues.Any(double.IsNaN))
                {
                    AppMessageBox.Show("The custom weights cannot be read: type them as numbers separated by spaces.", CommonUtils.getFMSCaptionBoxString());
                    e.Cancel = true;
                    return;
                }
            }
            // Adding and keeping are refinements of a spread that writes over the destination.
            _options.spreadReplaceExisting = true;
            _options.spreadAddExisting = _add.Checked;
            _options.spreadKeepExisting = _keep.Checked;
        }
    }
}
