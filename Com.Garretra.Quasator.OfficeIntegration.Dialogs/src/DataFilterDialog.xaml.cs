using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public partial class DataFilterDialog : System.Windows.Controls.UserControl
    {
        private Query _query = null;
        private Table _table = null;
        private FilterSelectorHelperInterface _fshi = null;
        private DataFilter _dataFilter = null;
        /// <summary>
        /// Kept parallel to _dataFilter.filters: index i in both lists is the same filter, so every
        /// add and remove must touch both lists in the same order.
        /// </summary>
        private List<SliceTransform> _dataFilterSliceTransforms = new List<SliceTransform>();
        /// <summary>
        /// Dimension type ids absent from the first filter's selected dims; passed to the rank
        /// filter wizard and rebuilt by checkExcludedDims.
        /// </summary>
        private List<int> _excludeDims = new List<int>();
        public System.Windows.Forms.Form ownerForm = null;

        /// <summary>
        /// We need to pass table object and DataFilter object to DataFilterDialog to
        /// populate the filters on the UI.
        /// </summary>
        /// <param name="table">Table object</param>
        /// <param name="dfuInfo">DataFilter object</param>
        /// <param name="fshi">Filter selector helper</param>
        public DataFilterDialog(Table table, DataFilterUserInfo dfuInfo, FilterSelectorHelperInterface fshi)
        {
            _table = table;
            _query = table.getQuery();
            _fshi = fshi;
            InitializeComponent();
            setupDialog(dfuInfo);
        }

        private void setupDialog(DataFilterUserInfo dfuInfo)
        {
            // A fresh filter with an empty collection is the default; it is replaced when the
            // caller passes an existing DataFilter.
            _dataFilter = new DataFilter(_query, _fshi, new RankFilterInfo());
            _dataFilter.filters = new System.Collections.ObjectModel.ObservableCollection<DataFilterInfo>();
            // An existing DataFilter only rebuilds the transform list from its filters, while a
            // new one reads the query's stored filters and starts with the first logical operator.
            if (dfuInfo != null && dfuInfo is DataFilter)
            {
                _dataFilter = (DataFilter)dfuInfo;
                if (_dataFilter != null && _dataFilter.filters != null && _dataFilter.filters.Count > 0)
                {
                    addFilters();
                }
            }
            else
            {
                _dataFilter.logicalOperator = DataFilter.LogicalOperators[0];
                createDataFilter(_query.dataFilters);
            }
            // Must run after the filters are loaded, since it reads filters[0].
            checkExcludedDims();
            sp.DataContext = _dataFilter;
            lvFilters.ItemsSource = _dataFilter.filters;
            cbLogicalOperators.ItemsSource = DataFilter.LogicalOperators;
        }

        /// <summary>
        /// This function converts a collection of SliceTransforms created from JSON data into a
        /// collection of DataFilterInfo objects.
        /// </summary>
        /// <param name="dataFilters">SliceTransforms[] object that defines a DataFilter</param>
        private void createDataFilter(SliceTransforms[] dataFilters)
        {
            if (dataFilters == null || dataFilters.Length == 0)
            {
                return;
            }
            List<string> logicalOperatorsList = Enum.GetNames(typeof(SliceTransformsLogicalOperator.LogicalOperator)).ToList();
            foreach (SliceTransforms dataFilter in dataFilters)
            {
                if (dataFilter != null && dataFilter.root != null)
                {
                    if (dataFilter.root is SliceTransformsLogicalOperator)
                    {
                        SliceTransformsLogicalOperator root = (SliceTransformsLogicalOperator)dataFilter.root;
                        // Operator names map to DataFilter.LogicalOperators by position, so both
                        // lists must stay in the same order; an unknown name keeps the current
                        // operator.
                        int index = logicalOperatorsList.IndexOf(root.logicalOperator);
                        if (index != -1)
                        {
                            _dataFilter.logicalOperator = DataFilter.LogicalOperators[index];
                        }
                        foreach (SliceTransformsTreeNode child in root.children)
                        {
                            // Every child of a logical operator root is expected to be a
                            // DataFilterSliceTransform; any other node type throws here.
                            DataFilterSliceTransform dfst = (DataFilterSliceTransform)child;
                            addFilter(createDataFilterInfo(dfst), dfst);
                        }
                    }
                    else if (dataFilter.root is DataFilterSliceTransform)
                    {
                        DataFilterSliceTransform dfst = (DataFilterSliceTransform)dataFilter.root;
                        addFilter(createDataFilterInfo(dfst), dfst);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new instance of a Rank Filter using prepopulation data, if requested.
        /// </summary>
        /// <param name="prepopulate">Indicates if existing filter should be prepopulated in the Data Filter on the UI.</param>
        private DataFilterInfo createDataFilterInfo(Boolean prepopulate)
        {
            // New filters reuse the axis of the first filter so all filters in one Data Filter
            // share an axis; only the first filter takes its axis from the wizard result.
            if (_dataFilter.filters.Count > 0)
            {
                _dataFilter.userInfo.axisSelected = _dataFilter.filters[0].userInfo.axisSelected;
            }

            DataFilterInfo dfi = _fshi.buildRankFilter(true, _table, prepopulate, _excludeDims);
            if (_dataFilter.filters.Count == 0)
            {
                _dataFilter.userInfo.axisSelected = dfi.userInfo.axisSelected;
            }
            dfi.userInfo.excludedDims = _excludeDims;

            // Only applies when filters already exist and some dims are excluded: unselected
            // members are marked as requiring a selection rather than left as "no member".
            if (_dataFilterSliceTransforms.Count > 0 && _excludeDims.Count > 0)
            {
                //One slicer in Data Filter and one or more slicers have been removed by the user.
                if (_dataFilter.userInfo.axisSelected == Model.Constants.Axis.Column)
                {
                    dfi.Hierarchies = dfi.colSlicerHierarchies;
                }
                foreach (HierarchyContainer hc in dfi.Hierarchies)
                {
                    if (hc.selectedMemDisplayString == DataFilterWizard.NoMemberSelected)
                    {
                        //If this is a new Data Filter and someone removed all slicers except one, the selectMember will be NoMemberSelected.
                        hc.selectedMemDisplayString = DataFilterWizard.SelectionRequired;
                    }
                }
            }
            return dfi;
        }

        /// <summary>
        /// Creates a new instance of a Rank Filter using prepopulation.
        /// </summary>
        /// <param name="dfst">Existing DataFilterSliceTransform to prepopulate Data Filter on UI.</param>
        private DataFilterInfo createDataFilterInfo(DataFilterSliceTransform dfst)
        {
            // Built without prepopulation and then filled from the stored transform, so the
            // existing filter's values win.
            DataFilterInfo dfi = createDataFilterInfo(false);
            dfi.prepopulate(dfst, _table);
            return dfi;
        }

        /// <summary>
        /// This function adds search filters to the UI when a Data Filter dialog is opened.
        /// </summary>
        private void addFilters()
        {
            foreach (DataFilterInfo dfInfo in _dataFilter.filters)
            {
                if (dfInfo != null)
                {
                    // Only the transform list is rebuilt here because the filters collection
                    // already holds these entries; null entries are skipped, which would break
                    // index parity with the filters list.
                    _dataFilterSliceTransforms.Add(dfInfo.getRankOrFilter(_table));
                }
            }
        }

        /// <summary>
        /// This function adds a search filter to the UI.
        /// </summary>
        /// <param name="dfInfo">New DataFilterInfo</param>
        /// <param name="dfst">DataFilterSliceTransform</param>
        private void addFilter(DataFilterInfo dfInfo, SliceTransform dfst = null)
        {
            _dataFilter.filters.Add(dfInfo);
            if (dfst == null)
            {
                // A transform is derived from the filter only when the caller supplied none.
                dfst = dfInfo.getRankOrFilter(_table);
            }
            _dataFilterSliceTransforms.Add(dfst);
        }

        /// <summary>
        /// This function adds dimension types to the exclude dim list if they are not referenced in the currently selected Data Filter.
        /// This is necessary due to the complexities of editing a Data Filter and duplicating existing axis from one Data Filter to another.
        /// </summary>
        private void checkExcludedDims()
        {
            // Cleared first so a deleted or changed first filter leaves no stale ids; with no
            // filters the list stays empty.
            _excludeDims.Clear();
            if (_dataFilter.filters.Count > 0)
            {
                //Comparing existing dims in query with Data Filter dims.  if the dim is not in the Data Filter we need to exclude it.
                //These excluded dims will be passed to the Rank Filter wizard.
                foreach (QueryHierarchy qh in _query.getQueryHierarchies())
                {
                    int qhDimTypeId = qh.getDimTypeId(_query);
                    // Built only as a lookup key; the match in SelectedDims relies on
                    // HierarchyContainer equality, presumably by dim type id.
                    HierarchyContainer hc = new HierarchyContainer(qhDimTypeId, "", 0, "", Model.Constants.Axis.Row, false);
                    if (!_dataFilter.filters[0].SelectedDims.Contains(hc))
                    {
                        _excludeDims.Add(qhDimTypeId);
                    }
                }
            }
        }

        /// <summary>
        /// This function returns the Data Filter (as a SliceTransforms object).
        /// </summary>
        public SliceTransforms getFilter()
        {
            if (_dataFilterSliceTransforms.Count > 0)
            {
                SliceTransforms root = new SliceTransforms();
                SliceTransformsTreeNode child = null;

                // A single filter becomes the root directly; two or more are wrapped in a logical
                // operator node. An empty list returns null.
                if (_dataFilterSliceTransforms.Count == 1)
                {
                    child = (DataFilterSliceTransform)_dataFilterSliceTransforms[0];
                }
                else
                {
                    SliceTransformsLogicalOperator tmpRoot = new SliceTransformsLogicalOperator();
                    // Converts the display operator to the enum name at the same position, e.g.
                    // display index 1 picks the second enum name.
                    string logicalOperator = Enum.GetNames(typeof(SliceTransformsLogicalOperator.LogicalOperator))[DataFilter.LogicalOperators.IndexOf(_dataFilter.logicalOperator)];
                    tmpRoot.logicalOperatorEnum = (SliceTransformsLogicalOperator.LogicalOperator)Enum.Parse(typeof(SliceTransformsLogicalOperator.LogicalOperator), logicalOperator);
                    tmpRoot.children = (SliceTransformsTreeNode[])_dataFilterSliceTransforms.ToArray();
                    child = tmpRoot;
                }
                root.root = child;
                root.name = "DataFilter1";
                return root;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The Add and Edit handlers hand the DataFilter state to the wizard and close this dialog;
        /// the wizard reopens it afterwards.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            DataFilterInfo dfi = createDataFilterInfo(true);
            _dataFilter.currentFilter = dfi;
            _dataFilter.editRule = false;
            _dataFilter.prepopulateEditedRule = false;
            dfi.fshi.showRankFilterWizard(true, _dataFilter);
            //Rank filter dialog is now hidden and will be brought up again by DataFilterWizard called above.
            //Close Data Filter dialog now.
            this.ownerForm.Close();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (lvFilters.SelectedItem != null)
            {
                DataFilterInfo dfi = _dataFilter.filters[lvFilters.SelectedIndex];
                // With one filter, leftover excluded dims would mislead the wizard when it
                // determines the axis of the filter being edited.
                if (_dataFilterSliceTransforms.Count == 1)
                {
                    //If there is only one filter then there shouldn't be any excluded Dims for this filter.
                    //Any remaining excluded Dims will throw off the logic using these try to determine the axis
                    //for the filter being edited.
                    _excludeDims.Clear();
                }
                _dataFilter.currentFilter = createDataFilterInfo((DataFilterSliceTransform)_dataFilterSliceTransforms[lvFilters.SelectedIndex]);
                _dataFilter.editRule = true;
                _dataFilter.prepopulateEditedRule = false;
                // Tells the wizard which slot to replace when the edited filter comes back.
                _dataFilter.editIndex = lvFilters.SelectedIndex;
                _dataFilter.currentFilter.fshi.showRankFilterWizard(true, _dataFilter);
                //Rank filter dialog is now hidden and will be brought up again by DataFilterWizard called above.
                //Close Data Filter dialog now.
                this.ownerForm.Close();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (lvFilters.SelectedItem != null)
            {
                int index = lvFilters.SelectedIndex;
                // Both parallel lists are removed at the same index, then exclusions are
                // recomputed because the first filter may have changed.
                _dataFilter.filters.RemoveAt(index);
                _dataFilterSliceTransforms.RemoveAt(index);
                checkExcludedDims();
            }
        }

        private void btnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            if (GARRETRA.FM.Common.AppMessageBox.Show(DataFilterWizard.ResMgr.GetString("ConfirmDeleteAllFilters"), "",
                System.Windows.Forms.MessageBoxButtons.YesNo,System. Windows.Forms.MessageBoxIcon.Question) ==System. Windows.Forms.DialogResult.Yes)
            {
                _dataFilter.filters.Clear();
                _dataFilterSliceTransforms.Clear();
            }
            // Runs even when the user answers No; the recomputation is harmless then.
            checkExcludedDims();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult must be set before Close so the caller sees the outcome.
            this.ownerForm.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ownerForm.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.ownerForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ownerForm.Close();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            String helpTopic = Constants.HelpTopic_WinDataFilters;
            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + helpTopic + Constants.HelpFile_Extension);
        }
    }
}
