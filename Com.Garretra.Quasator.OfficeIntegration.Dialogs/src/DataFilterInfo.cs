using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Wizard state for a filter or rank. The filter side and Comparator each keep a row list and a
    /// column list of hierarchies. Hierarchies holds a copy of the list for userInfo.axisSelected.
    /// </summary>
    public class DataFilterInfo : DataFilterUserInfo, INotifyPropertyChanged
    {

        /// <summary>
        /// The current dictionary of all available members. This dictionary contains all possible members, those for the slicers
        /// as well as measures. This will be the super set of the data displayed on the dialog
        /// </summary>
        private Dictionary<int, ObservableCollection<HierarchicalMemberInfo>> _dictAvblMemsByDim
            = new Dictionary<int, ObservableCollection<HierarchicalMemberInfo>>();

        public Dictionary<int, ObservableCollection<HierarchicalMemberInfo>> MembersByDimTypeCode
        {
            get
            {
                return _dictAvblMemsByDim;
            }
            set
            {
                _dictAvblMemsByDim = value;
                OnPropertyChanged("MembersByDimTypeCode");
            }
        }

        private ObservableCollection<HierarchyContainer> _hierarchies = new ObservableCollection<HierarchyContainer>();
        public ObservableCollection<HierarchyContainer> Hierarchies
        {
            get
            {
                return _hierarchies;
            }
            set
            {
                _hierarchies = value;
                OnPropertyChanged("Hierarchies");
            }
        }

        /// <summary>
        /// This is recomputed on every read from the current axis list, dropping hierarchies still
        /// showing either placeholder. A value assigned through the setter is replaced on the next
        /// read.
        /// </summary>
        public List<HierarchyContainer> SelectedDims
        {
            get
            {
                //find out the current axis here
                if (userInfo.axisSelected == Constants.Axis.Row)
                {
                    _selectedDims = rowSlicerHierarchies.Where(h =>
                         h.selectedMemDisplayString != DataFilterWizard.NoMemberSelected
                     && h.selectedMemDisplayString != DataFilterWizard.SelectionRequired).ToList();
                }
                else
                {
                    _selectedDims = colSlicerHierarchies.Where(h =>
                         h.selectedMemDisplayString != DataFilterWizard.NoMemberSelected
                     && h.selectedMemDisplayString != DataFilterWizard.SelectionRequired).ToList();
                }
                return _selectedDims;
            }
            set
            {
                _selectedDims = value;
                OnPropertyChanged("SelectedDims");
            }
        }


        private string _filterOperation;
        public string FilterOperation
        {
            get
            {
                return _filterOperation;
            }
            set
            {
                _filterOperation = value;
                OnPropertyChanged("FilterOperation");
            }
        }

        private static List<string> filterOperators = new List<string>();
        public static List<string> FilterOperators
        {
            get
            {
                if (filterOperators.Count > 0)
                {
                    return filterOperators;
                }

                // Enum.GetNames returns names in order of their values, and one label is added per
                // name even if a resource is missing. Index i here therefore always matches index
                // i of Enum.GetNames. The list is static and filled on first read only, so its
                // labels keep the culture of that first read.
                foreach (var operation in Enum.GetNames(typeof(DataFilterSliceTransform.Operation)))
                {
                    string str = DataFilterWizard.ResMgr.GetString("FilterOperator_" + operation);
                    filterOperators.Add(str);
                }
                return filterOperators;

            }
            // Assignments are ignored; the list comes only from the enum.
            set
            {; }
        }

        private static List<string> rankOperators = new List<string>();
        public static List<string> RankOperators
        {
            get
            {
                if (rankOperators.Count > 0)
                {
                    return rankOperators;
                }

                // The same positional rule as FilterOperators applies here.
                foreach (string operation in Enum.GetNames(typeof(RankSliceTransform.Operation)))
                {
                    string str = DataFilterWizard.ResMgr.GetString("RankOperator_" + operation);
                    rankOperators.Add(str);
                }
                return rankOperators;

            }
            set
            {; }
        }

        private string _rankParam;
        public string RankParam
        {
            get
            {
                return _rankParam;
            }
            set
            {
                _rankParam = value;
                OnPropertyChanged("RankParam");
            }
        }

        private static List<string> rankParams = new List<string>();
        public static List<string> RankParameters
        {
            get
            {
                if (rankParams.Count > 0)
                {
                    return rankParams;
                }

                // The same positional rule applies. getRank and prepopulate index into this list
                // with positions from Enum.GetNames(typeof(RankParams)).
                foreach (var param in Enum.GetNames(typeof(RankParams)))
                {
                    string str = DataFilterWizard.ResMgr.GetString("RankParams_" + param);
                    rankParams.Add(str);
                }
                return rankParams;

            }
            set
            {; }
        }

        private FilterComparator _comparator = new FilterComparator();
        public FilterComparator Comparator
        {
            get
            {
                return _comparator;
            }
            set
            {
                _comparator = value;
                OnPropertyChanged("Comparator");
            }
        }

        public List<HierarchyContainer> orderByRowHierarchies
        {
            get
            {
                List<HierarchyContainer> items = rowSlicerHierarchies.Where(hc => (hc.axis != Constants.Axis.Slicer)
                    && (hc.isAvailableForOrderBy)).ToList<HierarchyContainer>();
                // A new list is built on each read, with the shared OrderByHierarchyNone entry
                // always first. getRank treats that entry's NoMemberSelected display string as no
                // order-by.
                items.Insert(0, OrderByHierarchyNone);
                return items;
            }
        }

        public List<HierarchyContainer> orderByColHierarchies
        {
            get
            {
                List<HierarchyContainer> items = colSlicerHierarchies.Where(hc => (hc.axis != Constants.Axis.Slicer)
                    && (hc.isAvailableForOrderBy)).ToList<HierarchyContainer>();
                items.Insert(0, OrderByHierarchyNone);
                return items;
            }
        }

        private HierarchyContainer _orderByHier;
        public HierarchyContainer orderByHierarchy
        {
            get
            {
                return _orderByHier;
            }
            set
            {
                _orderByHier = value;
                OnPropertyChanged("orderByHierarchy");
            }
        }

        private bool _isFilter;
        public bool isFilter
        {
            get
            {
                return _isFilter;
            }
            set
            {
                _isFilter = value;
                OnPropertyChanged("isFilter");
            }
        }

        /// <summary>
        /// One static instance is shared by both order-by lists; its dimension type ID is 0.
        /// </summary>
        public static HierarchyContainer OrderByHierarchyNone = new HierarchyContainer(0, DataFilterWizard.NoMemberSelected,
            0, string.Empty, Constants.Axis.Row, false);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The codes of all the hierarchies that are currently associated with a slicer on the row axis
        /// </summary>
        public ObservableCollection<HierarchyContainer> rowSlicerHierarchies;
        public ObservableCollection<HierarchyContainer> colSlicerHierarchies;

        /// <summary>
        /// The codes of the hierarchies that are currently selected. The selected dims will always be those of thre current axis
        /// </summary>
        List<HierarchyContainer> _selectedDims
            = new List<HierarchyContainer>();

        public enum RankParams
        {
            value, percent
        };

        //pseudoconstructor
        public DataFilterInfo()
        { }

        //Overloaded constructor
        public DataFilterInfo(bool isFilter,
            Dictionary<Hierarchy, ObservableCollection<HierarchicalMemberInfo>> dictFilterMeasureMemsByDim,
            Dictionary<Hierarchy, ObservableCollection<HierarchicalMemberInfo>> dictFilterComparatorMemsByDim,
            Dictionary<string, Constants.Axis> axisInfo, Dictionary<int, bool> dictOrderByHiers,
            Hierarchy.DimensionDisplayMode hierDispMode, Query query, FilterSelectorHelperInterface fshiParam)
        {
            // userInfo must exist before the two set calls, because constructHierarchies reads
            // userInfo.axisSelected to pick which list to return.
            this.isFilter = isFilter;
            this.query = query;
            userInfo = new RankFilterInfo();

            //do the filter filter info first - all the members for this
            setFilterInfo(dictFilterMeasureMemsByDim, axisInfo, dictOrderByHiers, hierDispMode, fshiParam);

            //now that filter info is set, get the comparator info - all the members for this
            setComparatorFilterInfo(dictFilterComparatorMemsByDim, hierDispMode, axisInfo, dictOrderByHiers);

        }

        /// <summary>
        /// This function sets up the membersbydim info as well as the hierarchies for the comparator
        /// </summary>
        /// <param name="dictAvblMemsByDim"></param>
        /// <param name="hierDispMode"></param>
        /// <param name="axisInfo"></param>
        /// <param name="dictOrderByHiers"></param>
        public void setComparatorFilterInfo(Dictionary<Hierarchy, ObservableCollection<HierarchicalMemberInfo>> dictAvblMemsByDim,
            Hierarchy.DimensionDisplayMode hierDispMode, Dictionary<string, Constants.Axis> axisInfo, Dictionary<int, bool> dictOrderByHiers
            )
        {
            // Null or empty input leaves the comparator's members and hierarchies unchanged.
            if (dictAvblMemsByDim == null || dictAvblMemsByDim.Count <= 0)
            {
                return;
            }

            // This is keyed by dimensionTypeId. Two Hierarchy keys with the same ID make
            // ToDictionary throw ArgumentException.
            _comparator.MembersByDimTypeCode = dictAvblMemsByDim.ToDictionary(kvp => kvp.Key.dimensionTypeId, kvp => kvp.Value);
            _comparator.Hierarchies = constructHierarchies(dictAvblMemsByDim, hierDispMode, axisInfo, dictOrderByHiers, true);

        }

        /// <summary>
        /// This function sets up the membersbydim info as well as the hierarchies for the filter
        /// </summary>
        /// <param name="dictAvblMemsByDim"></param>
        /// <param name="hierDispMode"></param>
        /// <param name="axisInfo"></param>
        /// <param name="dictOrderByHiers"></param>
        /// <param name="fshiParam"></param>
        public void setFilterInfo(Dictionary<Hierarchy, ObservableCollection<HierarchicalMemberInfo>> dictAvblMemsByDim,
            Dictionary<string, Constants.Axis> axisInfo, Dictionary<int, bool> dictOrderByHiers,
            Hierarchy.DimensionDisplayMode hierDispMode, FilterSelectorHelperInterface fshiParam)
        {
            // Null or empty input leaves members, hierarchies and fshi unchanged.
            if (dictAvblMemsByDim == null || dictAvblMemsByDim.Count <= 0)
            {
                return;
            }

            // Backing fields are assigned directly, so no PropertyChanged is raised for
            // MembersByDimTypeCode or Hierarchies. Duplicate dimension type IDs make ToDictionary
            // throw.
            this._dictAvblMemsByDim = dictAvblMemsByDim.ToDictionary(kvp => kvp.Key.dimensionTypeId, kvp => kvp.Value);
            this.fshi = fshiParam;
            this._hierarchies = constructHierarchies(dictAvblMemsByDim, hierDispMode, axisInfo, dictOrderByHiers, false);
        }

        /// <summary>
        /// This processing is for either the first page of the wizard or the second
        /// </summary>
        /// <param name="st"></param>
        public void prepopulate(SliceTransform st, Table table)
        {
            // The display form is used for everything below: measure, operation and parameters.
            if (st is DataFilterSliceTransform)
            {
                st = FilterTableSliceTransform.getDisplayForm((DataFilterSliceTransform)st, table);
            }
            else if (st is RankSliceTransform)
            {
                st = RankTableSliceTransform.getDisplayForm((RankSliceTransform)st, table);
            }

            //get the tuples from the crossed string in the measure
            Crossing cr = new Crossing(st.measure, this.query);
            TupleHM[] tuples = cr.getTuples(this.query);

            //find out which axis this filter is on. Look for the quick check if not found in the gramatical check
            foreach (TupleHM tuple in tuples)
            {
                QueryChunk qc = query.getQueryChunkContainingHierarchy(tuple.hierarchy.dimensionTypeCode);
                if (qc != null && !qc.slicer)
                {
                    if (query.columnQueryChunk == qc)
                    {
                        userInfo.axisSelected = Constants.Axis.Column;
                        break;
                    }
                }
            }

            // skipSlicers is false, so slicer hierarchies named in the measure are filled too.
            prepopulate(tuples.ToList(), false, false);

            //now get all the other parameters
            if (st is DataFilterSliceTransform)
            {
                DataFilterSliceTransform dfst = (DataFilterSliceTransform)st;

                //L&S expects opeartors in the caps enum format, so use the enum
                var opIndex = Enum.GetNames(typeof(DataFilterSliceTransform.Operation)).ToList<string>().IndexOf(dfst.dataFilterOperation);
                // An operation name not in the enum leaves FilterOperation as it was.
                if (opIndex != -1)
                {
                    FilterOperation = FilterOperators[opIndex];
                }
            }
            else if (st is RankSliceTransform)
            {
                RankSliceTransform rst = (RankSliceTransform)st;

                var opIndex = Enum.GetNames(typeof(RankSliceTransform.Operation)).ToList<string>().IndexOf(rst.rankOperation);
                if (opIndex != -1)
                {
                    FilterOperation = RankOperators[opIndex];
                }

                // An empty order-by clears the choice. A code found in neither order-by list
                // leaves the previous choice in place.
                if (rst.orderByDimensionTypeCode == null || rst.orderByDimensionTypeCode == string.Empty)
                {
                    orderByHierarchy = null;
                }
                else
                {
                    HierarchyContainer he = new HierarchyContainer(query.cube.getHierarchyByDimensionType(rst.orderByDimensionTypeCode).dimensionTypeId, "", 0, "",
                        Constants.Axis.Row, false);
                    // The row list is searched first, so a hierarchy offered on both axes resolves
                    // to the row entry.
                    if (orderByRowHierarchies.Contains(he))
                    {
                        orderByHierarchy = (orderByRowHierarchies[orderByRowHierarchies.IndexOf(he)]);
                    }
                    else if (orderByColHierarchies.Contains(he))
                    {
                        orderByHierarchy = (orderByColHierarchies[orderByColHierarchies.IndexOf(he)]);
                    }
                }
            }

            //find out what the parameters are and set it up on the comparator
            if (st.parameters != null && st.parameters.Length != 0)
            {
                List<string> constants = Enum.GetNames(typeof(RankParams)).ToList<string>();

                foreach (SliceTransformParameter stp in st.parameters)
                {
                    // Names are matched case-sensitively. When several value parameters are
                    // present, the last one read sets NumericalValue.
                    if (stp.name.CompareTo("constant") == 0)
                    {
                        Comparator.NumericalValue = stp.parameterValue;
                        if (st is RankSliceTransform)
                        {
                            var valIndex = constants.IndexOf(Enum.GetName(typeof(RankParams), RankParams.value));
                            if (valIndex != -1)
                            {
                                RankParam = RankParameters[valIndex];
                            }
                        }
                    }
                    else if (stp.name.CompareTo("percent") == 0)
                    {
                        Comparator.NumericalValue = stp.parameterValue;
                        if (st is RankSliceTransform)
                        {
                            var valIndex = constants.IndexOf(Enum.GetName(typeof(RankParams), RankParams.percent));
                            if (valIndex != -1)
                            {
                                RankParam = RankParameters[valIndex];
                            }
                        }
                    }
                    else if (stp.name.CompareTo("crossing") == 0)
                    {
                        Comparator.ComparatorIsCrossing = true;
                        //if comparator is crossing, we need to populate the tuple selector dims
                        Crossing cr2 = new Crossing(stp.parameterValue, this.query);
                        prepopulate(cr2.getTuples(this.query).ToList(), true, false);
                    }
                }
            }
        }

        /// <summary>
        /// This function is to prepopulate from xymeta
        /// </summary>
        public void prepopulateFromTableLocation()
        {
            // Both a selector string and at least one crossing are needed; otherwise nothing is
            // prefilled.
            if (string.IsNullOrEmpty(userInfo.selectorString))
            {
                return;
            }

            if (userInfo.xings == null || userInfo.xings.Count <= 0)
            {
                return;
            }

            //skip slicers
            prepopulate(userInfo.xings, userInfo.beginAtComparatorStep, true);            
        }

        /// <summary>
        /// This function prepopulates data in the filter dialog from another filter rank
        /// </summary>
        /// <param name="xings"></param>
        /// <param name="comparator"></param>
        /// <param name="skipSlicers"></param>
        private void prepopulate(List<TupleHM> xings, bool comparator, bool skipSlicers = true)
        {
            //see if we need to do it for the hierarchies first of the comparator
            if (!comparator)
            {
                if (userInfo.axisSelected == Constants.Axis.Row)
                {
                    // The collection is new, but its HierarchyContainer items are the same
                    // instances as in rowSlicerHierarchies. The member set below is therefore also
                    // seen by SelectedDims and getRequiredDims, which read the axis lists.
                    _hierarchies = new ObservableCollection<HierarchyContainer>(this.rowSlicerHierarchies);
                }
                else
                {
                    _hierarchies = new ObservableCollection<HierarchyContainer>(this.colSlicerHierarchies);
                }

                foreach (var tuple in xings)
                {
                    // Only the dimension type ID of this probe carries data, so the lookup depends
                    // on how HierarchyContainer compares instances.
                    HierarchyContainer hc = new HierarchyContainer(tuple.hierarchy.dimensionTypeId, "", 0, DataFilterWizard.NoMemberSelected, Constants.Axis.Row, false);
                    if (_hierarchies.Contains(hc))
                    {
                        int index = _hierarchies.IndexOf(hc);

                        //skip the stuff on the other axis
                        if (skipSlicers)
                        {
                            if (_hierarchies[index].axis.CompareTo(userInfo.axisSelected) != 0)
                            {
                                continue;
                            }
                        }

                        //do not skip slicers, because the user wants to pre-populate everything after the second step. Also skip if the hierarchy is a slicer
                        if (! skipSlicers || (skipSlicers && _hierarchies[index].axis != Constants.Axis.Slicer))
                        {
                            //set the selected member id for use during lookup in the table slices module
                            _hierarchies[index].selectedMemID = tuple.member.Id;

                            //find the member
                            ObservableCollection<HierarchicalMemberInfo> coll;
                            // If the dimension has no entry here, selectedMemID is set but the
                            // display string keeps its placeholder, so SelectedDims still leaves
                            // this hierarchy out.
                            if (_dictAvblMemsByDim.TryGetValue(hc.hierarchyDimTypeID, out coll))
                            {
                                string displayString;
                                if (!selectMember(coll, tuple.member, out displayString))
                                {
                                    // The member is not in the tree, so its plain name is shown
                                    // instead. The selected ID set above is still used.
                                    displayString = tuple.member.Name;
                                }
                                _hierarchies[index].selectedMemDisplayString = displayString;
                            }
                        }
                    }

                }
            }
            else //do the same processing as above, but to the comparator this time
            {
                foreach (var tuple in xings)
                {
                    // This is reset for every tuple to a fresh copy of the axis list. Updates from
                    // earlier tuples persist only because the copies share the HierarchyContainer
                    // items. With no tuples, Comparator.Hierarchies is left as it was.
                    if (userInfo.axisSelected == Constants.Axis.Row)
                    {
                        this.Comparator.Hierarchies = new ObservableCollection<HierarchyContainer>(this.Comparator.rowSlicerHierarchies);
                    }
                    else
                    {
                        this.Comparator.Hierarchies = new ObservableCollection<HierarchyContainer>(this.Comparator.colSlicerHierarchies);
                    }

                    // This is the same lookup as on the filter side, against the comparator's
                    // lists.
                    HierarchyContainer hc = new HierarchyContainer(tuple.hierarchy.dimensionTypeId, "", 0, DataFilterWizard.NoMemberSelected, Constants.Axis.Row, false);
                    if (this.Comparator.Hierarchies.Contains(hc))
                    {
                        int index = this.Comparator.Hierarchies.IndexOf(hc);

                        //skip the stuff on the other axis
                        if (skipSlicers)
                        {
                            if (this.Comparator.Hierarchies[index].axis.CompareTo(userInfo.axisSelected) != 0)
                            {
                                continue;
                            }
                        }

                        //do not skip slicers, because the user wants to pre-populate everything after the second step. Also skip if the hierarchy is a slicer
                        if (!skipSlicers || (skipSlicers && this.Comparator.Hierarchies[index].axis != Constants.Axis.Slicer))
                        {
                            //set the selected member id for use during lookup in the table slices module
                            this.Comparator.Hierarchies[index].selectedMemID = tuple.member.Id;

                            //update the content of the membersbydim dictionary
                            ObservableCollection<HierarchicalMemberInfo> coll;
                            // A dimension missing here leaves the placeholder display string in
                            // place, as on the filter side.
                            if (this.Comparator.MembersByDimTypeCode.TryGetValue(hc.hierarchyDimTypeID, out coll))
                            {
                                string displayString;
                                if (!selectMember(coll, tuple.member, out displayString))
                                {
                                    displayString = tuple.member.Name;
                                }
                                this.Comparator.Hierarchies[index].selectedMemDisplayString = displayString;
                            }
                        }
                    }
                }
            }
        }

        public List<HierarchyContainer> getRequiredDims()
        {
            //find if the required member selection is done
            List<HierarchyContainer> reqdHiers;
            // This returns the hierarchies on the selected axis that still show SelectionRequired.
            // An empty list means every required pick has been made.
            if (userInfo.axisSelected == Constants.Axis.Row)
            {
                reqdHiers = rowSlicerHierarchies.Where<HierarchyContainer>(h => h.selectedMemDisplayString == DataFilterWizard.SelectionRequired).ToList<HierarchyContainer>();
            }
            else
            {
                reqdHiers = colSlicerHierarchies.Where<HierarchyContainer>(h => h.selectedMemDisplayString == DataFilterWizard.SelectionRequired).ToList<HierarchyContainer>();
            }
            return reqdHiers;
        }

        public SliceTransform getRankOrFilter(Table t)
        {
            if (isFilter)
            {
                return getFilter(t);
            }
            else
            {
                return getRank();
            }
        }

        public string constructCrossing(List<HierarchyContainer> selectedDims)
        {
            //construct the crossing for the comparator here
            List<int> dimCodes = new List<int>();
            List<int> memIds = new List<int>();

            // Crossing receives dimension codes and member IDs as parallel arrays, so both lists
            // must follow the order of selectedDims.
            foreach (HierarchyContainer hc in selectedDims)
            {
                dimCodes.Add(hc.hierarchyDimTypeID);
                memIds.Add(hc.selectedMemID);
            }

            Crossing cr = new Crossing(dimCodes.ToArray<int>(), memIds.ToArray<int>(), query);
            return cr.crossingCodes;
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler means a subscriber removed after the null check cannot cause a
            // NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #region Private methods

        /// <summary>
        /// This function constructs the collection of hierarchies by removing non-dimension hierarchies
        /// </summary>
        /// <param name="dictHierMemberInfo"></param>
        /// <param name="hierDispMode"></param>
        /// <returns></returns>
        private ObservableCollection<HierarchyContainer> constructHierarchies(
            Dictionary<Hierarchy, ObservableCollection<HierarchicalMemberInfo>> dictHierMemberInfo,
            Hierarchy.DimensionDisplayMode hierDispMode, Dictionary<string, Constants.Axis> axisInfo,
            Dictionary<int, bool> dictOrderByHierarchies, bool isComparator)
        {
            ObservableCollection<HierarchyContainer> returnValue;

            ObservableCollection<HierarchyContainer> rowSlicerHiers = new ObservableCollection<HierarchyContainer>();
            ObservableCollection<HierarchyContainer> colSlicerHiers = new ObservableCollection<HierarchyContainer>();

            foreach (KeyValuePair<Hierarchy, ObservableCollection<HierarchicalMemberInfo>> kvp in dictHierMemberInfo)
            {
                // The probe starts on ROW, so a hierarchy whose dimension type code is missing
                // from axisInfo is treated as a row hierarchy. Only an axis value other than ROW
                // or COLUMN from axisInfo reaches the branch that adds it to both lists.
                HierarchyContainer hierContainer = new HierarchyContainer(kvp.Key.dimensionTypeId, kvp.Key.getDimensionDisplayString(hierDispMode),
                    0, DataFilterWizard.NoMemberSelected, Constants.Axis.Row, false);

                //set axis and order by information
                Constants.Axis coll;
                if (axisInfo != null && axisInfo.TryGetValue(kvp.Key.dimensionTypeCode, out coll))
                {
                    hierContainer.axis = coll;
                }

                if (dictOrderByHierarchies != null && dictOrderByHierarchies.Count > 0)
                {
                    // Only the presence of the key counts; its bool value is not read.
                    if (dictOrderByHierarchies.ContainsKey(kvp.Key.dimensionTypeId))
                    {
                        hierContainer.isAvailableForOrderBy = true;
                    }
                }

                //do not add a hierarchy to both axes because the dims have different content now. using the eq operator instead of the equality
                //operator for the same reason
                if (hierContainer.axis == Constants.Axis.Row)
                {
                    //if the row axis coll does not contain the hierarchy, add it. This is becaues the hierCollIndex of -1 below does not
                    //check for the presence of the element. This is getting used to add elements to the colcoll so the element is getting
                    //lost
                    if (!rowSlicerHiers.Contains(hierContainer))
                    {
                        // Row and column hierarchies start as SelectionRequired and keep their
                        // order-by flag. getRequiredDims and SelectedDims both read this
                        // placeholder. The probe itself is never stored.
                        rowSlicerHiers.Add(new HierarchyContainer(
                            hierContainer.hierarchyDimTypeID, hierContainer.hierarchyDisplayString, 0,
                            DataFilterWizard.SelectionRequired, hierContainer.axis, hierContainer.isAvailableForOrderBy));
                    }
                }
                else if (hierContainer.axis == Constants.Axis.Column)
                {
                    if (!colSlicerHiers.Contains(hierContainer))
                    {
                        colSlicerHiers.Add(new HierarchyContainer(
                            hierContainer.hierarchyDimTypeID, hierContainer.hierarchyDisplayString, 0,
                            DataFilterWizard.SelectionRequired, hierContainer.axis, hierContainer.isAvailableForOrderBy));
                    }
                }
                else //not on any of the axes, so add on both
                {
                    if (!rowSlicerHiers.Contains(hierContainer))
                    {
                        // Hierarchies on neither axis go into both lists as NoMemberSelected and
                        // are never offered for order-by.
                        rowSlicerHiers.Add(new HierarchyContainer(
                            hierContainer.hierarchyDimTypeID, hierContainer.hierarchyDisplayString, 0,
                            DataFilterWizard.NoMemberSelected, hierContainer.axis, false));
                    }

                    if (!colSlicerHiers.Contains(hierContainer))
                    {
                        colSlicerHiers.Add(new HierarchyContainer(
                            hierContainer.hierarchyDimTypeID, hierContainer.hierarchyDisplayString, 0,
                            DataFilterWizard.NoMemberSelected, hierContainer.axis, false));
                    }
                }
            }

            //if we are constructing stuff for the comparator, then we need to modify the variables in there instead
            if (isComparator)
            {
                // The lists go either to the comparator or to this object, never to both.
                this.Comparator.rowSlicerHierarchies = rowSlicerHiers;
                this.Comparator.colSlicerHierarchies = colSlicerHiers;
            }
            else
            {
                this.rowSlicerHierarchies = rowSlicerHiers;
                this.colSlicerHierarchies = colSlicerHiers;
            }

            //now set the return value appropriately. This value is the filter list, comparator will have its own list
            //We are about to pass the row/colslicerhiers to the dialog and we don't want to modify the orig colls too
            if (userInfo.axisSelected == Constants.Axis.Row)
            {
                // The returned collection is new, but its items are the same instances as in the
                // stored list, so selections made through it show up in the axis lists.
                returnValue = new ObservableCollection<HierarchyContainer>(rowSlicerHiers);
            }
            else
            {
                returnValue = new ObservableCollection<HierarchyContainer>(colSlicerHiers);
            }

            return returnValue;
        }

        private bool selectMember(ObservableCollection<HierarchicalMemberInfo> hmoColl, Member member, out string displayString)
        {
            bool found = false;
            displayString = string.Empty;

            // The search is depth-first. The first node whose member Code matches wins, and only
            // that node is marked expanded and selected. displayString stays empty when nothing
            // matches.
            foreach (HierarchicalMemberInfo hmo in hmoColl)
            {
                selectMember(hmo, member, out displayString, out found);
                if (found)
                {
                    break;
                }
            }

            return found;
        }

        private void selectMember(HierarchicalMemberInfo hmo, Member member, out string displayString, out bool found)
        {
            displayString = string.Empty;
            found = false;
            if (hmo.member.Code.CompareTo(member.Code) == 0)
            {
                hmo.isExpanded = true;
                hmo.isSelected = true;
                displayString = hmo.ToString();
                found = true;
                return;
            }

            foreach (HierarchicalMemberInfo hmo2 in hmo.Children)
            {
                selectMember(hmo2, member, out displayString, out found);
                if (found)
                {
                    break;
                }
            }

        }

        private DataFilterSliceTransform getFilter(Table t)
        {
            //get the dims selected from the first page
            DataFilterSliceTransform returnValue = new DataFilterSliceTransform();

            returnValue.measure = constructCrossing(this.SelectedDims);

            //get the operation selected
            string dataFilterOperation = Enum.GetNames(typeof(DataFilterSliceTransform.Operation))[FilterOperators.IndexOf(FilterOperation)];

            returnValue.dataFilterOperationEnum =
                (DataFilterSliceTransform.Operation)Enum.Parse(typeof(DataFilterSliceTransform.Operation), dataFilterOperation);

            //now get the parameters from the comparator
            List<SliceTransformParameter> parameters = new List<SliceTransformParameter>();
            // Without a comparator, parameters stays unset. Exactly one parameter is written:
            // either a constant value or a crossing built from the comparator's picks.
            if (Comparator != null)
            {
                SliceTransformParameter stp = new SliceTransformParameter();
                if (!Comparator.ComparatorIsCrossing)
                {
                    stp.name = "constant";
                    stp.parameterValue = Comparator.NumericalValue;
                }
                else
                {
                    stp.name = "crossing";
                    stp.parameterValue = constructCrossing(Comparator.SelectedDims);
                }
                parameters.Add(stp);

                returnValue.parameters = parameters.ToArray<SliceTransformParameter>();
            }

            return returnValue;
        }

        private RankSliceTransform getRank()
        {
            //get the dims selected from the first page
            RankSliceTransform returnValue = new RankSliceTransform();

            returnValue.measure = constructCrossing(this.SelectedDims);

            //get the operation selected
            string rankOperation = Enum.GetNames(typeof(RankSliceTransform.Operation))[RankOperators.IndexOf(FilterOperation)];

            returnValue.rankOperationEnum =
                (RankSliceTransform.Operation)Enum.Parse(typeof(RankSliceTransform.Operation), rankOperation);

            //get the order by, if required
            returnValue.orderByDimensionTypeCode = (orderByHierarchy == null || DataFilterWizard.NoMemberSelected.CompareTo(orderByHierarchy.hierarchyDisplayString) == 0) ? string.Empty :
                query.cube.getHierarchyByDimensionType(orderByHierarchy.hierarchyDimTypeID).dimensionTypeCode;

            //now get the parameters from the comparator
            SliceTransformParameter stp = new SliceTransformParameter();
            // An unset RankParam also throws here. value maps to the "constant" parameter and
            // percent to "percent", the same names prepopulate reads back.
            string param = Enum.GetNames(typeof(RankParams))[RankParameters.IndexOf(RankParam)];
            RankParams rankParams = (RankParams)System.Enum.Parse
                (typeof(RankParams), param);
            switch (rankParams)
            {
                case RankParams.value:
                    stp.name = "constant";
                    break;

                case RankParams.percent:
                    stp.name = "percent";
                    break;
            }
            stp.parameterValue = Comparator.NumericalValue;
            // A rank always carries exactly one value parameter and never a crossing, unlike a
            // filter.
            returnValue.parameters = new SliceTransformParameter[] { stp };

            return returnValue;
        }
        #endregion
    }
}
