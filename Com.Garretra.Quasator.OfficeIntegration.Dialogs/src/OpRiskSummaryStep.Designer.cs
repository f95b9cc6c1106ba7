using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.View;
using System.Text;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class OpRiskSummaryStep : QUASATORWizards.BaseStep
    {
        private System.ComponentModel.IContainer components;
        private ListView lvSummary;
        private Font fBold;
        private string _prevStep;

        private string FormatIndent = Constants.Character_Indent;
        private string FormatSpace = Constants.Character_Space;

        public OpRiskSummaryStep(String prevStep)
        {
            this.InitializeComponent();
            this.helpDisplayTopic = Constants.HelpTopic_WizSummary;
            this.ShowStep += new EventHandler(this.OpRiskSummaryStep_ShowStep);

            fBold = new Font(lvSummary.Font, FontStyle.Bold);
            this._prevStep = prevStep;
        }

        private void OpRiskSummaryStep_ShowStep(object sender, EventArgs e)
        {
            this.Wizard.Title = OpRiskWizard.ResMgr.GetString("OpRiskSummaryStepTitle");
            this.Wizard.Title2 = OpRiskWizard.ResMgr.GetString("OpRiskSummaryStepTitle2");
            this.Wizard.BackEnabled = true;
            this.Wizard.enableFinishButton();
            PreviousStep = _prevStep;

            // preload the help
            this.helpDisplayTopic = Constants.HelpTopic_WizSuppSummary;

            OpRiskWizard oprw = (OpRiskWizard)Wizard;
            oprw.prepareOutput();

            if (lvSummary.Items != null)
                lvSummary.Items.Clear();

            if (lvSummary.Columns.Count <= 0)
            {
                ColumnHeader col = new ColumnHeader();
                col.Width = lvSummary.ClientRectangle.Width;
                lvSummary.Columns.Add(col);
            }

            ListViewItem lvitem = new ListViewItem();
            lvitem.Font = fBold;
            lvitem.Text = oprw.StpDescription;
            lvitem.ToolTipText = lvitem.Text;
            lvSummary.Items.Add(lvitem);

            // Parameters
            for (int i = 1; i <= oprw.OrpManager.LastComboIndex; i++)
            {
                string[,] parms = oprw.OrpManager.getCombinationLabelsAndDisplayValues(i);
                addItem(parms[0, 0], parms[0, 1]);
                addItem(parms[1, 0], parms[1, 1]);
                addItem(parms[2, 0], parms[2, 1]);
            }

            StringBuilder sb = new StringBuilder("");
            foreach (BookForecastBy bfby in oprw.BookAnalytics.baBys)
            {
                lvitem = new ListViewItem();
                lvitem.Font = fBold;
                lvitem.Text = String.Format(ForecastWizard.ResMgr.GetString("OpRiskBySummary"), bfby.getDimensionString(oprw.table));
                lvitem.ToolTipText = lvitem.Text;
                lvSummary.Items.Add(lvitem);

                sb.Clear();
                int k = 0;
                foreach (string member in bfby.Members)
                {
                    sb.Append(bfby.getMemberDisplayString(oprw.table, member) + FormatIndent);
                    k++;
                    if (k >= 5)
                    {
                        ListViewItem lvitem2 = new ListViewItem();
                        lvitem2.Text = FormatIndent + sb.ToString();
                        lvitem2.ToolTipText = lvitem2.Text;
                        sb.Clear();
                        k = 0;
                        lvSummary.Items.Add(lvitem2);
                    }
                }
                if ((sb != null) && (sb.Length > 0))
                {
                    ListViewItem lvitem3 = new ListViewItem();
                    lvitem3.Text = FormatIndent + sb.ToString();
                    lvitem3.ToolTipText = lvitem3.Text;
                    lvSummary.Items.Add(lvitem3);
                }
            }

            // show every slicer being applied.
            foreach (BookAnalyticsSlicer bys in oprw.BookAnalytics.baSlicers)
            {
                lvitem = new ListViewItem();
                lvitem.Font = fBold;
                lvitem.Text = String.Format(ForecastWizard.ResMgr.GetString("OpRiskSlicerSummary"), bys.getDimensionString(oprw.table));
                lvitem.ToolTipText = lvitem.Text;
                lvSummary.Items.Add(lvitem);

                ListViewItem lvitem2 = new ListViewItem();

                sb.Clear();
                foreach (String member in bys.Members)
                {
                    sb.Append(bys.getMemberDisplayString(oprw.table, member) + FormatIndent);
                }
                lvitem2.Text = FormatIndent + sb.ToString();
                lvitem2.ToolTipText = lvitem2.Text;
                lvSummary.Items.Add(lvitem2);
            }

        }

        private void addItem(string parm, Object oVal)
        {
            string memberValues = "";
            ListViewItem lvitem = new ListViewItem();

            if (oVal is System.String)
            {
                memberValues = (string)oVal;
            }
            else if (oVal is List<string>)
            {
                StringBuilder sb = new StringBuilder("");
                foreach (string member in (List<string>)oVal)
                {
                    sb.Append(member + FormatIndent);
                }
                memberValues = sb.ToString();
            }
            lvitem.Text = FormatIndent + parm + FormatIndent + memberValues;
            lvitem.ToolTipText = lvitem.Text;
            this.lvSummary.Items.Add(lvitem);
        }

        private void addItems()
        {
            OpRiskWizard oprw = (OpRiskWizard)Wizard;
        }

        protected override void OnBack()
        {
            ((OpRiskWizard)Wizard).bySlicerStepBackButtonSelected = true;

            base.OnBack();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpRiskSummaryStep));
            this.lvSummary = new System.Windows.Forms.ListView();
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
            this.ilMemberDimensions.Images.SetKeyName(13, "AccountAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(14, "SourceAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(15, "AnalysisAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(16, "CurrencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(17, "OrgAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(18, "TimeAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(19, "TraderAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(20, "FrequencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(21, "CustomAttributeDimension.gif");
            //
            // lvSummary
            //
            resources.ApplyResources(this.lvSummary, "lvSummary");
            this.lvSummary.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSummary.HideSelection = false;
            this.lvSummary.Name = "lvSummary";
            this.lvSummary.ShowItemToolTips = true;
            this.lvSummary.UseCompatibleStateImageBehavior = false;
            this.lvSummary.View = System.Windows.Forms.View.Details;
            //
            // OpRiskSummaryStep
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvSummary);
            this.Name = "OpRiskSummaryStep";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
