using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using static Com.Garretra.Quasator.OfficeIntegration.Model.QueryHierarchy;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public partial class Query : MetaDataEntity, OverrideProviderInterface
    {
        /// <summary>
        /// Performs slicer filtering on member properties.
        /// For each slicer hierarchy that is a subclass of member property, the query chunk is iterated considering the member
        /// property value of each member.  Return value is a mask indicating whether that tuple's should be removed or kept
        /// -- where true = remove, false = keep.
        /// </summary>
        /// <param name="qc"></param>
        /// <returns></returns>
        public bool[] performSlicedMemberPropertyValueFiltering(QueryChunk qc)
        {
            // Slicer chunks are never filtered, and a null return means nothing is masked. In the
            // mask, true means the tuple is dropped.
            if (qc == null || qc.slicer)
            {
                return null;
            }
            if (!hasSlicers)
            {
                return null;
            }
            int numTuples = qc.numTuples;
            if (numTuples <= 0)
            {
                return null;
            }
            bool[] retainTupleMask = new bool[numTuples];
            int tuplesMasked = 0;
            int numHierarchies = qc.numHierarchies;
            // The mask adds up across hierarchies. A tuple dropped by an earlier hierarchy is
            // skipped on later ones, so it is never filtered twice.
            for (int ih = 0; ih < numHierarchies; ih++)
            {
                QueryHierarchy qh = qc.hierarchies[ih];
                if (qh != null)
                {
                    Hierarchy dh = qh.getMetaDataHierarchy(cube, this);
                    if (dh != null && !dh.isMemberProperty())
                    {
                        Dictionary<PropertyDetails, Member> slicedMemberPropertyValues = getSlicedMemberPropertyValues(dh.dimensionTypeId);
                        if (slicedMemberPropertyValues != null && slicedMemberPropertyValues.Count > 0)
                        {
                            // Collect unique members across query chunk, so we can reduce the number of dto calls (network round trips),
                            // in a map of mid:boolean
                            Dictionary<int, bool> memberIdsInChunk = new Dictionary<int, bool>(numTuples);
                            // Zero marks a tuple whose member was null, client calculated or
                            // already dropped. The retain step below leaves such tuples alone.
                            int[] memberIdForTupleArray = new int[numTuples];
                            for (int im = 0; im < qc.numTuples; im++)
                            {
                                bool validTuple = !retainTupleMask[im];
                                if (validTuple)
                                {
                                    Member qm = qc.getMember(ih, im);
                                    if (qm != null && !qm.isClientCalculatedMember())
                                    {
                                        int mid = qm.Id;
                                        memberIdForTupleArray[im] = mid;
                                        if (!memberIdsInChunk.ContainsKey(mid))
                                        {
                                            memberIdsInChunk.Add(mid, true);
                                        }
                                    }
                                }
                            }
                            // Now get back a filtered list of memberIds where the current member properties are honored.  We can use this as a mask to determine whether to keep the tuple or not
                            List<int> filteredIds = filterMembersByMemberPropertyValues(dh, memberIdsInChunk.Keys.ToList(), slicedMemberPropertyValues);
                            // An empty or null filter result drops every tuple in the chunk, and
                            // the method returns without looking at the remaining hierarchies.
                            if (filteredIds == null || filteredIds.Count <= 0)
                            {
                                //All of this qc is invalid tuples.
                                for (int im = 0; im < retainTupleMask.Length; im++)
                                {
                                    retainTupleMask[im] = true;
                                }
                                return retainTupleMask;
                            }
                            else
                            {
                                // Matching counts mean no member was filtered out, so this
                                // hierarchy drops nothing.
                                if (filteredIds.Count != memberIdsInChunk.Keys.Count)
                                {
                                    //There is something to process
                                    Dictionary<int, bool> retainMap = filteredIds.ToDictionary((mid) => mid, (mid) => true);
                                    for (int im = 0; im < qc.numTuples; im++)
                                    {
                                        if (!retainTupleMask[im] && memberIdForTupleArray[im] != 0 && !retainMap.ContainsKey(memberIdForTupleArray[im]))
                                        {
                                            retainTupleMask[im] = true;
                                            tuplesMasked++;
                                            // Once every tuple is dropped, nothing more can
                                            // change, so the method returns early.
                                            if (tuplesMasked == retainTupleMask.Length)
                                            {
                                                return retainTupleMask;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return retainTupleMask;
        }

        /// <summary>
        /// Discovers the slicer query in a sliceRoot Query.  Dimension is identified by dimension type id.  If null, means that this table doesn't listen to the source cube discoverable by looking up
        /// off of the source cube's current model through the cube provider, or there's no linked table associated with this (which is not an error case).
        /// If hierarchies are present on the linked table, it also means the dimension type id is on the listening table -- both conditions need to be kept in messaging.
        /// 
        /// 
        /// Usage:
        /// 
        /// Listening -> Source
        /// 
        /// From the Listening model, call getLinkedQuery, passing in the associated dimension type id for the Cube.  This function will take care of discovering whether the dimension is on the listenenr table,
        /// and if so, return a Query.  The linkedQuery can then be used to interrogate about the Modeled hierarchies into the source table cube.
        /// 
        /// Source -> Listening
        /// 
        /// From the Source Model, it's not recommended to use the linked query functionality here.  getLinkedQuerySource is not guaranteed to return the correct Query object in all situations, since it has multiple
        /// ways of discovering an object.  To ensure the return query on a source the correct important interrogation that's required for getting the object is including the source cube instance as an a parameter
        /// to determine which source cube the caller's cube instance is associated with.
        /// </summary>
        /// <param name="dimensionTypeId"></param>
        /// <returns></returns>
        public Query getLinkedQuerySource(int dimensionTypeId, out LinkedQueryReturnCode lqrc, bool useSourceCube = false, Cube sourceCube = null)
        {
            return getLinkedQuerySource(dimensionTypeId, out lqrc, out var _, useSourceCube, sourceCube);
        }

        /// <summary>
        /// Resolves the linked source query for a dimension type and reports why when it cannot.
        /// shidx is the index of that dimension's hierarchy on the linked query's slicer chunk, or
        /// -1 when no linked query is returned. Both the linked table and this listener must carry
        /// the dimension on their slicers.
        /// </summary>
        private Query getLinkedQuerySource(int dimensionTypeId, out LinkedQueryReturnCode lqrc, out int shidx, bool useSourceCube = false, Cube sourceCube = null)
        {
            shidx = -1;
            lqrc = LinkedQueryReturnCode.LQRC_Ok;
            Query linkedQuery = null;
            if (!hasSlicers)
            {
                //No linked table canonical query
                lqrc = LinkedQueryReturnCode.LQRC_ListenerHasntSlicers;
                return null;
            }
            //The locals cube is used instead of source cube to get the dimensionTypeId and dimension type.  That's important when this object isn't associated with something that knows how to get the source cube.
            Cube locCube = cube;
            if (useSourceCube)
            {
                // With useSourceCube, the given sourceCube, which may be null, replaces this
                // query's cube. It is used both for the dimension lookup and for matching slicer
                // dimension types.
                locCube = sourceCube;
            }
            if (locCube == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoCube;
                return null;
            }
            Hierarchy canonConfiguredHier = locCube.getHierarchyByDimensionType(dimensionTypeId);
            if (canonConfiguredHier == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoHierDimType;
                return null;
            }
            string dimTypeCode = canonConfiguredHier.dimensionTypeCode;
            if (cubeProvider == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoCubeProvider;
                return null;
            }
            linkedQuery = cubeProvider.getLinkedQuery(this, dimTypeCode);
            if (linkedQuery == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoLinkedTable;
                return null;
            }
            if (!linkedQuery.hasSlicers)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoSlicers;
                return null;
            }
            //Now discover where on the slicer list this dim type id's hierarchy lives.
            for (int i = 0; i < linkedQuery.slicerQueryChunk.hierarchies.Length; i++)
            {
                if (linkedQuery.slicerQueryChunk.hierarchies[i].getDimTypeId(locCube) == dimensionTypeId)
                {
                    shidx = i;
                    break;
                }
            }
            if (shidx == -1)
            {
                //This dimension isn't discoverable on the table cube for the slicer member of interest who lives on a listener
                lqrc = LinkedQueryReturnCode.LQRC_DimNotOnTableSlicer;
                return null;
            }
            //At this point, we've discovered that we have a linked table, and the linked table has the slicer hierarchy for the dimension type.
            //In something that lives on the listener, the dimension associated with this dimension type has to be slicable
            QueryChunk qc = getQueryChunkContainingHierarchy(dimTypeCode);
            if (qc == null || !qc.slicer)
            {
                //This dimension isn't discoverable on the listener's slicers
                lqrc = LinkedQueryReturnCode.LQRC_ListenerSlicerHasntHierarchy;
                return null;
            }
            return linkedQuery;
        }

        /// <summary>
        /// Use me after calling getLinkedQuerySource and after doing a query
        /// </summary>
        /// <param name="dimensionTypeId"></param>
        /// <returns></returns>
        public Member getLinkedQueryMember(int dimensionTypeId, out LinkedQueryReturnCode lqrc)
        {
            int slicerIndex;
            Query linkedQuery = getLinkedQuerySource(dimensionTypeId, out lqrc, out slicerIndex);
            if (linkedQuery == null)
            {
                //no linked query setup
                return null;
            }
            // Get the member based on the codes on the table cube
            Member tableMem = linkedQuery.slicerQueryChunk.getMember(slicerIndex, 0);
            if (tableMem == null)
            {
                //no query on this table at this dimension type, have you queried it?  (or had an old query up on the workbook)
                lqrc = LinkedQueryReturnCode.LQRC_NoLinkedSlicerMem;
                return null;
            }
            Hierarchy h = cube.getHierarchyByDimensionType(dimensionTypeId);

            // The linked member is matched into this cube by code, not by id, because the two
            // tables are different cubes.
            Member hMem = h.getMember(tableMem.Code);
            if (hMem == null)
            {
                if (h.isMemberProperty())
                {
                    //Allow member property slicers to use the all member from EDS even if the metadata for this
                    //cube belongs to an older version that does not contain the all member metadata.x
                    //The broken link query will think it needs to replace all member with the NCSD (null)
                    //member.  The work around to this is to get the MPASS member that is used internally
                    //by q3ws for this dimension association for filtering purposes.
                    if (tableMem.Code.CompareTo(FMSMemberPropertyAllCode) == 0)
                    {
                        foreach (QueryHierarchy qhier in slicerQueryChunk.hierarchies)
                        {
                            if (qhier.getDimTypeId(cube) == h.dimensionTypeId)
                            {
                                hMem = qhier.getMainBlockDisplayHierarchy(cube, this).getMember(tableMem.Code);
                                break;
                            }
                        }
                    }
                }
                if (hMem == null)
                {
                    //effectively no query on this table at this dimension type, have you queried it?  (or had an old query up on the workbook)
                    lqrc = LinkedQueryReturnCode.LQRC_MemberNotPresent;
                    return null;
                }

            }
            return hMem;
        }

        /// <summary>
        /// This always returns true, so retrieveWriteabilityMask always tries the linked member
        /// before falling back to write defaults.
        /// </summary>
        public bool hasLinkedQueryMembers()
        {
            return true;
        }

        /// <summary>
        /// Discovers the QueryHierarchy in the linkedQuery which can be used to advise a listening Query about which member is the linked query member for it dimension.
        ///
        /// Usage is dependent upon the direction of association. Calling getLinkedQuerySource from the Source itself is impossible from the client
        /// with any real meaningful return information, because the Table cubes don't have a table query up.  Instead, call getLinkedQueryHierarchy from only
        /// a Source query that is slicing a cube.
        ///
        /// To retrieve a query, see
        /// @getLinkedQuerySource
        ///
        /// Takes a dimensionTypeId, because the client must know that we are interrogating based on a logical condition here, that being a dimension type.  It couldn't be an individual slicer hierarchy, or display one.
        /// </summary>
        /// <returns></returns>
        public QueryHierarchy getLinkedQueryHierarchy(int dimensionTypeId, out LinkedQueryReturnCode lqrc)
        {
            lqrc = LinkedQueryReturnCode.LQRC_Ok;
            Query linkedQuery = null;
            if (!hasSlicers)
            {
                //No linked table canonical query
                lqrc = LinkedQueryReturnCode.LQRC_ListenerHasntSlicers;
                return null;
            }
            if (cube == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoCube;
                return null;
            }
            Hierarchy canonConfiguredHier = cube.getHierarchyByDimensionType(dimensionTypeId);
            if (canonConfiguredHier == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoHierDimType;
                return null;
            }
            string dimTypeCode = canonConfiguredHier.dimensionTypeCode;
            if (cubeProvider == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoCubeProvider;
                return null;
            }
            linkedQuery = cubeProvider.getLinkedQuery(this, dimTypeCode);
            if (linkedQuery == null)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoLinkedTable;
                return null;
            }
            if (!linkedQuery.hasSlicers)
            {
                lqrc = LinkedQueryReturnCode.LQRC_NoSlicers;
                return null;
            }
            //Now discover where on the slicer list this dim type id's hierarchy lives.
            int dimTypeShidx = -1;
            for (int i = 0; i < linkedQuery.slicerQueryChunk.hierarchies.Length; i++)
            {
                if (linkedQuery.slicerQueryChunk.hierarchies[i].getDimTypeId(this) == dimensionTypeId)
                {
                    dimTypeShidx = i;
                    break;
                }
            }
            if (dimTypeShidx == -1)
            {
                //This dimension isn't discoverable on the table cube for the slicer member of interest who lives on a listener
                lqrc = LinkedQueryReturnCode.LQRC_DimNotOnTableSlicer;
                return null;
            }
            // The linked slicer chunk's tree and map are built lazily on first request, so the
            // returned hierarchy can be looked up.
            if (linkedQuery.slicerQueryChunk.mapSize() == 0)
            {
                linkedQuery.slicerQueryChunk.ensureTreeAndMap(linkedQuery.cube, linkedQuery, null);
            }
            return linkedQuery.slicerQueryChunk.hierarchies[dimTypeShidx];
        }

        private Member getReadDefaultOverrideMember(Hierarchy h)
        {
            if (h == null)
            {
                return null;
            }
            if (h.isFilter())
            {
                return null;
            }
            ReadDefaultOverride[] overrides = readDefaultOverrides;
            if (overrides == null || overrides.Length == 0)
            {
                return null;
            }
            // An empty code means "no override". A matching override with an empty member code
            // counts as having no override.
            string overrideMemberCode = "";
            foreach (ReadDefaultOverride rdo in overrides)
            {
                if (rdo.dimensionTypeId == h.dimensionTypeId)
                {
                    overrideMemberCode = rdo.memberCode;
                    break;
                }
            }
            if (overrideMemberCode.CompareTo("") == 0)
            {
                return null;
            }
            return h.getMember(overrideMemberCode);
        }

        /// <summary>
        /// Gets the read default member for the dimension type, honoring any read default override of this query
        /// </summary>
        /// <param name="dimensionTypeId"></param>
        /// <returns></returns>
        public Member getReadDefaultMember(int dimensionTypeId)
        {
            if (cube == null)
            {
                return null;
            }
            Hierarchy h = cube.getHierarchyByDimensionType(dimensionTypeId);
            if (h == null)
            {
                return null;
            }
            if (h.isFilter())
            {
                return null;
            }
            Member readDefault = null;
            // A per-query override takes priority over the hierarchy's own read default. If the
            // override code is not found in the hierarchy, the default is used.
            readDefault = getReadDefaultOverrideMember(h);
            if (readDefault == null)
            {
                readDefault = h.getReadDefault();
            }
            return readDefault;
        }

        /// <summary>
        /// Sets (or creates) the member cause for the read default dimension type,
        /// adding a new Read Default Override entry to the read default overrides for this query
        /// Use cube.getReadDefaultMember() to get the original read default value.
        /// </summary>
        /// <param name="dimensionTypeId"></param>
        /// <param name="member"></param>
        public void setReadDefaultMember(int dimensionTypeId, Member member)
        {
            ReadDefaultOverride matchingOverride = null;

            ReadDefaultOverride[] overrides = readDefaultOverrides;

            if (overrides != null && overrides.Length != 0)
            {
                // At most one override exists per dimension type, because the first match is
                // updated in place.
                foreach (ReadDefaultOverride rdo in overrides)
                {
                    if (rdo.dimensionTypeId == dimensionTypeId)
                    {
                        matchingOverride = rdo;
                        break;
                    }
                }
            }
            if (matchingOverride == null)
            {
                matchingOverride = new ReadDefaultOverride();
                matchingOverride.dimensionTypeId = dimensionTypeId;
                // member must not be null. Only its code is stored, and it is resolved against the
                // hierarchy again on every read.
                matchingOverride.memberCode = member.Code;
                List<ReadDefaultOverride> overrideList = new List<ReadDefaultOverride>();
                if (overrides != null && overrides.Length != 0)
                {
                    overrideList.AddRange(overrides);
                }
                overrideList.Add(matchingOverride);
                this.readDefaultOverrides = overrideList.ToArray();
            }
            else
            {
                matchingOverride.memberCode = member.Code;
            }
        }

        /// <summary>
        /// Removes the override for this dimension type from the read default cache
        /// </summary>
        /// <param name="dimensionTypeId"></param>
        public void removeReadDefaultMember(int dimensionTypeId)
        {
            ReadDefaultOverride[] overrides = readDefaultOverrides;
            if (overrides != null && overrides.Length != 0)
            {
                List<ReadDefaultOverride> overrideList = new List<ReadDefaultOverride>();
                foreach (ReadDefaultOverride rdo in overrides)
                {
                    if (rdo.dimensionTypeId != dimensionTypeId)
                    {
                        overrideList.Add(rdo);
                    }
                }
                // This leaves an empty array, not null, when the last override is removed. Both
                // are treated as "no overrides".
                this.readDefaultOverrides = overrideList.ToArray();
            }
        }

        /// <summary>
        /// Removes all read default member overrides from the read default member cache
        /// </summary>
        public void removeAllReadDefaultMembers()
        {
            this.readDefaultOverrides = null;
        }

        public Model.ClientCalculatedMemberInterface getClientCalculatedMemberInterface()
        {
            return this.ccmi;
        }

        /// <summary>
        /// Gets a hierarchy by dimTypeId, if this hierarchy is known.  Returns null if not known.
        /// </summary>
        /// <param name="dimTypeId"></param>
        /// <returns></returns>
        public Hierarchy getHierarchy(int dimTypeId)
        {
            if (ccmi == null)
            {
                return null;
            }
            return this.ccmi.getHierarchy(dimTypeId);
        }

        /// <summary>
        /// Gets the Query object out of the sort of overloaded OverridePovidedInterface,
        /// since Query happens to be something that implements that interface.  This exists for
        /// DI.
        /// </summary>
        /// <returns></returns>
        public Query getQuery()
        {
            return this;
        }

        public bool isWriteable(QueryCoordinate qcoord)
        {
            return isWriteable(qcoord, skipMemberWriteabilityCheckOnIsWriteable);
        }

        public bool isWriteable(QueryCoordinate qcoord, bool skipMemberCheck)
        {
            // A non-writeable cube makes every cell read only, even when member checks are
            // skipped.
            if (!_cube.isWriteable)
            {
                return false;
            }
            if (skipMemberCheck)
            {
                return true;
            }
            // The cached mask is used whenever it exists, with no check against the query cookie.
            // Call retrieveWriteabilityMask to rebuild it.
            if (qbw != null && qbw.writeabilityMaskCache != null)
            {
                // Try Cache
                return qbw.writeabilityMaskCache[qcoord.row, qcoord.column];
            }
            // Bummer, we incur req/rsp
            bool[,] writeabilityMask = retrieveWriteabilityMask();
            return writeabilityMask[qcoord.row, qcoord.column];
        }

        /// <summary>
        /// Returns true only when a target provider exists, the cube has an analysis hierarchy, h
        /// is that hierarchy, and the provider rejects the member. With no provider the member
        /// passes.
        /// </summary>
        private static bool isNotWriteableAnalysisMember(Cube c, Hierarchy h, Member m, TargetProviderInterface tpi)
        {
            if (tpi == null)
            {
                return false;
            }
            Hierarchy analysisDimensionHier = c.getAnalysisHierarchy();
            if (analysisDimensionHier == null)
            {
                return false;
            }
            if (h.Id != analysisDimensionHier.Id)
            {
                return false;
            }
            bool bResult = tpi.isWriteableAnalysisMember(m, c);
            return !bResult;
        }

        private static bool isFrequencyAndNonWriteable(Cube c, Hierarchy h, Member m)
        {
            Hierarchy frequencyDimensionHier = c.getFrequencyHierarchy();
            if (frequencyDimensionHier == null)
            {
                return false;
            }
            if (h.Id != frequencyDimensionHier.Id)
            {
                return false;
            }
            // Only the PA, YTD and PTD frequency members are writeable. Every other member of the
            // frequency hierarchy is not.
            if (m.Code.CompareTo(Constants.Frequency_PA_Member) == 0)
            {
                return false;
            }
            if (m.Code.CompareTo(Constants.Frequency_YTD_Member) == 0)
            {
                return false;
            }
            if (m.Code.CompareTo(Constants.Frequency_PTD_Member) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks are ordered and the first failure decides the result. The order is: supplemental
        /// measure/detail policy, fast cube checks, client/calculated members, source dimension,
        /// children, virtual children, analysis, frequency, account type, targeting. A writeable
        /// roll-up is reported only after all other checks pass.
        /// </summary>
        public static MemberWriteability getMemberWriteability(Cube c, Hierarchy h, QueryHierarchy queryHierarchy, OverrideProviderInterface opi, Member m, bool rollUpsWritable, TargetProviderInterface tpi)
        {
            if (c != null && c is SupplementalTableCube)
            {
                SupplementalTableCube stc = (SupplementalTableCube) c;
                //Supplemental data table scenario policy
                if (stc.supplementalDataProviderInterface != null)
                {
                    Model.ClientMeasureHierarchy cmh = stc.getMeasureHierarchy();
                    Model.ClientDetailHierarchy cdh = stc.getDetailHierarchy();
                    if (cmh.Equals((Object)h) || (cmh.dimensionTypeCode != null && cmh.dimensionTypeCode.Equals(h.dimensionTypeCode)))
                    {
                        SupplementalDataMeasureMember sdmm = cmh.getSupplementalDataMeasureMember(m);
                        if (sdmm != null)
                        {
                            if (!sdmm.isEditable(null))
                            {
                                // If the edit rule is neither of the two handled values, no return
                                // happens here. Checking then falls through to the general cube
                                // rules below.
                                if (sdmm.editRule == SupplementalDataMeasureMember.EditRule_NewDetailMemberOnly)
                                {
                                    return MemberWriteability.MeasureWriteableOnlyIfDetailMemberNewlyAdded;
                                }
                                else if (sdmm.editRule == SupplementalDataMeasureMember.EditRule_Never)
                                {
                                    return MemberWriteability.MeasureReadOnly;
                                }
                            }
                            else
                            {
                                //Writeable
                                m.isMemberReplacedWithClientCalculatedMember();
                                return MemberWriteability.Writeable;
                            }
                        }
                    }
                    else if (cdh.Equals((Object)h) || (cdh.dimensionTypeCode != null && cdh.dimensionTypeCode.Equals(h.dimensionTypeCode)))
                    {
                        //Let the inner model table determine the writeability for the detail member in question.
                        Hierarchy hier = stc.sourceDetailHierarchy;
                        // For supplemental detail members, writeability comes from the source
                        // detail hierarchy. Only children and the roll-up flag decide it, and the
                        // rest of the general checks are skipped.
                        Member dtoMemberSet = cdh.getSourceDetailOwner(hier);
                        bool hasChildren = hier.hasChildren(dtoMemberSet);
                        if (hasChildren && !rollUpsWritable)
                        {
                            return MemberWriteability.MemberHasChildren;
                        }
                        else
                        {
                            return MemberWriteability.Writeable;
                        }
                    }
                }
            }
            MemberWriteability mw = c.fastCubeWritabilityChecks();
            if (mw != MemberWriteability.Writeable)
            {
                return mw;
            }

            // When lookup by id fails, a member-property value returns ClientMember. For a display
            // hierarchy, the owning metadata hierarchy is tried next.
            Member metaDataMember = h.getMember(m.Id);
            if (metaDataMember == null)
            {
                if (m.isMemberPropertyValue())
                {
                    return MemberWriteability.ClientMember;
                }
                else
                {
                    if (h is DisplayHierarchy)
                    {
                        // Last resort - attempt to find the query owned metadata hierarchy, because it might allow us to get past
                        // into later checks (writeable?).  This happened in a situation with a query slicer member that refers to
                        // an inactive hierarchy (not major but viable).
                        DisplayHierarchy dh = (DisplayHierarchy) h;
                        if (dh.metaDataHierarchy != null)
                        {
                            metaDataMember = dh.metaDataHierarchy.getMember(m.Id);
                        }
                    }
                }
            }
            // metaDataMember can still be null here, when no lookup found the member and it is not
            // a member-property value. Such a member is then treated as a client member.
            if (m.isClientCalculatedMember() || (metaDataMember != null && metaDataMember.isClientCalculatedMember()))
            {
                return MemberWriteability.ClientCalculatedMember;
            }
            else if (metaDataMember == null || !metaDataMember.isServer())
            {
                return MemberWriteability.ClientMember;
            }
            else if (h.dimensionTypeRole == 14)
            {
                //dimension type source
                if (metaDataMember.Code.CompareTo(Constants.AdjustmentType_Allowed_Parent_Editable_Member) == 0)
                {
                    return MemberWriteability.Writeable;
                }
                else if (metaDataMember.Code.CompareTo(Constants.AdjustmentType_Default_Write_Member) == 0)
                {
                    return MemberWriteability.Writeable;
                }
                else
                {
                    return MemberWriteability.SourceDimensionMemberNotWriteable;
                }
            }
            bool isWriteableRollUp = false;
            //Go ahead and make this check which is potentially slow..., then decide afterwards after the other tests are done.  Doing this first reduces the test code path.
            if (h.hasChildren(metaDataMember))
            {
                if (!rollUpsWritable)
                {
                    return MemberWriteability.MemberHasChildren;
                }
                //Check to make sure no navigable member is writeable if the writeable roll up info is to be displayed
                if (h.dimensionTypeRole == Constants.DimTypeRole_Time && queryHierarchy != null)
                {
                    //Time
                    Member[] mems = queryHierarchy.getNavigableLeafMembersFlat(c, opi);
                    if (mems != null && mems.Length > 0)
                    {
                        bool atLeastOneWritableMember = false;
                        foreach (Member mem in mems)
                        {
                            if (!h.hasChildren(mem.Id))
                            {
                                if (h.isAncestor(metaDataMember, mem))
                                {
                                    atLeastOneWritableMember = true;
                                    break;
                                }
                            }
                        }
                        if (!atLeastOneWritableMember)
                        {
                            return MemberWriteability.TimeRollUpNotWritable;
                        }
                    }
                }
                isWriteableRollUp = true;
            }
            if (h.isNonVirtualChildDimensionType())
            {
                if (metaDataMember.isVirtual())
                {
                    if (h.dimensionTypeRole == Constants.DimTypeRole_Time)
                    {
                        return MemberWriteability.TimeDimensionVirtualChild;
                    }
                    else if (h.dimensionTypeRole == 14)
                    {
                        return MemberWriteability.SourceDimensionVirtualChild;
                    }
                    else
                    {
                        return MemberWriteability.UnknownDimensionVirtualChild;
                    }
                }
            }
            if (isNotWriteableAnalysisMember(c, h, m, tpi))
            {
                return MemberWriteability.AnalysisDimensionMemberNotWriteable;
            }
            if (isFrequencyAndNonWriteable(c, h, m))
            {
                return MemberWriteability.FrequencyDimensionMemberNotWriteable;
            }
            if (h.dimensionTypeRole == Constants.DimTypeRole_Account)
            {
                // The cast assumes every member of a role 1 hierarchy is an AccountMember. Any
                // other member type throws InvalidCastException.
                if (!((Model.AccountMember)m).writeableAccountType)
                {
                    return MemberWriteability.MemberNotWriteableAccountType;
                }
            }
            if (tpi != null)
            {
                int dimTypeId;
                // Targeting rules apply only in Entry budget mode, and only to members of the
                // target dimension. Bottom-up workflows lock non-target members unless they are
                // scoped writeable. Top-down workflows lock the target member itself unless it is
                // the top level.
                if (tpi.getBudgetMode() == Constants.BudgetMode.Entry)
                {
                    dimTypeId = tpi.getTargetDimension();
                    int tid = m.dimensionDTO.ID;
                    if (tid == dimTypeId)
                    {
                        int targetHierId = tpi.getTargetHierarchy(dimTypeId);
                        int targetMemId = tpi.getTargetMember(dimTypeId, targetHierId);
                        Constants.WorkflowMethod wm = tpi.getWorkflowMethod(null);
                        if (wm == Constants.WorkflowMethod.BottomUp || wm == Constants.WorkflowMethod.HybridBottomUp)
                        {
                            // Target member ids are compared in both signs, so a negated id
                            // (targetMemId * -1) counts as the target member too.
                            if (m.Id != targetMemId && m.Id != (-1 * targetMemId))
                            {
                                //is a targeting dimension member, but is not the target member.
                                if (!tpi.isTargetHierarchyScopedMemberWriteable(m.Id, c.serverProvider))
                                {
                                    return MemberWriteability.BottomUpNotTargetMemberOrVirtualChild;
                                }
                            }
                        }
                        if (wm == WorkflowMethod.TopDown || wm == WorkflowMethod.HybridTopDown)
                        {
                            if (m.Id == targetMemId || m.Id == (-1 * targetMemId))
                            {
                                if (!tpi.isTopLevelMember())
                                {
                                    return MemberWriteability.TopDownTargetMemberOrVirtualChildAndNotTopLevel;
                                }
                            }
                        }
                    }
                }
            }

            // This runs in every budget mode. A target-hierarchy-scoped member must also pass the
            // scoped writeability test.
            if (tpi != null && tpi.isTargetHierarchyScopedMember(m.Id, c.serverProvider))
            {
                // The member is slicing by the budget target mem, and is not the target member itself,
                // and does not meet the targeting member rules established in
                // TargetHierarchyScopedMemberType.MEM_SELF (in this case, will be MEM_SELF_OR_CHILDREN)
                // This needs to be locked down by default

                if (!tpi.isTargetHierarchyScopedMemberWriteable(m.Id, c.serverProvider)) {
                    return MemberWriteability.TargetHierarchyScopedMemberNotWriteable;
                }
            }

            if (isWriteableRollUp) {
                // explicit return to indicate a Writeable RollUp member.
                return MemberWriteability.WritableRollUpMember;
            }
            return MemberWriteability.Writeable;
        }

        public static MemberWriteability getMemberWriteability(Cube c, Hierarchy h, Member m, TargetProviderInterface tpi)
        {
            return getMemberWriteability(c, h, null/*queryHierarchy*/, null/*opi*/, m, false/*rollUpsWritable*/, tpi);
        }

        public static MemberWriteability getMemberWriteabilityWithRollUp(Cube c, Hierarchy h, Member m, bool rollUpsWritable, TargetProviderInterface tpi)
        {
            return getMemberWriteability(c, h, null/*queryHierarchy*/, null/*opi*/, m, rollUpsWritable, tpi);
        }

        /// <summary>
        /// This instance overload fills in the target provider from the server provider, the query
        /// hierarchy for the dimension type, and the query's own roll-up policy from
        /// parentsAreWritable.
        /// </summary>
        public MemberWriteability getMemberWriteability(Hierarchy h, Member m, bool convertWritableRollUpToWritable = true)
        {
            TargetProviderInterface tpi = null;
            if (serverProvider != null)
            {
                tpi = serverProvider.getTPI();
            }
            // Special Native Committing feature for handling leaf members.
            bool isLeafMemberCheck = true;
            QueryHierarchy queryHier = null;
            if (h != null)
            {
                QueryHierarchy qh = getQueryHierarchy(h.dimensionTypeId);
                if (qh != null)
                {
                    Hierarchy dh = qh.getMainBlockDisplayHierarchy(cube, this);
                    if (dh == null)
                    {
                        //This way we also get a check for a non matching metadata hierarchy(qh.metaDataHierachy)
                        Hierarchy[] dhList = qh.getDisplayHierarchies(cube, this);
                        if (dhList != null && dhList.Length > 0)
                        {
                            dh = dhList[0];
                        }
                    }
                    if (dh != null)
                    {
                        // If there are children, then it isn't a leaf member, so don't go directly to committed writeability setting
                        if (dh.hasChildren(m) == true)
                        {
                            isLeafMemberCheck = false;
                        }
                    }
                    queryHier = qh;
                }
            }
            MemberWriteability mw = getMemberWriteability(cube, h, queryHier, this, m, parentsAreWritable(h), tpi);
            // WritableRollUpMember becomes Writeable only for leaf members. A member with children
            // in the display hierarchy keeps the roll-up result, so callers can tell the two
            // apart.
            if (convertWritableRollUpToWritable && isLeafMemberCheck) { 
                if (mw == MemberWriteability.WritableRollUpMember)
                {
                    // We've dealt with all of the special cases of Writable RollUps, and we have a leaf member.
                    return MemberWriteability.Writeable;
                }
            }
            return mw;
        }

        public bool isMemberWriteable(Hierarchy h, Member m)
        {
            MemberWriteability mw = getMemberWriteability(h, m);
            return (mw==MemberWriteability.Writeable || mw == MemberWriteability.WritableRollUpMember);
        }

        private bool isMemberWriteable(QueryChunk queryChunk, int ih, int im)
        {
            Member m = queryChunk.getMember(ih, im);
            Hierarchy h = queryChunk.hierarchies[ih].getMetaDataHierarchy(cube, this);
            MemberWriteability mw = getMemberWriteability(h, m);
            return (mw == MemberWriteability.Writeable || mw == MemberWriteability.WritableRollUpMember);
        }

        /// <summary>
        /// Builds a rows x columns mask of writeable cells for the previous result. The order of
        /// checks matters: formula cells first, then out-of-grid members, slicers, columns and
        /// rows. Any failing slicer or out-of-grid member makes the whole grid read only.
        /// </summary>
        public bool[,] retrieveWriteabilityMask()
        {
            // Cached result: the mask is rebuilt only when the query cookie has moved since the
            // last build.
            if (_queryCookie == _writeabilityMaskCookie && qbw != null)
            {
                return qbw.writeabilityMaskCache;
            }
            // The cookie is updated up front. The mask built from this query result is reused
            // until _queryCookie changes, even if rebuilding would differ.
            _writeabilityMaskCookie = _queryCookie;
            int cols = previousResult.columns;
            int rows = previousResult.rows;
            // Always monotonically write over the entire retrieved section, so we don't have to figure out which submask came back valid.
            // This is kind of like a consistent write or atomic if data not included
            bool[,] retrieveList = new bool[rows, cols];
            if (qbw == null)
            {
                qbw = new QueryBatchWrite();
            }
            // The new mask is stored in the cache before it is filled. Early returns below
            // therefore leave the cache holding the same array that is returned.
            qbw.writeabilityMaskCache = retrieveList;
            bool hasRFC = previousResult.hasIsFormulaResult();
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Cells that hold formula results start out non-writeable. Without that flag
                    // every cell starts writeable, and later steps only ever clear cells, except
                    // for the supplemental newly-added case.
                    if (hasRFC)
                    {
                        retrieveList[i, j] = !previousResult.isFormulaResult(new QueryCoordinate(i, j));
                    }
                    else
                    {
                        retrieveList[i, j] = true;
                    }
                }
            }

            //get list of dimension types that the query chunks touch
            ArrayList dimTypesUsed = new ArrayList();

            QueryChunk qc = rowQueryChunk;
            for (int ih = 0; ih < qc.numHierarchies; ih++)
            {
                Model.Hierarchy h = qc.getHierarchy(ih, this.cube, this, false);
                //don't be sad that we are setting a monotonic value here.  You'll be doing it later in the code
                dimTypesUsed.Add(((DisplayHierarchy)h).metaDataHierarchy.dimensionTypeId);
            }
            qc = columnQueryChunk;
            for (int ih = 0; ih < qc.numHierarchies; ih++)
            {
                Model.Hierarchy h = qc.getHierarchy(ih, this.cube, this, false);
                dimTypesUsed.Add(((DisplayHierarchy)h).metaDataHierarchy.dimensionTypeId);
            }
            if (hasSlicers)
            {
                qc = slicerQueryChunk;
                for (int ih = 0; ih < qc.numHierarchies; ih++)
                {
                    Model.Hierarchy h = qc.getHierarchy(ih, this.cube, this, false);
                    dimTypesUsed.Add(((DisplayHierarchy)h).metaDataHierarchy.dimensionTypeId);
                }
            }
            //also, add the dimTypesUsed from the lqms
            for (int ih = 0; ih < cube.hierarchies.Length; ih++)
            {
                Model.Hierarchy h = cube.hierarchies[ih];
                if (h.isFilter())
                {
                    continue;
                }
                // Hierarchies already on rows, columns or slicers are handled below. Only
                // hierarchies missing from the grid take their member from a linked query or write
                // default.
                if (dimTypesUsed.Contains(h.dimensionTypeId))
                {
                    continue;
                }
                //determine if this hierarchy has a linked query member
                Member lqm = null;
                if (hasLinkedQueryMembers())
                {
                    LinkedQueryReturnCode lqrc = LinkedQueryReturnCode.LQRC_Ok;

                    lqm = getLinkedQueryMember(h.dimensionTypeId, out lqrc);
                }
                // The linked query member wins, and the write default is used only when no linked
                // member resolves.
                if (lqm == null)
                {
                    //try write defaults
                    lqm = getWriteDefaultMember(h.dimensionTypeId);
                }
                if (lqm != null)
                {
                    //determine if the lqm is writeable
                    if (!isMemberWriteable(h, lqm))
                    {
                        //unwritten member to an external hierarchy => write point not writeable
                        //Set all to false
                        for (int i = 0; i < rows; i++)
                        {
                            for (int j = 0; j < cols; j++)
                            {
                                retrieveList[i, j] = false;
                            }
                        }
                        return retrieveList;
                    }
                }
            }
            if (hasSlicers)
            {
                int slicerHierarchyCount = slicerQueryChunk.hierarchies.Length;
                int slicerTupleCount = slicerQueryChunk.numTuples;
                for (int ix = 0; ix < slicerHierarchyCount; ix++)
                {
                    Hierarchy h = slicerQueryChunk.hierarchies[ix].getMetaDataHierarchy(cube, this);
                    if (h.isFilter())
                    {
                        //not interested
                        continue;
                    }
                    for (int xx = 0; xx < slicerTupleCount; xx++)
                    {
                        // Every slicer tuple must be writeable. A single failing slicer member
                        // makes the whole grid read only, and the method returns early.
                        if (!isMemberWriteable(slicerQueryChunk, ix, xx))
                        {
                            //Set all to false
                            for (int i = 0; i < rows; i++)
                            {
                                for (int j = 0; j < cols; j++)
                                {
                                    retrieveList[i, j] = false;
                                }
                            }
                            return retrieveList;
                        }
                    }
                }
            }

            int columnHierarchyCount = columnQueryChunk.hierarchies.Length;
            int columnTupleCount = columnQueryChunk.numTuples;

            /*
             * For supplementals, there are special rules to enforce a measure based write policy, so we use that policy first to
             * "wake up" or stage the detail member that will be tied to the measure that is to be written.
             *
             * Then, the detail, if now found to be valid in one of the grid cells, can still be changed to read only for other cells
             * that are not found to be valid.
             */
            for (int ix = 0; ix < columnHierarchyCount; ix++)
            {
                Hierarchy h = columnQueryChunk.hierarchies[ix].getMetaDataHierarchy(cube, this);
                if (h.isFilter())
                {
                    //not interested
                    continue;
                }
                for (int xx = 0; xx < columnTupleCount; xx++)
                {
                    if (!isMemberWriteable(columnQueryChunk, ix, xx))
                    {
                        bool useSupplementalPolicy = false;
                        // A column member that is not writeable normally closes its whole column.
                        // Supplemental tables get a second look below.
                        if (cube is Model.SupplementalTableCube)
                        {
                            // This recomputes writeability on the display hierarchy, not the
                            // metadata hierarchy. It is done only to learn whether the measure is
                            // of the "writeable only if detail newly added" kind.
                            MemberWriteability supplementalMemberWriteablityResult = getMemberWriteability(columnQueryChunk.getHierarchy(ix, cube, this, false), columnQueryChunk.getMember(ix, xx));
                            if (supplementalMemberWriteablityResult == MemberWriteability.MeasureWriteableOnlyIfDetailMemberNewlyAdded)
                            {
                                useSupplementalPolicy = true;
                            }
                        }
                        int rowDetailQueryHierIndex = -1;
                        if (useSupplementalPolicy)
                        {
                            //Attempt to discover the newly added detail
                            ClientDetailHierarchy cdh = ((Model.SupplementalTableCube)cube).getDetailHierarchy();
                            if (cdh != null)
                            {
                                //Iterate over row chunk to discover which header hierarchy is the detail hierarchy
                                for (int iq = 0; iq < rowQueryChunk.hierarchies.Length; iq++)
                                {
                                    // There is no break, so if several row hierarchies share the
                                    // detail dimension type, the last one wins.
                                    if (rowQueryChunk.hierarchies[iq].getDimTypeId(this) == cdh.dimensionTypeId)
                                    {
                                        rowDetailQueryHierIndex = iq;
                                    }
                                }
                            }

                        }
                        //Mark it as not writeable again if not seeded as allowed above by the supplemental measure member policy
                        for (int i = 0; i < rows; i++)
                        {
                            // In a supplemental table, if readonly measure is present with writeable
                            // measure, "writeable" measure will remain writeable (and vice versa), but
                            // the td pedigree columns will be set to read only causing and mismatch in
                            // the exported file and it will warn that they can't write, because there
                            // will be a mixture of errors in the session information saved in the memory
                            // from when the whole sheet is scanned, and when sent on save.
                            retrieveList[i, xx] = false;
                            if (useSupplementalPolicy)
                            {
                                ClientDetailHierarchy cdh = ((Model.SupplementalTableCube)cube).getDetailHierarchy();
                                if (cdh != null && rowDetailQueryHierIndex != -1)
                                {
                                    // rowDetailQueryHierIndex stays -1 when no row hierarchy
                                    // matched the detail dimension type. The cell then stays
                                    // read only.
                                    Member rowDetail = rowQueryChunk.getMember(rowDetailQueryHierIndex, i);
                                    if (rowDetail != null)
                                    {
                                        SupplementalDataDetailMember sdm = cdh.getSupplementalDataDetailMember(rowDetail);
                                        if (sdm != null)
                                        {
                                            int state = sdm.memberState;
                                            // Bitwise test: memberState may carry other flags
                                            // besides NewlyAdded, so only that bit is checked. For
                                            // example, a state of NewlyAdded plus one other flag
                                            // still passes.
                                            if ((state & SupplementalDataDetailMember.MemberState_NewlyAdded) == SupplementalDataDetailMember.MemberState_NewlyAdded)
                                            {
                                                retrieveList[i, xx] = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            int rowHierarchyCount = rowQueryChunk.hierarchies.Length;
            int rowTupleCount = rowQueryChunk.numTuples;
            for (int ix = 0; ix < rowHierarchyCount; ix++)
            {
                Hierarchy h = rowQueryChunk.hierarchies[ix].getMetaDataHierarchy(cube, this);
                if (h.isFilter())
                {
                    //not interested
                    continue;
                }
                for (int xx = 0; xx < rowTupleCount; xx++)
                {
                    // A non-writeable row member closes its whole row. Rows are handled last, so a
                    // row can still close cells that the supplemental policy reopened on the
                    // column pass.
                    if (!isMemberWriteable(rowQueryChunk, ix, xx))
                    {
                        //Set all to false
                        for (int j = 0; j < cols; j++)
                        {
                            retrieveList[xx, j] = false;
                        }
                    }
                }
            }

            return retrieveList;
        }

        /// <summary>
        /// Removes persistently (messes with the query state here) calculated members from the SDAs
        /// </summary>
        /// <param name="lsdab"></param>
        private void removeCalculatedMembers(LocalSDABundle lsdab)
        {
            IDictionaryEnumerator e = lsdab.htSDAs.GetEnumerator();
            while (e.MoveNext())
            {
                Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda = (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis)e.Value;
                int dimTypeId = 0;
                Model.Hierarchy mdh = null;
                //Try to find the infected [unsafe] object in the sda that is infested and is to blame for the exception by seeing if we are at least a real member or not
                //The calculated member can be in the sda, unless we remove it and send back a ok and the legit members in the SDA
                foreach (Model.Hierarchy h in cube.hierarchies)
                {
                    // A match needs both dimension id and hierarchy id. If none matches, dimTypeId
                    // stays 0 and mdh stays null unless a query hierarchy exists for dimension
                    // type 0.
                    if (h.dimensionDTO.ID == sda.dimensionID && h.Id == sda.hierarchyID)
                    {
                        dimTypeId = h.dimensionTypeId;
                        mdh = h;
                        break;
                    }
                }
                ArrayList removeNeededIds = new ArrayList();
                QueryHierarchy qh = getQueryHierarchy(dimTypeId);
                if (qh != null)
                {
                    mdh = qh.getMetaDataHierarchy(cube, this);
                }
                int[] ids = sda.getMemberIDs();
                foreach (int id in ids)
                {
                    Member m = null;
                    if (mdh != null)
                    {
                        m = mdh.getMember(id);
                    }
                    // m is null whenever mdh is null or the id is unknown, and such ids are
                    // kept.
                    if (m != null && m.isClientCalculatedMember())
                    {
                        removeNeededIds.Add(id);
                    }
                }
                if (removeNeededIds.Count > 0)
                {
                    //There's a member we can adjust here
                    int[] memIds = new int[ids.Length - removeNeededIds.Count];
                    int k = 0;
                    foreach (int id in ids)
                    {
                        if (!removeNeededIds.Contains(id))
                        {
                            memIds[k++] = id;
                        }
                    }
                    sda.setMemberIDs(memIds, true);
                }
            }
        }

        public static string getSDAOfflineKey(int dimId, int hierId)
        {
            // Key format is "dimensionId_hierarchyId". For example, dimension 12 and hierarchy 3
            // give "12_3".
            return dimId + "_" + hierId;
        }

        /// <summary>
        /// Saves the single dimension axes of this query into the local SDA bundle,
        /// merging member ids of axes sharing the same hierarchy.
        /// </summary>
        public void saveLocalState(LocalSDABundle lsdab)
        {
            Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] sdas = BaseQuery.mungeSingleDimAxes(this.serverProvider, this.cube, getSingleDimAxes(true), this);
            if (sdas == null || sdas.Length == 0)
            {
                return;
            }
            foreach (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda in sdas)
            {
                string key = getSDAOfflineKey(sda.dimensionID, sda.hierarchyID);
                if (!lsdab.htSDAs.ContainsKey(key))
                {
                    lsdab.htSDAs[key] = sda;
                }
                else
                {
                    //Same hierarchy(Double Pie dance), may have to merge
                    Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis other = (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis)lsdab.htSDAs[key];
                    ArrayList memberIDs = new ArrayList(other.getMemberIDs());
                    int[] sdaMemIds = sda.getMemberIDs();
                    for (int j = 0; j < sdaMemIds.Length; j++)
                    {
                        if (!memberIDs.Contains(sdaMemIds[j]))
                        {
                            memberIDs.Add(sdaMemIds[j]);
                        }
                    }
                    other.setMemberIDs((int[])memberIDs.ToArray(typeof(int)), true);
                }
            }
            // Client calculated members are removed only after the merge, so the cleanup also
            // reaches axes that were already in the bundle.
            removeCalculatedMembers(lsdab);
        }

        /// <summary>
        /// Retrieves the navigable members of each hierarchy of the query chunk as single dimension axes.
        /// </summary>
        private Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] getAllMembers(QueryChunk qc)
        {
            if (qc == null || qc.hierarchies.Length == 0)
            {
                return null;
            }
            ArrayList al = new ArrayList();
            //for each query chunk hierarchy
            foreach (QueryHierarchy q in qc.hierarchies)
            {
                //Add a SingleDimAxis!
                Model.Hierarchy mdh = q.getMetaDataHierarchy(cube, this);
                Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis();
                sda.dimensionID = mdh.dimensionDTO.ID;
                sda.hierarchyID = mdh.Id;
                Member[] memberArray = null;
                ArrayList ids = new ArrayList();
                foreach (Member[] ms in q.getNavigableMembers(cube, this))
                {
                    memberArray = ms;
                    if (memberArray != null && memberArray.Length != 0)
                    {
                        for (int i = 0; i < memberArray.Length; i++)
                        {
                            // Ids are deduplicated across all navigable member arrays of the
                            // hierarchy, keeping first-seen order.
                            if (!ids.Contains(memberArray[i].Id))
                            {
                                ids.Add(memberArray[i].Id);
                            }
                        }
                    }
                }
                // A hierarchy with no navigable members still yields an axis, just without member
                // ids set.
                if (ids.Count > 0)
                {
                    int[] idArray = new int[ids.Count];
                    ids.CopyTo(idArray);
                    sda.setMemberIDs(idArray, true);
                }
                al.Add(sda);
            }
            return (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[])al.ToArray(typeof(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis));
        }
    }
}
