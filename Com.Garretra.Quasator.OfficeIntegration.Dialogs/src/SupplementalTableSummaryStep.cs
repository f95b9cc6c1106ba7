/*
 * Shows a read-only list of the choices the earlier steps made and serves as the step the wizard
 * reads its results from. The constructor receives everything except the provider code, which is
 * read from the wizard, and the provider interface and slicer dimension codes, which come from the
 * registered detail step. On each show the step chooses its Previous target from the flags it was
 * given, enables only Back and Finish, and recomputes isEverythingSupplemented from the accounts
 * step or the measure members step. It then rebuilds the list of lines through fillSummary and
 * addLine.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Supplemental table wizard, last step: the choices made (provider, source table, detail and
    /// measure dimensions, measures, accounts, scope) listed for a last look. Finish closes the
    /// wizard, which then takes its results from this step.
    /// </summary>
    internal class SupplementalTableSummaryStep : QUASATORWizards.BaseStep
    {
        private OlapTable _sourceTable;
        private Hierarchy _detailSourceHierarchy;
        private Hierarchy _measureSourceHierarchy;
        private SupplementalDataMeasureMember[] _measureMembers;
        private Member[] _accMembers;
        private bool _isPrevStepAccount;
        private bool _isPropertyStepPresent;
        private bool _isConfigStepPresent;
        private Dictionary<string, FMMeasureMemberInfo> _dictFMMemInfo;
        private SupplementalDetailsScope _scope;
        private ListView lvSummary;

        /// <summary>
        /// Whether every account of the source table is supplemented (from the accounts step, or
        /// from the measure members step when there is no accounts step).
        /// </summary>
        public bool isEverythingSupplemented;

        /// <summary>
        /// The constructor only stores its arguments; the getters below return them unchanged, and
        /// any of them may be null if the caller passed null.
        /// </summary>
        public SupplementalTableSummaryStep(OlapTable sourceTable, Hierarchy detailSourceHierarchy, Hierarchy measureSourceHierarchy,
            SupplementalDataMeasureMember[] measureMembers, Member[] accMembers, bool isPrevStepAccount, bool isPropertyStepPresent,
            bool isConfigStepPresent, Dictionary<string, FMMeasureMemberInfo> dictFMMemInfo, SupplementalDetailsScope scope)
        {
            _sourceTable = sourceTable;
            _detailSourceHierarchy = detailSourceHierarchy;
            _measureSourceHierarchy = measureSourceHierarchy;
            _measureMembers = measureMembers;
            _accMembers = accMembers;
            _isPrevStepAccount = isPrevStepAccount;
            _isPropertyStepPresent = isPropertyStepPresent;
            _isConfigStepPresent = isConfigStepPresent;
            _dictFMMemInfo = dictFMMemInfo;
            _scope = scope;

            lvSummary = new ListView();
            lvSummary.View = System.Windows.Forms.View.Details;
            lvSummary.HeaderStyle = ColumnHeaderStyle.None;
            lvSummary.FullRowSelect = true;
            lvSummary.Dock = DockStyle.Fill;
            Controls.Add(lvSummary);

            this.ShowStep += new EventHandler(SupplementalTableSummaryStep_ShowStep);
        }

        public OlapTable getTable()
        {
            return _sourceTable;
        }

        public Hierarchy getDetail()
        {
            return _detailSourceHierarchy;
        }

        public Hierarchy getMeasure()
        {
            return _measureSourceHierarchy;
        }

        public SupplementalDataMeasureMember[] getMeasures()
        {
            return _measureMembers;
        }

        public Member[] getAccounts()
        {
            return _accMembers;
        }

        public Dictionary<string, FMMeasureMemberInfo> getFMMeasureInfo()
        {
            return _dictFMMemInfo;
        }

        public SupplementalDetailsScope getDetailsScopeInfo()
        {
            return _scope;
        }

        public string getProvider()
        {
            // The provider code is not stored here; it is read from the wizard each time it is
            // asked for.
            return ((SupplementalTableWizard)Wizard).supplementalDataProviderCode;
        }

        public SupplementalDataProviderInterface getSDPI()
        {
            // Null when no step is registered under SuppTableDetailStep or when that step is not a
            // SupplementalTableDetailStep.
            SupplementalTableDetailStep detailStep = Wizard.GetStep(Constants.SuppTableDetailStep) as SupplementalTableDetailStep;
            return (detailStep == null) ? null : detailStep.sdpi;
        }

        public string[] getproviderValidSlicerDimensionTypeCodes()
        {
            SupplementalTableDetailStep detailStep = Wizard.GetStep(Constants.SuppTableDetailStep) as SupplementalTableDetailStep;
            return (detailStep == null) ? null : detailStep.getproviderValidSlicerDimensionTypeCodes();
        }

        protected override void OnFinish()
        {
            ((SupplementalTableWizard)Wizard).OnFinish();
        }

        private void SupplementalTableSummaryStep_ShowStep(object sender, EventArgs e)
        {
            Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardSummaryStepTitle");
            Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardSummaryStepTitle2");
            NextStep = FinishStep;
            // The Previous target follows a fixed priority: configuration step, then accounts
            // step, then measure properties step, and the measure members step otherwise. For
            // example, with both the config and account flags set, Back goes to the configuration
            // step.
            if (_isConfigStepPresent)
            {
                PreviousStep = Constants.SuppTableConfigStep;
            }
            else if (_isPrevStepAccount)
            {
                PreviousStep = Constants.SuppTableAccStep;
            }
            else if (_isPropertyStepPresent)
            {
                PreviousStep = Constants.SuppTableMeasurePropsStep;
            }
            else
            {
                PreviousStep = Constants.SuppTableMeasureMemsStep;
            }
            Wizard.BackEnabled = true;
            // On this last step Next is disabled and Finish is enabled instead.
            Wizard.NextEnabled = false;
            Wizard.enableFinishButton();
            Wizard.AllowClose = QUASATORWizards.AllowClose.AskIfNotFinish;
            helpDisplayTopic = Constants.HelpTopic_WizSuppSummary;

            // The flag is reset on each show, so it stays false when neither source step can be
            // found.
            isEverythingSupplemented = false;
            SupplementalTableAccountsStep accountsStep = Wizard.GetStep(Constants.SuppTableAccStep) as SupplementalTableAccountsStep;
            SupplementalTableMeasureMembersStep membersStep = Wizard.GetStep(Constants.SuppTableMeasureMemsStep) as SupplementalTableMeasureMembersStep;
            // The accounts step is used only when it came just before this one; otherwise the
            // members step computes the flag through its out parameter.
            if (_isPrevStepAccount && accountsStep != null)
            {
                isEverythingSupplemented = accountsStep.isEverythingSupplemented;
            }
            else if (membersStep != null)
            {
                membersStep.setAccMembers(out isEverythingSupplemented);
            }

            fillSummary();
        }

        private void fillSummary()
        {
            // Enum.Parse throws here in the same cases as in the other steps: a null or unknown
            // dimDisplayMode.
            Hierarchy.DimensionDisplayMode hierDispMode = (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _sourceTable.dimDisplayMode);
            lvSummary.BeginUpdate();
            // The list is cleared before it is refilled, so showing the step again does not
            // duplicate lines.
            lvSummary.Items.Clear();
            if (lvSummary.Columns.Count == 0)
            {
                lvSummary.Columns.Add(new ColumnHeader());
            }
            // Unlike the other steps, the column width is recomputed on every fill.
            lvSummary.Columns[0].Width = lvSummary.ClientRectangle.Width;

            addLine("FMSSuppTableWizardSummaryProvider", getProvider());
            addLine("FMSSuppTableWizardSummaryTable", _sourceTable.book.getUserTableName(_sourceTable.name));
            // A null hierarchy still gets its caption line: the empty value is not null, so
            // addLine appends a space and nothing after it.
            addLine("FMSSuppTableWizardSummaryDetail", _detailSourceHierarchy == null ? "" : _detailSourceHierarchy.getDimensionDisplayString(hierDispMode));
            addLine("FMSSuppTableWizardSummaryMeasure", _measureSourceHierarchy == null ? "" : _measureSourceHierarchy.getDimensionDisplayString(hierDispMode));
            if (_measureMembers != null)
            {
                foreach (SupplementalDataMeasureMember sdmm in _measureMembers)
                {
                    // Measure names have no caption key, so addLine turns them into indented lines
                    // under the measure line.
                    addLine(null, sdmm.name);
                }
            }
            // The accounts caption appears only when there is at least one account; its null value
            // makes addLine show the caption alone.
            if (_accMembers != null && _accMembers.Length > 0)
            {
                addLine("FMSSuppTableWizardSummaryAccounts", null);
                foreach (Member m in _accMembers)
                {
                    addLine(null, m.getDisplayString(MetaDataEntity.DisplayMode.Name, false));
                }
            }
            // The resource key is built from the scope's enum name: for a value named X the key is
            // "SupplementalDetailsScope_X_ScopeDescription".
            addLine("FMSSuppTableWizardSummaryScope", SupplementalTableWizard.ResMgr.GetString("SupplementalDetailsScope_" + Enum.GetName(typeof(SupplementalDetailsScope), _scope) + "_ScopeDescription"));
            lvSummary.EndUpdate();
        }

        /// <summary>
        /// A caption line (with its value after it), or an indented value line without caption.
        /// </summary>
        private void addLine(string captionKey, string value)
        {
            string text;
            if (captionKey == null)
            {
                // With a null value this line holds only the indent.
                text = Constants.Character_Indent + value;
            }
            else
            {
                text = SupplementalTableWizard.ResMgr.GetString(captionKey);
                if (value != null)
                {
                    // A null value leaves the caption alone on its line, as used for the accounts
                    // heading.
                    text += " " + value;
                }
            }
            ListViewItem item = new ListViewItem(text);
            // The tooltip repeats the full text, which can be cut off by the single fixed-width
            // column.
            item.ToolTipText = text;
            lvSummary.Items.Add(item);
        }
    }
}
