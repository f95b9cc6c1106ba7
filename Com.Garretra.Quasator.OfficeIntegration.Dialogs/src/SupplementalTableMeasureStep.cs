/*
 * Lets the user pick the measure hierarchy for the supplemental table from a single-selection
 * list. The list is filled on the first ShowStep only, and each entry shows its name in the source
 * table's dimension display mode. Next stays enabled only while an entry is selected, both when
 * the step is shown and on every selection change. Validation records the detail and measure
 * hierarchies on the SupplementalTableWizard and registers a measure members step built from the
 * chosen measure under SuppTableMeasureMemsStep.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Supplemental table wizard: the measure dimension, one of the hierarchies the provider can
    /// take measures from (the detail dimension left out). Next goes to the measure members step.
    /// </summary>
    internal class SupplementalTableMeasureStep : QUASATORWizards.BaseStep
    {
        private OlapTable _sourceTable;
        private SupplementalDataProviderInterface _supplementalDataProviderInterface;
        private Hierarchy _detailSourceHierarchy;
        private SupplementalTableWizard.ObjectList<Hierarchy> _measureHierarchies;
        private Hierarchy.DimensionDisplayMode _hierDispMode;
        private ListView lvMeasure;

        public SupplementalTableMeasureStep(OlapTable sourceTable, SupplementalDataProviderInterface supplementalDataProviderInterface,
            Hierarchy detailSourceHierarchy, SupplementalTableWizard.ObjectList<Hierarchy> measureHierarchies)
        {
            _sourceTable = sourceTable;
            _supplementalDataProviderInterface = supplementalDataProviderInterface;
            _detailSourceHierarchy = detailSourceHierarchy;
            _measureHierarchies = measureHierarchies;
            // Parsed once, so the display mode is fixed for the life of the step; Enum.Parse
            // throws if dimDisplayMode is null or names no DimensionDisplayMode value.
            _hierDispMode = (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), _sourceTable.dimDisplayMode);

            lvMeasure = new ListView();
            lvMeasure.View = System.Windows.Forms.View.Details;
            lvMeasure.HeaderStyle = ColumnHeaderStyle.None;
            lvMeasure.FullRowSelect = true;
            lvMeasure.HideSelection = false;
            lvMeasure.MultiSelect = false;
            lvMeasure.Dock = DockStyle.Fill;
            // The ImageIndex that getDimensionIconFromTypeRole sets on each node points into this
            // image list.
            lvMeasure.SmallImageList = ilDimensions;
            lvMeasure.SelectedIndexChanged += new EventHandler(lvMeasure_SelectedIndexChanged);
            Controls.Add(lvMeasure);

            this.ShowStep += new EventHandler(SupplementalTableMeasureStep_ShowStep);
            this.ValidateStep += new CancelEventHandler(SupplementalTableMeasureStep_ValidateStep);
        }

        /// <summary>
        /// The measure hierarchy chosen, or null.
        /// </summary>
        public Hierarchy getMeasureSelected()
        {
            if (lvMeasure.SelectedItems.Count == 0)
            {
                return null;
            }
            // The cast holds because the only items ever added are HierarchyListNode objects built
            // in the ShowStep handler.
            return ((HierarchyListNode)lvMeasure.SelectedItems[0]).hierarchy;
        }

        protected override void OnFinish()
        {
            ((SupplementalTableWizard)Wizard).OnFinish();
        }

        private void SupplementalTableMeasureStep_ShowStep(object sender, EventArgs e)
        {
            Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardMeasureStepTitle");
            Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardMeasureStepTitle2");
            NextStep = Constants.SuppTableMeasureMemsStep;
            PreviousStep = Constants.SuppTableDetailStep;
            Wizard.BackEnabled = true;
            helpDisplayTopic = Constants.HelpTopic_WizSuppMeasures;

            // The single column is added once; its width is taken from the list's client width at
            // that first show and is not updated afterwards.
            if (lvMeasure.Columns.Count == 0)
            {
                lvMeasure.Columns.Add(new ColumnHeader());
                lvMeasure.Columns[0].Width = lvMeasure.ClientRectangle.Width;
            }
            // The list is filled only on the first show, so coming back to this step keeps the
            // earlier choice. With a null hierarchy list it stays empty and Next stays disabled.
            if (lvMeasure.Items.Count == 0 && _measureHierarchies != null)
            {
                foreach (Hierarchy h in _measureHierarchies)
                {
                    // The detail hierarchy is left out so one hierarchy cannot serve as both
                    // detail and measure; member-property hierarchies are left out as well.
                    if (h.Equals(_detailSourceHierarchy) || h.isMemberProperty())
                    {
                        continue;
                    }
                    HierarchyListNode node = new HierarchyListNode(h, false);
                    node.Text = h.getDimensionDisplayString(_hierDispMode);
                    node.ImageIndex = getDimensionIconFromTypeRole(h.dimensionTypeRole);
                    lvMeasure.Items.Add(node);
                }
                if (lvMeasure.Items.Count > 0)
                {
                    // Selecting the first entry lets the user press Next at once when the default
                    // is acceptable.
                    lvMeasure.Items[0].Selected = true;
                }
            }
            Wizard.NextEnabled = lvMeasure.SelectedItems.Count > 0;
        }

        private void lvMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The guard keeps a selection change from failing when the step has no wizard set.
            if (Wizard != null)
            {
                Wizard.NextEnabled = lvMeasure.SelectedItems.Count > 0;
            }
        }

        private void SupplementalTableMeasureStep_ValidateStep(object sender, CancelEventArgs e)
        {
            Hierarchy measure = getMeasureSelected();
            if (measure == null)
            {
                // Cancelling keeps the wizard on this step when nothing is chosen.
                e.Cancel = true;
                return;
            }
            SupplementalTableWizard wizard = (SupplementalTableWizard)Wizard;
            wizard.detailSourceHierarchy = _detailSourceHierarchy;
            wizard.measureSourceHierarchy = measure;
            // Each successful validation builds a new members step from the measure now chosen, so
            // the next step works from the current choice.
            Wizard.AddStep(Constants.SuppTableMeasureMemsStep,
                new SupplementalTableMeasureMembersStep(_sourceTable, _supplementalDataProviderInterface, _detailSourceHierarchy, measure));
        }
    }
}
