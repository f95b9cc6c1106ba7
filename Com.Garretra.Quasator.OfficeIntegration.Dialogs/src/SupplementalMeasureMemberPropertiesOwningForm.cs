/*
 * A modal dialog that hosts a SupplementalTableMeasurePropertiesStep control outside the wizard,
 * with OK, Cancel and Help buttons underneath. The caller pushes the query, hierarchies,
 * environments, provider and measure data into the hosted step through setProperties before
 * showing the form. Pressing OK has the step save its edits and copies the step's per-member info
 * dictionary into the form, and getFMMeasureInfo returns that dictionary. Until OK is pressed,
 * that dictionary is the empty one created with the form.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class SupplementalMeasureMemberPropertiesOwningForm : System.Windows.Forms.Form
    {
        public SupplementalTableMeasurePropertiesStep suppMemProperties;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Replaced wholesale by the step's dictionary in saveMemberProperties, so a caller that
        /// reads it without OK gets an empty dictionary.
        /// </summary>
        private Dictionary<String, FMMeasureMemberInfo> _dictFMMemInfo = new Dictionary<string, FMMeasureMemberInfo>(); // Stores the Supplemental Measure Member Name
        // and its corresponding FM MeasureInfo.


        /// <summary>
        /// Default constructor
        /// </summary>
        public SupplementalMeasureMemberPropertiesOwningForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            //
            // Initialize localized strings
            //
            Text = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardMeasurePropertiesStepTitle");
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Fills the hosted step's fields first and hands over the provider measures and the
        /// measure info list. setDGViewProperties runs last, after every input has reached the
        /// step.
        /// </summary>
        public void setProperties(Query sourceQuery, Hierarchy sourceDetailHierarchy, Hierarchy sourceMeasureHierarchy,
            SupplementalDataModelEnvironment sdme, SupplementalDataUserEnvironment sdue,
        SupplementalDataProviderInterface sdpi, SupplementalDataMeasureMember[] newSddms, List<FMMeasureMemberInfo> fmMeasureInfo)
        {
            // Store the parameters
            suppMemProperties.sourceQuery = sourceQuery;
            suppMemProperties.detailSourceHierarchy= sourceDetailHierarchy;
            suppMemProperties.measureSourceHierarchy = sourceMeasureHierarchy;
            suppMemProperties.sdme = sdme;
            suppMemProperties.sdue = sdue;
            suppMemProperties.supplementalDataProviderInterface = sdpi;
            suppMemProperties.setProviderMeasures(newSddms);
            suppMemProperties.setFMMeasureInfo(fmMeasureInfo);            
            suppMemProperties.setDGViewProperties();            
        }

        /// <summary>
        /// Called only from the OK handler. The step writes back its edits before the form takes
        /// its dictionary, so getFMMeasureInfo reflects the saved state.
        /// </summary>
        private void saveMemberProperties()
        {
            suppMemProperties.saveMemberProperties();
            _dictFMMemInfo = suppMemProperties.getFMMeasureInfo();
        }

        /// <summary>
        /// Returns the stored dictionary itself, not a copy, so the caller's changes to it affect
        /// the form's field.
        /// </summary>
        public Dictionary<String, FMMeasureMemberInfo> getFMMeasureInfo()
        {
            return _dictFMMemInfo;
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
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalMeasureMemberPropertiesOwningForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.suppMemProperties = new SupplementalTableMeasurePropertiesStep();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnHelp);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Name = "panel1";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // suppMemProperties
            // 
            resources.ApplyResources(this.suppMemProperties, "suppMemProperties");
            this.suppMemProperties.detailSourceHierarchy = null;
            this.suppMemProperties.measureSourceHierarchy = null;
            this.suppMemProperties.MinimumSize = new System.Drawing.Size(700, 300);
            this.suppMemProperties.Name = "suppMemProperties";
            this.suppMemProperties.sdme = null;
            this.suppMemProperties.sdue = null;
            this.suppMemProperties.sourceQuery = null;
            this.suppMemProperties.sourceTable = null;
            this.suppMemProperties.StepTitle = "";
            this.suppMemProperties.supplementalDataProviderInterface = null;
            this.suppMemProperties.Wizard = null;
            // 
            // SupplementalMeasureMemberPropertiesOwningForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.suppMemProperties);
            this.Controls.Add(this.panel1);
            this.Name = "SupplementalMeasureMemberPropertiesOwningForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            saveMemberProperties();
            // The save runs before the result is set, so if saving throws, the result never
            // becomes OK.
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel also carries DialogResult.Cancel from InitializeComponent, so this
            // assignment repeats the same value.
            DialogResult = DialogResult.Cancel;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // The help topic path is built by joining the help file name, the topic constant and
            // the extension.
            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_WizSuppMeasureBehavior + Constants.HelpFile_Extension);
        }
    }
}
