/*
 * Lets the user view, add, edit, delete, reorder and filter the protection or visibility rules of
 * a cube in a list, and on OK sends the changes to the server through CellMetadataHandler. The
 * rules live in _rules, keyed by rule id and shared with the caller. A snapshot taken on open lets
 * the dialog sort later changes into new, updated and deleted sets, which saveRules turns into
 * add, update and delete calls, or into one full replace when the map started or ends empty.
 * Adding and editing go through a ProtectionMemberPanel, which reaches back into this dialog's
 * public members. Each list row carries its rule id in Tag, and setOrder copies row positions back
 * into each rule's order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using System.Linq;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The member panel is a second form owned by this dialog; it is created once in initialize and
    /// reused for every add and edit.
    /// </summary>
    public class ProtectionMapDialog : System.Windows.Forms.Form {
        /// <summary>
        /// Looks up localized captions, tooltips, rule-type names and message formats from the
        /// Translate resources of this assembly.
        /// </summary>
        private System.Resources.ResourceManager _rm;
        private Cube _cube;
        /// <summary>
        /// Tree members keyed by dimension type code; its keys decide the dimension columns of the
        /// list, and it is handed to the member panel.
        /// </summary>
        private Dictionary<string, TreeMemberObject> _dictHierMems;
        /// <summary>
        /// Working set of rules keyed by rule id; it is the very dictionary the caller passed in,
        /// so adds and removes here are also seen through DictRules.
        /// </summary>
        private Dictionary<int, CellMetadataHandler.RuleObject> _rules;
        /// <summary>
        /// Rules present when the dialog opened. Membership here decides whether a changed rule
        /// goes to the update list or a removed rule to the delete list; a rule not in it is new to
        /// this session.
        /// </summary>
        private Dictionary<int, CellMetadataHandler.RuleObject> _originalRules = new Dictionary<int, CellMetadataHandler.RuleObject>();
        /// <summary>
        /// Rules from the original set whose members, type or order changed; sent with
        /// updateCellRules on OK.
        /// </summary>
        private Dictionary<int, CellMetadataHandler.RuleObject> _updatedRules;
        /// <summary>
        /// Rules created in this session; later edits to them need no extra tracking because the
        /// same object is what addCellRules receives.
        /// </summary>
        private Dictionary<int, CellMetadataHandler.RuleObject> _newRules = new Dictionary<int, CellMetadataHandler.RuleObject>();
        /// <summary>
        /// Ids of original rules removed in this session, sent with deleteCellRules.
        /// </summary>
        private List<int> _deletedRules = new List<int>();
        private ProtectionMemberPanel _protMemberPanel;
        /// <summary>
        /// Display mode per dimension type code, used to render member names in the list; every
        /// dimension a rule uses must have an entry or the lookup in updateListView throws.
        /// </summary>
        private Dictionary<string, MetaDataEntity.DisplayMode> _dictMemberMode;
        /// <summary>
        /// Set when the member panel is opened for adding or editing, and cleared by the next
        /// single-row selection change in the list.
        /// </summary>
        public bool ruleCreationMode;
        /// <summary>
        /// True while the list shows a filtered subset; setOrder then leaves rule orders alone and
        /// reordering buttons stay off.
        /// </summary>
        private bool _filterMode;
        /// <summary>
        /// Rule built or rewritten by the last createOrEditRule call.
        /// </summary>
        private CellMetadataHandler.RuleObject _createdRule;
        /// <summary>
        /// Rule chosen for edit or delete; while it is null the next createOrEditRule makes a new
        /// rule.
        /// </summary>
        private CellMetadataHandler.RuleObject _existingRule;
        /// <summary>
        /// Modes for updateListView. Their order matters: any mode greater than DELETE builds a
        /// row, and only CREATE starts from a fresh row instead of reusing the existing one.
        /// </summary>
        private const int DELETE = 0;
        private const int CREATE = 1;
        private const int EDIT = 2;
        private Hierarchy.DimensionDisplayMode _hierDispMode;
        private bool _readOnly;
        private bool _emptyRule;
        /// <summary>
        /// Cleared by closeProtectionMapDialog, btnOK_Click and Dispose.
        /// </summary>
        public bool isProtectionMapDialogOpen;
        private bool _isFormMode;
        /// <summary>
        /// Supplies the ids, book and tables that saving and refreshing use on OK.
        /// </summary>
        private ProtectionMapDialogInterface _pmdc;
        private ProductState _pState;
        private Query _query;
        /// <summary>
        /// Protect type, write or read constant; it picks captions, tooltips, help topic and the
        /// data source type of a full save.
        /// </summary>
        private int _protectType;
        /// <summary>
        /// Column 1 is the rule-level column, between the order column at 0 and the protect-type
        /// column at 2.
        /// </summary>
        private const int RULE_LEVEL_COLUMN_HEADER_INDEX = 1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnAddRule;
        private System.Windows.Forms.Button btnEditRule;
        private System.Windows.Forms.Button btnDeleteRule;
        private System.Windows.Forms.ToolTip toolTipAdd;
        private System.Windows.Forms.ToolTip toolTipEdit;
        private System.Windows.Forms.ToolTip toolTipDelete;
        private System.Windows.Forms.ToolTip toolTipFilter;
        private System.Windows.Forms.ToolTip toolTipClearFilter;
        private System.Windows.Forms.ToolTip toolTipMoveAfter;
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.Panel Panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label lblSubHeaderTop;
        private System.Windows.Forms.Label lblNumRules;
        private System.Windows.Forms.ListView lvProtectionRules;
        private System.Windows.Forms.ImageList iLButtons;
        private System.Windows.Forms.ColumnHeader columnHeaderRuleOrder;
        private System.Windows.Forms.ColumnHeader columnHeaderProtectType;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnMoveTo;
        private System.Windows.Forms.Label lblMoveTo;
        private System.Windows.Forms.TextBox tbMoveTo;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.Button btnFilter;
        private System.Windows.Forms.TextBox tbFilter;
        private System.Windows.Forms.Button btnClearFilter;
        private System.Windows.Forms.ColumnHeader columnHeaderRuleLevel;
        /// <summary>
        /// Exposes the working dictionary itself, not a copy.
        /// </summary>
        public Dictionary<int, CellMetadataHandler.RuleObject> DictRules
        {
            get { return _rules; }
            set { this._rules = value; }
        }
        public CellMetadataHandler.RuleObject CreatedRule
        {
            get { return _createdRule; }
            set { this._createdRule = value; }
        }
        public CellMetadataHandler.RuleObject ExistingRule
        {
            get { return _existingRule; }
            set { this._existingRule = value; }
        }
        public bool ReadonlyMode
        {
            get { return _readOnly; }
        }
        public bool EmptyRule
        {
            get { return _emptyRule; }
            set { this._emptyRule = value; }
        }

        /// <summary>
        /// Variant without a query; the query stays null and form mode off.
        /// </summary>
        public ProtectionMapDialog(Cube cube, Dictionary<string, TreeMemberObject> hiers, Dictionary<int, CellMetadataHandler.RuleObject> rules, ProtectionMapDialogInterface pmdc, bool readOnly, Hierarchy.DimensionDisplayMode hierDispMode, Dictionary<string, MetaDataEntity.DisplayMode> dictMemberMode, ProductState ps, int protType)
        {
            this.initialize(cube, hiers, rules, pmdc, readOnly, hierDispMode, dictMemberMode, ps, null, protType, false);
        }

        public ProtectionMapDialog(Cube cube, Dictionary<string, TreeMemberObject> hiers, Dictionary<int, CellMetadataHandler.RuleObject> rules, ProtectionMapDialogInterface pmdc, bool readOnly, Hierarchy.DimensionDisplayMode hierDispMode, Dictionary<string, MetaDataEntity.DisplayMode> dictMemberMode, ProductState ps, Query query, int protType, bool isFormMode)
        {
            this.initialize(cube, hiers, rules, pmdc, readOnly, hierDispMode, dictMemberMode, ps, query, protType, isFormMode);
        }

        /// <summary>
        /// Order matters: fields are set before InitializeComponent, the captions and tooltips need
        /// the controls it creates, and the dimension columns are added after it so they follow the
        /// three designer columns for order, rule level and protect type.
        /// </summary>
        private void initialize(Cube cube, Dictionary<string, TreeMemberObject> hiers, Dictionary<int, CellMetadataHandler.RuleObject> rules, ProtectionMapDialogInterface pmdc, bool readOnly, Hierarchy.DimensionDisplayMode hierDispMode, Dictionary<string, MetaDataEntity.DisplayMode> dictMemberMode, ProductState pState, Query query, int protType, bool isFormMode)
        {
            this.isProtectionMapDialogOpen = true;
            this._cube = cube;
            this._dictHierMems = hiers;
            this._rules = rules;
            // Taken before any edit, so it records the rule ids the server already knows.
            _originalRules = createRuleSnapshot(rules);
            this._updatedRules = new Dictionary<int, CellMetadataHandler.RuleObject>(_originalRules.Count);
            this._pmdc = pmdc;
            this._readOnly = readOnly;
            this._hierDispMode = hierDispMode;
            this._dictMemberMode = dictMemberMode;
            this._isFormMode = isFormMode;
            this._pState = pState;
            if (query != null)
            {
                this._query = query;
            }
            else
            {
                this._query = null;
            }
            _rm = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
            _protMemberPanel = null;
            ruleCreationMode = false;
            // _emptyRule starts true and is only read or changed through the EmptyRule property.
            _emptyRule = true;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // For read (visibility) rules the window title and the add, edit and delete tooltips
            // use the visibility texts; every other type uses the protection texts.
            this._protectType = protType;
            if (_protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
            {
                this.Text = _rm.GetString("VisibilityRules");
                this.toolTipAdd.SetToolTip(this.btnAddRule, _rm.GetString("ToolTipReadProtectAdd"));
                this.toolTipEdit.SetToolTip(this.btnEditRule, _rm.GetString("ToolTipReadProtectEdit"));
                this.toolTipDelete.SetToolTip(this.btnDeleteRule, _rm.GetString("ToolTipReadProtectDelete"));
            }
            else
            {
                this.toolTipAdd.SetToolTip(this.btnAddRule, _rm.GetString("ToolTipProtectAdd"));
                this.toolTipEdit.SetToolTip(this.btnEditRule, _rm.GetString("ToolTipProtectEdit"));
                this.toolTipDelete.SetToolTip(this.btnDeleteRule, _rm.GetString("ToolTipProtectDelete"));
            }

            this.toolTipFilter.SetToolTip(this.btnFilter, _rm.GetString("ToolTipProtectFilter"));
            this.toolTipClearFilter.SetToolTip(this.btnClearFilter, _rm.GetString("ToolTipProtectClearFilter"));
            this.toolTipMoveAfter.SetToolTip(this.btnMoveTo, _rm.GetString("ToolTipProtectMoveAfter"));

            // Dimension columns therefore start at index 3.
            createListViewColHeaders();
            // On a fresh dialog the list is empty, so the member panel is built and the rows
            // filled here.
            if (lvProtectionRules.Items.Count <= 0)
            {
                _protMemberPanel = createProtectionMemberPanel(hierDispMode);
                populateListView();
            }
        }

        /// <summary>
        /// Creates a copy of the rules passed into the dialog. This copy will be used to keep track of
        /// how rules have been updated, added or deleted. This copy will be used when the dialog is committed
        /// and the resulting map is processed.
        /// </summary>
        /// <param name="rules">the original rules passed into the dialog</param>
        /// <returns>Shallow copy of rules.</returns>
        private Dictionary<int, CellMetadataHandler.RuleObject> createRuleSnapshot(Dictionary<int, CellMetadataHandler.RuleObject> rules)
        {
            // Builds a new dictionary holding the same RuleObject references. Changing a rule's
            // fields later also changes what the snapshot points to, so the snapshot can tell
            // which ids existed on open but not what their old contents were.
            Dictionary<int, CellMetadataHandler.RuleObject> ruleSnapshot = new Dictionary<int, CellMetadataHandler.RuleObject>(rules.Count);

            // Create a copy that is simply a reference to original rule.
            // Since a reference to original member objects are also copied in this process, it behaves like a shallow copy.
            return rules.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        // this method will get called by the ProtectionMemberPanel without updating the new
        // protection breakup map. Intent was to keep changes to current instance of Map dialog.
        public void closeProtectionMapDialog()
        {
            // Closes the member panel and this form with Cancel and makes no server calls; both
            // open flags are cleared before the windows close.
            this.DialogResult = DialogResult.Cancel;
            isProtectionMapDialogOpen = false;
            _protMemberPanel.isDialogOpen = false;
            _protMemberPanel.Close();
            Close();
        }

        /// <summary>
        /// Populates the ListView with the number of rules in the dictionary and resets the dimension controls.
        /// </summary>
        private void populateListView()
        {
            // Do not run below code if dialog displayed for no member rules
            if (_rules != null && _rules.Count > 0)
            {
                // With rules present the rows are built in sorted order and renumbered through
                // setOrder.
                updateListView(_rules); // We track order of rules in the Dialog as the rule order should be preserved in the DB. (existing mofer pattern is very hacky)
            }
            else  // No rules to show, hence user is adding first rule
            {
                // A missing rule set is replaced by an empty one so later adds can go straight
                // into _rules.
                _rules = new Dictionary<int, CellMetadataHandler.RuleObject>();
                // Added business logic/UI stuff to make it more sensible.
                this.lblNumRules.Text = String.Format(_rm.GetString("lblNumRulesText"), 0);
            }

            // Both paths end with the member panel reset and no row selected, leaving the row
            // buttons off.
            _protMemberPanel.resetPanels(ruleCreationMode);
            this.lvProtectionRules.SelectedItems.Clear();
            resetButtons(false);
        }

        private ProtectionMemberPanel createProtectionMemberPanel(Hierarchy.DimensionDisplayMode hierDispMode)
        {
            // Passes this dialog to the panel so the panel can reach its public members such as
            // createOrEditRule and resetButtons.
            return new ProtectionMemberPanel(_cube, _query, _pState, _dictHierMems, hierDispMode, this, _protectType);
        }

        /// <summary>
        /// Creates ListView column headers for all the dimensions dimensions.  
        /// Individual control width is set to 0 if not used by any rule.  Multi-dim rules can change column width based on whter or not a member excludes a dim.
        /// </summary>
        private void createListViewColHeaders()
        {
            // Each column's Name and Tag is the dimension type code: Name lets updateListView find
            // the column with IndexOfKey, Tag lets it recompute which columns any rule still uses.
            // Width 0 hides the column until a rule places members in it.
            foreach (string s in _dictHierMems.Keys)
            {
                ColumnHeader lvhdr = new ColumnHeader();
                lvhdr.Tag = s;
                lvhdr.Name = s;
                lvhdr.Text = _dictHierMems[s].hierarchy.getDimensionDisplayString(_hierDispMode);
                lvhdr.Width = 0;
                lvProtectionRules.Columns.Add(lvhdr);
            }
        }

        /// <summary>
        /// Gathers the distinct member ids each dimension uses across the given rules and asks that
        /// dimension's hierarchy for their strings, one call per dimension. Example: two rules
        /// using members 5,7 and 7,9 on one dimension give a single call with 5, 7 and 9.
        /// </summary>
        private void fetchRulesStrings(List<CellMetadataHandler.RuleObject> rules)
        {
            if (rules == null || rules.Count <= 0)
            {
                return;
            }

            // The inner dictionary serves as a set of ids; its bool values are not read.
            Dictionary<string, Dictionary<int, bool>> memIdsPerDim = new Dictionary<string, Dictionary<int, bool>>();
            foreach (CellMetadataHandler.RuleObject rule in rules)
            {
                foreach (string dimTypeCd in rule.memsPerDim.Keys)
                {
                    int[] idsPerDim = (from member in rule.memsPerDim[dimTypeCd] select member.Id).ToArray();
                    Dictionary<int, bool> dictMemIds;
                    if (!memIdsPerDim.TryGetValue(dimTypeCd, out dictMemIds))
                    {
                        dictMemIds = new Dictionary<int, bool>();
                        memIdsPerDim.Add(dimTypeCd, dictMemIds);
                    }

                    foreach (int id in idsPerDim)
                    {
                        if (!dictMemIds.ContainsKey(id))
                        {
                            dictMemIds.Add(id, true);
                        }
                    }
                }
            }

            foreach (string dimTypeCd in memIdsPerDim.Keys)
            {
                _cube.getHierarchyByDimensionType(dimTypeCd).fetchMemberStrings(memIdsPerDim[dimTypeCd].Keys.ToArray());
            }
        }

        private void populateListViewWithOrderedRules(bool updateOrder = true, Dictionary<int, CellMetadataHandler.RuleObject> rules = null)
        {
            // Rebuilds every row between BeginUpdate and EndUpdate so the list redraws once. A
            // null rules argument means the whole working set; a given one shows only that subset,
            // as the filter does.
            this.lvProtectionRules.BeginUpdate();
            this.lvProtectionRules.Items.Clear();
            if (rules == null)
            {
                updateListView(_rules, updateOrder);
            }
            else
            {
                updateListView(rules, updateOrder);
            }
            this.lvProtectionRules.SelectedItems.Clear();
            this.lvProtectionRules.EndUpdate();
        }

        private void updateListView(Dictionary<int, CellMetadataHandler.RuleObject> rules, bool updateOrder = true)
        {
            // Nothing to show leaves the list and the count label as they are.
            if (rules == null || rules.Count <= 0)
            {
                return;
            }

            // Member strings are fetched first so the display strings read while building rows are
            // available.
            fetchRulesStrings(rules.Values.ToList());

            // Order by rule level - Descending (row-col-blockset(cell-memberset in extremis) Desc order) and then by rule order for form mode.
            // Order by rule order only for table mode.
            IOrderedEnumerable<KeyValuePair<int, CellMetadataHandler.RuleObject>> orderedRules = _isFormMode
                ? rules.OrderBy(rule => rule.Value.ruleLevel).ThenBy(rule => rule.Value.order)
                : rules.OrderBy(rule => rule.Value.order);

            // Rows are collected and added with one AddRange. The callers shown empty the list
            // first, so each row's insert-position check fails and every row is appended in sorted
            // order.
            List<ListViewItem> lviItems = new List<ListViewItem>(rules.Count);
            foreach (var kvp in orderedRules)
            {
                int ruleId = kvp.Key;
                updateListView(rules[ruleId], CREATE, lviItems);
            }

            this.lvProtectionRules.Items.AddRange(lviItems.ToArray());
            // Renumbering is skipped when showing a filter result or rebuilding a list whose
            // orders are already stored.
            if (updateOrder)
            {
                setOrder();
            }
            lvProtectionRules.SelectedItems.Clear();
        }

        /// <summary>
        /// Adds, replaces or removes the list view item of the given rule and updates the rule count label.
        /// </summary>
        void updateListView(CellMetadataHandler.RuleObject rule, int createEditDeleteMode, List<ListViewItem> lviItems = null)
        {
            // A CREATE row starts fresh, labelled with the rule's order and tagged with its id.
            // For EDIT and DELETE the row whose Tag equals the rule id is taken out of the list
            // and emptied; for EDIT it is then rebuilt and goes back in through the same insert
            // logic as a new row.
            ListViewItem item = new ListViewItem();
            string numRulesLbl;

            if (createEditDeleteMode.CompareTo(CREATE) == 0)
            {
                item.Text = rule.order.ToString();
                item.Tag = rule.ruleId;
            }
            else
            {
                // Find the existing list item to be edited or deleted.
                foreach (ListViewItem i in lvProtectionRules.Items)
                {
                    if (rule.ruleId.CompareTo((int)(i.Tag)) == 0)
                    {
                        item = i;
                        break;
                    }
                }

                if (item == null)
                {
                    return;
                }
                else
                {
                    lvProtectionRules.Items.Remove(item); // DON'T EDIT/DELETE A ROW. REMOVE IT AND RE-ADD IT!
                    item.SubItems.Clear();
                }

                // Dimension columns are resized from every rule still in _rules: width 100 if any
                // rule uses the dimension, 0 otherwise. For DELETE this runs after the rule has
                // left _rules, so a dimension used only by that rule is hidden.
                List<string> hierInRules = new List<string>();
                // Show unused columns of listview as 0% width and show columns used by the rule at 100% width
                // For edit columns need to be reset for next edit, for delete needed for refreshing for the columns
                foreach (CellMetadataHandler.RuleObject r in _rules.Values)
                {
                    foreach (string dimTypeCode in r.memsPerDim.Keys)
                    {
                        hierInRules.Add(dimTypeCode);
                    }
                }

                foreach (ColumnHeader col in lvProtectionRules.Columns)
                {
                    string colHdrTag = (string)col.Tag;
                    // Designer columns have no Tag and keep their widths.
                    if (colHdrTag != null)
                    {
                        if (hierInRules.Contains(colHdrTag))
                        {
                            col.Width = 100;
                        }
                        else
                        {
                            col.Width = 0;
                        }
                    }
                }
            }

            // Runs for CREATE and EDIT only; a deleted row is not rebuilt.
            if (createEditDeleteMode > DELETE)
            {
                // setOrder does nothing while filtering, so the row shows the rule's stored order
                // rather than its place in the filtered list.
                if (_filterMode)
                {
                    item.Text = (rule.order).ToString();
                }
                // Column 1 is shown at width 80 only while creating a visibility map, holding the
                // ModelRule or FormsetRule text; otherwise it is hidden and gets an empty cell so
                // later cells stay under their columns.
                if (_pState == ProductState.ProtectionMapCreation && _protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
                {
                    if (rule.ruleLevel.CompareTo(Model.Constants.CELL_VISIBILITY_MODEL) == 0)
                    {
                        item.SubItems.Add(this._rm.GetString("ModelRule"));
                    }
                    else if (rule.ruleLevel.CompareTo(Model.Constants.CELL_VISIBILITY_FORM_SET) == 0)
                    {
                        item.SubItems.Add(this._rm.GetString("FormsetRule"));
                    }
                    this.lvProtectionRules.Columns[1].Width = 80;
                }
                else
                {
                    this.lvProtectionRules.Columns[1].Width = 0;
                    item.SubItems.Add("");
                }

                // Column 2 names the rule: write rules show the Protect or Unprotect string, other
                // types ReadAccessBlock or ReadAccessAllow, chosen by whether the rule type is the
                // block type.
                if (rule.protectType.CompareTo(Model.Constants.CELL_PROTECTION_PROTECT_TYPE_WRITE) == 0)
                {
                    if (rule.ruleType.CompareTo(Model.Constants.CELL_PROTECTION_PROTECT_BLOCK_RULETYPE) == 0)
                    {
                        item.SubItems.Add(this._rm.GetString("Protect"));
                    }
                    else
                    {
                        item.SubItems.Add(this._rm.GetString("Unprotect"));
                    }
                }
                else
                {
                    if (rule.ruleType.CompareTo(Model.Constants.CELL_PROTECTION_PROTECT_BLOCK_RULETYPE) == 0)
                    {
                        item.SubItems.Add(this._rm.GetString("ReadAccessBlock"));
                    }
                    else
                    {
                        item.SubItems.Add(this._rm.GetString("ReadAccessAllow"));
                    }
                }

                // Fill list view item with number of emptu spaces = number of protected hierarchies
                for (int j = item.SubItems.Count; j < lvProtectionRules.Columns.Count; j++)
                {
                    item.SubItems.Add("");
                }

                // Each dimension's members become one comma-joined cell, null members skipped,
                // placed under the column named after the dimension, which is then made visible.
                // Example: members displayed as North and South give the cell North,South.
                foreach (string dimTypeCode in rule.memsPerDim.Keys)
                {
                    List<string> strList = new List<string>();
                    Member[] tms = rule.memsPerDim[dimTypeCode];
                    MetaDataEntity.DisplayMode disMode = _dictMemberMode[dimTypeCode];
                    foreach (Member tm in tms)
                    {
                        if (tm != null)
                        {
                            strList.Add(tm.getDisplayString(disMode, false));
                        }
                    }
                    ListViewItem.ListViewSubItem lsvItem = new ListViewItem.ListViewSubItem();
                    lsvItem.Text = string.Join(",", strList.ToArray());

                    int index = 0;
                    if (lvProtectionRules.Columns.ContainsKey(dimTypeCode))
                    {
                        index = lvProtectionRules.Columns.IndexOfKey(dimTypeCode);
                    }
                    // give 100% width to settected columns
                    lvProtectionRules.Columns[index].Width = 100;

                    // to fill the member column header, hide and show new
                    item.SubItems.RemoveAt(index);
                    item.SubItems.Insert(index, lsvItem);
                }

                {
                    // The row is placed at index order-1 when that lies inside the current list,
                    // else at the end. Example: editing the rule with order 2 of 4 removes its row
                    // first, leaving 3; 1 < 3, so it returns to index 1. A new rule among 3 gets
                    // order 4; 3 < 3 fails, so it is appended.
                    int numOfRules = lvProtectionRules.Items.Count;
                    if (rule.order > 0 && rule.order - 1 < numOfRules)
                    {
                        if (lviItems != null)
                        {
                            lviItems.Insert(rule.order - 1, item);
                        }
                        else
                        {
                            lvProtectionRules.Items.Insert(rule.order - 1, item);
                        }
                    }
                    else
                    {
                        if (lviItems != null)
                        {
                            lviItems.Add(item);
                        }
                        else
                        {
                            lvProtectionRules.Items.Add(item);
                        }
                    }
                }
            }

            // The label uses the singular text for exactly one rule and counts _rules, the full
            // set, even while a filter shows fewer rows.
            numRulesLbl = "lblNumRulesText";
            if (_rules.Count == 1)
            {
                numRulesLbl = "lbl1RuleText";
            }

            lblNumRules.Text = String.Format(_rm.GetString(numRulesLbl), _rules.Count);
        }

        /// <summary>
        /// Swaps the single selected row with its neighbour. Each of the two rules is recorded in
        /// _updatedRules if it came from the original set; new rules are already in _newRules.
        /// Example: moving the row at index 2 up swaps it with index 1, labels it 2, and setOrder
        /// then writes orders 2 and 3 to the two rules.
        /// </summary>
        private void updateListViewItemOrder(bool moveUp)
        {
            ListViewItem item = lvProtectionRules.SelectedItems[0];
            int origIndex = item.Index;
            int newIndex = item.Index + 1;
            int ruleId = (int)item.Tag;
            if (_originalRules.ContainsKey(ruleId) && !_updatedRules.ContainsKey(ruleId))
            {
                _updatedRules.Add(ruleId, _rules[ruleId]);
            }

            int switchedRuleId = ruleId;
            if (moveUp)
            {
                // Needs a neighbour on that side; doUpDownLogic turns Up off on the top row and
                // Down off on the bottom row.
                switchedRuleId = (int)lvProtectionRules.Items[origIndex - 1].Tag;
                Helper.listViewMoveItemUp(lvProtectionRules, 1, true);
                newIndex--;
            }
            else
            {
                switchedRuleId = (int)lvProtectionRules.Items[origIndex + 1].Tag;
                Helper.listViewMoveItemDown(lvProtectionRules, 1, true);
                newIndex++;
            }
            item.Text = (newIndex).ToString();
            if (_originalRules.ContainsKey(switchedRuleId) && !_updatedRules.ContainsKey(switchedRuleId))
            {
                _updatedRules.Add(switchedRuleId, _rules[switchedRuleId]);
            }

            setOrder();
        }

        private void reorderItems(bool moveUp)
        {
            // Add, Edit and Delete stay off after a move until resetButtons or a selection change
            // turns them on again.
            if (_readOnly)
            {
                return;
            }

            btnAddRule.Enabled = false;
            btnEditRule.Enabled = false;
            btnDeleteRule.Enabled = false;

            updateListViewItemOrder(moveUp);
        }

        /// <summary>
        /// Writes each row's position plus one into its rule's order and row label, so the list
        /// order is the order that gets saved. Skipped while filtering, since positions in a
        /// filtered list are not the rules' real places.
        /// </summary>
        private void setOrder()
        {
            if (_filterMode)
            {
                return;
            }

            foreach (ListViewItem item in this.lvProtectionRules.Items)
            {
                int ruleId = (int)item.Tag;
                _rules[ruleId].order = item.Index + 1;
                item.Text = _rules[ruleId].order.ToString();
            }
        }

        /// <summary>
        /// In a read-only dialog keeps Add and OK off; otherwise leaves the buttons as they are.
        /// </summary>
        public void resetPanels(bool enable)
        {
            // This is called when there is a commit/abort on Protection Member Panel
            if (_readOnly)
            {
                this.btnAddRule.Enabled = false;
                this.btnOK.Enabled = false;
            }
        }

        private void resetButtons(bool enable)
        {
            resetButtons(enable, false, false);
        }

        /// <summary>
        /// Read-only mode allows only Edit, which views the selected rule, and returns early.
        /// Otherwise enable with a selection turns on Edit, Delete and Move, and Up and Down follow
        /// the selection's ends; enable false turns the row buttons off but leaves Add. In filter
        /// mode Up, Down and Move are off. multiSelect then forces Edit off and enableAddBtn forces
        /// Add on.
        /// </summary>
        public void resetButtons(bool enable, bool enableAddBtn, bool multiSelect = false)
        {
            if (_readOnly)
            {

                if (lvProtectionRules.Items != null && (lvProtectionRules.Items.Count > 0) && lvProtectionRules.SelectedItems != null && (lvProtectionRules.SelectedItems.Count > 0))
                {
                    this.btnEditRule.Enabled = true;
                }
                else
                {
                    this.btnEditRule.Enabled = false;
                }
                this.btnDeleteRule.Enabled = false;
                this.btnUp.Enabled = false;
                this.btnDown.Enabled = false;
                this.btnAddRule.Enabled = false;
                this.btnOK.Enabled = false;
                this.btnMoveTo.Enabled = false;
                return;
            }

            if (!this._filterMode)
            {
                if (enable)
                {
                    if (lvProtectionRules.Items != null && (lvProtectionRules.Items.Count > 0) && lvProtectionRules.SelectedItems != null && (lvProtectionRules.SelectedItems.Count > 0))
                    {
                        this.btnEditRule.Enabled = enable;
                        this.btnDeleteRule.Enabled = enable;
                        this.btnMoveTo.Enabled = enable;
                    }

                    if (lvProtectionRules.Items != null)
                    {
                        if (lvProtectionRules.Items.Count == 1) // If only one rule exists, disable up and down buttons
                        {
                            this.btnUp.Enabled = false;
                            this.btnDown.Enabled = false;
                            this.btnMoveTo.Enabled = false;
                        }
                        else if (lvProtectionRules.SelectedItems.Count > 0)
                        {
                            doUpDownLogic(enable);
                        }
                    }
                }
                else // disable all buttons
                {
                    this.btnEditRule.Enabled = enable;
                    this.btnDeleteRule.Enabled = enable;
                    this.btnUp.Enabled = enable;
                    this.btnDown.Enabled = enable;
                    this.btnMoveTo.Enabled = enable;
                }
            }
            else // In Filter mode, user can't up/down or move the rules. But they can still edit/view or delete the rule.
            {
                this.btnEditRule.Enabled = enable;
                this.btnDeleteRule.Enabled = enable;
                this.btnUp.Enabled = false;
                this.btnDown.Enabled = false;
                this.btnMoveTo.Enabled = false;
            }

            if (multiSelect)
            {
                this.btnEditRule.Enabled = false;
            }

            if (enableAddBtn)
            { // forced setting for turning on add button
                this.btnAddRule.Enabled = true;
            }
        }

        /// <summary>
        /// Up is off when the first selected row is the top row, Down when the last selected row is
        /// the bottom row; otherwise each follows enable.
        /// </summary>
        private void doUpDownLogic(bool enable)
        {
            if (lvProtectionRules.SelectedItems[0] == lvProtectionRules.Items[0]) 
            {
                this.btnUp.Enabled = false;
            }
            else
            {
                this.btnUp.Enabled = enable;
            }

            if (lvProtectionRules.SelectedItems[lvProtectionRules.SelectedItems.Count - 1] == lvProtectionRules.Items[lvProtectionRules.Items.Count - 1])
            {
                this.btnDown.Enabled = false;
            }
            else
            {
                this.btnDown.Enabled = enable;
            }
        }

        /// <summary>
        /// With a filter already active the full list is restored first, so the new text searches
        /// all rules rather than the previous result.
        /// </summary>
        private void filterResults(string filter)
        {
            if (_filterMode)
            {
                populateListViewWithOrderedRules(false);
            }

            Dictionary<int, CellMetadataHandler.RuleObject> filteredRules = new Dictionary<int, CellMetadataHandler.RuleObject>();
            foreach (ListViewItem item in lvProtectionRules.Items)
            {
                // Checks visible columns from 1 on, case-insensitively by substring, so hidden
                // columns (width 0) and the order column are skipped. A rule is added once, at its
                // first matching cell. Example: the filter nor matches a cell reading North.
                for (int i = 1; i < lvProtectionRules.Columns.Count; i++)
                {
                    if ((lvProtectionRules.Columns[i].Width != 0) && (item.SubItems[i].Text.ToLower().IndexOf(filter.ToLower()) >= 0))
                    {
                        int ruleId = (int)item.Tag;
                        if (filteredRules.ContainsKey(ruleId))
                        {
                            break;
                        }

                        filteredRules.Add(ruleId, _rules[ruleId]);
                        break;
                    }
                }
            }

            populateListViewWithOrderedRules(false, filteredRules);

            // _filterMode is set only after the rebuild; the edit target and the row buttons are
            // cleared.
            _existingRule = null;
            _filterMode = true;

            resetButtons(false);
        }

        private void lvProtectionRules_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // One selected row: row buttons on, and Add on unless read-only.
            if (lvProtectionRules.SelectedItems.Count == 1)
            {
                resetButtons(true);
                if (!_readOnly)
                {
                    this.btnAddRule.Enabled = true;
                }

                int position = this.lvProtectionRules.SelectedItems[0].Index;
                int id = (int)this.lvProtectionRules.SelectedItems[0].Tag;
                if (ruleCreationMode)
                { // Skip logic that is not required while committing to new rule (we can call hasBeenUpdated flag and avoid creating new rule)
                    // Eg : add new member to panel, select list view item then hit Add Rule button
                    // In case of Edit Rule, updation of panel will alter SelectedIndexChanged event that will insert duplicate item in listview.
                    this.btnAddRule.Enabled = false;
                    resetButtons(false);
                    ruleCreationMode = false;
                    return;
                }
            }
            else if (lvProtectionRules.SelectedItems.Count > 1)
            {
                resetButtons(true, true, true);
                return;
            }
            else
            {
                // No selection: Add on unless read-only, row buttons off.
                if (!_readOnly)
                {
                    this.btnAddRule.Enabled = true;
                }
                resetButtons(false);
            }
        }

        private void lvProtectionRules_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Double-click edits, or in read-only mode views, the first selected row.
            this.btnEditRule_Click(sender, e);
        }

        /// <summary>
        /// Prepares the member panel for a new rule and opens it; createOrEditRule makes a new rule
        /// only while _existingRule is null.
        /// </summary>
        private void btnAddRule_Click(object sender, System.EventArgs e)
        {
            if (_readOnly)
            {
                return;
            }

            _protMemberPanel.updateDGVMembers(true);
            ruleCreationMode = true;

            showProtectionMemberPanelDialog();
        }

        /// <summary>
        /// Has no read-only check, since it only opens the panel filled from the rule. The rule
        /// object from _rules becomes _existingRule, so a commit from the panel rewrites that
        /// object in place.
        /// </summary>
        private void btnEditRule_Click(object sender, System.EventArgs e)
        {
            if (lvProtectionRules.SelectedItems.Count > 0)
            {
                int ruleId = (int)this.lvProtectionRules.SelectedItems[0].Tag;

                _existingRule = new CellMetadataHandler.RuleObject();
                _existingRule.memsPerDim = new Dictionary<string, Member[]>();
                _existingRule.memRulesPerDim = new Dictionary<string, byte[]>();
                _existingRule = _rules[ruleId];

                this.ruleCreationMode = true;
                _protMemberPanel.updatePanelUsingRule(_existingRule);
                this.showProtectionMemberPanelDialog();
            }
        }

        /// <summary>
        /// Removes rules after confirmation. An original rule's id is queued in _deletedRules; a
        /// rule created in this session is dropped from the pending lists so nothing is sent for
        /// it.
        /// </summary>
        private void btnDeleteRule_Click(object sender, System.EventArgs e)
        {
            if (_readOnly)
            {
                return;
            }

            if (_rules != null && _rules.Count > 0)
            {
                if (lvProtectionRules.SelectedItems.Count == 1)
                {
                    int ruleId = (int)this.lvProtectionRules.SelectedItems[0].Tag;
                    // Creating rule received from map for displaying rule order and deleting rule
                    _existingRule = new CellMetadataHandler.RuleObject();
                    _existingRule.memsPerDim = new Dictionary<string, Member[]>();
                    _existingRule.memRulesPerDim = new Dictionary<string, byte[]>();
                    _existingRule = _rules[ruleId];
                    DialogResult dr = AppMessageBox.Show(String.Format(_rm.GetString("ConfirmDeleteRule"), _existingRule.order), String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (dr.CompareTo(DialogResult.Yes) == 0)
                    {
                        int newRuleId = _existingRule.ruleId;
                        if (_originalRules.ContainsKey(newRuleId))
                        {
                            _deletedRules.Add(newRuleId);
                        }
                        else
                        {
                            if (_newRules.ContainsKey(newRuleId))
                            {
                                _newRules.Remove(newRuleId);
                            }
                            if (_updatedRules.ContainsKey(newRuleId))
                            {
                                _updatedRules.Remove(newRuleId);
                            }
                        }

                        // The rule leaves _rules before its row is removed so column widths are
                        // recomputed without it, and setOrder closes the gap: deleting order 2 of
                        // 4 leaves orders 1, 2 and 3.
                        _rules.Remove(newRuleId); // Actual Change
                        updateListView(_existingRule, DELETE);
                        setOrder();
                        lvProtectionRules.SelectedItems.Clear();
                        _existingRule = null;
                        resetButtons(true);
                    }
                    else
                    {
                        resetButtons(true);
                        _existingRule = null;
                    }
                }
                else if (lvProtectionRules.SelectedItems.Count > 1)
                {
                    DialogResult dr = AppMessageBox.Show(String.Format(_rm.GetString("ConfirmDeleteRules"), this.lvProtectionRules.SelectedItems.Count), String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (dr.CompareTo(DialogResult.Yes) == 0)
                    {
                        // Ids are read from the selection while it is unchanged; one rebuild with
                        // renumbering then replaces the rows.
                        for (int i = 0; i < this.lvProtectionRules.SelectedItems.Count; i++)
                        {
                            int ruleId = (int)this.lvProtectionRules.SelectedItems[i].Tag;
                            if (_originalRules.ContainsKey(ruleId))
                            {
                                _deletedRules.Add(ruleId);
                            }
                            else
                            {
                                if (_newRules.ContainsKey(ruleId))
                                {
                                    _newRules.Remove(ruleId);
                                }
                                if (_updatedRules.ContainsKey(ruleId))
                                {
                                    _updatedRules.Remove(ruleId);
                                }
                            }

                            _rules.Remove(ruleId);
                        }
                        populateListViewWithOrderedRules();
                        _existingRule = null;
                        resetButtons(false);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selection to the typed position. Rows between the old and new places change
        /// order, so each original rule among them is recorded as updated. Example: selection at 5
        /// with target 2 marks rows 2 to 5; selection at 1 with target 4 marks rows 1 to 3.
        /// </summary>
        private void btnMoveTo_Click(object sender, EventArgs e)
        {
            if (_readOnly)
            {
                return;
            }

            this.lvProtectionRules.BeginUpdate();
            int toIndex;
            if (Int32.TryParse(tbMoveTo.Text, out toIndex))
            {
                if (this.lvProtectionRules.SelectedItems == null) { return; }

                int start;
                int end;
                int selectedIndex = this.lvProtectionRules.SelectedIndices[0];
                if (selectedIndex >= toIndex)
                {
                    start = toIndex;
                    end = this.lvProtectionRules.SelectedIndices[this.lvProtectionRules.SelectedItems.Count - 1];
                }
                else
                {
                    start = selectedIndex;
                    end = toIndex - 1;
                }
                for (int i = start; i <= end; i++)
                {
                    int ruleId = (int)lvProtectionRules.Items[i].Tag;
                    if (_originalRules.ContainsKey(ruleId) && !_updatedRules.ContainsKey(ruleId))
                    {
                        _updatedRules.Add(ruleId, _rules[ruleId]);
                    }
                }
                Helper.listViewMoveItemAfter(this.lvProtectionRules, toIndex);
            }
            this.lvProtectionRules.EndUpdate();
            // Writes the new row positions into the rules' orders.
            setOrder();
        }

        /// <summary>
        /// Accepts a whole number from 0 to the row count that is neither a selected row's index
        /// nor one past it. Example: with row 3 selected, 3 and 4 are refused, 2 and 5 accepted.
        /// Empty text passes; other text shows the error and cancels, which keeps focus in the box.
        /// Skipped while filtering.
        /// </summary>
        private void tbMoveTo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_filterMode)
            {
                return;
            }

            int newIndex;
            bool showMessage = false;
            if (Int32.TryParse(tbMoveTo.Text, out newIndex))
            {
                if (this.lvProtectionRules.SelectedItems != null)
                {
                    if (newIndex >= 0 && newIndex <= lvProtectionRules.Items.Count)
                    {
                        ListViewItem[] selectedRules = new ListViewItem[this.lvProtectionRules.SelectedItems.Count];
                        this.lvProtectionRules.SelectedItems.CopyTo(selectedRules, 0);
                        Dictionary<int, bool> dictIndex = new Dictionary<int, bool>(selectedRules.Length);
                        for (int i = 0; i < selectedRules.Length; i++)
                        {
                            dictIndex.Add(selectedRules[i].Index, true);
                        }
                        if (!dictIndex.ContainsKey(newIndex) && !dictIndex.ContainsKey(newIndex - 1))
                        {
                            this.btnMoveTo.Enabled = true;
                        }
                        else
                        {
                            showMessage = true;
                        }
                    }
                    else
                    {
                        showMessage = true;
                    }
                }
            }
            else
            {
                if (tbMoveTo.Text != String.Empty)
                {
                    showMessage = true;
                }
            }

            if (showMessage)
            {
                this.btnMoveTo.Enabled = false;
                this.errorProvider1.SetError(tbMoveTo, String.Format(_rm.GetString("InvalidMoveIndex"), lvProtectionRules.Items.Count));
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Clears the error once validation succeeds; the Move button's Validated event is wired
        /// here too.
        /// </summary>
        private void tbMoveTo_Validated(object sender, System.EventArgs e)
        {
            this.errorProvider1.SetError(tbMoveTo, String.Empty);
        }

        /// <summary>
        /// Empty text does nothing; Clear Filter is the way out of filter mode.
        /// </summary>
        private void btnFilter_Click(object sender, System.EventArgs e)
        {
            string filterText = tbFilter.Text;
            if (String.IsNullOrEmpty(filterText)) { return; }
            this.filterResults(filterText);
        }

        /// <summary>
        /// Only a null text is flagged.
        /// </summary>
        private void tbFilter_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string filterText = tbFilter.Text;
            bool showMessage = false;
            if (filterText == null)
            {
                showMessage = true;
            }
            if (showMessage)
            {
                this.btnFilter.Enabled = false;
                this.errorProvider1.SetError(tbFilter, "Enter a valid string");
                e.Cancel = true;
            }
        }

        private void tbFilter_Validated(object sender, System.EventArgs e)
        {
            this.errorProvider1.SetError(tbFilter, String.Empty);
        }

        /// <summary>
        /// Rebuilds the full list without renumbering, since filtering did not change the stored
        /// orders.
        /// </summary>
        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            if (!this._filterMode)
            {
                return;
            }

            this._filterMode = false;
            populateListViewWithOrderedRules(false);

            _existingRule = null;
            resetButtons(true, true); // Needed to make the Add button active irrespective of selection.
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // In read-only mode OK does nothing and the dialog stays open.
            if (_readOnly)
            {
                return;
            }

            if (_rules != null)
            {
                // Saves through the controller's objects, then marks each listed table to refresh
                // its protection map, resets its query chunks and flags its view; the book of the
                // first table is refreshed once at the end.
                ProtectionMapControllerObjects fields = _pmdc.getFields();
                saveRules(fields);

                Book book = null;
                foreach (Table table in fields.tablesToRefresh)
                {
                    table.setRefreshProtectionMap(true);
                    table.getQuery().resetQueryChunks();
                    table.viewNeedsRefresh(false, false, false, false);
                    if (book == null)
                    {
                        book = table.book;
                    }
                }
                // With no tables to refresh there is no book refresh.
                if (book != null)
                {
                    book.refresh();
                }
            }

            isProtectionMapDialogOpen = false;
            _protMemberPanel.isDialogOpen = false;
            _protMemberPanel.Close();
            Close();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            reorderItems(true);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            reorderItems(false);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.closeProtectionMapDialog();
        }

        /// <summary>
        /// Opens the help topic for write or read rules; any other type opens none.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            if (_protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_WRITE)
            {
                DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_ProtectionRulesDialog + Constants.HelpFile_Extension);
            }
            else if (_protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
            {
                DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_VisibilityRulesDialog + Constants.HelpFile_Extension);
            }
        }

        /// <summary>
        /// Disables this form while the panel is up. The first time the panel is shown modally, so
        /// the call blocks until it closes; if it is already open it is reset for the current mode
        /// and brought to the front instead.
        /// </summary>
        private void showProtectionMemberPanelDialog()
        {
            _protMemberPanel.Visible = true;
            Enabled = false;
            if (!_protMemberPanel.isDialogOpen)
            {
                _protMemberPanel.ShowDialog(this);
            }
            else
            {
                _protMemberPanel.resetPanels(ruleCreationMode);
                _protMemberPanel.BringToFront();
            }
        }

        /// <summary>
        /// Creates a new rule or updates the rule being edited from the members selected in the member panel,
        /// and stores it in _rules so it can be used after dialog closes
        /// </summary>
        /// <param name="protectOrBlockChecked">flag indicating this rule is a protect rule</param>
        public void createOrEditRule(bool protectOrBlockChecked)
        {
            // Holds the updateListView mode, CREATE or EDIT, not a count.
            int numOfRules;

            if (_existingRule == null)
            {
                numOfRules = CREATE;
                _createdRule = new CellMetadataHandler.RuleObject();
                _createdRule.memsPerDim = new Dictionary<string, Member[]>();
                _createdRule.memRulesPerDim = new Dictionary<string, byte[]>();
                // A new rule is ordered last: with 3 rules it gets order 4.
                _createdRule.order = _rules.Count + 1;
            }
            else
            {
                numOfRules = EDIT;
                // Editing reuses the rule object and empties its member maps in place, so the same
                // object in _rules and in the snapshot now carries the new members.
                _existingRule.memsPerDim.Clear();
                _existingRule.memRulesPerDim.Clear();
                _createdRule = _existingRule;
            }

            _createdRule.vcubeId = _cube.Id;
            if (protectOrBlockChecked)
            {
                _createdRule.ruleType = Model.Constants.CELL_PROTECTION_PROTECT_BLOCK_RULETYPE;
            }
            else
            {
                _createdRule.ruleType = Model.Constants.CELL_PROTECTION_UNPROTECT_ALLOW_RULETYPE;
            }
            _createdRule.protectType = this._protectType;

            Dictionary<string, TreeMemberObject> mems = _protMemberPanel.getMembersSelected();
            // Only dimensions with a selection become part of the rule. The byte per member comes
            // from dictSelectedMemRules under the same id, so each selected id must also be a key
            // there or the indexer throws.
            foreach (string dimTypeCode in mems.Keys)
            {
                TreeMemberObject tmo = mems[dimTypeCode];
                if (tmo.dictSelectedMems != null && tmo.dictSelectedMems.Count > 0)
                {
                    List<Member> newMems = new List<Member>();
                    List<byte> newRules = new List<byte>();
                    foreach (int selMem in tmo.dictSelectedMems.Keys)
                    {
                        Member m = tmo.hierarchy.getMember(selMem);
                        newMems.Add(m);
                        newRules.Add(tmo.dictSelectedMemRules[selMem]);
                    }
                    _createdRule.memsPerDim.Add(tmo.hierarchy.dimensionTypeCode, newMems.ToArray());
                    _createdRule.memRulesPerDim.Add(tmo.hierarchy.dimensionTypeCode, newRules.ToArray());
                }
            }

            // On edit the old entry is removed and re-added under the same id. A new rule gets an
            // id from the current UTC time in milliseconds since the Unix epoch, cast through uint
            // to int; when _rules is empty it keeps the id it was constructed with.
            if (_rules != null && _rules.Count > 0)
            {
                if (_rules.ContainsValue(_existingRule))
                {
                    _rules.Remove(_existingRule.ruleId); // We should not remove existing rule from _dictRulesFromMap here
                }
                else
                {
                    double w = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                    _createdRule.ruleId = (int)(uint)w;
                }
            }

            int ruleId = _createdRule.ruleId;
            // Dictionary.Add throws if the id is already a key.
            _rules.Add(ruleId, _createdRule);

            // An edited original rule is queued once for update; an edited new rule is already in
            // _newRules by reference; a created rule is queued as new.
            if (numOfRules == EDIT)
            {
                if (_originalRules.ContainsKey(ruleId) && !_updatedRules.ContainsKey(ruleId))
                {
                    _updatedRules.Add(ruleId, _createdRule);
                }
            }
            else
            {
                _newRules.Add(ruleId, _createdRule);
            }

            // Cleared before the row update, so the next commit from the panel creates a rule
            // unless an edit is started again.
            _existingRule = null;
            updateListView(_createdRule, numOfRules);
            setOrder();
            lvProtectionRules.SelectedItems.Clear();
            this.btnAddRule.Enabled = true;
        }

        /// <summary>
        /// This method identifies list of created, updated and deleted rules for the current instance of the dialog
        /// and updates the form's attributes map and calls corresponding web service methods to update the server.
        /// </summary>
        /// <param name="fields">Contains Excel objects based on which map needs to be created/updated</param>
        private void saveRules(ProtectionMapControllerObjects fields)
        {
            // If the map started empty or ends empty, the whole set is written with
            // setCellProtectionRules; otherwise only the differences go out, adds first, then
            // updates, then deletes.
            bool createNew = false;
            if (_originalRules.Count == 0 || _rules.Count == 0)
            {
                createNew = true;
            }
            if (createNew)
            {
                setAllRules(fields);
            }
            else
            {
                if (_newRules.Count > 0)
                {
                    CellMetadataHandler.addCellRules(_newRules, _cube, fields.vcubeId, fields.formSetId, fields.formId, fields.spi, fields.book, this._protectType);
                }
                if (_updatedRules.Count > 0)
                {
                    CellMetadataHandler.updateCellRules(_updatedRules, _cube, fields.vcubeId, fields.formSetId, fields.formId, fields.spi, fields.book, this._protectType);
                }
                if (_deletedRules.Count > 0)
                {
                    CellMetadataHandler.deleteCellRules(_deletedRules, _cube, fields.vcubeId, fields.formSetId, fields.formId, fields.spi, fields.book, this._protectType);
                }
            }
        }

        private void setAllRules(ProtectionMapControllerObjects fields)
        {
            // Write rules use CELL_PROTECTION_ALL, read rules CELL_VISIBILITY_NON_TABLE, and any
            // other type keeps CELL_ALL.
            int dataSourceType = Model.Constants.CELL_ALL;
            if (this._protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_WRITE)
            {
                dataSourceType = Model.Constants.CELL_PROTECTION_ALL;
            }
            else if (this._protectType == Model.Constants.CELL_PROTECTION_PROTECT_TYPE_READ)
            {
                dataSourceType = Model.Constants.CELL_VISIBILITY_NON_TABLE; //Doesn't matter for already existing rules. but for correct Spud, pass it as "assignment from Non-table data"
            }
            CellMetadataHandler.setCellProtectionRules(_rules, fields.spi, _cube, dataSourceType, fields.vcubeId, fields.formId, fields.formSetId, fields.book);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The open flag is cleared on every dispose, including calls with disposing false.
            this.isProtectionMapDialogOpen = false;
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionMapDialog));
            this.iLButtons = new System.Windows.Forms.ImageList(this.components);
            this.Panel2 = new System.Windows.Forms.Panel();
            this.lblSubHeaderTop = new System.Windows.Forms.Label();
            this.lblNumRules = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnAddRule = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnEditRule = new System.Windows.Forms.Button();
            this.btnDeleteRule = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.lvProtectionRules = new System.Windows.Forms.ListView();
            this.columnHeaderRuleOrder = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRuleLevel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderProtectType = new System.Windows.Forms.ColumnHeader();
            this.lblMoveTo = new System.Windows.Forms.Label();
            this.tbMoveTo = new System.Windows.Forms.TextBox();
            this.btnMoveTo = new System.Windows.Forms.Button();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnClearFilter = new System.Windows.Forms.Button();
            this.btnFilter = new System.Windows.Forms.Button();
            this.tbFilter = new System.Windows.Forms.TextBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTipAdd = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipEdit = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipDelete = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipFilter = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipClearFilter = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipMoveAfter = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel5.SuspendLayout();
            this.panel7.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // iLButtons
            // 
            this.iLButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iLButtons.ImageStream")));
            this.iLButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.iLButtons.Images.SetKeyName(0, "ArrowMoveUp.gif");
            this.iLButtons.Images.SetKeyName(1, "ArrowMoveDown.gif");
            // 
            // Panel2
            // 
            resources.ApplyResources(this.Panel2, "Panel2");
            this.Panel2.Name = "Panel2";
            // 
            // lblSubHeaderTop
            // 
            resources.ApplyResources(this.lblSubHeaderTop, "lblSubHeaderTop");
            this.lblSubHeaderTop.Name = "lblSubHeaderTop";
            // 
            // lblNumRules
            // 
            resources.ApplyResources(this.lblNumRules, "lblNumRules");
            this.lblNumRules.Name = "lblNumRules";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.btnUp);
            this.panel5.Controls.Add(this.btnDown);
            this.panel5.Name = "panel5";
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.ImageList = this.iLButtons;
            this.btnUp.Name = "btnUp";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.ImageList = this.iLButtons;
            this.btnDown.Name = "btnDown";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnAddRule
            // 
            resources.ApplyResources(this.btnAddRule, "btnAddRule");
            this.btnAddRule.ImageList = this.imageList1;
            this.btnAddRule.MinimumSize = new System.Drawing.Size(23, 22);
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "AddRow.gif");
            this.imageList1.Images.SetKeyName(1, "Edit.gif");
            this.imageList1.Images.SetKeyName(2, "Delete.gif");
            this.imageList1.Images.SetKeyName(3, "button_Go.gif");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "Clear.ico");
            // 
            // btnEditRule
            // 
            resources.ApplyResources(this.btnEditRule, "btnEditRule");
            this.btnEditRule.ImageList = this.imageList1;
            this.btnEditRule.Name = "btnEditRule";
            this.btnEditRule.Click += new System.EventHandler(this.btnEditRule_Click);
            // 
            // btnDeleteRule
            // 
            resources.ApplyResources(this.btnDeleteRule, "btnDeleteRule");
            this.btnDeleteRule.ImageList = this.imageList1;
            this.btnDeleteRule.Name = "btnDeleteRule";
            this.btnDeleteRule.Click += new System.EventHandler(this.btnDeleteRule_Click);
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Controls.Add(this.lvProtectionRules);
            this.panel7.Controls.Add(this.lblMoveTo);
            this.panel7.Controls.Add(this.tbMoveTo);
            this.panel7.Controls.Add(this.btnMoveTo);
            this.panel7.Name = "panel7";
            // 
            // lvProtectionRules
            // 
            resources.ApplyResources(this.lvProtectionRules, "lvProtectionRules");
            this.lvProtectionRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderRuleOrder,
            this.columnHeaderRuleLevel,
            this.columnHeaderProtectType});
            this.lvProtectionRules.FullRowSelect = true;
            this.lvProtectionRules.HideSelection = false;
            this.lvProtectionRules.Name = "lvProtectionRules";
            this.lvProtectionRules.ShowItemToolTips = true;
            this.lvProtectionRules.UseCompatibleStateImageBehavior = false;
            this.lvProtectionRules.View = System.Windows.Forms.View.Details;
            this.lvProtectionRules.SelectedIndexChanged += new System.EventHandler(this.lvProtectionRules_SelectedIndexChanged);
            this.lvProtectionRules.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvProtectionRules_MouseDoubleClick);
            // 
            // columnHeaderRuleOrder
            // 
            resources.ApplyResources(this.columnHeaderRuleOrder, "columnHeaderRuleOrder");
            // 
            // columnHeaderRuleLevel
            // 
            resources.ApplyResources(this.columnHeaderRuleLevel, "columnHeaderRuleLevel");
            // 
            // columnHeaderProtectType
            // 
            resources.ApplyResources(this.columnHeaderProtectType, "columnHeaderProtectType");
            // 
            // lblMoveTo
            // 
            resources.ApplyResources(this.lblMoveTo, "lblMoveTo");
            this.lblMoveTo.Name = "lblMoveTo";
            // 
            // tbMoveTo
            // 
            resources.ApplyResources(this.tbMoveTo, "tbMoveTo");
            this.tbMoveTo.Name = "tbMoveTo";
            this.tbMoveTo.Validating += new System.ComponentModel.CancelEventHandler(this.tbMoveTo_Validating);
            this.tbMoveTo.Validated += new System.EventHandler(this.tbMoveTo_Validated);
            // 
            // btnMoveTo
            // 
            resources.ApplyResources(this.btnMoveTo, "btnMoveTo");
            this.btnMoveTo.ImageList = this.imageList1;
            this.btnMoveTo.MinimumSize = new System.Drawing.Size(24, 23);
            this.btnMoveTo.Name = "btnMoveTo";
            this.btnMoveTo.Click += new System.EventHandler(this.btnMoveTo_Click);
            this.btnMoveTo.Validated += new System.EventHandler(this.tbMoveTo_Validated);
            // 
            // Panel1
            // 
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Controls.Add(this.panel6);
            this.Panel1.Controls.Add(this.lblFilter);
            this.Panel1.Controls.Add(this.panel7);
            this.Panel1.Controls.Add(this.lblSubHeaderTop);
            this.Panel1.Controls.Add(this.panel5);
            this.Panel1.Name = "Panel1";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Controls.Add(this.btnClearFilter);
            this.panel6.Controls.Add(this.btnFilter);
            this.panel6.Controls.Add(this.tbFilter);
            this.panel6.Controls.Add(this.btnAddRule);
            this.panel6.Controls.Add(this.btnEditRule);
            this.panel6.Controls.Add(this.btnDeleteRule);
            this.panel6.Name = "panel6";
            // 
            // btnClearFilter
            // 
            resources.ApplyResources(this.btnClearFilter, "btnClearFilter");
            this.btnClearFilter.ImageList = this.imageList1;
            this.btnClearFilter.Name = "btnClearFilter";
            this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
            // 
            // btnFilter
            // 
            resources.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.ImageList = this.imageList1;
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // tbFilter
            // 
            resources.ApplyResources(this.tbFilter, "tbFilter");
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.Validating += new System.ComponentModel.CancelEventHandler(this.tbFilter_Validating);
            this.tbFilter.Validated += new System.EventHandler(this.tbFilter_Validated);
            // 
            // lblFilter
            // 
            resources.ApplyResources(this.lblFilter, "lblFilter");
            this.lblFilter.Name = "lblFilter";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.btnHelp);
            this.panel3.Controls.Add(this.btnOK);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Name = "panel3";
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
            // toolTipAdd
            // 
            this.toolTipAdd.ShowAlways = true;
            // 
            // toolTipEdit
            // 
            this.toolTipEdit.ShowAlways = true;
            // 
            // toolTipDelete
            // 
            this.toolTipDelete.ShowAlways = true;
            // 
            // toolTipFilter
            // 
            this.toolTipFilter.ShowAlways = true;
            // 
            // toolTipClearFilter
            // 
            this.toolTipClearFilter.ShowAlways = true;
            // 
            // toolTipMoveAfter
            // 
            this.toolTipMoveAfter.ShowAlways = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // ProtectionMapDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblNumRules);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.panel3);
            this.MaximizeBox = false;
            this.Name = "ProtectionMapDialog";
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
