/*
 * Holds the serialized settings and part of the runtime behavior of a table view that is saved to
 * XML under the root element "BaseTable". Members marked XmlAttribute or XmlArray are persisted,
 * while XmlIgnore members such as the controller, chunks, filters and crossings lists exist only
 * at run time. Shared slicers tie this table to other views: setSharedSlicers stores the array and
 * re-links view relationships, getSources adds the views named as slicer source tables, and
 * dependency events for view deletion or pivoting drop references and reselect slicer members.
 * Setting filters, queryId or applySystemFilters starts follow-up work such as a new query
 * version, a chunk reset or a change callback. flipCredits and flipDebits turn the stored display
 * choice, or the cube's default when the choice is Default, into a yes-or-no sign flip for
 * display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Linq;
using System.Windows.Forms;

using System.Xml.Serialization;
using System.Xml;
using System.Media;
using System.Runtime.ConstrainedExecution;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    [XmlRoot(ElementName = "BaseTable")]
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface

    {
        #region "Delegates"

        /// <summary>
        /// Every handler type below takes the sender plus a typed argument object; the event
        /// declarations that use them live on other parts of this partial class.
        /// </summary>
        public delegate void MemberChangeEventHandler(object sender, MemberChangeArgs e);

        public delegate void CellCommentVisibilityChangeEventHandler(object sender, CellCommentVisibilityChangeArgs e);

        public delegate void CellCommentStateChangeEventHandler(object sender, CellCommentStateChange e);

        public delegate void EditableCommentsStateChangedEventHandler(object sender, EditableCommentsArgs e);

        public delegate void TableValuesHaveChangedEventHandler(object sender, HaveChangedEventArgs a);

        public delegate void ModalityChangedEventHandler(object sender, ModalityChangedArgs a);

        public delegate void CrossingsUnhilitedHandler(object sender, CrossingsUnhilitedEventArgs a);

        public delegate void AutomaticAllocationModuleStateChangedEventHandler(object sender, AutomaticAllocationModuleStateChangeArgs e);

        public delegate void AutomaticAllocationToolkitChangedEventHandler(object sender, AutomaticAllocationToolkitChangeArgs e);

        public delegate void HierarchyComboBoxSelectionChangedEventHandler(object sender, HierarchyComboBoxSelectionChangedArgs e);

        public delegate void EditModeChangedHandler(object sender, EditModeChangedArgs a);
        #endregion

        #region "Events"

        public event CrossingsUnhilitedHandler CrossingsUnhilited;

        #endregion
        /// <summary>
        /// Subscribers receive this table as sender, not the sender argument, so the first
        /// parameter does not reach handlers. When nothing is subscribed the event field is null
        /// and the call does nothing.
        /// </summary>
        public void OnCrossingsUnhilited(object sender, CrossingsUnhilitedEventArgs e)
        {
            if (CrossingsUnhilited != null)
            {
                CrossingsUnhilited(this, e);
            }
        }
        public const int NullHashCode = 0;
        private int buildDataChunkCookie = 0;


        #region "Table routing members"

        //not to be serialized
        [XmlIgnore]
        public ITableController tableController { get; set; }


        #endregion

        #region "Table linkage members (sources)"
        private bool _isEverythingSupplemented;
        private bool _writeToSupplementedOk;
        
        /// <summary>
        /// These linkage members are runtime-only; XmlIgnore keeps them out of the saved table, and
        /// the getters return the stored list objects themselves, so callers that change the list
        /// change the table's state.
        /// </summary>
        [XmlIgnore]
        protected List<Crossing> SupplementedCrossings { get { return _supplementedCrossings; } set { _supplementedCrossings = value; } }

        [XmlIgnore]
        protected bool isEverythingSupplemented { get { return _isEverythingSupplemented; } set { _isEverythingSupplemented = value; } }

        [XmlIgnore]
        public bool writeToSupplementedOk { get { return _writeToSupplementedOk; } set { _writeToSupplementedOk = value; } }

        /// <summary>
        /// The setter replaces the list reference outright; any list a caller passes in becomes
        /// shared with the table rather than copied.
        /// </summary>
        [XmlIgnore]
        public List<Crossing> ProtectedCrossings { get { return protectedCrossings; } set { protectedCrossings = value; } }
        #endregion
        #region "Table members"
        /// <summary>
        /// Each XmlAttribute name here is the key written into saved XML, so changing the name
        /// string would leave values in earlier saved tables unread.
        /// </summary>
        [XmlAttribute(AttributeName = "enableslicerwrap")]
        public bool enableslicerwrap;

        [XmlAttribute(AttributeName = "enablecloumnwrap")]
        public bool enablecloumnwrap;

        [XmlAttribute(AttributeName = "enablerowwrap")]
        public bool enablerowwrap;

        #region "chunks/FMAPI"
        [XmlIgnore]
        public bool fmapiBatch { get { return _fmapiBatch; } set { _fmapiBatch = value; } }
        private bool _fmapiBatch;

        private Chunk[] _chunks;

        /// <summary>
        /// There is no setter, so _chunks can only be assigned from inside the class; being virtual
        /// lets derived tables supply their own chunk array.
        /// </summary>
        [XmlIgnore]
        public virtual Chunk[] chunks { get { return _chunks; } }

        #endregion

        private bool _applySystemFilters;

        [XmlAttribute(AttributeName = "readOnly")]
        public bool readOnly { get { return _readOnly; } set { _readOnly = value; } }
        private bool _readOnly;
        [XmlAttribute(AttributeName = "freezeCells")]
        public bool freezeCells { get { return _freezeCells; } set { _freezeCells = value; } }
        private bool _freezeCells;

        private string _filterZerosLocations;
        [XmlIgnore]        
        public string filterZerosLocations { get { return _filterZerosLocations; } set { _filterZerosLocations = value; } }
        private string _filterNaNLocations;
        [XmlIgnore]        
        public string filterNaNLocations { get { return _filterNaNLocations; } set { _filterNaNLocations = value; } }
        private string _filterValues;
        [XmlIgnore]        
        public string filterValues { get { return _filterValues; } set { _filterValues = value; } }

        /// <summary>
        /// Runtime-only filter crossings. The getter hands back the stored array, so editing its
        /// elements does not run the setter's follow-up steps.
        /// </summary>
        private Crossing[] _filters;
        [XmlIgnore]
        public Crossing[] filters
        {
            get 
            { 
                return _filters; 
            }
            set
            {
                // The new array is stored first so the three calls that follow already see the new
                // filters. The setter runs them on every assignment, even when the same array or
                // null is assigned again: it flags the protection map for rebuild, starts a new
                // query version, then resets the query chunks.
                _filters = value;
                setRefreshProtectionMap(true);
                newQueryVersion();
                resetQueryChunks();
            }
        }

        /// <summary>
        /// Alias for applySystemFilters; setting it goes through the same change check and
        /// callback.
        /// </summary>
        [XmlIgnore]
        public bool applyNonTableVisibilityRules
        {
            get { return applySystemFilters; }
            set { applySystemFilters = value; }
        }


        [XmlIgnore]
        public bool applySystemFilters
        {
            get { return _applySystemFilters; }
            set
            {
                // The old value is kept so the callback runs only on a real change: false to true
                // calls onSystemFiltersChanged once, while assigning true again does nothing. The
                // field is updated before the callback, so the handler reads the new value.
                bool oldValue = _applySystemFilters;
                _applySystemFilters = value;

                if (_applySystemFilters != oldValue)
                {
                    onSystemFiltersChanged();
                }
            }
        }
        #endregion

        FormatCell[] _formats;
        /// <summary>
        /// XmlArray and XmlArrayItem make the serializer write these as a Formats element holding
        /// one Format element per FormatCell; notes follow the same pattern with Notes and Note.
        /// </summary>
        [XmlArray(ElementName = "Formats")]
        [XmlArrayItem(ElementName = "Format", Type = typeof(FormatCell))]
        public FormatCell[] formats { get { return _formats; } set { _formats = value; } }
        NoteCell[] _notes;
        [XmlArray(ElementName = "Notes")]
        [XmlArrayItem(ElementName = "Note", Type = typeof(NoteCell))]
        public NoteCell[] notes { get { return _notes; } set { _notes = value; } }

        #region "Cell Comment"

        #endregion "Cell Comment"

        #region "Month Text/Hierarchy Display"
        [XmlAttribute(AttributeName = "displayDebitCreditOnLabel")]
        public bool displayDebitCreditOnLabel { get { return _displayDebitCreditOnLabel; } set { _displayDebitCreditOnLabel = value; } }
        bool _displayDebitCreditOnLabel;
        #endregion "Month Text/Hierarchy Display"

        #region "Slicers"

        /// <summary>
        /// Shared slicers persist as a SharedSlicers element holding SharedSlicer items.
        /// </summary>
        SharedSlicer[] _sharedSlicers;
        [XmlArray(ElementName = "SharedSlicers")]
        [XmlArrayItem(ElementName = "SharedSlicer", Type = typeof(SharedSlicer))]
        public SharedSlicer[] sharedSlicers
        {
            get { return _sharedSlicers; }
            set
            {
                _sharedSlicers = value;
                // When the table has no book (book is null) the array is stored without asking any
                // book to reset its linked table names.
                if (book!=null)
                    book.resetLinkedTableNames();
            }
        }

        #endregion "Slicers"

                #region "calculated members"
        /// <summary>
        /// These getters expose the bundle ArrayLists directly with no setter; callers can add or
        /// remove entries but cannot swap in another list.
        /// </summary>
        [XmlIgnore]
        public System.Collections.ArrayList rowCalculatedMemberBundle { get { return _rowCalculatedMemberBundle; } }
        [XmlIgnore]
        public System.Collections.ArrayList columnCalculatedMemberBundle { get { return _columnCalculatedMemberBundle; } }
        [XmlIgnore]
        public System.Collections.ArrayList slicerCalculatedMemberBundle { get { return _slicerCalculatedMemberBundle; } }
        #endregion

        #region "Shared Slicers"

        /// <summary>
        /// Returns the slicers from initialSSList that also appear on this table, where a match
        /// needs equal dimTypeCode, hierarchyCode and sourceTableName. It uses string.CompareTo,
        /// which compares with the current culture rather than ordinally. If any slicer matches,
        /// the view is also flagged for refresh.
        /// </summary>
        protected List<SharedSlicer> sharedSlicersThatAreImpacted(List<SharedSlicer> initialSSList)
        {
            SharedSlicer[] myssl = this.getSharedSlicers();

            // Null is returned here instead of an empty list when either side has no slicers, so
            // callers must check for null; an empty list comes back only when both sides have
            // slicers but none match.
            if (myssl == null || myssl.Length == 0) return null;
            if (initialSSList == null || initialSSList.Count <= 0) return null;


            List<SharedSlicer> listOfSSsThatAreImpacted = new List<SharedSlicer> { };

            foreach (SharedSlicer ssInitialss in initialSSList)
            {

                // Slicers whose three key codes are not all non-empty are skipped on both sides
                // and can never count as impacted.
                if (!string.IsNullOrEmpty(ssInitialss.dimTypeCode) && !string.IsNullOrEmpty(ssInitialss.hierarchyCode) && !string.IsNullOrEmpty(ssInitialss.sourceTableName))
                {
                    foreach (SharedSlicer myss in myssl)
                    {
                        if (!string.IsNullOrEmpty(myss.dimTypeCode) && !string.IsNullOrEmpty(myss.hierarchyCode) && !string.IsNullOrEmpty(myss.sourceTableName))
                        {
                            // Model2 assertion : DimType, Hierarchy, and SourceTableName are never null
                            if (ssInitialss.dimTypeCode.CompareTo(myss.dimTypeCode) == 0 && ssInitialss.hierarchyCode.CompareTo(myss.hierarchyCode) == 0 && ssInitialss.sourceTableName.CompareTo(myss.sourceTableName) == 0)
                            {
                                // The inner loop does not break, so an incoming slicer that
                                // matches two of this table's slicers is added twice.
                                listOfSSsThatAreImpacted.Add(ssInitialss);
                            }

                        }

                    }

                }
            }
            // The side effect happens only when at least one match was found; a result with no
            // matches leaves the view as it was.
            if (listOfSSsThatAreImpacted.Count > 0)
                viewNeedsRefresh();

            return listOfSSsThatAreImpacted;

        }
        #region "Modularity"     
        /// <summary>
        /// ssList and linkUnlinkBoolList are parallel lists, and a false entry marks the slicer at
        /// the same index for unlinking. The bool list must be at least as long as ssList, or
        /// indexing throws. For example, slicers [A, B, C] with flags [true, false, false] unlink B
        /// and C.
        /// </summary>
        private void unlinkSlicerReferences(List<SharedSlicer> ssList, List<bool> linkUnlinkBoolList)
        {
            List<SharedSlicer> listOfUnlinkedSlicerReferences = new List<SharedSlicer>();
            for (int i = 0; i < ssList.Count; i++)
            {
                if (linkUnlinkBoolList[i] == false)
                    listOfUnlinkedSlicerReferences.Add(ssList[i]);
            }

            // Only slicers actually removed count from here on; if none were removed, nothing else
            // happens.
            List<SharedSlicer> removedSlicers = removeSpecifiedReferences(listOfUnlinkedSlicerReferences);

            if (removedSlicers == null || removedSlicers.Count <= 0)
                return;

            // Before the first refresh there are no slicer members to reselect, so the method
            // stops after removing the references.
            if (!viewHasBeenRefreshedAtLeastOnce())
                return;

            Query q = this.getQuery();

            if (q == null || !q.hasSlicers)
                return;

            // indexList and memberList stay parallel: entry i of memberList is the new member for
            // hierarchy index indexList[i] on the slicer axis.
            List<int> indexList = new List<int> { };
            List<Member> memberList = new List<Member> { };

            foreach (SharedSlicer ss in removedSlicers)
            {
                if (ss.dimTypeCode == null)
                    continue;

                // The slicer's dimTypeCode is looked up among the slicer query chunk's
                // hierarchies; -1 means the slicer axis does not hold that dimension, and that
                // slicer is skipped.
                int index = q.slicerQueryChunk.getHierarchyIndex(ss.dimTypeCode);

                if (index == -1)
                    continue;

                bool changed;
                // getValidSlicerMember reports through changed whether the member it returns
                // differs from the one currently chosen; only changed members are queued, so
                // unchanged slicers are not reapplied.
                Member m = getValidSlicerMember(index, out changed);

                if (m == null)
                    continue;

                if (changed == true)
                {
                    indexList.Add(index);
                    memberList.Add(m);
                }
            }

            // This runs even when no member changed, in which case two empty arrays are passed.
            ChangeSlicers(indexList.ToArray(), memberList.ToArray(), false);

        }

        #endregion "Modularity"


        /// <summary>
        /// Only view-delete and view-pivot notifications are handled; any other change type, null
        /// args or args of another class return at once. The casts below assume the args class
        /// matches its reported change type, so a delete-type notification that is not a
        /// ViewDeleteEventArgs would throw InvalidCastException.
        /// </summary>
        protected override void ViewDependencyAttributeChanged(object sender, EventArgs e)
        {
            if (e == null || !(e is ViewDependencyChangeEventArgs)) return;
            ViewDependencyChangeEventArgs.ViewDependencyChangeType type = ((ViewDependencyChangeEventArgs)e).getChangeType();

            if (type != ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewDeleteNotification && type != ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPivotOperation)
                return;

            if (type == ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewDeleteNotification)
            {
                Model.Global.DebugMessage("Table got a delete view event. " + this.name, Model.Global.DebugMessageLevel.Dev);

                ViewDeleteEventArgs ve = (ViewDeleteEventArgs)e;

                // A deleted view is dropped by name from this table's source references.
                removeSourceReference(ve.ViewNameBeingDeleted);

                return;
            }
            if (type == ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPivotOperation)
            {
                Model.Global.DebugMessage("Table got a view pivot operation event. " + this.name, Model.Global.DebugMessageLevel.Dev);

                ViewPivotOperationEventArgs pivotargs = (ViewPivotOperationEventArgs)e;

                // A pivot hands over the parallel slicer and link-flag lists, and slicers flagged
                // false are unlinked.
                unlinkSlicerReferences(pivotargs.ssToBeLinkedOrUnlinkedList, pivotargs.ssLinkedOrUnlinkedBoolList);

                return;
            }
        }

        /// <summary>
        /// Adds to the base source list every view in the book named as a source table by this
        /// table's shared slicers. Names with no matching view are skipped. Distinct with the
        /// default equality for View removes repeats, so a view that is both a base source and a
        /// slicer source appears once. When there are no slicer source names, the base list is
        /// returned without de-duplication.
        /// </summary>
        internal override List<View> getSources()
        {
            List<View> sources = base.getSources();

            List<string> sourceTableNames = SharedSlicer.getSourceTableNamesFromSharedSlicers(getSharedSlicers());

            if (sourceTableNames.isNullOrEmpty())
                return sources;

            foreach (string name in sourceTableNames)
            {
                View v = book.getView(name);
                if (v != null)
                    sources.Add(v);
            }

            return sources.Distinct().ToList();

        }
        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public SharedSlicer[] getSharedSlicers()
        {
            return sharedSlicers;
        }

        public void setSharedSlicers(SharedSlicer[] sd)
        {

            // The previous array is captured before the setter runs, so both the old and the new
            // slicer sets are known for the emptiness check.
            SharedSlicer[] slicer = getSharedSlicers();

            sharedSlicers = sd;

            // Relinking is skipped only when the old and the new arrays are both null or empty.
            // Going from one slicer to none still relinks, so links for slicers that were dropped
            // can be undone. The setter above has already run in every case.
            if (slicer == null || slicer.Length == 0)
                if (sd == null || sd.Length == 0)
                    return;

            linkUnlinkViewRelationships();

            // Slicer changes are processed for the newly stored array, after view relationships
            // have been relinked.
            processSlicerChanges(getSharedSlicers());
        }
        #endregion

        #region "Sorting"
        private string _sortMethod;

        /// <summary>
        /// getQuery() is used without a null check, so a query must already exist. The new sort is
        /// applied by calling refresh with false.
        /// </summary>
        public void setSortMethod(SortSliceTransform sortCriteria)
        {
            getQuery().activeSort = sortCriteria;

            refresh(false);
        }
        #endregion

        #region "Hierarchy and display option changes"
        public bool flipCredits
        {
            get
            {
                // The resolution runs in three steps: take the stored credit display mode, swap
                // Default for the cube's default when a query and cube exist, then map to a flag.
                // If the cube has creditsPositive set, Default becomes Positive and the result is
                // true. A Default that cannot be resolved because there is no query or cube gives
                // false.
                CreditsDebitsDisplay c = getCreditsDisplayEnum();

                if (c == CreditsDebitsDisplay.Default)
                {
                    Query q = getQuery();
                    if (q != null && q.cube != null)
                    {
                        if (q.cube.creditsPositive)
                        {
                            c = CreditsDebitsDisplay.Positive;
                        }
                        else
                        {
                            c = CreditsDebitsDisplay.Negative;
                        }
                    }
                }
                // For credits, Positive means flip and Negative means no flip, which is the
                // opposite of flipDebits.
                if (c == CreditsDebitsDisplay.Negative)
                {
                    return false;
                }
                else if (c == CreditsDebitsDisplay.Positive)
                {
                    return true;
                }

                return false;
            }
        }

        public bool flipDebits
        {
            get
            {
                // Same resolution as flipCredits with the mapping reversed: Negative gives true
                // and Positive gives false. For example, a cube with debitsPositive false turns
                // Default into Negative, so debits display flipped.
                CreditsDebitsDisplay c = getDebitsDisplayEnum();

                if (c == CreditsDebitsDisplay.Default)
                {
                    Query q = getQuery();
                    if (q != null && q.cube != null)
                    {
                        if (q.cube.debitsPositive)
                        {
                            c = CreditsDebitsDisplay.Positive;
                        }
                        else
                        {
                            c = CreditsDebitsDisplay.Negative;
                        }
                    }
                }
                if (c == CreditsDebitsDisplay.Negative)
                {
                    return true;
                }
                else if (c == CreditsDebitsDisplay.Positive)
                {
                    return false;
                }

                return false;
            }
        }

        //This method should only be used for user display, NOT Query()
        public bool isDisplayFlipped(Query.balanceType bt)
        {
            // Any balance type other than Credit is treated as a debit balance.
            if (bt == Query.balanceType.Credit)
                return flipCredits;
            else
                return flipDebits;
        }

        /// <summary>
        /// The flip flags and scale are read at call time and passed as values, so later changes to
        /// the table do not reach the returned object.
        /// </summary>
        public TableStateInformation getTableStateInformation()
        {
            return new TableStateInformation(this.flipDebits, this.flipCredits, this.scale);
        }

        [XmlAttribute(AttributeName = "scale")]
        public double scale { get { return _scale; } set { _scale = value; } }
        double _scale;


        [XmlAttribute(AttributeName = "scaleText")]
        public string scaleText { get { return _scaleText; } set { _scaleText = value; } }
        string _scaleText;

        [XmlAttribute(AttributeName = "displayCredits")]
        public string displayCredits { get { return this._displayCredits; } set { _displayCredits = value; } }
        string _displayCredits;

        /// <summary>
        /// Saved as the enum member's name. Enum.Parse is case-sensitive here and throws
        /// ArgumentException for a name that is not a DimensionDisplayMode member and
        /// ArgumentNullException for null. Enum.GetName returns null when the stored value is not a
        /// defined member.
        /// </summary>
        [XmlAttribute(AttributeName = "dimDisplayMode")]
        public string dimDisplayMode
        {
            get { return Enum.GetName(typeof(Hierarchy.DimensionDisplayMode), _dimDisplayMode); }
            set { _dimDisplayMode = (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), value); }
        }

        /// <summary>
        /// Typed read-only view of the same display mode, for code that should not go through
        /// string parsing.
        /// </summary>
        [XmlIgnore]
        public Hierarchy.DimensionDisplayMode dimDisplayModeEnum { get { return _dimDisplayMode; } }

        [XmlAttribute(AttributeName = "displayDebits")]
        public string displayDebits { get { return this._displayDebits; } set { _displayDebits = value; } }
        string _displayDebits;

        /// <summary>
        /// The slicer layout settings below are plain persisted attributes with no validation; any
        /// int, including negative values, is stored as given.
        /// </summary>
        [XmlAttribute(AttributeName = "slicersHorizontal")]
        public bool slicersHorizontal { get { return _slicersHorizontal; } set { _slicersHorizontal = value; } }
        bool _slicersHorizontal;

        [XmlAttribute(AttributeName = "slicersSpacer")]
        public int slicersSpacer { get { return _slicersSpacer; } set { _slicersSpacer = value; } }
        int _slicersSpacer;

        [XmlAttribute(AttributeName = "slicersDimensionsLoc")]
        public string slicersDimensionsLoc { get { return _slicersDimensionsLoc; } set { _slicersDimensionsLoc = value; } }

        [XmlAttribute(AttributeName = "slicersWrapThreshold")]
        public int slicersWrapThreshold { get { return _slicersWrapThreshold; } set { _slicersWrapThreshold = value; } }
        int _slicersWrapThreshold;


        [XmlAttribute(AttributeName = "slicersHideSettings")]
        public string slicersHideSettings { get { return _slicersHideSettings; } set { _slicersHideSettings = value; } }

        #endregion
        #region Refresh Logic


        // Query
        string _queryId;
        /// <summary>
        /// _query caches the resolved Query for _queryId; it is cleared whenever the id changes.
        /// </summary>
        private Query _query;
        [XmlAttribute(AttributeName = "query")]
        public string queryId
        {
            get { return this._queryId; }
            // A new id drops the cached query so that the next access must resolve it again, and
            // it starts a new query version. Assigning the same id again still clears the cache
            // and bumps the version.
            set { this._queryId = value; this._query = null; newQueryVersion(); }
        }

        #endregion


        //ClientCalculated Members
        private bool _holdRefreshOnChange;



        #region Action Logic

        /// <summary>
        /// No table action is pending until one is assigned.
        /// </summary>
        private TableActionType _tableAction = TableActionType.TableAction_None;

        #endregion

        bool _refreshAfterOnChangeHold;

        protected Int32[] _rowQueryMemberIndices;
        protected Int32[] _columnQueryMemberIndices;
        bool _doingSpread;
        protected bool _hasNoRenderCells;
        #region Undo/Redo Logic

        bool _doingDragAndDrop;

        #endregion Undo/Redo Logic

        private QueryHierarchy[] _queryHierarchySubsets;
        private bool[] _axisProtectedPositions;
        private AutomaticAllocation _automaticAllocation;
        private WritableTimeRollUp _timeRollUpInfo;
        private bool _nonTimeRollUpWritable;
        private ReconcileRules _reconcileRulesInfo;
        private List<Chunk.ChunkType> _dirtyChunkTypes;

        #region Serializing

        #endregion

        #region Styles

        string _styleColumnHeader;
        /// <summary>
        /// Each style getter falls back to its Constants default when the stored name is null or
        /// empty, so assigning an empty string restores the default name, and an unset style is not
        /// written as a custom name.
        /// </summary>
        [XmlAttribute(AttributeName = "styleColumnHeader")]
        public string styleColumnHeader { get { return string.IsNullOrEmpty(this._styleColumnHeader) ? Constants.StyleName_ColumnHeader : this._styleColumnHeader; } set { this._styleColumnHeader = value; } }
        string _styleColumnDrillableHeader;
        [XmlAttribute(AttributeName = "styleColumnDrillableHeader")]
        public string styleColumnDrillableHeader { get { return string.IsNullOrEmpty(this._styleColumnDrillableHeader) ? Constants.StyleName_ColumnDrillableHeader : this._styleColumnDrillableHeader; } set { this._styleColumnDrillableHeader = value; } }
        string _styleRowHeader;
        [XmlAttribute(AttributeName = "styleRowHeader")]
        public string styleRowHeader { get { return string.IsNullOrEmpty(this._styleRowHeader) ? Constants.StyleName_RowHeader : this._styleRowHeader; } set { this._styleRowHeader = value; } }
        string _styleRowDrillableHeader;
        /// <summary>
        /// Unlike its siblings this style is XmlIgnore, so it is not saved; after loading it reads
        /// the default unless code sets it.
        /// </summary>
        [XmlIgnore]
        public string styleRowDrillableHeader { get { return string.IsNullOrEmpty(this._styleRowDrillableHeader) ? Constants.StyleName_RowDrillableHeader : this._styleRowDrillableHeader; } set { this._styleRowDrillableHeader = value; } }
        string _styleDrillPath;
        [XmlAttribute(AttributeName = "styleDrillPath")]
        public string styleDrillPath { get { return string.IsNullOrEmpty(this._styleDrillPath) ? Constants.StyleName_DrillPath : this._styleDrillPath; } set { this._styleDrillPath = value; } }
        string _styleSlicerSelector;
        [XmlAttribute(AttributeName = "styleSlicerSelector")]
        public string styleSlicerSelector { get { return string.IsNullOrEmpty(this._styleSlicerSelector) ? Constants.StyleName_SlicerSelector : this._styleSlicerSelector; } set { this._styleSlicerSelector = value; } }
        string _styleErrorCell;
        [XmlAttribute(AttributeName = "styleErrorCell")]
        public string styleErrorCell { get { return string.IsNullOrEmpty(this._styleErrorCell) ? Constants.StyleName_ErrorCell : this._styleErrorCell; } set { this._styleErrorCell = value; } }
        string _styleData;
        [XmlAttribute(AttributeName = "styleData")]
        public string styleData { get { return string.IsNullOrEmpty(this._styleData) ? Constants.StyleName_Data : this._styleData; } set { this._styleData = value; } }
        string _styleEntryDataReadOnly;
        [XmlAttribute(AttributeName = "styleEntryDataReadOnly")]
        public string styleEntryDataReadOnly { get { return string.IsNullOrEmpty(this._styleEntryDataReadOnly) ? Constants.StyleName_EntryDataReadOnly : this._styleEntryDataReadOnly; } set { this._styleEntryDataReadOnly = value; } }
        string _styleEntryDataWriteable;
        [XmlAttribute(AttributeName = "styleEntryDataWriteable")]
        public string styleEntryDataWriteable { get { return string.IsNullOrEmpty(this._styleEntryDataWriteable) ? Constants.StyleName_EntryDataWriteable : this._styleEntryDataWriteable; } set { this._styleEntryDataWriteable = value; } }
        string _styleEntryDataProtectedMember;
        [XmlAttribute(AttributeName = "styleEntryDataProtectedMember")]
        public string styleEntryDataProtectedMember { get { return string.IsNullOrEmpty(this._styleEntryDataProtectedMember) ? Constants.StyleName_EntryDataProtectedMember : this._styleEntryDataProtectedMember; } set { this._styleEntryDataProtectedMember = value; } }
        string _styleEntryDataReadProtectedMember;
        [XmlAttribute(AttributeName = "styleEntryDataReadProtectedMember")]
        public string styleEntryDataReadProtectedMember { get { return string.IsNullOrEmpty(this._styleEntryDataReadProtectedMember) ? Constants.StyleName_EntryDataReadProtectedMember : this._styleEntryDataReadProtectedMember; } set { this._styleEntryDataReadProtectedMember = value; } }
        string _styleEntryDataSupplementedMember;
        [XmlAttribute(AttributeName = "styleEntryDataSupplementedMember")]
        public string styleEntryDataSupplementedMember { get { return string.IsNullOrEmpty(this._styleEntryDataSupplementedMember) ? Constants.StyleName_EntryDataSupplementedMember : this._styleEntryDataSupplementedMember; } set { this._styleEntryDataSupplementedMember = value; } }
        string _styleEntryDataHeldCell;
        [XmlAttribute(AttributeName = "styleEntryDataHeldCell")]
        public string styleEntryDataHeldCell { get { return string.IsNullOrEmpty(this._styleEntryDataHeldCell) ? Constants.StyleName_EntryDataHeldCell : this._styleEntryDataHeldCell; } set { this._styleEntryDataHeldCell = value; } }
        string _styleEntryDataProtectedHoldableCell;
        /// <summary>
        /// The XML key, styleEntryProtectedHoldableCell, differs from the property name; saved
        /// files use the attribute string, so the two must not be brought into line without care.
        /// </summary>
        [XmlAttribute(AttributeName = "styleEntryProtectedHoldableCell")]
        public string styleEntryDataProtectedHoldableCell { get { return string.IsNullOrEmpty(this._styleEntryDataProtectedHoldableCell) ? Constants.StyleName_EntryDataProtectedHoldableCell : this._styleEntryDataProtectedHoldableCell; } set { this._styleEntryDataProtectedHoldableCell = value; } }
        string _styleClientCalculatedMemberDataEntry;
        string _styleClientCalculatedMemberReadOnly;
        string _styleEntryDataNoQuery;      

       

        #endregion Styles

        #region "Style Caching "
        private Dictionary<string, StyleWrapper> _dictStyleByComponent;
        #endregion

        #region Client Calculated Members

        CalculatedMemberState[] _calculatedMemberStates;
        #endregion

        #region Unify Style Mode
                        
        string[] _styleOrderDimensionTypeCodes;
        QueryHierarchy[] _styleHierarchies;
        #endregion

        #region New style logic
        CalculatedValue[] _calculatedValues;
        CalculatedMember[] _calculatedMembers;
        string _cachedCalculatedMembersCube;
        #endregion
       #region Equality and Calculated Member Bundles
                      #region constructor 
       
        #endregion

        #region "equality and hashcode"
       #endregion
        #endregion

        #region "member change information"
        #endregion

        #region Slicer Axes pivoting support

        #region "protectedMemberList"
        #endregion

        #endregion Slicer Axes pivoting support


        #region writeback refresh control
        /// <summary>
        /// Runtime writeback and protection bookkeeping; none of these private fields is written to
        /// XML.
        /// </summary>
        private Dictionary<WriteBackData, TransientWBViewData> _consumerWBViewDataDict;
        private Dictionary<string, Crossing> _writeReadCrossingDict;
        private ProtectionMap _protectionMap;
        private bool _refreshProtectionMap;
        private DataProtectionInfo _dataProtectionInfo;
        private int _filterRefCt;
        private TableAxesFilterResult _filterSavedTableAxesFilterResult;
        private bool _allowFormEntryAnalyticsChangeSTP;
        #endregion

        #region Axes pivoting support

        #endregion Status and Error Logic



        #region Resources

        protected System.Resources.ResourceManager _rmT;

        #endregion Resources

        #region Events

        #endregion Events

        /// <summary>
        /// Every Table instance builds its own set of timers, each labelled by its constructor
        /// string.
        /// </summary>
        private PerfTimer ptWriteabilityMask = new PerfTimer("writeabilityMask");
        private PerfTimer ptCrossingBalanceType = new PerfTimer("getCrossingBalanceType");
        private PerfTimer ptCalculatedValue = new PerfTimer("getCalculatedValue");
        private PerfTimer ptChunkDrillPath = new PerfTimer("ptChunkDrillPath");
        private PerfTimer ptChunkFilter = new PerfTimer("ptChunkFilter");

        private PerfTimer ptIsStatisticalBalance = new PerfTimer("isStatisticalBalancetimer");
        private PerfTimer ptGetValueForDisplay = new PerfTimer("getValueForDisplay");

        private PerfTimer ptFloater = new PerfTimer("Floater");

        private PerfTimer ptProtectedTime = new PerfTimer("ProtectedTime ");

        private PerfTimer ptProtectedTimeOld = new PerfTimer("ProtectedTime Old");
        


        #region "Query Metadata Versioning Support"


        private Version<Query.QueryMetadataVersion> _queryMetadataVersion;


        #endregion "Query Metadata Versioning Support"


        

        #region Modularity
        private bool _changeSlicerInProgress = false;
        #endregion


        #region Cache metrics support

        private int _queryVersion = 0;
        private string _strFBKey;

        private RefreshBundle _refreshBundle;
        #endregion "Cache metrics support"

        #region Constructors

        #region "Misc."

        protected ChunkValueFormatInterface _chValueFormat = null;
        #endregion

        #region "equality and hashcode"
        #endregion

        #region "misc."

        private CalculatedValueInterface _cvi;
        private CalculatedMemberInterface _cmi;
        private CalculatedMemberRenderInterface _cmri;
        private CalculatedMemberEvaluatorInterface _cmei;

        #endregion "misc."
       

        #region "Cell Comment Manager"        
        private CellCommentManager _cellCommentManager = null;
        #endregion

        //Interface for classes that are not part of SRW but somehow need to raise events
        private TableEventInterface _tableEventInterface;

        #endregion

        /// <summary>
        /// Created empty at construction, so the list of visibility-rule id sets starts non-null.
        /// </summary>
        private List<Dictionary<string, bool>> __visibilityRuleDimTypeIdSets = new List<Dictionary<string, bool>>();
        private Version<IVersion> _visibilityRuleDimTypeIdSetsVersionListener;
        private Version<TableQueryVersion> _visibilityRuleDimTypeIdSetsQueryVersionListener;


        /// <summary>
        /// Axis position constants: slicer is 0, column is 1 and row is 2.
        /// </summary>
        private const int slicer_c = 0;
        private const int column_c = 1;
        private const int row_c = 2;


        private PerfTimer ptIsCrossingFiltered = new PerfTimer("check if crossing is filtered");
        private PerfTimer ptIsCrossingFilteredClientFilters = new PerfTimer("check for client filters ");
        private PerfTimer ptIsCrossingFilteredServerFilters = new PerfTimer("check for server filters");

        private PerfTimer pt1 = new PerfTimer("");
        private PerfTimer pt2 = new PerfTimer("");
        private PerfTimer pt3 = new PerfTimer("");
        private PerfTimer pt4 = new PerfTimer("");
        private PerfTimer pt5 = new PerfTimer("");
        private PerfTimer pt6 = new PerfTimer("");
        private PerfTimer pt7 = new PerfTimer("");
        private PerfTimer pt8 = new PerfTimer("");
        private PerfTimer pt9 = new PerfTimer("");
        private PerfTimer pt10 = new PerfTimer("");


        private PerfTimer ptIsInclusiveFilteredOld = new PerfTimer("check isInclusiveFiltered old");
        private PerfTimer ptIsInclusiveFilteredNew = new PerfTimer("check isInclusiveFiltered new");

        /// <summary>
        /// These timers are static, so every Table instance adds to the same ones.
        /// </summary>
        public static PerfTimer ptResolveParms = new PerfTimer("check resolveParms");
        public static PerfTimer ptRenderCMs1 = new PerfTimer("check renderCMs1");
        public static PerfTimer ptRenderCMs2 = new PerfTimer("check renderCMs2");
        public static PerfTimer ptRenderCMs3 = new PerfTimer("check renderCMs3");

        public static PerfTimer ptResolveParmsGetAddress = new PerfTimer("get prompted value of get(address)");
        
        bool _preventVisibilityRulesAffectingSlicers;

        System.Collections.Hashtable _boldHash;

        bool _showingContributingComments;


        /// <summary>
        /// XmlSerializer writes only public members, so these private arrays stay out of saved XML
        /// whether or not they carry XmlIgnore.
        /// </summary>
        [XmlIgnore]
        private int[] _contribCommentDimTypeids = null;

        [XmlIgnore]
        private int[] _contribCommentDimDTOids = null;

        /// <summary>
        /// A compile-time constant, so any test of it is settled at compile time and cannot be
        /// switched at run time.
        /// </summary>
        private const bool _allowSystemFilterBehaviorForVisibilityRules = true;
    }
}
