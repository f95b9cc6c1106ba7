/*
 * Drives the step of the data filter and rank wizard in which the user picks, for each hierarchy
 * on the chosen axis, either all members or one member. The constructor reads the shared
 * DataFilterInfo, and setupDialog chooses which hierarchy list (_hierarchies) to show: the main
 * lists, or for the comparator step a list rebuilt from the main selection. Picks in the member
 * tree and clicks on the radio buttons write the display string and member id straight into the
 * shared HierarchyContainer objects. Each change then calls checkNextEnabled, whose result goes to
 * toggleNextBtn.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Interaction logic for DataFilterBuildCrossing.xaml
    /// </summary>
    public partial class DataFilterBuildCrossing : BaseFilterWizardStep
    {
        /// <summary>
        /// Shared wizard state; the lists and selections changed here are the same objects that the
        /// later wizard steps read.
        /// </summary>
        private DataFilterInfo _dfInfo;
        /// <summary>
        /// The hierarchy list that is bound to lvDimensions right now; it is replaced by one of
        /// _dfInfo's lists whenever the axis or the step changes.
        /// </summary>
        private ObservableCollection<HierarchyContainer> _hierarchies = new ObservableCollection<HierarchyContainer>();

        private Boolean _isFilter;
        private Boolean _isComparatorStep;
        /// <summary>
        /// Dimension type id of the cube's frequency hierarchy; in the comparator step it is copied
        /// from the main selection and cannot be edited.
        /// </summary>
        private int _frequencyDimTypeId;
        public DataFilterBuildCrossing(DataFilterInfo dfInfo, Boolean isComparatorStep, DataFilterCrossingStep callerStep)
        {
            this._dfInfo = dfInfo;
            this._isFilter = dfInfo.isFilter;
            this._isComparatorStep = isComparatorStep;
            this.callerStep = callerStep;
            this._frequencyDimTypeId = this._dfInfo.query.cube.getFrequencyHierarchy().dimensionTypeId;
            
            // Sends data-binding trace output at every level to the console as well.
            WpfControlLibrary1.BindingErrorTraceListener.SetTrace();
            PresentationTraceSources.DataBindingSource.Listeners.Add(new
            ConsoleTraceListener());
            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.All;
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // A failure to load the XAML is only logged, and construction goes on, so named
                // controls may be null afterwards; the handlers below check them for null.
                Global.DebugMessage(e.Message + e.StackTrace, Global.DebugMessageLevel.Info);
            }
            
            this.setupDialog();
        }
     
        /// <summary>
        /// checks if Next button is enabled or not
        /// </summary>
        /// <returns></returns>
       public Boolean checkNextEnabled()
        {
            // In the main step, Next needs at least one hierarchy and no dimension still requiring
            // a selection. The comparator step needs only the second test, and it returns before
            // the crossing check below.
            if (!_isComparatorStep)
            {
                if (_hierarchies.Count <= 0) { return false; }
                if (_dfInfo.getRequiredDims().Count > 0) { return false; } 
            }
            else
            {
                if (_dfInfo.Comparator.getRequiredDims().Count > 0) { return false; }
                else
                {
                    toggleFinishBtn(true);
                    return true;
                }
            }

            // A crossing comparator is complete only when it has as many selected dimensions as
            // the main filter and none of them still needs a member. For example, 3 main and 2
            // comparator dimensions passes false to toggleFinishBtn, but Next is still reported as
            // enabled.
            if (_dfInfo.Comparator != null && _dfInfo.Comparator.ComparatorIsCrossing)
            {
                if (_dfInfo.SelectedDims.Count != _dfInfo.Comparator.SelectedDims.Count)
                {
                    toggleFinishBtn(false);
                }
                else if (_dfInfo.SelectedDims.Count == _dfInfo.Comparator.SelectedDims.Count && _dfInfo.Comparator.getRequiredDims().Count > 0)
                {
                    toggleFinishBtn(false);
                }
                else
                {
                    toggleFinishBtn(true);
                }
            }
            return true;
            
        }


        private void setupDialog()
        {
            //default
            FilterAll.IsChecked = true;
            // Radio buttons are set before the lists are bound, so the Checked handlers they raise
            // see the initial state.
            filterAxis.DataContext = _dfInfo;
            if (!_isComparatorStep)
            {
                _hierarchies = this._dfInfo.Hierarchies;
            }
            else
            {
                _hierarchies = this._dfInfo.Comparator.Hierarchies;
            }
            if (!_isFilter)
            {
                spOrderBy.Visibility = System.Windows.Visibility.Visible;
                spOrderBy.DataContext = _dfInfo;
            }
            else
            {
                // In a filter's comparator step the axis is fixed, and the comparator's
                // hierarchies are rebuilt to mirror the main selection.
                if (_isComparatorStep)
                {
                    filterAxis.IsEnabled = false;
                    // The old comparator entries are copied out before Clear so they can be
                    // reused, which keeps any member already chosen for them.
                    List<HierarchyContainer> source = new List<HierarchyContainer>(_dfInfo.Comparator.Hierarchies.Count);
                    source.AddRange(_dfInfo.Comparator.Hierarchies);
                    _dfInfo.Comparator.Hierarchies.Clear();
                    // Only main dimensions that have a member and lie off-table or on the selected
                    // axis are carried over. Example: A (member chosen, OffTable), B
                    // (NoMemberSelected) and C (member chosen, Column while Row is selected) give
                    // a comparator list holding only A.
                    foreach (HierarchyContainer hc in this._dfInfo.SelectedDims)
                    {
                        if (hc.selectedMemDisplayString != DataFilterWizard.NoMemberSelected)
                        {
                            if (hc.axis == Constants.Axis.OffTable || hc.axis == _dfInfo.userInfo.axisSelected)
                            {
                                if (source.Contains(hc))
                                {
                                    int i = source.IndexOf(hc);
                                    // A reused entry without a member is marked SelectionRequired
                                    // so the user must choose one for the comparator.
                                    if (source[i].selectedMemDisplayString == DataFilterWizard.NoMemberSelected)
                                    {
                                        source[i].selectedMemDisplayString = DataFilterWizard.SelectionRequired;
                                    }
                                    _dfInfo.Comparator.Hierarchies.Add(source[i]);
                                }
                                else
                                {
                                    HierarchyContainer newHC = new HierarchyContainer(hc.hierarchyDimTypeID, hc.hierarchyDisplayString, 0, DataFilterWizard.SelectionRequired, _dfInfo.userInfo.axisSelected, false);
                                    _dfInfo.Comparator.Hierarchies.Add(newHC);
                                }
                                // The frequency entry is replaced by a copy of the main container,
                                // so the comparator uses the same frequency member as the main
                                // filter.
                                if (hc.hierarchyDimTypeID == _frequencyDimTypeId)
                                {
                                    int hIndex = _dfInfo.Comparator.Hierarchies.IndexOf(hc);
                                    _dfInfo.Comparator.Hierarchies[hIndex]= new HierarchyContainer(hc.hierarchyDimTypeID, hc.hierarchyDisplayString, hc.selectedMemID, hc.selectedMemDisplayString, hc.axis, hc.isAvailableForOrderBy);
                                }

                            }
                        }
                    }
                }
            }

            if (_dfInfo.userInfo.axisSelected == Constants.Axis.Row)
            {
         
                if (RowSlicers != null)
                {
                    this.RowSlicers.IsChecked = true;
                }
               // Rows are filtered, so ordering is offered over the column hierarchies; the other
               // branch does the reverse.
               cbOrderBy.ItemsSource = _dfInfo.orderByColHierarchies;
                // orderByHierarchy is never left null: a missing value becomes
                // OrderByHierarchyNone.
                if (_dfInfo.orderByHierarchy == null)
                {
                    _dfInfo.orderByHierarchy = DataFilterInfo.OrderByHierarchyNone;
                }
            }
            else
            {
                if (ColSlicers != null)
                {
                    ColSlicers.IsChecked = true;
                }
                if (!_isComparatorStep)
                {
                    _hierarchies = this._dfInfo.colSlicerHierarchies;
                }
                cbOrderBy.ItemsSource = _dfInfo.orderByRowHierarchies;
                if (_dfInfo.orderByHierarchy == null)
                {
                    _dfInfo.orderByHierarchy = DataFilterInfo.OrderByHierarchyNone;
                }

            }

            // When there is nothing to show, unchecking RowSlicers (if it was checked) raises
            // RowSlicers_Unchecked, which switches the step to the column axis and its list.
            if (_hierarchies.Count == 0 && !_isComparatorStep)
            {
                this.RowSlicers.IsChecked = false;
            }

            // If any dimensions are excluded, the axis choice is locked.
            if ( _dfInfo.userInfo.excludedDims != null && _dfInfo.userInfo.excludedDims.Count > 0)
            {
                filterAxis.IsEnabled = false;
            }

            setBindingContext();

        }

        /// <summary>
        /// Selecting the first item raises lvDimensions_SelectionChanged, which loads that
        /// hierarchy's members into the tree.
        /// </summary>
        private void setBindingContext()
        {
            lvDimensions.ItemsSource = _hierarchies;
            if (_hierarchies.Count > 0)
            {
                spRight.DataContext = _hierarchies[0];
                lvDimensions.SelectedItem = _hierarchies[0];
            }
        }



        private void filterHierarchies(Constants.Axis axis)
        {
            // The comparator list comes from the main selection, so an axis change must not
            // replace it.
            if (_isComparatorStep)
            {
                return;
            }
            if (axis == Constants.Axis.Row)
            {
                _hierarchies = _dfInfo.rowSlicerHierarchies;
                cbOrderBy.ItemsSource = _dfInfo.orderByColHierarchies;
            }
            else
            {
                _hierarchies = _dfInfo.colSlicerHierarchies;
                cbOrderBy.ItemsSource = _dfInfo.orderByRowHierarchies;
            }

            setBindingContext();
        }



        /// <summary>
        /// On a click of FilterAll, the selected hierarchy's display string is reset to
        /// SelectionRequired. In the main step, off-table hierarchies keep their member.
        /// </summary>
        private void radioButtonStringConvert()
        {
            if (lvDimensions.SelectedItems != null && lvDimensions.SelectedItems.Count > 0
                  && lvDimensions.SelectedItems[0] != null)
            {
                HierarchyContainer hc = (HierarchyContainer)lvDimensions.SelectedItems[0];
                if (_hierarchies.Contains(hc))
                {
                    if (_isComparatorStep)
                    {
                        if (hc.selectedMemDisplayString.CompareTo(DataFilterWizard.SelectionRequired)!=0)
                        {
                            hc.selectedMemDisplayString = DataFilterWizard.SelectionRequired;
                        }
                        
                    }
                    else
                    {
                        if (hc.axis != Constants.Axis.OffTable && hc.selectedMemDisplayString.CompareTo(DataFilterWizard.SelectionRequired) != 0)
                        {
                            hc.selectedMemDisplayString = DataFilterWizard.SelectionRequired;
                        }
                    }
                }

            }

        }
        
        private void lvDimensions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used; a pure deselection leaves the right panel as it
            // was.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                HierarchyContainer hc = (HierarchyContainer)e.AddedItems[0];
                Dictionary<int, ObservableCollection<HierarchicalMemberInfo>> members;
                if (!_isComparatorStep)
                {
                    members = _dfInfo.MembersByDimTypeCode;
                }
                else
                {
                    members = _dfInfo.Comparator.MembersByDimTypeCode;
                }
                if (members != null && members.Count > 0)
                {
                    ObservableCollection<HierarchicalMemberInfo> hcMembers;
                    // If the dictionary has no entry for this dimension type, hcMembers stays null
                    // and the tree shows nothing.
                    members.TryGetValue(hc.hierarchyDimTypeID, out hcMembers);


                    spRight.DataContext = hc;
                    // Workaround - not sure why treeview SelectedItemChanged was being called, but should not have been
                    tvMembers.SelectedItemChanged -= tvMembers_SelectedItemChanged;
                    tvMembers.ItemsSource = hcMembers;
                    tvMembers.SelectedItemChanged += tvMembers_SelectedItemChanged;

                    spRight.IsEnabled = true;
                    // In the comparator step the frequency member comes from the main filter, so
                    // it is shown but cannot be edited.
                    if (_isComparatorStep && hc.hierarchyDimTypeID == _frequencyDimTypeId)
                    {
                        spRight.IsEnabled = false;
                    }
                }
            }
        }

        private void tvMembers_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

            if ((e.NewValue) is HierarchicalMemberInfo)
            {

                HierarchicalMemberInfo mi = (HierarchicalMemberInfo)e.NewValue;
                //Default a hierarchical container for searching
                HierarchyContainer hc = new HierarchyContainer(mi.hierarchy.dimensionTypeId, mi.hierarchy.dimensionTypeCode, 0, DataFilterWizard.NoMemberSelected, Constants.Axis.Row, false);
                // A member is recorded only while "all members" is off. A tree click during
                // FilterAll switches the radio buttons to FilterSome, and it still updates the
                // Next state below.
                if (this.FilterAll != null && FilterAll.IsChecked == false)
                {
                    if (_hierarchies.Contains(hc))
                    {
                        int hIndex = _hierarchies.IndexOf(hc);
                        if (FilterSome.IsChecked != true)
                        {
                            this.FilterSome.IsChecked = true;
                        }
                        _hierarchies[hIndex].selectedMemDisplayString = mi.ToString();
                        _hierarchies[hIndex].selectedMemID = mi.member.Id;
                        mi.isSelected = true;

                    }


                }
            }
            toggleNextBtn(checkNextEnabled());
        }

        /// <summary>
        /// The flag tells the wizard which step to reopen at after the spreadsheet selector closes.
        /// </summary>
        private void excelSelectorButton_Click(object sender, RoutedEventArgs e)
        {
            if (this._isComparatorStep == true)
            {
                this._dfInfo.userInfo.beginAtComparatorStep = true;
            }else{

                this._dfInfo.userInfo.beginAtComparatorStep = false;
            }

            DataFilterUserInfo userInfo = null; 
            // For a filter, the selector gets the wizard's DataFilter, with the current user info
            // attached. A rank passes _dfInfo. When the step has no wizard, null is passed.
            if (this.callerStep.Wizard != null)
            {
                this.callerStep.Wizard.AllowClose = QUASATORWizards.AllowClose.AlwaysAllow;
                if (this._isFilter)
                {
                    userInfo = ((DataFilterWizard)this.callerStep.Wizard).dataFilter;
                    userInfo.userInfo = this._dfInfo.userInfo;
                    if (((DataFilter)userInfo).editRule)
                    {
                        ((DataFilter)userInfo).prepopulateEditedRule = true;
                    }
                }
                else
                {
                    userInfo = this._dfInfo;
                }
            }

            this._dfInfo.fshi.showSelector(this.callerStep.FindForm(), userInfo);
        }
        
        private void FilterAll_Click(object sender, RoutedEventArgs e)
        {
            this.radioButtonStringConvert();
            toggleNextBtn(checkNextEnabled());
        }

        /// <summary>
        /// Unchecking "all" at once applies the member already highlighted in the tree, but only if
        /// it belongs to the hierarchy selected in the list.
        /// </summary>
        private void FilterAll_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.FilterSome != null)
            {
                this.FilterSome.IsChecked = true;
            }

            if (lvDimensions.SelectedItem != null && tvMembers.SelectedItem != null)
            {
                if (tvMembers.SelectedItem is HierarchicalMemberInfo)
                {
                    HierarchyContainer hc = (HierarchyContainer) lvDimensions.SelectedItem;
                    HierarchicalMemberInfo hmi = (HierarchicalMemberInfo) tvMembers.SelectedItem;

                    if (hmi.hierarchy.dimensionTypeId == hc.hierarchyDimTypeID )
                    {
                        if (this.FilterAll != null && FilterAll.IsChecked == false  )
                        {
                            if (_hierarchies.Contains(hc))
                            {
                                int hIndex = _hierarchies.IndexOf(hc);
                                _hierarchies[hIndex].selectedMemDisplayString = hmi.ToString();
                                _hierarchies[hIndex].selectedMemID = hmi.member.Id;
                                hmi.isSelected = true;

                            }
                        }
                    }
                    
                }
            }

            toggleNextBtn(checkNextEnabled());
      
        }

        /// <summary>
        /// FilterAll and FilterSome are kept mutually exclusive by hand in these two handlers.
        /// </summary>
        private void FilterAll_Checked(object sender, RoutedEventArgs e)
        {
            if (this.FilterSome != null)
            {
                this.FilterSome.IsChecked = false;
            }
        }

        /// <summary>
        /// Row and column slicers act as a pair. Each change records the axis in userInfo, swaps
        /// the bound list and the order-by choices, and then rechecks Next.
        /// </summary>
        private void RowSlicers_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ColSlicers != null)
            {
                this.ColSlicers.IsChecked = false;
            }
            _dfInfo.userInfo.axisSelected = Constants.Axis.Row;
            filterHierarchies(Constants.Axis.Row);
            toggleNextBtn(checkNextEnabled());
        }

        private void RowSlicers_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.ColSlicers != null)
            {
                this.ColSlicers.IsChecked = true;
            }

            _dfInfo.userInfo.axisSelected = Constants.Axis.Column;
            filterHierarchies(Constants.Axis.Column);
            toggleNextBtn(checkNextEnabled());
            
        }

    }
}
