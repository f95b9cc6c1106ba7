/*
 * Builds a Windows Forms panel for choosing how a target hierarchy is shown: a member tree, a
 * display-mode combo box mirrored by a right-click menu, a totals-at-bottom box and a
 * virtual-children box. initShow is the entry point. It reads the mode, reversal and vcFilter flag
 * from the inherited _queryHierarchy. It then fills the tree from that hierarchy's main-block
 * display hierarchy, or its first display hierarchy when there is no main block, and passes that
 * hierarchy to a lazy-loading helper hooked to the tree's BeforeExpand event. Mode changes, the
 * virtual-children box and a double-click rebuild or relabel the tree in place.
 * getQueryHierarchyFromSelectionState writes the panel state back into the same _queryHierarchy
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Panel variant for the target hierarchy; the member tree is tvDest, and most data access goes
    /// through inherited fields such as _queryHierarchy, cube, opi and _displayMembers.
    /// </summary>
    public class MemberSelectionTHPanel : BaseMemberSelectionPanel
    {       
        
        private System.ComponentModel.IContainer components;      
        /// <summary>
        /// Resource manager for the translated combo box, menu and label texts.
        /// </summary>
        private System.Resources.ResourceManager _rmT;
        private CheckBox cbTotalsAtBottom;
        private TreeView tvDest;
        private ContextMenu contextMenu1;
        private Splitter splitter1;
        private ToolTip toolTip1;
        
        private Label lblMode;
        private ComboBox cbMode;
        private Label lblPreview;
        
        private Panel panel1;
        private Panel panel2;
        
        private CheckBox cbVirtualChildren;

        /// <summary>
        /// Stored from initShow's argument; the code shown here does not read it again.
        /// </summary>
        private bool _disableRuleSelection = false;
        /// <summary>
        /// Receives tvDest's BeforeExpand events; its parameters are refreshed by updateParams
        /// whenever the tree is rebuilt or the mode changes.
        /// </summary>
        private Helper.LazyLoadingTreeViewHelper lazyLoadTVHelper = new Helper.LazyLoadingTreeViewHelper();

        /// <summary>
        /// mspType is set before InitializeComponent so the type is in place from the start of
        /// construction.
        /// </summary>
        public MemberSelectionTHPanel()
        {          
            mspType = Constants.MSPType.TargetHierarchy;
            InitializeComponent();

            tvDest.BeforeExpand += new TreeViewCancelEventHandler(lazyLoadTVHelper.treeView_BeforeExpand);

            this._rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);

            // The order of these items fixes the index-to-mode mapping in
            // cbMode_SelectedIndexChanged: 0 Code, 1 Name, 2 Description, 3 CodeAndName, 4
            // CodeAndDescription.
            cbMode.Items.AddRange(new object[] {
															 this._rmT.GetString("FMSMemberSelectCBoxCode"),
                                                           this._rmT.GetString("FMSMemberSelectCBoxName"),
                                                           this._rmT.GetString("FMSMemberSelectCBoxDescription"),
                                                           this._rmT.GetString("FMSMemberSelectCBoxCodeAndName"),
                                                           this._rmT.GetString("FMSMemberSelectCBoxCodeAndDescription")});

            //No need for locale specific check here as TP does not support ASOC Delegate like design mode, where ID based labelling is supported.
            if (Global.AdvancedMemberLabelingMode)
            {
                // Only with advanced labeling does a sixth item exist, so index 5 means
                // IdAndDescription only in that mode.
                cbMode.Items.Add(_rmT.GetString("FMSMemberSelectCBoxIdAndDescription"));
            }

            // Name is the default mode until initShow replaces it with the query hierarchy's own
            // mode.
            this._modeSrc = MetaDataEntity.DisplayMode.Name;
            InitEventHandlers();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberSelectionTHPanel));
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.cbTotalsAtBottom = new System.Windows.Forms.CheckBox();
            this.tvDest = new System.Windows.Forms.TreeView();
            this.lblPreview = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblMode = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.cbVirtualChildren = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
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
            // cbTotalsAtBottom
            // 
            resources.ApplyResources(this.cbTotalsAtBottom, "cbTotalsAtBottom");
            this.cbTotalsAtBottom.Name = "cbTotalsAtBottom";
            // 
            // tvDest
            // 
            this.tvDest.ContextMenu = this.contextMenu1;
            resources.ApplyResources(this.tvDest, "tvDest");
            this.tvDest.ImageList = this.ilMemberDimensions;
            this.tvDest.ItemHeight = 16;
            this.tvDest.Name = "tvDest";
            this.tvDest.DoubleClick += new System.EventHandler(this.tvDest_DoubleClick);
            // 
            // lblPreview
            // 
            resources.ApplyResources(this.lblPreview, "lblPreview");
            this.lblPreview.Name = "lblPreview";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // lblMode
            // 
            resources.ApplyResources(this.lblMode, "lblMode");
            this.lblMode.Name = "lblMode";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMode, "cbMode");
            this.cbMode.Name = "cbMode";
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // cbVirtualChildren
            // 
            resources.ApplyResources(this.cbVirtualChildren, "cbVirtualChildren");
            this.cbVirtualChildren.Name = "cbVirtualChildren";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbMode);
            this.panel1.Controls.Add(this.cbVirtualChildren);
            this.panel1.Controls.Add(this.cbTotalsAtBottom);
            this.panel1.Controls.Add(this.lblMode);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tvDest);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // MemberSelectionTHPanel
            // 
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.lblPreview);
            this.Name = "MemberSelectionTHPanel";
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        
        #region Utility Routines

        /// <summary>
        /// Attaches the popup, mode and virtual-children handlers; DisableEventHandlers removes the
        /// same handlers, and the two are used as a pair around programmatic control changes.
        /// </summary>
        private void InitEventHandlers()
        {     
            this.contextMenu1.Popup += new EventHandler(this.contextMenu1_Popup);
            this.cbMode.SelectedIndexChanged += new EventHandler(this.cbMode_SelectedIndexChanged);
            this.cbVirtualChildren.CheckedChanged += new EventHandler(this.cbVirtualChildren_CheckedChanged);
        }

        private void DisableEventHandlers()
        {
            this.contextMenu1.Popup -= new EventHandler(this.contextMenu1_Popup);
            this.cbMode.SelectedIndexChanged -= new EventHandler(this.cbMode_SelectedIndexChanged);
            this.cbVirtualChildren.CheckedChanged -= new EventHandler(this.cbVirtualChildren_CheckedChanged);
        }


        #endregion

        #region MSP methods

        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection)
        {
            initShow(disableRuleSelection, showPropertyMemberSelection, false/*No member reordering is needed for Target Hierarchy selector*/);
        }

        /// <summary>
        /// Must run after the panel's inherited hierarchy and query hierarchy fields are set,
        /// because every step reads them; the base call runs first so the fields it prepares are
        /// ready.
        /// </summary>
        public override void initShow(bool disableRuleSelection, bool showPropertyMemberSelection, bool showMemberReorder)
        {
            tvDest.ImageIndex = getMemberIconFromTypeRole(hierarchy);
            tvDest.SelectedImageIndex = tvDest.ImageIndex;
            this._disableRuleSelection = disableRuleSelection;

            // Property member selection and reordering are always passed as false, whatever the
            // caller asked for.
            base.initShow(disableRuleSelection, false, false);

            _selectedMember = selectedMember;
            _modeSrc = _queryHierarchy.displayModeEnum;

            // The totals box reflects whether the query hierarchy is reversed.
            cbTotalsAtBottom.Checked = _queryHierarchy.isReversed();
            
            // The handler is detached while the box is set from the model, so neither this
            // assignment nor the one inside isVCFilterAllowed rebuilds the tree.
            cbVirtualChildren.CheckedChanged -= new EventHandler(cbVirtualChildren_CheckedChanged);
            _vcFilter = _queryHierarchy.vcFilter;

            // The box is the inverse of the filter: vcFilter true leaves it unchecked, vcFilter
            // false checks it.
            if (!_vcFilter)
            {
                cbVirtualChildren.Checked = true;
            }
            else
            {
                cbVirtualChildren.Checked = false;
            }

            if (disableRuleSelection)
            {
                // isVCFilterAllowed may also force the box checked and vcFilter false when it
                // returns false.
                this.cbVirtualChildren.Enabled = isVCFilterAllowed();
            }

            cbVirtualChildren.CheckedChanged += new EventHandler(cbVirtualChildren_CheckedChanged);
            

            if (!this.init(false))
            {
                return;
            }

            // Handlers are off while the combo box is set to _modeSrc, so
            // cbMode_SelectedIndexChanged does not fire and relabel the tree during setup.
            this.DisableEventHandlers();
            this.changeModeComboBox(_modeSrc, cbMode);
            this.InitEventHandlers();

            long nrMembers = 0;

            this.tvDest.BeginUpdate();
            this.tvDest.Nodes.Clear();

            QueryHierarchy.DisplayHierarchy dispH;

            // The main-block display hierarchy is used when one exists; otherwise the first of the
            // display hierarchies is used.
            if (!_queryHierarchy.hasMainBlock())
                dispH = _queryHierarchy.getDisplayHierarchies(cube, opi)[0];
            else
                dispH = _queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);
            //lazy load pre-expanded tree-nodes
            Global.DebugMessage("Lazy loading the destination tree", Global.DebugMessageLevel.Info);
            dispH.getMembersAsTree(tvDest.Nodes, 
                                    this._modeSrc,
                                    Helper.getMembersAsTreeRequest(2, nrMembers, 0, true, null));

            // The helper is given the same display hierarchy, cube and mode, so nodes loaded later
            // on expand match the ones loaded here.
            lazyLoadTVHelper.UpdateIcons = false;
            lazyLoadTVHelper.updateParams(dispH, cube, _modeSrc, this);
            
            // With exactly one row of display members on a slicer, the tree is drilled to that
            // row's first member so its node is loaded before showDisplayState marks the state.
            if (isSlicer && (this._displayMembers != null) && (this._displayMembers.Length == 1))
            {
                bool foundNode = false;
                //if changing some values in the Target Dim, need to drill down
                drillLazyLoadedTree(this._displayMembers[0][0], ref foundNode, tvDest.Nodes, tvDest, _hierarchy, _modeSrc, true);
            }

            // Marks the current display members in the tree; it is skipped when there are none.
            if (this._displayMembers != null)
            {
                this.showDisplayState(tvDest.Nodes);                            
            }

            //To keep TCM as same as old, disable the interaction for these nodes and remove the context menu for headeres
            if (_wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
            {
                this.lblPreview.Text = _rmT.GetString("FMSTCMSPDestTreeLabel");
                this.tvDest.BackColor = SystemColors.Control;
                this.tvDest.ExpandAll();
                this.tvDest.ShowPlusMinus = false;
            }

            this.tvDest.EndUpdate();

            // Frozen cells lock the tree and both check boxes; setSlicerHierarchy below keeps the
            // totals box locked.
            if (this._freezeCells)
            {
                this.tvDest.Enabled = false;
                this.cbTotalsAtBottom.Enabled = false;
                this.cbVirtualChildren.Enabled = false;
            }

            // This runs last and sets cbTotalsAtBottom.Enabled from isSlicer, keeping the box
            // disabled when cells are frozen.
            setSlicerHierarchy();
        }

        /// <summary>
        /// Reloads the state arrays from the query hierarchy unless clearing; as written it always
        /// returns true.
        /// </summary>
        private bool init(bool isClearing)
        {
            if (!isClearing)
            {
                initStateArraysFromQueryHierarchy();
            }

            return true;
        }


        /// <summary>
        /// A null text keeps the current caption; the box is made visible in every case.
        /// </summary>
        public override void setTotalsBoxTextAndEnable(string s, bool enabled)
        {
            if (s != null)
            {
                cbTotalsAtBottom.Text = s;
            }
            cbTotalsAtBottom.Visible = true;
            cbTotalsAtBottom.Enabled = enabled;
        }

        public override bool isTotalsBoxChecked()
        {
            return cbTotalsAtBottom.Checked;
        }
        
        

        /// <summary>
        /// Mutates and returns the same _queryHierarchy instance, so callers holding it see the
        /// mode, direction and vcFilter changes.
        /// </summary>
        public override QueryHierarchy getQueryHierarchyFromSelectionState()
        {

            _queryHierarchy.displayModeEnum = _modeSrc;
            
            setExpandCollapseDirection(_queryHierarchy);
          
	    // Unchecked box means vcFilter true, matching the inverse mapping set in initShow.
	    _queryHierarchy.vcFilter = !cbVirtualChildren.Checked;		

            return _queryHierarchy;
        }

        /// <summary>
        /// A checked totals-at-bottom box selects the "before" direction constant; unchecked
        /// selects "after".
        /// </summary>
        public override void setExpandCollapseDirection(QueryHierarchy qh)
        {
            if (cbTotalsAtBottom.Checked)
            {
                qh.expandCollapseDirection = Constants.QueryHierarchy_expandCollapseDirection_before;
            }
            else
            {
                qh.expandCollapseDirection = Constants.QueryHierarchy_expandCollapseDirection_after;
            }
        }

        public override MemberTreeNode[] getSelectedAllNodesAsFlatList()
        {
               return getTreeNodesAsFlatList(this.tvDest.Nodes);                    
        }

        public override MemberTreeNode[] getSelectedVisibleNodesAsFlatList()
        {
               return getVisibleNodesAsFlatList(this.tvDest.Nodes);                    
        }

        public Member[] resolvedMembers()
        {
            return getAllMembers(this.tvDest.Nodes);
        }

        public override void closeFindDialog()
        {
            base.closeFindDialog();
        }

        /// <summary>
        /// Collects the members of the chosen nodes into a single row; for example, three nodes
        /// give an array of one row with three members, and no nodes give null.
        /// </summary>
        protected override Member[][] getDisplayMemberArray(bool onlyVisibleNodes)
        {
            MemberTreeNode[] mtnArray;

            if (onlyVisibleNodes)
                mtnArray = this.getSelectedVisibleNodesAsFlatList();
            else
                mtnArray = this.getSelectedAllNodesAsFlatList();

            ArrayList mtis;
            Member[] mems;
            Member[][] retArr;

            if (mtnArray.Length > 0)
            {
                mtis = new ArrayList();
                Member mti;

                foreach (MemberTreeNode mtn in mtnArray)
                {                    
                    // The new Member is replaced on the next line by the node's own member, so the
                    // list holds the nodes' members.
                    mti = new Member();

                    mti = mtn.member;

                    mtis.Add(mti);
                }

                mems = (Member[])mtis.ToArray(typeof(Member));

                retArr = new Member[][] { mems };

                return retArr;
            }

            return null;
        }

        #endregion


        #region Event handling methods     

        /// <summary>
        /// The menu is rebuilt on every popup; it gets items only when opened over tvDest, and is
        /// left empty otherwise.
        /// </summary>
        protected void contextMenu1_Popup(System.Object sender, EventArgs e)
        {
            MenuItem mi_member = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCode"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi_name = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuName"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi_description = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuDescription"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi_codename = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCodeAndName"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi_codedescription = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuCodeAndDescription"), new EventHandler(contextMenu1_changeMode));
            MenuItem mi_idDescription = new MenuItem(this._rmT.GetString("FMSMemberSelectMenuIdAndDescription"), new EventHandler(contextMenu1_changeMode));

            this.contextMenu1.MenuItems.Clear();

            if (this.contextMenu1.SourceControl == this.tvDest)
            {
                // Ticks the item that matches the current mode; IdAndDescription is ticked only in
                // advanced labeling mode.
                MetaDataEntity.DisplayMode md = _modeSrc;

                if (md == MetaDataEntity.DisplayMode.Code)
                    mi_member.Checked = true;
                else if (md == MetaDataEntity.DisplayMode.Name)
                    mi_name.Checked = true;
                else if (md == MetaDataEntity.DisplayMode.Description)
                    mi_description.Checked = true;
                else if (md == MetaDataEntity.DisplayMode.CodeAndName)
                    mi_codename.Checked = true;
                else if (md == MetaDataEntity.DisplayMode.CodeAndDescription)
                    mi_codedescription.Checked = true;
                else if (Global.AdvancedMemberLabelingMode && md == MetaDataEntity.DisplayMode.IdAndDescription)
                    mi_idDescription.Checked = true;

                // The add order here must match the fixed indexes 0 to 5 used by
                // contextMenu1_changeMode.
                this.contextMenu1.MenuItems.Add(mi_member);
                this.contextMenu1.MenuItems.Add(mi_name);
                this.contextMenu1.MenuItems.Add(mi_description);
                this.contextMenu1.MenuItems.Add(mi_codename);
                this.contextMenu1.MenuItems.Add(mi_codedescription);
                if (Global.AdvancedMemberLabelingMode)
                {
                    this.contextMenu1.MenuItems.Add(mi_idDescription);
                }
            }
        }

        /// <summary>
        /// Identifies the clicked item by its position in the menu, which depends on the add order
        /// in contextMenu1_Popup.
        /// </summary>
        private void contextMenu1_changeMode(object sender, System.EventArgs e)
        {
            this.contextMenu1.MenuItems[0].Checked = false;
            this.contextMenu1.MenuItems[1].Checked = false;
            this.contextMenu1.MenuItems[2].Checked = false;
            this.contextMenu1.MenuItems[3].Checked = false;
            this.contextMenu1.MenuItems[4].Checked = false;
            if (Global.AdvancedMemberLabelingMode)
            {
                // Index 5 exists only in advanced labeling mode; touching it otherwise would be
                // out of range.
                this.contextMenu1.MenuItems[5].Checked = false;
            }
            MetaDataEntity.DisplayMode newMode;
            if (sender == this.contextMenu1.MenuItems[0])
            {
                newMode = MetaDataEntity.DisplayMode.Code;
                this.contextMenu1.MenuItems[0].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[1])
            {
                newMode = MetaDataEntity.DisplayMode.Name;
                this.contextMenu1.MenuItems[1].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[2])
            {
                newMode = MetaDataEntity.DisplayMode.Description;
                this.contextMenu1.MenuItems[2].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[3])
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndName;
                this.contextMenu1.MenuItems[3].Checked = true;
            }
            else if (sender == this.contextMenu1.MenuItems[4])
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndDescription;
                this.contextMenu1.MenuItems[4].Checked = true;
            }
            else if (Global.AdvancedMemberLabelingMode)
            {
                if (sender == this.contextMenu1.MenuItems[5])
                {
                    newMode = MetaDataEntity.DisplayMode.IdAndDescription;
                    this.contextMenu1.MenuItems[5].Checked = true;
                }
                else
                {
                    newMode = MetaDataEntity.DisplayMode.Code;
                    this.contextMenu1.MenuItems[0].Checked = true;
                }
            }
            else
            {
                return;
            }

            if (this._modeSrc == newMode)
                return;

            // changeModeComboBox runs with the combo box handler detached, so
            // cbMode_SelectedIndexChanged does not run during the call.
            this.cbMode.SelectedIndexChanged -= new EventHandler(this.cbMode_SelectedIndexChanged);
            this.changeModeComboBox(newMode, this.cbMode);
            this.cbMode.SelectedIndexChanged +=        new EventHandler(this.cbMode_SelectedIndexChanged);
        }

        /// <summary>
        /// Always reports a selection, so callers never treat this panel as empty.
        /// </summary>
        public override bool anyMembersSelected()
        {
            return true;
        }

        private void btnClearAll_Click(object sender, System.EventArgs e)
        {
            clearAllRules();            
        }
        
        /// <summary>
        /// The three clear-all click handlers funnel here. It rebuilds the tree in the current mode
        /// without reloading the state arrays, and unlike initShow it does not reapply the display
        /// state.
        /// </summary>
        private void clearAllRules()
        {            
            this.init(true);

            this.DisableEventHandlers();
            this.InitEventHandlers();

            long nrMembers = 0;
         
            QueryHierarchy.DisplayHierarchy dispH = null;

            if (!_queryHierarchy.hasMainBlock())
                dispH = _queryHierarchy.getDisplayHierarchies(cube, opi)[0];
            else
                dispH = _queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);
            
            this.tvDest.BeginUpdate();
            this.tvDest.Nodes.Clear();
            //lazy load pre-expanded tree-nodes
            dispH.getMembersAsTree(tvDest.Nodes, 
                                    this._modeSrc,                                     
                                    Helper.getMembersAsTreeRequest(2, nrMembers, 0, true, null));

            //init lazy load for rest of the nodes
            lazyLoadTVHelper.updateParams(dispH, cube, _modeSrc, this);

            this.tvDest.EndUpdate();
        }

        private void lblClearAll_Click(object sender, System.EventArgs e)
        {
            clearAllRules();
        }

        private void btn_ClearAll_Click(object sender, System.EventArgs e)
        {
            clearAllRules();                                            
        }

        /// <summary>
        /// Maps the combo box index to a mode using the constructor's item order; an index that
        /// matches no item, such as -1, falls back to Name.
        /// </summary>
        private void cbMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            MetaDataEntity.DisplayMode newMode;
            if (cbMode.SelectedIndex == 0)
            {
                newMode = MetaDataEntity.DisplayMode.Code;
            }
            else if (cbMode.SelectedIndex == 1)
            {
                newMode = MetaDataEntity.DisplayMode.Name;
            }
            else if (cbMode.SelectedIndex == 2)
            {
                newMode = MetaDataEntity.DisplayMode.Description;
            }
            else if (cbMode.SelectedIndex == 3)
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndName;
            }
            else if (cbMode.SelectedIndex == 4)
            {
                newMode = MetaDataEntity.DisplayMode.CodeAndDescription;
            }
            else if (Global.AdvancedMemberLabelingMode)
            {
                if (cbMode.SelectedIndex == 5)
                {
                    newMode = MetaDataEntity.DisplayMode.IdAndDescription;
                }
                else
                {
                    newMode = MetaDataEntity.DisplayMode.Name;
                }
            }
            else
            {
                newMode = MetaDataEntity.DisplayMode.Name;
            }

            // Selecting the current mode again does nothing, so the tree is not relabeled
            // needlessly.
            if (_modeSrc == newMode)
                return;

            _modeSrc = newMode;
            this.changeMemberDisplayMode(this.tvDest, newMode);
            // The helper gets the new mode so nodes loaded later on expand use the same labels as
            // the relabeled ones.
            lazyLoadTVHelper.updateParams(this._modeSrc);
           
        }

        /// <summary>
        /// Fetches the member strings for the current mode first, then rebuilds the whole tree with
        /// the non-lazy overload and expands every node.
        /// </summary>
        private void tvDest_DoubleClick(object sender, System.EventArgs e)
        {
            QueryHierarchy.DisplayHierarchy dispH = null;

            if (!_queryHierarchy.hasMainBlock())
                dispH = _queryHierarchy.getDisplayHierarchies(cube, opi)[0];
            else
                dispH = _queryHierarchy.getMainBlockDisplayHierarchy(cube, opi);

            dispH.fetchAllMemberStrings(_modeSrc);
            
            this.tvDest.BeginUpdate();
            this.tvDest.Nodes.Clear();
            dispH.getMembersAsTree(tvDest.Nodes, 
                _modeSrc, 0, null);
            this.tvDest.ExpandAll();
            this.tvDest.EndUpdate();            
        }

        #endregion

        #region Slicers
        /// <summary>
        /// This method initializes the panels controls for the type of dimensions (Slicer, Measure, ...) currently shown
        /// </summary>
        private void setSlicerHierarchy()
        {
            // Slicers get the hierarchy label and a control-colored tree; other dimensions get a
            // window-colored tree.
            if (this.isSlicer)
            {
                lblPreview.Text = this._rmT.GetString("FMSMemberSelectHierLabel");
                tvDest.BackColor = SystemColors.Control;
            }
            else
            {                
                new System.Resources.ResourceManager(typeof(MemberSelectionTHPanel)).GetString("label3.Text");

                tvDest.BackColor = SystemColors.Window;
            }

            cbTotalsAtBottom.Enabled = !this.isSlicer && !this._freezeCells;
        }
        #endregion

        /// <summary>
        /// Rebuilds the tree after the virtual-children filter changes.
        /// </summary>
        private void cbVirtualChildren_CheckedChanged(object sender, EventArgs e)
        {
            this.setVcFilter();

            long nrMembers = 0;
            // The visible members are captured before the nodes are cleared, so showDisplayState
            // can mark them again in the rebuilt tree.
            _displayMembers = getDisplayMemberArray(true);
            this.tvDest.BeginUpdate();
            this.tvDest.Nodes.Clear();

            // Uses the same main-block-or-first rule as initShow, but loads through the non-lazy
            // overload.
            if (!_queryHierarchy.hasMainBlock())
                _queryHierarchy.getDisplayHierarchies(cube, opi)[0].getMembersAsTree(tvDest.Nodes, _modeSrc, nrMembers, null);
            else
                _queryHierarchy.getMainBlockDisplayHierarchy(cube, opi).getMembersAsTree(tvDest.Nodes, _modeSrc, nrMembers, null);
            
            if (this._displayMembers != null)
            {
                this.showDisplayState(tvDest.Nodes);
            }

            //To keep TCM as same as old, disable the interaction for these nodes and remove the context menu for headeres
            if (_wizardLaunchReason == Constants.CTWLaunchReason.CDATable)
            {
                this.tvDest.ExpandAll();
                this.tvDest.ShowPlusMinus = false;
            }

            this.tvDest.EndUpdate();
        }

        /// <summary>
        /// Keeps the field and the query hierarchy in step, using the inverse mapping: a checked
        /// box gives vcFilter false.
        /// </summary>
        private void setVcFilter()
        {
            _vcFilter = !cbVirtualChildren.Checked;

            if (_queryHierarchy != null)
            {
                _queryHierarchy.vcFilter = _vcFilter;
            }
        }

        /// <summary>
        /// Returns true when there is no server provider or target interface. With budget mode None
        /// it returns true unless the workflow is top-down; a top-down workflow forces the box
        /// checked and vcFilter false, then returns false. Any other budget mode returns false.
        /// </summary>
        private bool isVCFilterAllowed()
        {
            ServerProviderInterface spi = cube.serverProvider;
            TargetProviderInterface tpi = null;

            if (spi != null)
            {
                //SPIs used for TP can all extend the TpSCInterface
                tpi = spi.getTPI();
            }

            if (spi == null || tpi == null)
            {
                //A non TP related QH, so we should not disable the vc filter
                return true;
            }

            if (tpi.getBudgetMode() == Constants.BudgetMode.None)
            {
                if (Helper.getBudgetWorkFlowMethod(tpi) == Constants.WorkflowMethod.TopDown)
                {
                    this.cbVirtualChildren.Checked = true;
                    _vcFilter = !cbVirtualChildren.Checked;

                    if (_queryHierarchy != null)
                    {
                        _queryHierarchy.vcFilter = _vcFilter;
                    }

                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Setting Checked to true raises CheckedChanged if the value changes while the handler is
        /// attached, which sets vcFilter false and rebuilds the tree before both boxes are hidden.
        /// </summary>
        public override void hideVCFilterAndQHReversed()
        {
            cbVirtualChildren.Checked = true;
            cbVirtualChildren.Visible = false;
            cbTotalsAtBottom.Visible = false;
        }        
    }
}
