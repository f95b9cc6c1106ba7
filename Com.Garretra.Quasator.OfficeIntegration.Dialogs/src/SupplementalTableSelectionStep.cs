/*
 * Lets the user pick the source table for the supplemental table from the book's views. Only
 * writable OlapTable views that are not SupplementalTable instances are listed, under their
 * user-facing names, and each item's Tag holds its table. The list is filled on the first show and
 * its first entry is preselected; Next is enabled only while a table is selected. Validation
 * stores the chosen table as the wizard's sourceTable and registers a new detail step built on
 * that table under SuppTableDetailStep.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Supplemental table wizard: the source table, when the book holds more than one table the
    /// supplemental table could be built on (writable OLAP tables that are not supplemental
    /// tables themselves). Next goes to the detail step for the table chosen.
    /// </summary>
    internal class SupplementalTableSelectionStep : QUASATORWizards.BaseStep
    {
        private Book _book;
        private SupplementalDataProviderInterface _supplementalDataProviderInterface;
        private ListView lvTables;

        public SupplementalTableSelectionStep(Book book, SupplementalDataProviderInterface supplementalDataProviderInterface)
        {
            _book = book;
            _supplementalDataProviderInterface = supplementalDataProviderInterface;

            lvTables = new ListView();
            lvTables.View = System.Windows.Forms.View.Details;
            lvTables.HeaderStyle = ColumnHeaderStyle.None;
            lvTables.FullRowSelect = true;
            lvTables.HideSelection = false;
            lvTables.MultiSelect = false;
            lvTables.Dock = DockStyle.Fill;
            lvTables.SelectedIndexChanged += new EventHandler(lvTables_SelectedIndexChanged);
            Controls.Add(lvTables);

            this.ShowStep += new EventHandler(SupplementalTableSelectionStep_ShowStep);
            this.ValidateStep += new CancelEventHandler(SupplementalTableSelectionStep_ValidateStep);
        }

        /// <summary>
        /// The table chosen, or null.
        /// </summary>
        public OlapTable getTable()
        {
            if (lvTables.SelectedItems.Count == 0)
            {
                return null;
            }
            // The cast holds because every item's Tag is set to an OlapTable when the list is
            // filled.
            return (OlapTable)lvTables.SelectedItems[0].Tag;
        }

        protected override void OnFinish()
        {
            ((SupplementalTableWizard)Wizard).OnFinish();
        }

        private void SupplementalTableSelectionStep_ShowStep(object sender, EventArgs e)
        {
            Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardSelectionStepTitle");
            Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardSelectionStepTitle2");
            NextStep = Constants.SuppTableDetailStep;
            PreviousStep = Constants.SuppTableProviderStep;
            Wizard.BackEnabled = true;
            helpDisplayTopic = Constants.HelpTopic_WizSuppDataProv;

            if (lvTables.Columns.Count == 0)
            {
                lvTables.Columns.Add(new ColumnHeader());
                // The column width is taken once, from the list's client width at the first show.
                lvTables.Columns[0].Width = lvTables.ClientRectangle.Width;
            }
            // filled on the first display; coming back keeps the choice
            if (lvTables.Items.Count == 0 && _book != null)
            {
                // Views that are not OlapTable are skipped, and so are supplemental tables and
                // read-only tables.
                foreach (Com.Garretra.Quasator.OfficeIntegration.View.View view in _book.views)
                {
                    if (view is OlapTable && !(view is SupplementalTable) && !((OlapTable)view).readOnly)
                    {
                        OlapTable table = (OlapTable)view;
                        // The text is the name the user gave the table, while the Tag keeps the
                        // table itself, so getTable needs no lookup by name.
                        ListViewItem item = new ListViewItem(_book.getUserTableName(table.name));
                        item.Tag = table;
                        lvTables.Items.Add(item);
                    }
                }
                if (lvTables.Items.Count > 0)
                {
                    // Preselecting the first table means that, with only one candidate, Next works
                    // without a click.
                    lvTables.Items[0].Selected = true;
                }
            }
            Wizard.NextEnabled = lvTables.SelectedItems.Count > 0;
        }

        private void lvTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Wizard != null)
            {
                Wizard.NextEnabled = lvTables.SelectedItems.Count > 0;
            }
        }

        private void SupplementalTableSelectionStep_ValidateStep(object sender, CancelEventArgs e)
        {
            OlapTable table = getTable();
            if (table == null)
            {
                // Cancelling keeps the wizard here; Next is normally disabled in this case anyway.
                e.Cancel = true;
                return;
            }
            ((SupplementalTableWizard)Wizard).sourceTable = table;
            // sourceTable is stored before the detail step is created, and a new detail step is
            // built each time so it works from the table chosen now.
            Wizard.AddStep(Constants.SuppTableDetailStep, new SupplementalTableDetailStep(table, _supplementalDataProviderInterface, true));
        }
    }
}
