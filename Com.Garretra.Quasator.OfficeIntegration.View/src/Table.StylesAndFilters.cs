using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;

using Com.Garretra.Quasator.OfficeIntegration.Model;



namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {



        [XmlAttribute(AttributeName = "styleClientCalculatedMemberDataEntry")]
        public string styleClientCalculatedMemberDataEntry
        {

            get
            {
                // A null or empty value falls back to the default style name, so a style that was
                // cleared still resolves to that default.
                if (this._styleClientCalculatedMemberDataEntry == null || this._styleClientCalculatedMemberDataEntry.Length <= 0)
                {
                    return Constants.StyleName_ClientCalculatedMemberDataEntry;
                }

                return this._styleClientCalculatedMemberDataEntry;
            }

            set
            {
                this._styleClientCalculatedMemberDataEntry = value;
            }
        }



        [XmlAttribute(AttributeName = "styleClientCalculatedMemberReadOnly")]
        public string styleClientCalculatedMemberReadOnly
        {
            get
            {
                if (this._styleClientCalculatedMemberReadOnly == null || this._styleClientCalculatedMemberReadOnly.Length <= 0)
                {
                    return Constants.StyleName_ClientCalculatedMemberReadOnly;
                }

                return this._styleClientCalculatedMemberReadOnly;
            }

            set
            {
                this._styleClientCalculatedMemberReadOnly = value;
            }
        }



        [XmlAttribute(AttributeName = "styleEntryDataNoQuery")]
        public string styleEntryDataNoQuery
        {
            get
            {
                if (this._styleEntryDataNoQuery == null ||
                    this._styleEntryDataNoQuery.Length <= 0)
                {
                    return Constants.StyleName_EntryDataNoQuery;
                }

                return this._styleEntryDataNoQuery;
            }
            set
            {
                this._styleEntryDataNoQuery = value;
            }
        }



        /// <summary>
        /// returns a dictionary of component "shortName" to StyleWrapper
        /// </summary>
        /// <returns></returns>

        public Dictionary<string, StyleWrapper> getStyles()
        {
            return this._dictStyleByComponent;

        }



        /// <summary>
        /// takes a string dictionary of component "shortName" to StyleID
        /// Use reflection to set properties based on dictionary.
        /// </summary>
        /// <param name="dictStyles"></param>

        public void setStyles(Dictionary<string, StyleWrapper> dictStyles)
        {
            // The dictionary is stored by reference, so changes the caller makes later show
            // through getStyles.
            this._dictStyleByComponent = dictStyles;
            Type _type = this.GetType();


            // use reflection to set the view fromal style id
            StyleWrapper style = null;

            // Only keys that match a public property name on the runtime type are applied. Other
            // keys stay in the dictionary but set nothing. Each such property must accept a style
            // code value.
            foreach (KeyValuePair<string, StyleWrapper> kvp in this._dictStyleByComponent)
            {
                var propInfoTokn = _type.GetProperty(kvp.Key);
                if (propInfoTokn != null)
                {
                    style = kvp.Value;

                    propInfoTokn.SetValue(this, style.code, null);
                }
            }
        }


        /// <summary>
        ///   <para>This value holds all calculated member state information for the currently-filtered members.</para>
        ///   <para>Set this to null to unset all calculations.</para>
        /// </summary>
        [XmlArray("CalculatedMemberStates")]
        [XmlArrayItem(ElementName = "CalculatedMemberState", Type = typeof(CalculatedMemberState))]
        public CalculatedMemberState[] calculatedMemberStates
        {
            get { return getCalculatedMemberStates(); }
            set { setCalculatedMemberStates(value); }
        }



        /// <summary>
        ///   <para>This value holds all of the dimension type codes that will be used in order to serialize the style hierarchy groups</para>
        /// </summary>
        [XmlArray("StyleHierarchyOrder")]
        [XmlArrayItem(typeof(string), ElementName = "DimensionTypeCode")]
        public string[] styleOrderDimensionTypeCodes
        {
            get { return this._styleOrderDimensionTypeCodes; }
            set { this._styleOrderDimensionTypeCodes = value; }
        }



        /// <summary>
        ///   <para>This value holds all the hierarchy groups that are created by combining the levels and member properties that have been arranged in the StyleDefinition UI.</para>
        /// </summary>
        [XmlArray("StyleDefinition")]
        [XmlArrayItem(typeof(QueryHierarchy), ElementName = "Hierarchy")]
        public QueryHierarchy[] styleHierarchies
        {
            get { return this._styleHierarchies; }
            set
            {
                this._styleHierarchies = value;

                // Every assigned hierarchy is flagged for member formatting, including ones read
                // back during deserialization.
                if (this._styleHierarchies != null)
                {
                    foreach (QueryHierarchy qh in this._styleHierarchies)
                    {
                        // set the memberFormatting property to let
                        // the server knows that we intend to apply the styles
                        qh.memberFormatting = true;
                    }

                }
            }
        }





        /// <summary>
        /// This value holds all of the delayed-write, single-cell values used in
        /// on-change... methods.
        /// </summary>
        [XmlIgnore()]
        public CalculatedValue[] calculatedValues
        {
            get { return this._calculatedValues; }
            set { this._calculatedValues = value; }
        }



        /// <summary>
        ///   <para>This is the property to call when retrieving the collection of
        ///     SLCalculatedMemberWrapper instances for a table view. Do not call
        ///     SLCalculatedMemberWrapper::calculatedMembers directly, as this function
        ///     will handle checking the cached calculated data for a match on this table
        ///     view's owner book's calculatedMembersByCube dictionary (which is really
        ///     the only reliable source of cached CalculatedMembers data).</para>
        ///   <para>This uses the associated query's cubeCode, checks the owner books
        ///     calculatedMembersByCube dictionary for any entries, checks the
        ///     cachedCalculatedMembersId against the owner book's calculatedMembersByCube
        ///     dictionary to see of there are any updates to the cached data there, and
        ///     updates this table's view accordingly as needed.</para>
        /// </summary>
        [XmlIgnore()]
        public CalculatedMember[] calculatedMembers
        {
            get
            {
                if ((this.book == null)) 
                {
                    return null; // throw your hands up and give up!
                }

                Query query = this.getQuery();
                if ((query == null)) 
                {
                    return null; // throw your hands up and give up!
                }

                // Grab the new CalculatedMembersByCube instance from the Book object.
                // NOTE: The 'calculatedMembersByCube' dictionary is organized by server KEYS, not
                //       cubeCodes.  Server keys cubeCodes have sets of distinct keys, meaning
                //       that the server key for 'HR' would be a different number than the server
                //       key for 'SALES' on any given deployment of a visual analytics instance.
                //
                //       The query::cubeCode member is actually the cube key, so we can use it to
                //       lookup the CMs object.
                CalculatedMembersByCube cmbc = this.book.getCalculatedMembersByCube(query.cubeCode);
                if ((cmbc == null)) 
                {
                    return null; // there are no calculated members for this cube
                }

                // Check the internal cached calc members Id property against the CMs object's cached calcs Id
                if ((this._cachedCalculatedMembersId != -1) && this._cachedCalculatedMembersId == cmbc.cachedCalculatedMembersId && ((this._cachedCalculatedMembersCube != null) && (this._cachedCalculatedMembersCube.CompareTo(query.cubeCode) == 0)))
                {
                    // The ids match, and we're working on the same cube,
                    // so values are the same (or, at least will be the same)
                    return this._calculatedMembers;
                }

                // The id's don't match, so the values are probably different.  Get the new
                // array copy from the CMs object.
                this._calculatedMembers = cmbc.calculatedMembers;
                this._cachedCalculatedMembersId = cmbc.cachedCalculatedMembersId;
                this._cachedCalculatedMembersCube = query.cubeCode;
                return this._calculatedMembers;
            }
            // When the book or query is missing, the assignment is silently ignored and the local
            // cache stays unchanged.
            set
            {
                if ((this.book == null)) return;
                Query query = this.getQuery();
                if ((query == null)) return;

                // Make a connection from each CM to the table view's permanent CM listener object.
                if (null != this._cmi)
                {
                    // A null value would throw here whenever the listener is set.
                    foreach (CalculatedMember cm in value)
                    {
                        cm.setCalculatedMemberInterface(this._cmi);
                    }
                }

                // Write the array to the underlying server object's array, get the update Id
                // parameter in return.This is all the data we need to keep cached locally.
                CalculatedMembersByCube cmbc = this.book.setCalculatedMembersByCube(query.cubeCode, value);

                // Grab the new array (with possibly-updated 'state' data that was updated from
                // the server during the Book-based cache update operation)
                this._calculatedMembers = cmbc.calculatedMembers;  // this is non-null always.

                // Store the new cache Id locally so that we can always check it in the future.
                this._cachedCalculatedMembersId = cmbc.cachedCalculatedMembersId;
                this._cachedCalculatedMembersCube = query.cubeCode;
            }
        }





        /// <summary>
        /// Accessing this getter causes a run-time error.
        /// These comments are not sure why we would want to expose this
        /// information for the GUI.
        /// </summary>
        [XmlIgnore()]
        public Crossing[,] crossingLattice
        {
            get
            {
                Global.DebugMessage("ERROR: Table::crossingLattice is being accessed.", Global.DebugMessageLevel.Error);
                return null;
            }
        }



        /// <summary>
        ///     <para>Set this property to hold the rendered workspace toward the end of an on-change handler
        ///         where the 'refresh' method would normally be called.</para>
        ///     <para>This effectively delays the re-rendering of the workspace to the point of unholding
        ///         the workspace from re-rendering (set this property to false).</para>
        /// </summary>
        [XmlIgnore()]
        public bool holdRefreshOnChange
        {
            get { return this._holdRefreshOnChange; }
            set 
            {
                this._holdRefreshOnChange = value;
                // Starting a hold clears any pending "refresh after hold" flag, so a flag left
                // from an earlier hold cannot trigger an extra refresh.
                if (this._holdRefreshOnChange)
                {
                    // make sure to clear this field if we are now holding the refresh
                    this._refreshAfterOnChangeHold = false;
                }
            }
        }


        [XmlIgnore()]
        public Table.TableActionType tableAction
        {
            get { return this._tableAction; }
            set { this._tableAction = value; }
        }



        /// <summary>
        /// This property is meant to be referenced from XML definitions via bounding
        /// expressions. If the 'holdRefreshOnChange' property is set to true, then any
        /// calls to refresh during any on-change handler methods necessitates the
        /// calling of on-change handlers again if the client application will be to
        /// update the view. This flag will be set to true in those cases, so that the
        /// view can see if
        /// that has to happen.
        /// </summary>
        [XmlIgnore()]
        public bool refreshAfterOnChangeHold
        {
            get { return this._refreshAfterOnChangeHold; }
        }



        // RenderRow::parts[0].renderedDataMember index.
        [XmlIgnore()]
        public int numRenderedDataRows
        {
            get{
                // Throws if the row index array has not been set.
                return this._rowQueryMemberIndices.Length;
            }
        }

        // RenderColumn::parts[0].renderedDataMember index.
        [XmlIgnore()]
        public int numRenderedDataColumns
        {
            get{
                return this._columnQueryMemberIndices.Length;
            }
        }



        [XmlIgnore()]
        public bool doingSpread
        {
            get { return this._doingSpread; }
            set { this._doingSpread = value; }
        }



        /// <summary>
        ///   <para>When this is true, the client is currently processing, or has processed, a table
        ///   with no render cells.</para>
        ///   
        ///   <para>This flag is only cleared once on the next call to refresh.</para>
        /// </summary>
        [XmlIgnore()]
        public bool hasNoRenderCells
        {
            get { return this._hasNoRenderCells; }
        }



        [XmlIgnore()]
        public bool doingDragAndDrop
        {
            get { return this._doingDragAndDrop; }
            set { this._doingDragAndDrop = value; }
        }



        /// <summary>
        ///   <para>Set to one of the SortInterface instances from the Model layer to enable
        ///   client-side sorting via the view.</para>
        ///   
        ///   <para>Use "None" to use unsorted queries, and null to
        ///   look back in the workbook chain for the first applicable option that is not null.
        ///   Disables sorting at the Workbench if no other option is applicable.</para>
        /// </summary>
        [XmlIgnore]
        public string sortMethod
        {
            get { return this._sortMethod; }
            set 
            { 
                this._sortMethod = value;

                Query query = this.getQuery();
                if (query != null && query.rowQueryChunk != null)
                {
                    // Both null and "None" (in any letter case) remove the client sorter. Any
                    // other value makes this table the row chunk's sorter. Nothing happens if the
                    // query or row chunk is missing.
                    if (this._sortMethod == null)
                    {
                        query.rowQueryChunk.sorter = null;
                    }
                    else if (this._sortMethod.ToUpper().CompareTo("None".ToUpper()) == 0)
                    {
                        query.rowQueryChunk.sorter = null;
                    }
                    else
                    {
                        query.rowQueryChunk.sorter = this;
                    }
                }
            }
        }


        [XmlIgnore()]
        public QueryHierarchy[] queryHierarchySubsets
        {
            get { return this._queryHierarchySubsets; }
            set { this._queryHierarchySubsets = value; }
        }


        [XmlElement(ElementName = "automaticAllocation")]
        public AutomaticAllocation automaticAllocation
        {
            get
            {
                if (this.book != null && this.book.serverProvider != null && this.book.serverProvider.getTPI() != null)
                {
                    Constants.WorkflowMethod wfMethod = this.book.serverProvider.getTPI().getWorkflowMethod(null);
                    // In plan read or plan writeback workflows a disabled copy of the stored
                    // allocation is returned; the stored one keeps its settings, enabled too.
                    if (wfMethod == Constants.WorkflowMethod.PLAN_READ || wfMethod == Constants.WorkflowMethod.PLAN_WRITEBACK)
                    {
                        // The automatic allocation feature ignores read back scenarios due to
                        // the fact that the tsv that is submitted to the server contains empty
                        // columns which is unnecessary as there is nothing to write back.
                        if (this._automaticAllocation != null)
                        {
                            AutomaticAllocation disabled = new AutomaticAllocation();
                            disabled.cubeCode = this._automaticAllocation.cubeCode;
                            disabled.editableDimTypeCodes = this._automaticAllocation.editableDimTypeCodes;
                            disabled.specifiedMembers = this._automaticAllocation.specifiedMembers;
                            disabled.numTimePeriods = this._automaticAllocation.numTimePeriods;
                            return disabled;
                        }
                        // The reason that we are not returning null here is so that the Write Back
                        // view can persist the Automatic Allocation control state (in the MDX) 
                        // when a particular workflow is read back from the server. The automatic
                        // allocation state should be kept in tact such that as soon as we jump back
                        // into write back that the setting is still enabled.
                        
                        return this._automaticAllocation;
                    }
                }

                return this._automaticAllocation;
            }
            set { this._automaticAllocation = value; }
        }


        [XmlElement(ElementName = "TimeRollUpInfo")]
        public WritableTimeRollUp timeRollUpInfo
        {
            get 
            {
                if(this.book != null && this.book.serverProvider != null && this.book.serverProvider.getTPI() != null )
                {
                    Constants.WorkflowMethod wfMethod = this.book.serverProvider.getTPI().getWorkflowMethod(null);
                    if (wfMethod == Constants.WorkflowMethod.PLAN_READ || 
                        wfMethod == Constants.WorkflowMethod.PLAN_WRITEBACK)
                    {
                        // The workflow manager does not support time roll up for a read
                        // workflow, so do not even show the feature in the UI.
                        if (this._timeRollUpInfo != null)
                        {
                            // A disabled copy is returned, so the stored roll-up object stays
                            // enabled for when the workflow changes back.
                            WritableTimeRollUp disabled = new WritableTimeRollUp();
                            disabled.spreadPattern = this._timeRollUpInfo.spreadPattern;
                            disabled.predefinedPattern = this._timeRollUpInfo.predefinedPattern;
                            disabled.analysisMemberCode = this._timeRollUpInfo.analysisMemberCode;
                            disabled.editableOptions = this._timeRollUpInfo.editableOptions;
                            return disabled;
                        }
                        
                        // The reason that we are not returning null here is so that the Write Back
                        // view can persist the Time Roll Up control state (in the MDX) when a 
                        // particular workflow is read back from the server. The time roll up state
                        // should be kept in tact such that as soon as we jump back
                        // into write back that the setting is still enabled.
                        return this._timeRollUpInfo;                        
                    }
                    
                }
                
                return this._timeRollUpInfo;
            }
            set { this._timeRollUpInfo = value; }
        }


        /// <summary>
        /// Whether or not the Table Definition allows the user to writeback to non-leaf members.
        /// If true, then the user can write back to non-leaf members, otherwise non-leaf members are read only (always true for OLAP cubes for Visual Analytics).
        /// Note: the override for supporting the read back scenarios in the design panel still exist so the UI display is identicial FSE to VA.
        /// </summary>
        [XmlAttribute(AttributeName = "NonTimeRollUpWritable")]
        public bool nonTimeRollUpWritable
        {
            get 
            {
                if(this.book != null && this.book.serverProvider != null && this.book.serverProvider.getTPI() != null )
                {
                    Constants.WorkflowMethod wfMethod = this.book.serverProvider.getTPI().getWorkflowMethod(null);
                    if (wfMethod == Constants.WorkflowMethod.PLAN_READ ||
                        wfMethod == Constants.WorkflowMethod.PLAN_WRITEBACK)
                    {
                        // The stored value is kept but is hidden by false in these workflows.
                        return false;
                    }
                }

                return this._nonTimeRollUpWritable; 
            }
            set { this._nonTimeRollUpWritable = value; }
        }


        [XmlElement(ElementName = "ReconcileRulesInfo")]
        public ReconcileRules reconcileRulesInfo
        {
            get
            {
                if(this.book != null && this.book.serverProvider != null && this.book.serverProvider.getTPI() != null )
                {
                    Constants.WorkflowMethod wfMethod = this.book.serverProvider.getTPI().getWorkflowMethod(null);
                    if (wfMethod == Constants.WorkflowMethod.PLAN_READ ||
                        wfMethod == Constants.WorkflowMethod.PLAN_WRITEBACK)
                    {
                        // Reconcile rules are not offered for these workflows,
                        // so do not even show the feature in the UI.
                        return null;
                    }

                }

                return this._reconcileRulesInfo;
            }
            set { this._reconcileRulesInfo = value; }
        }

        /// <summary>
        /// Performs environment-based checks against table type (WriteBackTable, ReadBackTable) and
        /// current workflow method to disabled incompatible UI, and then calls calculateAndSetParentsWritable(Table)
        /// to do the component wiring between this instance of the Table property & various Query properties 
        /// in the document.
        /// </summary>
        public virtual void calculateAndSetParentsWritable()
        {
            this.calculateAndSetParentsWritable(this);
        }

        /// <summary>
        /// 
        /// Determines if non-time roll up writing and/or auto-alloc writing to parents are allowed.
        /// Protected method base implementation can set for base Table type.
        /// 
        /// Additionally, parent time writing allowed setting is solely contingent on whether
        /// time roll up writeback is enabled.
        /// 
        /// Calls Query::setParentsWritable().
        /// 
        /// </summary>
        protected void calculateAndSetParentsWritable(Table table)
        {
            // The query comes from this instance while the flags come from the table argument;
            // both are the same object when called through the public overload.
            Query query = this.getQuery();
            if (query == null) return;

            //  This part is independent of any workflow-specific settings.
            if (table.nonTimeRollUpWritable ||
                table.automaticAllocationEnabled())
            {
                query.setParentsWritable(true);
            }
            else
            {
                query.setParentsWritable(false);
            }

            if (table.timeRollUpEnabled())
            {
                query.setTimeParentsWritable(true);
            }
            else
            {
                query.setTimeParentsWritable(false);
            }

        }

        public DimTypeMemberCode getAutoAllocSpecifiedMember(string dimTypeCode)
        {
            if (this.automaticAllocation != null && this.automaticAllocation.enabled &&
                this.automaticAllocation.specifiedMembers != null && this.automaticAllocation.specifiedMembers.Count > 0)
            {
                foreach (DimTypeMemberCode dtmc in this.automaticAllocation.specifiedMembers)
                {
                    // The first specified member whose dimension type code matches exactly
                    // (ordinal comparison) wins. Null means allocation is off or nothing matches.
                    if (dtmc.dimTypeCode.CompareTo(dimTypeCode) == 0)
                    {
                        return dtmc;
                    }
                }
            }
            return null;
        }

        [XmlIgnore()]
        public bool commentsDirty
        {
            get { return this._commentsDirty; }
            set { this._commentsDirty = value; }
        }

        [XmlIgnore()]
        public List<CommentThread> commentThreadL
        {
            get
            {
                return this._commentThreadL;
            }
            set 
            {
                this._commentThreadL = value;
            }
        }

        [XmlIgnore()]
        public bool showComments
        {
            get { return this._showComments; }
            set
            {
                this._showComments = value;
            }
        }

        [XmlIgnore()]
        public bool showingContributingComments
        {
            get { return this._showingContributingComments; }
        }

        [XmlIgnore()]
        public Dictionary<int, List<int>> contribCommentAncestorMemids_CommentIDLDict
        {
            get { return this._contribCommentAncestorMemids_CommentIDLDict; }
            set { this._contribCommentAncestorMemids_CommentIDLDict = value; }
        }

        [XmlIgnore()]
        internal Dictionary<WriteBackData, TransientWBViewData> consumerWBViewDataDict
        { 
            get { return this._consumerWBViewDataDict; }
        }

        public void updateConsumerTransientData(WriteBackData wbd, TransientWBViewData wbvd)
        {
            if(this.consumerWBViewDataDict == null)
            {
                this._consumerWBViewDataDict = new Dictionary<WriteBackData, TransientWBViewData>();
            }
            // Add throws if the same write-back data key is added twice.
            this.consumerWBViewDataDict.Add(wbd, wbvd);
        }

        [XmlIgnore()]
        internal Dictionary<string, Crossing> writeReadCrossingDict
        {
            get { return this._writeReadCrossingDict; }
            set { this._writeReadCrossingDict = value; }
        }

        public void updateWriteReadCrossingData(string writeCrossingStr, Crossing readCrossing)
        {
            if(this.writeReadCrossingDict == null)
            {
                this._writeReadCrossingDict = new Dictionary<string, Crossing>();
            }

            // Unlike the consumer dictionary, an existing key here is overwritten.
            if(this.writeReadCrossingDict.ContainsKey(writeCrossingStr))
            {
                this.writeReadCrossingDict[writeCrossingStr] = readCrossing;
            }
            else
            {
                this.writeReadCrossingDict.Add(writeCrossingStr, readCrossing);
            }
        }

        [XmlIgnore()]
        public ProtectionMap protectionMap
        {
            get { return this._protectionMap; }
            set { this._protectionMap = value; }
        }

        public void setRefreshProtectionMap(bool refreshProtectionMap)
        {
            this._refreshProtectionMap = refreshProtectionMap; 
        }

        [XmlIgnore()]
        public Dictionary<int, string> dictMemberCodesToSyncByDimTypeIDs
        {
            get { return this._dictMemberCodesToSyncByDimTypeIDs; }
            set { this._dictMemberCodesToSyncByDimTypeIDs = value; }
        }

        [XmlIgnore()]
        public DataProtectionInfo dataProtectionInfo
        {
            get { return this._dataProtectionInfo; }
            set
            {
                this._dataProtectionInfo = value;
            }
        }

        /// <summary>
        /// Returns true when at least one visibility rule spans all of the given chunks. This
        /// differs from the single-chunk check, where any overlap is enough.
        /// </summary>
        private bool anyVisibilityRulesImpactQueryChunks(List<QueryChunk> qcs)
        {
            List<System.Collections.Generic.HashSet<string>> catDimTypeCodeStrsPerQCScratch =
                new List<HashSet<string>>(qcs.Count);

            foreach (QueryChunk qc in qcs)
            {
                catDimTypeCodeStrsPerQCScratch.Add(new HashSet<string>(qc.hierarchies.Select((qh) => qh.dimensionTypeCode)));
            }

            foreach (System.Collections.Generic.Dictionary<string, bool> props in this._visibilityRuleDimTypeIdSets)
            {
                bool breakOut = true;
                foreach (HashSet<string> catDimTypeCodes in catDimTypeCodeStrsPerQCScratch)
                {
                    // A rule counts only if it shares at least one dimension type with every chunk
                    // in the list; one chunk with no overlap disqualifies that rule. For example,
                    // a rule on {Geo, Time} impacts rows {Geo} and columns {Time}, but not rows
                    // {Geo} with columns {Account}.
                    if (System.Linq.Enumerable.Count(props.Keys.Intersect(catDimTypeCodes)) <= 0)
                    {
                        breakOut = false;
                        break;
                    }
                }
                if (breakOut) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any dimension type of any rule appears among this chunk's
        /// hierarchies. It returns false when the chunk, query, hierarchies or rule sets are null
        /// or empty.
        /// </summary>
        public bool anyVisibilityRulesImpactQueryChunk(QueryChunk qc)
        {
            if (qc == null) return false;
            Query query = this.getQuery();
            if (query == null) return false;
            QueryHierarchy[] qhs = qc.hierarchies;
            if (qhs == null || qhs.Length == 0) return false;
            List<Dictionary<string, bool>> visibilityRuleDimTypeIdSets = this._visibilityRuleDimTypeIdSets;
            if (visibilityRuleDimTypeIdSets == null || visibilityRuleDimTypeIdSets.Count <= 0) return false;

            // Adding a duplicate key throws here, so each hierarchy in a chunk must have a
            // distinct dimension type code.
            Dictionary<string, bool> catDimTypeCodeStrsForQCScratch = new Dictionary<string, bool>(qhs.Length);
            foreach (QueryHierarchy qh in qhs)
            {
                catDimTypeCodeStrsForQCScratch.Add(qh.dimensionTypeCode, true);
            }

            foreach (System.Collections.Generic.Dictionary<string, bool> props in visibilityRuleDimTypeIdSets)
            {
                foreach (string dimTypeCode in props.Keys)
                {
                    if (catDimTypeCodeStrsForQCScratch.ContainsKey(dimTypeCode))
                    {
                        return true;
                    }
                }
            }

            return false;

        }

        /// <summary>
        /// This method implements the sorting method of the SortInterface interface.
        /// The GUI calls this method when it needs a list of sort orders.
        /// </summary>
        /// <param name="qc"></param>
        /// <returns></returns>
        public int[] sort(QueryChunk qc)
        {
            // Returning null means this table gives no client-side sort order.
            return null;
        }



        /// <summary>
        ///   <para>This method implements the filtering method of the FilterInterface interface.</para>
        ///   <para>The GUI calls this method when it needs a list of filter flags.</para>
        /// </summary>
        /// <param name="qc"></param>
        /// <returns>The booleans in the list tell the GUI whether or not to keep a cell (true keeps it).</returns>
        public bool[] filter(QueryChunk qc)
        {
            // If we're not doing pre-query filtering, then signal the GUI to do nothing with its data.
            if (!_prequeryFiltering) return null;
            if (qc == null) return null;

            // Point A
            // We are slicing the tables based on a given set of criteria. We are only
            // filtering in the cases where we do not get the expected number of tuples.
            // This is becuase we probably disabled pre-query filtering in that case.
            // Later we are going to use a new version of this API call in which the
            // server will return the expected number of tuples after filtering.
            // At that point we will no longer have to second guess if filtering is causing
            // the current issue when we get fewer tuples than expected.
            if (qc.slicer) return null;

            // Point B
            bool bLogHasNoRenderCells = false; // true == we'll log "table has no render cells" at the end
            // Only the outermost call (count zero on entry) counts as the start of a filter pass;
            // that flag later gates the reset of the opposite axis, so the reset happens at most
            // once per pass.
            if (this._filterRefCt == 0)
            {
                bLogHasNoRenderCells = true;
            }
            ++this._filterRefCt;

            try
            {


                Query query = this.getQuery();
                if (query == null) return null;


                // Point C
                // The expected number of tuples
                int numTuplesExpected = qc.numTuples;
                // With zero or a negative tuple count there is nothing to size the flag arrays by,
                // so no filtering happens.
                if (numTuplesExpected <= 0) return null;


                bool[] memberIsHidden = query.performSlicedMemberPropertyValueFiltering(qc);

                // A missing result or one with the wrong length is treated as "nothing hidden", so
                // the arrays combined below always have the same length.
                if (memberIsHidden == null || memberIsHidden.Length != numTuplesExpected)
                {
                    memberIsHidden = new bool[numTuplesExpected];
                }
                else
                {
                    // Detect "no render cells" case.
                    bool breakOut = true;
                    for (int isHiddenIdx = 0; isHiddenIdx < numTuplesExpected; ++isHiddenIdx)
                    {
                        if (memberIsHidden[isHiddenIdx] == false)
                        {
                            breakOut = false;
                            break;
                        }
                    }
                    // When every tuple is hidden, the result is all false (keep nothing) and the
                    // later visibility and client filtering steps are skipped.
                    if (breakOut)
                    {
                        // Even though we have qc.numTuples == numTuplesExpected, maybe that's because the server withheld everything anyway.
                        return new bool[numTuplesExpected];
                    }
                }


                /*42087 -- visibility rule drilling */
                /* We've threaded filtering hints through the UI from the user interaction to
                 * the given tree cell items now, so we look at those here. */
                bool[] memberIsFilteredProtectionMap = new bool[numTuplesExpected];


                string queryChunkStr = query.getDebugLocationString(qc);

                if (_prequeryVisibilityRuleFiltering)
                {
                    if (this is SupplementalTable)
                    {
                        Global.DebugMessage("Skipping pre-query visibility rule filtering for " + queryChunkStr + " due to it being a Supplemental Table.", Global.DebugMessageLevel.Dev);

                    }
                    else
                    {

                        Global.DebugMessage("Started pre-query visibility rule filtering for " + queryChunkStr + ".", Global.DebugMessageLevel.Dev);


                        if (anyVisibilityRulesImpactQueryChunk(qc))
                        {
                            if (bLogHasNoRenderCells) // Point B
                            {
                                // refresh opposite axis due to cross-impactional rules
                                QueryChunk oppositeQueryChunk = (qc == query.rowQueryChunk)
                                    ? query.columnQueryChunk
                                    : query.rowQueryChunk;

                                // The opposite axis is reset only when some single rule touches
                                // both axes, because only then can this axis' rules change which
                                // members remain visible across the table.
                                if (anyVisibilityRulesImpactQueryChunks(
                                    new QueryChunk[]
                                    {
                                        oppositeQueryChunk,
                                        qc
                                    }.ToList()))
                                {

                                    Global.DebugMessage(
                                        "Resetting opposite axis (" +
                                        query.getDebugLocationString(oppositeQueryChunk) +
                                        ") to pick up any effects from this axis' rules.",
                                        Global.DebugMessageLevel.Dev);

                                    oppositeQueryChunk.reset();
                                }
                            }

                            if (_subsetAxesByVisibleMembersAPI)
                            {
                                // The subset API path takes both axes' flags from one combined
                                // result; the row chunk reads the row map and any other chunk
                                // reads the column map.
                                TableAxesFilterResult taafr = this.getTableAxesFilterResult();


                                memberIsFilteredProtectionMap = (qc == query.rowQueryChunk) ? taafr.rowIsFilteredProtectionMap : taafr.columnIsFilteredProtectionMap;

                                /***** DEBUGGING/CROSS-VALIDATION  *****/
                                if (Global.bTableCubeQuery)
                                {
                                    TableAxesFilterResult taafrTest = this.getTableAxesFilterResultEx(this.getSliceDescriptor(), new Dictionary<int, Dictionary<int, bool>>());

                                    bool[] tmpMemberIsFilteredProtectionMap = (qc == query.rowQueryChunk) ? taafrTest.rowIsFilteredProtectionMap : taafrTest.columnIsFilteredProtectionMap;
                                    bool entriesAreIdentical = true;
                                    for (int tupleOrdinal = 0; tupleOrdinal < numTuplesExpected; ++tupleOrdinal)
                                    {
                                        if (memberIsFilteredProtectionMap[tupleOrdinal] != tmpMemberIsFilteredProtectionMap[tupleOrdinal])
                                        {
                                            entriesAreIdentical = false;
                                            break;
                                        }
                                    }
                                    Global.DebugMessage(">>> old and new Table::filter results do " + (entriesAreIdentical ? "" : "NOT ") + "match.", Global.DebugMessageLevel.Dev);
                                }

                            }

                            else
                            {
                                ProtectionMap pm = this.getProtectionMap(true);
                                // Without the subset API, each tuple ordinal is checked one at a
                                // time against a protection map that is forced to refresh.
                                for (int tupleOrdinal = 0; tupleOrdinal < numTuplesExpected; ++tupleOrdinal)
                                {
                                    memberIsFilteredProtectionMap[tupleOrdinal] = pm.isHidden(qc, tupleOrdinal);
                                }

                            }
                        }
                        else
                        {
                            Global.DebugMessage("No visibility rules affect " + queryChunkStr + ".", Global.DebugMessageLevel.Dev);
                        }




                        Global.DebugMessage("Finished pre-query visibility rule filtering for " + queryChunkStr + ".", Global.DebugMessageLevel.Dev);

                    }
                }
                else
                {
                    Global.DebugMessage("Not doing pre-query visibility rule filtering for " + queryChunkStr + ".", Global.DebugMessageLevel.Dev);

                }

                bool[] memberIsOmitted = performClientTupleFiltering(qc); // take out cells by filters and calculated member value omission
                // A null or wrongly sized omission array means nothing is omitted, so the loop
                // below never indexes past the end of a shorter array.
                if (memberIsOmitted == null || memberIsOmitted.Length != numTuplesExpected)
                {
                    memberIsOmitted = new bool[numTuplesExpected];
                }


                /* 42087 -- end visibility rule drilling */

                // A tuple is kept only if none of the three pre-query filtering results takes it out.
                bool[] ret = new bool[numTuplesExpected];

                for (int tupleOrdinal = 0; tupleOrdinal < numTuplesExpected; ++tupleOrdinal)
                {
                    if (!memberIsHidden[tupleOrdinal] &&
                        !memberIsFilteredProtectionMap[tupleOrdinal] &&
                        !memberIsOmitted[tupleOrdinal])
                    {
                        ret[tupleOrdinal] = true;
                    }
                }

                return ret;

            }
            catch (Exception x)
            {
                Global.DebugMessage(">>> Exception encountered with pre-query filtering.", Global.DebugMessageLevel.Warn);
                Global.TraceException(x, "pre-query filtering", Global.DebugMessageLevel.Warn);
            }
            finally
            {
                --this._filterRefCt;
                if (this._filterRefCt == 0)
                {
                    this._filterSavedTableAxesFilterResult = null;
                }
            }
            // Reached only after an exception; null tells the GUI not to filter this chunk instead
            // of leaving it with partial flags.
            return null;
        }

        private List<Crossing> getClientFilters()
        {
            Crossing[] originalFilters = filters;
            if (originalFilters.isNullOrEmpty())
            {
                return null;
            }

            Query query = getQuery();
            if (query == null)
            {
                return null;
            }

            List<Crossing> finalFilters = new List<Crossing>(originalFilters.Length);
            foreach (Crossing origCrossing in originalFilters)
            {

                TupleHM[] origTuples = origCrossing.getTuples(query);
                // A filter that cannot be resolved against the current query is skipped instead of
                // failing the whole list.
                if (origTuples == null)
                {
                    Global.DebugMessage("No crossing found for filter definition, skipping.", Global.DebugMessageLevel.Dev);
                    continue;
                }

                // A filter is kept for client-side evaluation if any one of its tuples has a
                // member that is not from the server. Filters made only of server members are
                // dropped here.
                bool isInClient = false;
                foreach (TupleHM th in origTuples)
                {
                    if (false == th.member.isServer())
                    {
                        isInClient = true;
                        break;
                    }
                }

                if (isInClient)
                {
                    finalFilters.Add(origCrossing);
                }
            }

            return finalFilters;
        }
        /// <summary>
        /// This method performs the GENERIC case of specific-tuple (cross point) filtering.
        /// This includes all calculated members that were omitted by the server in the master case
        /// AS WELL AS cross points deselected by the user
        /// provided that those filter tuples actually impact the
        /// current QC.
        /// 
        /// The basic case generates a lot of work in determining here tuples that deviate
        /// AND that are present in the current QC. Hence, this implmentation expects
        /// a lot of takes called for the same qc, each resulting in a trivial operation
        /// only the first time
        /// </summary>
        /// <param name="qc"></param>
        /// <returns></returns>
        private bool[] performClientTupleFiltering(QueryChunk qc)
        {

            /* Preconditions
             * Never filter slicers in the client.
             */
            if (qc == null || qc.slicer)
                return null;

            // The server does not omit the tuples we read from it, so skip all the
            // visual code resolving.
            List<Crossing> clientFilters = getClientFilters();
            // Without client-side filters there is nothing to match, and null tells the caller
            // that nothing is omitted.
            if (clientFilters.isNullOrEmpty())
            {
                return null;
            }


            /* Preconditions
             * If there are no local calculated members for the current query,
             * there is nothing to filter. */
            Query query = getQuery();
            var rawTuples = qc.getClientTuples(query);
            if (rawTuples.isNullOrEmpty())
            {
                return null;
            }

            // The expected number of tuples.
            int numTuples = qc.numTuples;
            if (numTuples <= 0)
            {
                return null;
            }

            // Setup the return.
            bool[] ret = new bool[numTuples];
            int numROQueryHierarchies = qc.numHierarchies;

            // Sometimes we have to add the slicer tuples to the crossing since we evaluate single crossing at a time.
            List<TupleHM> slicerTuples = new List<TupleHM>();
            if (query.hasSlicers)
            {
                // The slicer's cell and superior tuples are added to every ordinal's tuple list,
                // so a filter that names a slicer member can still match.
                slicerTuples = query.slicerQueryChunk.getCellAndSuperiorTuples(query.slicerQueryChunk.numHierarchies - 1, 0, query, false);
            }


            // Expand our tuples to full length arrays (if needed) and insert nulls where needed.
            int matchingTuples = 0;
            foreach (KeyValuePair<int, List<TupleHM>> pair in rawTuples)
            {
                int idx = pair.Key;
                List<TupleHM> tuplesForIdx = pair.Value;


                if (tuplesForIdx.isNullOrEmpty())
                {
                    continue; // don't do anything with this entry
                }

                // The process of resolving to tuples meant that the queryChunk is querying across
                // different geos and then the resolving of the tuples was not complete because only
                // a subset of stores (for instance) were resolved. Hence, the processing of tuples
                // was not complete in resolving all tuples along the entire geo axis. The entire
                // geo axis was loaded because prequery filtering was disabled because crossing are
                // still sent as member-codes and not visual-codes.

                // add any slicers to each tuple list
                tuplesForIdx.AddRange(slicerTuples);
                // determine if any of the filters are mathcing in that its a subset of the tuples for a given
                // row ordinal. This is not the right way to do this. But as we wait for a proper
                // visual to member map and lists of tuples to evaluate, this mitigates the issue in the interim.
                Crossing currCrossing = new Crossing(tuplesForIdx.ToArray(), query);
                foreach (Crossing filter in clientFilters)
                {
                    // An ordinal is flagged as soon as any one filter is a subset of its crossing;
                    // the remaining filters are not checked.
                    if (filter.subsetOf( currCrossing, query))
                    {
                        // The index comes from the raw tuple map and is assumed to lie below
                        // numTuples; a larger index would throw and end up in filter's catch
                        // block.
                        ret[idx] = true;
                        ++matchingTuples;
                        break;
                    }
                }
            }

            if (matchingTuples > 0)
            {
                Global.DebugMessage(matchingTuples.ToString() + " client tuples from axis " + query.getDebugLocationString(qc) + " filtered by filter member combinations.", Global.DebugMessageLevel.Dev);
            }


            return ret;
        }
    }
}
