/*
 * Wizard step where the user picks the dimension a calculated member belongs to. When shown, it
 * fills a single-column list once from the hierarchies in the shared CalculatedMemberData. Each
 * selection change writes the chosen hierarchy and its dimension type code back into that shared
 * data. Moving on is blocked until the calculated member resolves to a dimension id against the
 * query.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

using QUASATORWizards;
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	/// <summary>
	/// Summary description for CalculatedMemberDimensionStep.
	/// </summary>
	public class CalculatedMemberDimensionStep : BaseStep
	{
        private System.Windows.Forms.ListView _lvDimensions;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Shared wizard state; this step writes _selectedHierarchy and _cm.dimTypeCode into it.
        /// </summary>
        private CalculatedMemberData _cmd;

        public CalculatedMemberDimensionStep(CalculatedMemberData cmd)
        {
            _cmd = cmd;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated method

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculatedMemberDimensionStep));
            this._lvDimensions = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // ilDimensions
            // 
            this.ilDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions.ImageStream")));
            this.ilDimensions.Images.SetKeyName(0, "");
            this.ilDimensions.Images.SetKeyName(1, "");
            this.ilDimensions.Images.SetKeyName(2, "");
            this.ilDimensions.Images.SetKeyName(3, "");
            this.ilDimensions.Images.SetKeyName(4, "");
            this.ilDimensions.Images.SetKeyName(5, "");
            this.ilDimensions.Images.SetKeyName(6, "");
            this.ilDimensions.Images.SetKeyName(7, "");
            this.ilDimensions.Images.SetKeyName(8, "");
            this.ilDimensions.Images.SetKeyName(9, "");
            this.ilDimensions.Images.SetKeyName(10, "");
            this.ilDimensions.Images.SetKeyName(11, "");
            this.ilDimensions.Images.SetKeyName(12, "");
            this.ilDimensions.Images.SetKeyName(13, "");
            this.ilDimensions.Images.SetKeyName(14, "");
            this.ilDimensions.Images.SetKeyName(15, "");
            this.ilDimensions.Images.SetKeyName(16, "");
            this.ilDimensions.Images.SetKeyName(17, "");
            this.ilDimensions.Images.SetKeyName(18, "");
            this.ilDimensions.Images.SetKeyName(19, "");
            this.ilDimensions.Images.SetKeyName(20, "");
            this.ilDimensions.Images.SetKeyName(21, "");
            this.ilDimensions.Images.SetKeyName(22, "");
            this.ilDimensions.Images.SetKeyName(23, "");
            this.ilDimensions.Images.SetKeyName(24, "");
            this.ilDimensions.Images.SetKeyName(25, "");
            this.ilDimensions.Images.SetKeyName(26, "");
            // 
            // ilMemberDimensions
            // 
            this.ilMemberDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMemberDimensions.ImageStream")));
            this.ilMemberDimensions.Images.SetKeyName(0, "");
            this.ilMemberDimensions.Images.SetKeyName(1, "");
            this.ilMemberDimensions.Images.SetKeyName(2, "");
            this.ilMemberDimensions.Images.SetKeyName(3, "");
            this.ilMemberDimensions.Images.SetKeyName(4, "");
            this.ilMemberDimensions.Images.SetKeyName(5, "");
            this.ilMemberDimensions.Images.SetKeyName(6, "");
            this.ilMemberDimensions.Images.SetKeyName(7, "");
            this.ilMemberDimensions.Images.SetKeyName(8, "");
            this.ilMemberDimensions.Images.SetKeyName(9, "");
            this.ilMemberDimensions.Images.SetKeyName(10, "");
            this.ilMemberDimensions.Images.SetKeyName(11, "");
            this.ilMemberDimensions.Images.SetKeyName(12, "");
            // 
            // _lvDimensions
            // 
            resources.ApplyResources(this._lvDimensions, "_lvDimensions");
            this._lvDimensions.FullRowSelect = true;
            this._lvDimensions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._lvDimensions.HideSelection = false;
            this._lvDimensions.Name = "_lvDimensions";
            this._lvDimensions.SmallImageList = this.ilDimensions;
            this._lvDimensions.UseCompatibleStateImageBehavior = false;
            this._lvDimensions.View = System.Windows.Forms.View.Details;
            this._lvDimensions.SelectedIndexChanged += new System.EventHandler(this._lvDimensions_SelectedIndexChanged);
            // 
            // CalculatedMemberDimensionStep
            // 
            this.Controls.Add(this._lvDimensions);
            this.Name = "CalculatedMemberDimensionStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.CalculatedMemberDimensionStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.CalculatedMemberDimensionStep_ValidateStep);
            this.ResumeLayout(false);

        }
        #endregion

        #region Calculated Member Dimension Code Behind


        private void CalculatedMemberDimensionStep_ShowStep(object sender, System.EventArgs e)
        {
            // Name of the wizard and what this step is used for.
            this.Wizard.Title = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizDimensionStepTitle");

            // Wizard Step Title, in this case, the name of the wizard
            this.Wizard.Title2 = CalculatedMemberWizard.ResMgr.GetString("FMSCalcMemWizDimensionStepTitle2");

            // Text Message
            this.Wizard.Text = CalculatedMemberWizard.ResMgr.GetString("FMSNewCalculatedMemberWiz1");
            // Navigation target and help topic are set on every show, unlike the list contents
            // below, which are built once.
            this.NextStep = "CalculatedMemberPositionStep";

            this.helpDisplayTopic = Constants.HelpTopic_WizCalcMemberDimType;

            // The list is in Details view with its header hidden, so a single column as wide as
            // the client area is added once to hold the dimension names.
            if(_lvDimensions.Columns.Count <= 0)
            {
                System.Windows.Forms.ColumnHeader ch = new ColumnHeader();
                ch.Width = _lvDimensions.ClientRectangle.Width;

                _lvDimensions.Columns.Add(ch);
            }

            // Items are built only on the first show, so returning to this step keeps the earlier
            // items and selection.
            if(_lvDimensions.Items.Count <= 0)
            {
                // if the items haven't been added yet, then add them
                addRangeDimensions(createHierarchyListNodes());

                // Falls back to the first item only when nothing is selected after adding, for
                // example when no node matched the default hierarchy.
                if(_lvDimensions.SelectedItems.Count <= 0 && _lvDimensions.Items.Count > 0)
                    // then select the first item as the default selection
                    _lvDimensions.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Builds one list node per hierarchy in _cmd._alHierarchy, skipping member-property
        /// hierarchies. Returns null when _cmd or its hierarchy list is null, and an empty array
        /// when no hierarchy qualifies.
        /// </summary>
        public HierarchyListNode[] createHierarchyListNodes()
        {
            if(_cmd == null || _cmd._alHierarchy == null)
                return null;

            ArrayList alHln = new ArrayList();
            foreach (Hierarchy hierarchy in _cmd._alHierarchy)
            {
                if (!hierarchy.isMemberProperty())
                {
                    // For a supplemental table, only hierarchies whose dimension type code equals
                    // that of the table's measure hierarchy are offered.
                    if ((_cmd._table is SupplementalTable) &&
                        !((SupplementalTable)_cmd._table).getMeasureHierarchy().dimensionTypeCode.Equals(hierarchy.dimensionTypeCode))
                        continue;

                    HierarchyListNode hln = new HierarchyListNode(hierarchy, false);
                    // The default hierarchy is matched by Id rather than by reference, and its
                    // node comes in marked as selected.
                    if (_cmd._defaultHierarchy != null && hln.hierarchy.Id == _cmd._defaultHierarchy.Id)
                    {
                        hln.Selected = true;
                    }

                    hln.Text = hln.hierarchy.getDimensionDisplayString(CalculatedMemberWizard.dimDisplay);
                    hln.ImageIndex = getDimensionIconFromTypeRole(hierarchy.dimensionTypeRole);
                    alHln.Add(hln);
                }
            }
            HierarchyListNode[] hlns = new HierarchyListNode[alHln.Count];
            alHln.CopyTo(hlns);
            return hlns;
        }

        private void addRangeDimensions(HierarchyListNode[] hlns)
        {
            this._lvDimensions.Items.AddRange(hlns);
        }

        /// <summary>
        /// This also runs when the selection is cleared. In that case the shared hierarchy becomes
        /// null and the dimension type code an empty string, so _cm never keeps a code for a
        /// hierarchy that is no longer selected.
        /// </summary>
        private void _lvDimensions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(_lvDimensions.SelectedItems.Count > 0)
            {
                // set the hierarchy based on the selected hierarchy node
                _cmd._selectedHierarchy = ((HierarchyListNode)_lvDimensions.SelectedItems[0]).hierarchy;
                _cmd._cm.dimTypeCode = _cmd._selectedHierarchy.dimensionTypeCode;
            }
            else
            {
                _cmd._selectedHierarchy = null;
                _cmd._cm.dimTypeCode = "";
            }
        }

        /// <summary>
        /// Cancels leaving the step when getDimTypeId returns int.MaxValue for the member against
        /// the query, which is treated here as no usable dimension.
        /// </summary>
        private void CalculatedMemberDimensionStep_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(_cmd._cm.getDimTypeId(_cmd._query) == int.MaxValue)
            {
                e.Cancel = true;
                MessageBox.Show(CalculatedMemberWizard.ResMgr.GetString("FMSCalculatedMemberDimensionValidateMessage"));
            }
        }
        #endregion

    }
}
