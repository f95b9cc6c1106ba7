using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.View;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// <para>Description: Class to show supplemental dialog -detail page. </para> 
    /// </summary>
    /// 
    internal class SupplementalTableDetailStep : QUASATORWizards.BaseStep
    {
        private OlapTable _sourceTable;// source OLAP Table
        private SupplementalDataProviderInterface _supplementalDataProviderInterface;
        // supplemental data provider interface

        private Query _sourceQuery;// source query
        private Hierarchy _detailSourceHierarchy;
        // Hierarchy user selected as target for supplemental data
        private Hierarchy _selectedHierarchy;
        // Hierarchy currently selected in the table
        private Hierarchy.DimensionDisplayMode _hierDispMode;

        private String[] _providerValidSlicerDimensionTypeCodes;//ODCS_DimensionType codes for Dimension that
	// can be chosen by the user as Slicers without a message being printed to the log file
	// ie Dimensions that the provider was designed to work with
	// the provider isn't limited to only those dimensions that are listed here and can
	// query for data on another Dimension, it just will give a message that it hasn't
	// been designed to do this.

        private ArrayList providerValidSlicerDimensionTypeCodesAL; // AL to hold additional validSlicerDims

        /// <summary>Provider interface as set by ctor.</summary>
        public SupplementalDataProviderInterface sdpi
        {
            get {
                return _supplementalDataProviderInterface;
            }
        }
      
        /// <summary>
        /// True sends Back to the table selection step; false sends it to the provider step.
        /// </summary>
        private bool _backToTableStep = true; // go back to table or provider

        // Ordered list of the hierarchies included in table
        // NOTE: this list is ordered in same manner as hierarchies in the queryHierachies.
        private SupplementalTableWizard.ObjectList<QueryHierarchy.DisplayHierarchy> _displayHierarchies = new SupplementalTableWizard.ObjectList<QueryHierarchy.DisplayHierarchy>();

        private SupplementalTableWizard.ObjectList<Hierarchy> _proposedHierarchies = new SupplementalTableWizard.ObjectList<Hierarchy>();
        private ArrayList _suppDataHierarchies = new ArrayList();
        private SupplementalTableWizard.ObjectList<Hierarchy> _validDetailDimensions = new SupplementalTableWizard.ObjectList<Hierarchy>();
        private SupplementalTableWizard.ObjectList<Hierarchy> _validMeasureDimensions = new SupplementalTableWizard.ObjectList<Hierarchy>();

        private System.Windows.Forms.ListView lvDetail; // table's dimension hierarchies
        private System.ComponentModel.IContainer components;

        public SupplementalTableDetailStep(
            OlapTable sourceTable, SupplementalDataProviderInterface supplementalDataProviderInterface,
            bool backToTableStep)
        {
            _sourceTable = sourceTable;
            _supplementalDataProviderInterface = supplementalDataProviderInterface;
            _backToTableStep = backToTableStep;

            InitializeComponent();

            // Enum.Parse throws unless dimDisplayMode is the name of a DimensionDisplayMode
            // member.
            _hierDispMode = (Hierarchy.DimensionDisplayMode) Enum.Parse(
                typeof(Hierarchy.DimensionDisplayMode), _sourceTable.dimDisplayMode);

            constructDetailMembers();
        }

        protected override void OnFinish()
        {
            ((SupplementalTableWizard) Wizard).OnFinish();
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
				if(components != null)
				{
					components.Dispose();
				}
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalTableDetailStep));
            this.lvDetail = new System.Windows.Forms.ListView();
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
            // lvDetail
            // 
            resources.ApplyResources(this.lvDetail, "lvDetail");
            this.lvDetail.FullRowSelect = true;
            this.lvDetail.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDetail.HideSelection = false;
            this.lvDetail.MultiSelect = false;
            this.lvDetail.Name = "lvDetail";
            this.lvDetail.SmallImageList = this.ilDimensions;
            this.lvDetail.UseCompatibleStateImageBehavior = false;
            this.lvDetail.View = System.Windows.Forms.View.Details;
            this.lvDetail.SelectedIndexChanged += new System.EventHandler(this.lvDetail_SelectedIndexChanged);
            // 
            // SupplementalTableDetailStep
            // 
            this.Controls.Add(this.lvDetail);
            this.Name = "SupplementalTableDetailStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.SupplementalTableDetailStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SupplementalTableDetailStep_ValidateStep);
            this.ResumeLayout(false);

        }
        #endregion

        //Constructs the hierarchies proposed for detail
        public void constructDetailMembers()
        {
            // The step is never a finish point; the wizard goes on to the measure step.
            IsFinished = false;

            // create the meta data hierarchy list
            _sourceQuery = _sourceTable.getQuery();
            // Returning here leaves every list empty, so the show step later finds no valid
            // dimensions.
            if (_sourceQuery == null)
            {
                // Called with a HTML/Flash table or a empty worksheet has been selected.
                return;
            }
            
            Cube sourceCube = _sourceQuery.cube;
            if (sourceCube == null)
            {                
                // Abnormal calling with a HTML/Flash table
                return;
            }
            
            // Columns first, then rows, then slicers. This order carries into _proposedHierarchies
            // and _suppDataHierarchies and must stay the same in all three.
            for (int i=0; i< _sourceQuery.columnQueryChunk.hierarchies.Length; i++)
            {
                QueryHierarchy qh = _sourceQuery.columnQueryChunk.hierarchies[i];
                _displayHierarchies.Add(qh.getDisplayHierarchies(sourceCube, _sourceQuery));
            }
            for (int i=0; i< _sourceQuery.rowQueryChunk.hierarchies.Length; i++)
            {
                QueryHierarchy qh = _sourceQuery.rowQueryChunk.hierarchies[i];
                _displayHierarchies.Add(qh.getDisplayHierarchies(sourceCube, _sourceQuery));
            }
            // Slicer hierarchies are read only when the query reports having slicers.
            if (_sourceQuery.hasSlicers)
            {
                for (int i=0; i< _sourceQuery.slicerQueryChunk.hierarchies.Length; i++)
                {
                    QueryHierarchy qh = _sourceQuery.slicerQueryChunk.hierarchies[i];
                    _displayHierarchies.Add(qh.getDisplayHierarchies(sourceCube, _sourceQuery));
                }
            }
            foreach (QueryHierarchy.DisplayHierarchy dih in _displayHierarchies)
            {
                Hierarchy dh = dih.metaDataHierarchy;
                _proposedHierarchies.Add(dh);
            }
            foreach (Hierarchy h in _proposedHierarchies)
            {
                // One provider descriptor per proposed hierarchy, in the same order, holding type
                // code, role, dimension code and hierarchy code.
                _suppDataHierarchies.Add(new SupplementalDataHierarchy(h.dimensionTypeCode, h.dimensionTypeRole, h.dimensionDTO.code, h.Code));
            }
        }

        //Sets default hierarchy
        private void setDefaultHierarchy()
        {
            _selectedHierarchy = _sourceQuery.cube.getTargetHierarchy();
        }

        //Wizard Shown
        private void SupplementalTableDetailStep_ShowStep(object sender, System.EventArgs e)
        {
            Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardDetailStepTitle");
            Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardDetailStepTitle2");
            NextStep = Constants.SuppTableMeasureStep;
            Wizard.BackEnabled = true;
            if (_backToTableStep)
            {
                PreviousStep = Constants.SuppTableSelectionStep;
            }
            else
            {
                PreviousStep = Constants.SuppTableProviderStep;
            }

            helpDisplayTopic = Constants.HelpTopic_WizSuppDetail;

            //Add a width to the ListView Column Header, 
            //otherwise, the details info will not be shown.
            //Therefore, put this in Show Step Call.           
            if(lvDetail.Columns.Count <= 0)
            {
                System.Windows.Forms.ColumnHeader ch = new ColumnHeader();
                // Without a column wide enough, Details view shows no text, so the single header
                // spans the whole client width.
                ch.Width = lvDetail.ClientRectangle.Width;
                lvDetail.Columns.Add(ch);
            }

            // The list is filled only on the first display. Coming back to this step keeps the
            // earlier items and does not call the provider again, so the valid lists are not
            // filled twice.
            if(lvDetail.Items.Count <= 0)
            {
                getProviderDimensions();
                //Add the No Valid Dims Message here
                if(_validDetailDimensions.Count <= 0)
                {
                    //Add the NoValidDims Message Box Here
                    //And Abort the Wizard
                    Wizard.Visible = true;
                    Wizard.NextEnabled = false;
                    Wizard.disableFinishButton();
                    noValidDims();
                    //AbortWizard
                    abortWizard();
                    return;
                }
                addRangeDetail(createHierarchyListNodes());
                //Need to Select First Item if no selection
                if(lvDetail.SelectedItems.Count <= 0 && lvDetail.Items.Count > 0)
                    lvDetail.Items[0].Selected = true;
            }
        }

        //Gets the Dimensions that the provider interface can handle
        private void getProviderDimensions()
        {
            // The array keeps the order of _proposedHierarchies, which keeps the order of
            // _displayHierarchies, so index i of the provider's answer refers to the same
            // hierarchy at index i in every one of these lists.
            SupplementalDataHierarchy[] concretersuppDataHierarchies = (SupplementalDataHierarchy[])_suppDataHierarchies.ToArray(typeof(SupplementalDataHierarchy));

            // SupplementalDataModelEnvironment containing extra context info on metadata, if any available
            SupplementalDataModelEnvironment smde = ((SupplementalTableWizard)Wizard).getSupplementalDataModelEnvironment();

            SupplementalDataUserEnvironment sdu = ((SupplementalTableWizard)Wizard).getSupplementalDataUserEnvironment();

            int[] validities = null;
            // Any exception from the provider is only traced, and the step carries on as if the
            // provider had returned nothing.
            try
            {
                validities = _supplementalDataProviderInterface.getValidDimensions(smde, concretersuppDataHierarchies, sdu); // retrieve valid dim info
            }
            catch(Exception e)
            {
                String text = "Exception in getting valid dimensions: " + e.Message;
                Global.TraceException(e, text, Global.DebugMessageLevel.Info);            
            }


            // A failed call or an empty answer leaves _validDetailDimensions empty, which the show
            // step treats as "no valid dimensions" and closes the wizard.
            if (validities == null || validities.Length == 0)
            {
                return; 
            }
            // loop over results and pack into listed items of the passed Hierarchies
            providerValidSlicerDimensionTypeCodesAL = new ArrayList();
            ArrayList suppDataValidDetailHierTypeCodes = new ArrayList();
            ArrayList suppDataValidMeasureHierTypeCodes = new ArrayList();

            // Each entry is a set of bit flags, so one dimension can be valid as slicer, detail
            // and measure at once. Only type codes are kept, not hierarchies; the hierarchies are
            // found again by code below.
            for(int i = 0; i < validities.Length; i++)
            {
                if ((validities[i] & SupplementalDataDimensionValidity.SlicerValid) !=0)
                    providerValidSlicerDimensionTypeCodesAL.Add(concretersuppDataHierarchies[i].dimensionTypeCode);
                if ((validities[i] & SupplementalDataDimensionValidity.DetailValid) !=0)
                    suppDataValidDetailHierTypeCodes.Add(concretersuppDataHierarchies[i].dimensionTypeCode);
                if ((validities[i] & SupplementalDataDimensionValidity.MeasureValid) !=0)
                    suppDataValidMeasureHierTypeCodes.Add(concretersuppDataHierarchies[i].dimensionTypeCode);
            }

            // These are the codes the provider was designed to accept as slicers. Other dimensions
            // still work as slicers, but a message is logged for them.
            _providerValidSlicerDimensionTypeCodes = (String[])providerValidSlicerDimensionTypeCodesAL.ToArray(typeof(String));
            String[] suppDataValidDetailHierTypes = (String[])suppDataValidDetailHierTypeCodes.ToArray(typeof(String));
            String[] suppDataValidMeasureHierTypes = (String[])suppDataValidMeasureHierTypeCodes.ToArray(typeof(String));

            // Matching is by dimension type code, so every proposed hierarchy sharing a valid code
            // is added. If a code appears twice in the valid list, the hierarchy is added twice.
            foreach(Hierarchy things in _proposedHierarchies)
            {
                for(int i = 0; i < suppDataValidDetailHierTypes.Length; i++)
                {
                    if(things.dimensionTypeCode == suppDataValidDetailHierTypes[i])
                    {
                        _validDetailDimensions.Add(things);
                    }
                }
            }

            foreach(Hierarchy things in _proposedHierarchies)
            {
                for(int i = 0; i < suppDataValidMeasureHierTypes.Length; i++)
                {
                    if(things.dimensionTypeCode == suppDataValidMeasureHierTypes[i])
                    {
                        _validMeasureDimensions.Add(things);
                    }
                }
            }
        }

        //Method to return a string of hierarchy names that aren't valid as slicerExpressions
        // This allows for the invalid Dims to be printed in the message box.
        public String checkInvalidDims(Hierarchy detail, Hierarchy measure)
        {
            List<String> invalidHierarchies = new List<string>();
            String[] invalidDims = null;
            foreach(Hierarchy h in _proposedHierarchies)
            {
                // check to see that it isn't the detail, measure, or slicer
                // and it is a server dimension
                if(!(h.Equals(detail)) && (!h.Equals(measure)) && h.isServer() && (!providerValidSlicerDimensionTypeCodesAL.Contains(h.dimensionTypeCode)))
                {
                    invalidHierarchies.Add(h.dimensionTypeCode);
                }
            }

            if (invalidHierarchies.Count > 0)
            {
                invalidDims = invalidHierarchies.ToArray();
                // Type codes are joined with single spaces, e.g. two codes "A" and "B" give "A B".
                // Null means nothing to report.
                return String.Join(" ", invalidDims);
            }
            else
            {
                return null;
            }
        }

        //Adds all of the hierarchies to ListView as Nodes
        // The Method takes an Array of HierarchyListNodes that are created in a private method (createHierarchyListNodes)
        // and adds them to the lvDetail ListView.
        private void addRangeDetail(HierarchyListNode[] hlns)
        {
            lvDetail.Items.AddRange(hlns);
        }

        //method to create the hierarchy nodes to put into addRangeDetail
        private HierarchyListNode[] createHierarchyListNodes()
        {
            if (_sourceQuery == null)
            {
                //Called with a HTML/Flash Table or a empty WorkSheet has been selected.
                return null;
            }

            ArrayList tempList = new ArrayList();
            foreach (Hierarchy h in _validDetailDimensions)
            {
                // Member property hierarchies are never offered as the detail dimension.
                if (!h.isMemberProperty())
                {
                    //Create the ListNode
                    HierarchyListNode lvi = new HierarchyListNode(h, false);

                    // Takes the cube's target hierarchy as the preselection; an item whose Id
                    // matches it starts out selected.
                    setDefaultHierarchy();

                    if (_selectedHierarchy != null && lvi.hierarchy.Id == _selectedHierarchy.Id)
                    {
                        lvi.Selected = true;
                    }

                    lvi.Text = lvi.hierarchy.getDimensionDisplayString(_hierDispMode);
                    lvi.ImageIndex = getDimensionIconFromTypeRole(h.dimensionTypeRole);

                    //Add it to the temp array list
                    tempList.Add(lvi);
                }
            }

            //Convert to array of member list items
            HierarchyListNode[] mli = new HierarchyListNode[tempList.Count];
            tempList.CopyTo(mli);
            return mli;
        }

        //Method to process ListView lvDetail Change Events
        private void lvDetail_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Determine if there are selected items in the lvDetail Control
            if (lvDetail.SelectedItems.Count > 0)
            {
                _detailSourceHierarchy = ((HierarchyListNode)lvDetail.SelectedItems[0]).hierarchy;
            }
        }
        public Query getQuery()
        {
            return _sourceQuery;
        }

        public Hierarchy getDetailSelected()
        {
            if (_detailSourceHierarchy != null)
            {
                return _detailSourceHierarchy;
            }
            else
            {
                // Used when no selection event has fired yet; at least one item must be in the
                // list.
                return ((HierarchyListNode)lvDetail.Items[0]).hierarchy;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, filled only after the step is first shown.
        /// </summary>
        public SupplementalTableWizard.ObjectList<Hierarchy> getMeasureHierarchies()
        {
            return _validMeasureDimensions;
        }

        public String[] getproviderValidSlicerDimensionTypeCodes()
        {
            return _providerValidSlicerDimensionTypeCodes;
        }

        private void createNextStep()
        {
            //Create the Measures Dialog Step
            Wizard.AddStep(Constants.SuppTableMeasureStep, 
                new SupplementalTableMeasureStep(_sourceTable, _supplementalDataProviderInterface, getDetailSelected(), getMeasureHierarchies()));
        }

        private void noValidDims()
        {
            AppMessageBox.Show(SupplementalTableWizard.ResMgr.GetString(Constants.NoProviderDimensions), null,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void abortWizard()
        {
            // Abort with a forced close lets the wizard close without the usual close checks.
            Wizard.DialogResult = DialogResult.Abort;
            Wizard.AllowClose = QUASATORWizards.AllowClose.AlwaysAllow;
            Wizard.Close();
        }

        /// <summary>
        /// Runs each time the user moves forward, so the measure step is built again from the
        /// detail hierarchy chosen at that moment.
        /// </summary>
        private void SupplementalTableDetailStep_ValidateStep(object sender, CancelEventArgs e)
        {
            //  create the measure step
            createNextStep();
        }
    }
}
