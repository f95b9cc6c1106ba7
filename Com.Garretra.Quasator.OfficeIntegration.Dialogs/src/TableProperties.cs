/*
 * Builds a tabbed properties form for one table, with pages chosen by the kind of table. A
 * writable ordinary table gets a data-entry page. Every table gets a slicer page filled from its
 * slicer settings and query. A supplemental table also gets accounts and measure-members pages
 * built from its source table. Each added page is walked recursively so that edits enable OK.
 * apply copies the page values back onto the table, so it needs the pages made by the table
 * constructor.
 */
using System;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The properties dialog of a table: its pages are the data-entry options, the slicer layout
    /// and shared slicers, and for a supplemental table its accounts and measure members (wizard
    /// steps hosted outside the wizard). OK stays disabled until a page reports a change through
    /// setOK; apply then writes the pages to the table.
    /// </summary>
    public class TableProperties : Form
    {
        /// <summary>
        /// Kept from Helper.addOKCancelButtons so setOK can enable it later.
        /// </summary>
        private Button _btnOK;
        private Table _table;
        private TabControl _tabs;
        /// <summary>
        /// Null for a read-only or supplemental table, which is why apply checks it before use.
        /// </summary>
        private DataEntryPanel _dataEntryPanel;
        private SharedSlicerPanel _sharedSlicerPanel;
        /// <summary>
        /// Set, with _measureMembersStep, only for a supplemental table; apply reads both only in
        /// that case.
        /// </summary>
        private SupplementalTableAccountsStep _accountsStep;
        private SupplementalTableMeasureMembersStep _measureMembersStep;

        public TableProperties()
        {
            _btnOK = Helper.addOKCancelButtons(this);
            _btnOK.Enabled = false;
        }

        public TableProperties(Table table, bool budgetCreateMode, bool budgetEditMode) : this()
        {
            _table = table;
            // The window title is the book's user-facing name for the table.
            Text = table.book.getUserTableName(table.name);
            Width = 640;
            Height = 560;
            StartPosition = FormStartPosition.CenterParent;
            _tabs = new TabControl();
            _tabs.Dock = DockStyle.Fill;
            Controls.Add(_tabs);
            // Windows Forms docks from the back of the z-order, so bringing the fill control to
            // the front makes it take only the space left by the other docked controls.
            _tabs.BringToFront();

            SupplementalTable suppTable = table as SupplementalTable;
            // Data entry is offered only for a writable table that is not supplemental.
            if (!table.readOnly && suppTable == null)
            {
                _dataEntryPanel = new DataEntryPanel(table, budgetCreateMode);
                addPage("Data Entry", _dataEntryPanel);
            }
            _sharedSlicerPanel = new SharedSlicerPanel();
            _sharedSlicerPanel.setSlicerPanelFields(table.book, table.getQuery().cube, table, table.getSharedSlicers());
            QueryChunk slicers = table.getQuery().slicerQueryChunk;
            // A query without a slicer chunk counts as zero slicers.
            _sharedSlicerPanel.setSlicerCount(slicers == null ? 0 : slicers.hierarchies.Length);
            _sharedSlicerPanel.Spacer = table.slicersSpacer;
            // The table stores the location as a string, matched without regard to case. apply
            // writes it back with ToString, so the value round-trips. A string that names no
            // DimensionsLoc value makes Enum.Parse throw.
            _sharedSlicerPanel.dimLoc = (SlicerChunk.DimensionsLoc)Enum.Parse(typeof(SlicerChunk.DimensionsLoc), table.slicersDimensionsLoc, true);
            _sharedSlicerPanel.orientation = table.slicersHorizontal;
            _sharedSlicerPanel.Threshold = table.slicersWrapThreshold;
            // Layout editing is always on; shared slicers are added only when
            // isSharedSlicerSupported allows them for these modes, this book and this table.
            _sharedSlicerPanel.EnableSlicerLayout();
            if (SharedSlicerPanel.isSharedSlicerSupported(budgetCreateMode, budgetEditMode, table.book, table))
            {
                _sharedSlicerPanel.EnableSharedSlicers();
            }
            addPage("Slicers", _sharedSlicerPanel);

            if (suppTable != null)
            {
                // The source table supplies the query and cube that both supplemental pages work
                // from.
                OlapTable source = suppTable.getSourceTable();
                _accountsStep = new SupplementalTableAccountsStep();
                _accountsStep.sourceTable = source;
                _accountsStep.sourceQuery = source.getQuery();
                _accountsStep.suppTable = suppTable;
                addPage("Accounts", _accountsStep);
                _accountsStep.populateLV();
                // The detail and measure hierarchies are looked up in the source cube by the
                // dimension type codes of the supplemental table's own hierarchies.
                _measureMembersStep = new SupplementalTableMeasureMembersStep(source, suppTable.getSupplementalDataProviderInterface(),
                    source.getCube().getHierarchyByDimensionType(suppTable.getDetailHierarchy().dimensionTypeCode),
                    source.getCube().getHierarchyByDimensionType(suppTable.getMeasureHierarchy().dimensionTypeCode));
                _measureMembersStep.sdme = suppTable.getSupplementalDataModelEnvironment();
                _measureMembersStep.sdue = suppTable.getSupplementalDataUserEnvironment();
                addPage("Measure Members", _measureMembersStep);
                _measureMembersStep.populateTV();
            }
        }

        /// <summary>
        /// A page changed something: OK may now be pressed.
        /// </summary>
        public void setOK()
        {
            _btnOK.Enabled = true;
        }

        /// <summary>
        /// Writes the pages to the table: data-entry options, slicer layout and shared slicers,
        /// supplemented accounts and measure members.
        /// </summary>
        public void apply()
        {
            if (_dataEntryPanel != null)
            {
                _dataEntryPanel.checkForWritableParentChange();
            }
            // All slicer values are copied whether or not they changed.
            _table.slicersSpacer = _sharedSlicerPanel.Spacer;
            _table.slicersWrapThreshold = _sharedSlicerPanel.Threshold;
            _table.slicersDimensionsLoc = _sharedSlicerPanel.dimLoc.ToString();
            _table.slicersHorizontal = _sharedSlicerPanel.orientation;
            _table.setSharedSlicers(_sharedSlicerPanel.sharedSlicerTable);
            SupplementalTable suppTable = _table as SupplementalTable;
            if (suppTable != null)
            {
                suppTable.setMeasureMembers(_measureMembersStep.getMeasureMembers(), false);
                // A null account list leaves the table's supplemented accounts untouched.
                if (_accountsStep.getAccMembers() != null)
                {
                    // True when every row is checked: 5 of 5 gives true, 4 of 5 false, and an
                    // empty list (0 of 0) also true.
                    suppTable.isEverythingSupplemented = _accountsStep.lvAccounts.CheckedItems.Count == _accountsStep.lvAccounts.Items.Count;
                    suppTable.refreshSupplementedAccounts(_accountsStep.getAccMembers());
                }
            }
        }

        /// <summary>
        /// Adds the page on its own tab; any change of a box, list or number on it enables OK.
        /// </summary>
        private void addPage(string title, Control page)
        {
            TabPage tab = new TabPage(title);
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            _tabs.TabPages.Add(tab);
            // Events are hooked once the page is in its tab.
            watchChanges(page);
        }

        /// <summary>
        /// Only controls present at this call are hooked, so controls a page adds later do not
        /// enable OK.
        /// </summary>
        private void watchChanges(Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c is CheckBox)
                {
                    ((CheckBox)c).CheckedChanged += delegate { setOK(); };
                }
                else if (c is RadioButton)
                {
                    ((RadioButton)c).CheckedChanged += delegate { setOK(); };
                }
                else if (c is ComboBox)
                {
                    ((ComboBox)c).SelectedIndexChanged += delegate { setOK(); };
                }
                else if (c is NumericUpDown)
                {
                    ((NumericUpDown)c).ValueChanged += delegate { setOK(); };
                }
                // Recursion also covers controls nested inside panels and group boxes, including
                // inside the matched controls themselves.
                watchChanges(c);
            }
        }
    }
}
