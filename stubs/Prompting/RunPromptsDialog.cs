// Stand-in for the maker's library GARRETRA.ParameterPrompting (RunTime): the dialog that asks the user for the
// values of a prompt group.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using com.garretra.prompts;
using com.garretra.prompts.definitions;
using com.garretra.prompts.groups;

namespace GARRETRA.ParameterPrompting.RunTime
{
    /// <summary>
    /// One row per prompt (the first of each name): a text box, or a list of choices for a modal group.
    /// OK writes the entries into the prompt values; an entry its definition refuses keeps the dialog open.
    /// </summary>
    public class RunPromptsDialog : Form
    {
        private readonly PromptValues _values;
        private readonly List<KeyValuePair<PromptDefinition, Control>> _rows = new List<KeyValuePair<PromptDefinition, Control>>();
        private readonly Button _runButton = new Button();
        private readonly Button _cancelButton = new Button();

        public RunPromptsDialog(PromptValues values, bool modal) : this(values, modal, true) { }

        public RunPromptsDialog(PromptValues values, bool modal, bool showCancel)
        {
            _values = values;
            ShowInTaskbar = !modal;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = values.getPromptGroup().getPromptGroupLabel(CultureInfo.CurrentCulture) ?? "";

            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            HashSet<string> seen = new HashSet<string>();
            foreach (PromptDefinition d in values.getPromptGroup().getPromptDefinitions(true))
            {
                if (!seen.Add(d.getPromptName() ?? "")) continue;
                Label label = new Label();
                label.Text = d.getPromptLabel(CultureInfo.CurrentCulture);
                label.AutoSize = true;
                Control input = makeInput(d);
                table.Controls.Add(label);
                table.Controls.Add(input);
                _rows.Add(new KeyValuePair<PromptDefinition, Control>(d, input));
            }

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Visible = showCancel;
            _runButton.Text = "Run";
            _runButton.Click += new EventHandler(runClicked);
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_runButton);
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = _runButton;
            CancelButton = _cancelButton;
            AutoSize = true;
        }

        /// <summary>The text of the button that accepts the values.</summary>
        public string RunButtonText
        {
            get { return _runButton.Text; }
            set { _runButton.Text = value; }
        }

        /// <summary>The prompt values the dialog fills in.</summary>
        public List<PromptValuesInterface> PromptValuesList
        {
            get { return new List<PromptValuesInterface>(new PromptValuesInterface[] { _values }); }
        }

        private Control makeInput(PromptDefinition d)
        {
            object current = _values.getPromptValue(d);
            if (d is ModalGroupDefinition)
            {
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                string chosen = current is System.Collections.IList && ((System.Collections.IList)current).Count > 0
                    ? Convert.ToString(((System.Collections.IList)current)[0]) : null;
                foreach (ModalChoiceGroup choice in ((ModalGroupDefinition)d).getChoices())
                {
                    int index = combo.Items.Add(new Choice(choice));
                    if (choice.getChoiceValue() == chosen) combo.SelectedIndex = index;
                }
                if (combo.SelectedIndex < 0 && combo.Items.Count > 0) combo.SelectedIndex = 0;
                combo.Enabled = !d.isFixed();
                return combo;
            }
            TextBox text = new TextBox();
            text.Text = d.valueToText(current) ?? "";
            text.ReadOnly = d.isFixed();
            return text;
        }

        /// <summary>Writes every entry into the values; on an entry refused, says why and keeps the dialog open.</summary>
        private void runClicked(object sender, EventArgs e)
        {
            Dictionary<PromptDefinition, object> read = new Dictionary<PromptDefinition, object>();
            foreach (KeyValuePair<PromptDefinition, Control> row in _rows)
            {
                if (row.Value is ComboBox)
                {
                    Choice c = ((ComboBox)row.Value).SelectedItem as Choice;
                    read[row.Key] = c == null ? null : new System.Collections.ArrayList(new object[] { c.Group.getChoiceValue() });
                    continue;
                }
                try
                {
                    read[row.Key] = row.Key.textToValue(row.Value.Text);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, row.Key.getPromptLabel(CultureInfo.CurrentCulture) + ": " + ex.Message, Text);
                    row.Value.Focus();
                    return;
                }
            }
            foreach (KeyValuePair<PromptDefinition, object> kv in read)
            {
                _values.setPromptValue(kv.Key, kv.Value);
            }
            DialogResult = DialogResult.OK;
        }

        private class Choice
        {
            internal readonly ModalChoiceGroup Group;

            internal Choice(ModalChoiceGroup group) { Group = group; }

            public override string ToString()
            {
                return Group.getPromptGroupLabel(CultureInfo.CurrentCulture) ?? Group.getChoiceValue();
            }
        }
    }
}
