/*
 * Takes a book offline by caching, for each table, its data, member lists, hierarchy and property
 * metadata and rule-participation information in the local store, and converts the book's queries
 * and table items between id, code and frequency forms. saveLocalState drives the offline path:
 * tables first record their single-dimension axes into a shared table keyed by cube id,
 * gatherMemberInformation then builds one OfflineCubeMetaInfo per cube from every table on that
 * cube, and the collected metadata, templates, result IDOs, query data and cell metadata are
 * written in turn. The conversion methods walk the same tables and queries and report true when
 * they finish.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Resources;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using ODCS = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Book : FormElement, CubeProviderInterface, ConversionInterface, OfflineInterface, WriteBackProviderWriteConsumerInterface, FormProviderInterface
    {
        #region standard methods
        #region "offline" methods

        #region GoOffline/GoOnline

        /// <summary>
        /// Adds one table's members to the cube's offline metadata and returns false as soon as one
        /// queried hierarchy fails, with errorText set by that hierarchy. offlineMetaInfo and
        /// clientAttribAL are shared by every table in the book, so a cube seen by two tables keeps
        /// one entry whose member lists grow across both calls. localSDAs must already hold the
        /// axes written by each table's saveLocalState, because this method marks and adjusts them
        /// per cube.
        /// </summary>
        private bool gatherMemberInformation(ArrayList offlineMetaInfo, ArrayList clientAttribAL, Table ttbl, Hashtable localSDAs, out string errorText)
        {
            errorText = "";
            OfflineCubeMetaInfo cubeMetaInfo = null;
            bool cubeMetaInfoExists = false;
            bool allHierarchyProcessingSuccessful = true;
            // Placeholder stored under a new rule key before the server is asked; it stays in
            // place when the server returns no ids.
            var partipatingRuleGroupAndTypeIDsKvp = new KeyValuePair<string[], List<object>>();

            Query tbq = ttbl.getQuery();
            // Passed to findNonQueriedMembers for hierarchies the query does not use.
            Hierarchy[] temp = tbq.getAvailableHierarchies(true);

            #region find existing cubeMetaInfo
            // Linear search by cube id; the loop stops at the first match, so each cube has at
            // most one entry.
            IEnumerator omIT = offlineMetaInfo.GetEnumerator();
            while (omIT.MoveNext() && !cubeMetaInfoExists)
            {
                OfflineCubeMetaInfo cm = (OfflineCubeMetaInfo)omIT.Current;
                if (cm.CubeObj.Id == tbq.cube.Id)
                {
                    cubeMetaInfoExists = true;
                    cubeMetaInfo = cm;
                }
            }

            if (!cubeMetaInfoExists)
            {
                cubeMetaInfo = new OfflineCubeMetaInfo(tbq.cube);
                offlineMetaInfo.Add(cubeMetaInfo);
            }
            #endregion

            // The crossing at data coordinate (0, 0) supplies one tuple per hierarchy; their
            // dimension ids select which dimensions getDimensionsOffTheTable reports, and that
            // result feeds the write-default step below.
            DataChunkCoordinate temp1 = new DataChunkCoordinate(0, 0);
            TupleHM[] tuples = tbq.getCrossing(temp1.toQueryCoordinate(ttbl), Constants.CrossingQueryMode.Lax, false);
            List<int> dimTypeList = new List<int>(tuples.Length);
            foreach (TupleHM tuple in tuples)
            {
                dimTypeList.Add(tuple.hierarchy.dimensionDTO.ID);
            }
            int[] dimsOffTable = ttbl.getDimensionsOffTheTable(dimTypeList.ToArray());

            #region find present and teporary hierarchies
            foreach (Hierarchy h in tbq.cube.hierarchies)
            {
                // Server hierarchies get member lists; member-property hierarchies only need their
                // property values; other hierarchies are skipped.
                if (h.isServer())
                {
                    //find the dimMemberInfo object corressponding to the hierarchy
                    OfflineDimMemberInfo dimMemObj = findDimMemObject(cubeMetaInfo.DimMemAL, h.dimensionTypeId);
                    if (dimMemObj == null)
                    {
                        dimMemObj = new OfflineDimMemberInfo(h.dimensionTypeId);
                        cubeMetaInfo.DimMemAL.Add(dimMemObj);
                    }

                    // memA is seeded with the members already stored for this dimension, so
                    // members added for an earlier table on the same cube are kept.
                    List<int> memA = new List<int>();
                    List<int> parentA = new List<int>();
                    List<int> rollupA = new List<int>();

                    Dictionary<int, List<int>> memIdOrdDict = dimMemObj.memIdOrdDict;

                    memA.AddRange(dimMemObj.Members);
                    QueryHierarchy qh = tbq.getQueryHierarchy(h.dimensionTypeId);
                    // Set by findQueryHierarchyMembers and read by the regions labelled NavP
                    // below; it stays false for hierarchies the query does not use.
                    Boolean v = false;
					if (qh != null)
                    {   //this is a queried hierarchy
                        if (!findQueryHierarchyMembers(memA, rollupA, parentA, memIdOrdDict, qh, h, tbq, tuples, localSDAs, out v, out errorText))
                        {
                            allHierarchyProcessingSuccessful = false;
                            // The first failure ends the hierarchy loop, but the
                            // rule-participation step below still runs before false is returned.
                            break;
                        }
                    }
					else
					{ //this is not a queried hierarchy
                        findNonQueriedMembers(tbq, memA, parentA, rollupA, temp, h);
					}

                    // Each virtual rollup member is replaced in effect by its virtual-child parent
                    // plus at least one real child, so the parent's aggregate can be worked out
                    // locally.
                    foreach (int rMemId in rollupA)
                    { /* what we want to add is the parent of the virtual child.
					   * This enables us to calculate aggregates in the UI.
					   */
                        if (Member.isVirtual(rMemId))
                        {
                            int parent = Member.getVCParentID(rMemId);
                            #region NavP is off
                            if (!v)
                            {
                                // Any existing child of the parent, virtual or not, counts as
                                // already present. Example: parent 10 with children 11 (virtual),
                                // 12 and 13 and memA holding none of them adds 12, the first
                                // non-virtual child.
                                bool found = false;
                                List<int> children = h.getChildren(parent);
                                foreach (int child in children)
                                {
                                    if (memA.Contains(child))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    memA.Add(children.Where(mid => !Member.isVirtual(mid)).First());
                                }
                            }
                            #endregion
                            #region NavP is on
                            else
                            { /* adjust the member entered by adding the first non-VC child of the VC parent into the mix. This
                               * will serve to avoid some calculations being performed at the server, by using the explicit
                               * member. The child selected will be arbitrary, in a sense. But it should be okay as any child
                               * works.
                               */
                                List<int> children = h.getChildren(parent);
                                // Non-virtual children are limited to those the query hierarchy
                                // lets the user navigate to; all of these that are missing are
                                // added, and when none qualify the first non-virtual child is used
                                // as in the other branch.
                                Member[] navigableMembers = qh.getNavigableMembersFlat(tbq.cube, tbq);
                                Dictionary<int, bool> navMem = new Dictionary<int, bool>(navigableMembers.Length);
                                foreach (Member m in navigableMembers)
                                {
                                    navMem.Add(m.Id, true);
                                }
                                List<int> intersection = new List<int>(children.Count);

                                foreach (int childMemID in children)
                                {
                                    if (!Member.isVirtual(childMemID))
                                    {
                                        if (navMem.ContainsKey(childMemID))
                                        {
                                            intersection.Add(childMemID);
                                        }
                                    }
                                }
                                if (intersection != null && intersection.Count > 0)
                                {
                                    foreach (int intersectedChildId in intersection)
                                    {
                                        if (!memA.Contains(intersectedChildId))
                                        {
                                            memA.Add(intersectedChildId);
                                        }
                                    }
                                }
                                else
                                {
                                    int intersectedChild = children.Where(mid => !Member.isVirtual(mid)).First();
                                    if (!memA.Contains(intersectedChild))
                                    {
                                        memA.Add(intersectedChild);
                                    }
                                }
                            }
                            #endregion
                            // The parent is added after its children so the duplicate check also
                            // covers a parent already brought in earlier.
                            if (!memA.Contains(parent))
                                memA.Add(parent);
                        }
                    }

                    // Time members, write defaults and ancestor completion are applied only when v
                    // is false; getAllParents runs last in both table modes, so ancestors of the
                    // time and write members are included too.
                    if (!v)
                    {
                        memA = addTimeMembers(ttbl, memA, h, qh);
                        if (!ttbl.readOnly)
                        {
                            // Read-only tables skip write defaults; rollupA is passed so the
                            // write-default step sees the same rollup list used above.
                            getWriteDefaultMembers(memA, rollupA, h, dimsOffTable);
                            memA = getAllParents(h, memA);
                        }
                        else
                        {
                            memA = getAllParents(h, memA);
                        }
                    }

                    // The finished list replaces the stored one before hierarchy and parent-child
                    // data are rebuilt from it, and reparenting and SDA adjustment then work on
                    // the same list.
                    dimMemObj.Members = memA;
                    dimMemObj.convertHierarchyInfo(h);
                    dimMemObj.convertParentChildInfo(h);
                    performReparenting(memA, dimMemObj.DHDS);

                    adjustOfflineSDAs(tbq.cube.Id, h, memA, localSDAs);
                }
                else if (h is MemberPropertyHierarchy)
                {
                    MemberPropertyHierarchy mph = (MemberPropertyHierarchy)h;
                    // Property values are fetched through the server hierarchy behind the
                    // member-property hierarchy, stored under its offline id.
                    getHierarchyMemberPropertyValues(clientAttribAL, mph.serverHierarchy.dimensionTypeId, mph.serverHierarchy.Id, mph.offlineId, mph.serverHierarchy);
                }
            }
            #endregion

			#region Get rule group participating DTIDs
			// localSDAs is keyed by the cube id as a string, the same key used here to flag the
			// bundle.
			string key = tbq.cube.Id.ToString();
			if (localSDAs.ContainsKey(key))
			{
                ((Query.LocalSDABundle)(localSDAs[key])).prunedAtLeastOnce = true;
			}
			#region Enter FormSetId for filters if it exists
			// Without a target provider the rule key uses the invalid form-set id.
			int formsetId = Constants.invalidFormSetID;
            TargetProviderInterface tpi = serverProvider.getTPI();
            if (tpi != null)
			{
                formsetId = tpi.getFormSetId();
			}
			#endregion


            #region Unify query filter and cube combination 
            // One server request per distinct combination of cube, form set, visibility bitmask
            // and filter member string; a second table with the same combination reuses the stored
            // entry.
            string unifiedQueryFilterAndCube = getRuleParticipatingCubeKey(tbq.cube.Id, formsetId, ttbl.getQueryVisibilityRulesBitMask(), ttbl.getFilterMemberCombinationsString());
			if (!cubeMetaInfo.compressedParticipatingRuleDimTypeIds.ContainsKey(unifiedQueryFilterAndCube))
			{
                cubeMetaInfo.compressedParticipatingRuleDimTypeIds.Add(unifiedQueryFilterAndCube, partipatingRuleGroupAndTypeIDsKvp); //getting the data
                int qvrBits = ttbl.getQueryVisibilityRulesBitMask();
                var rpdti = new ODCS.getRuleParticipationDimensionTypeIdsRequest();
                rpdti.vcubeId = tbq.cube.Id;
                rpdti.formSetId = formsetId;
                rpdti.bitMask = qvrBits;
                rpdti.filterMemberCombination = ttbl.getFilterMemberCombinationsString();
                string[] ids = serverProvider.getODCS().getRuleParticipationDimensionTypeIds(rpdti);
				if (ids != null && ids.Length > 0)
				{
					var keys = new List<object>();
					keys.Add(tbq.cube.Id);
					keys.Add(formsetId);
					keys.Add(qvrBits);
					keys.Add(ttbl.getFilterMemberCombinationsString());
					// Stores the returned ids together with the four values that formed the key,
					// replacing the placeholder.
					cubeMetaInfo.compressedParticipatingRuleDimTypeIds[unifiedQueryFilterAndCube] = new KeyValuePair<string[], List<object>>(ids, keys);
				}
			}
			#endregion
			#endregion
			return allHierarchyProcessingSuccessful;
        }

		/// <summary>
		/// Fetches one property's values for a hierarchy at most once per book save: a matching
		/// dimension type, hierarchy and property id already in clientAttribAL skips the server
		/// call.
		/// </summary>
		private void getHierarchyMemberPropertyValues(ArrayList clientAttribAL, int dimensionTypeId, int hierarchyId, int propId, Hierarchy serverHierarchy)
		{
			bool bMatchFound = false;
			foreach (OfflinePropertyValueInfo cl in clientAttribAL)
			{
				if (cl.matchFound(dimensionTypeId, hierarchyId, propId))
				{
					bMatchFound = true;
					break;
				}
			}
			if (!bMatchFound)
			{
                var m = new ODCS.HierarchyMemberPropertyValueRequest();
                ODCS.ODCSWebServiceInterface odc = serverProvider.getODCS();
                m.asof = serverHierarchy.asof;
                // No member ids are sent, so the request covers the hierarchy as a whole; the full
                // member list is supplied afterwards.
                m.compressedMemberIds = null;
                m.dimTypeId = dimensionTypeId;
                m.hierarchyId = hierarchyId;
                m.propertyId = propId;
                var p = new ODCS.getHierarchyMemberPropertyValuesRequest();
				p.requestList = new ODCS.HierarchyMemberPropertyValueRequest[] { m };
                p.localeIdList = serverProvider.getLocaleids();
				// Only the first response is read, matching the single request built above.
				ODCS.HierarchyMemberPropertyValueResponse[] responses = odc.getHierarchyMemberPropertyValues(p);

				//extra step to ensure that we get a complete picture of all of the members and their values.
				//There are cases when the value is empty and we need a complete picture so that we can always ensure that a spot
				//is created for that member when the value is empty, to be populated later is there is something populated.
				Member[] members = serverHierarchy.getMembers(true, false, 1);
                // Stays null when the hierarchy returns no member array; it is passed on to
                // fillOutMissingValueMembers in either case.
                int[] memberIds = null;
				if (members != null )
				{
					memberIds = members.Select(member => member.Id).ToArray();
				}
				
				MetadataFetcher.fillOutMissingValueMembers(memberIds, responses[0]);

				OfflinePropertyValueInfo opvi = new OfflinePropertyValueInfo(dimensionTypeId, hierarchyId, propId, 0, responses[0].propertyValues, responses[0].indexes, responses[0].memberIds);
				clientAttribAL.Add(opvi);
			}
		}

        /// <summary>
        /// Writes every collected property-value set to the local store, one call per entry, in the
        /// order they were gathered.
        /// </summary>
        private void savePropertyValues(ArrayList clientAttribAL)
        {
            foreach (OfflinePropertyValueInfo opvi in clientAttribAL)
            {
                ofld.savePropertyValues(opvi.getDimTypeId(), opvi.getHierarchyId(), opvi.getPropertyId(), opvi.getAsOf(), opvi.getIndicies(), opvi.getMemIds(), opvi.getPropertyValues());
            }
        }

        /// <summary>
        /// For each stored member key, records the member's position among its parent's children,
        /// then the parent's position, and so on until the parent id is 0. Example: member 7 under
        /// 3, where 3 has children [5, 7], adds 1 first and then the position of 3 among the
        /// children of id 0. A null child list records 0; a member missing from its parent's list
        /// records -1, as IndexOf returns.
        /// </summary>
        private void reconcileChildOrdinals(ArrayList offlineMetaInfo)
        {
            IEnumerator omIT = offlineMetaInfo.GetEnumerator();
            while (omIT.MoveNext())
            {
                OfflineCubeMetaInfo cm = (OfflineCubeMetaInfo)omIT.Current;
                if (cm.DimMemAL != null && cm.DimMemAL.Count > 0)
                {
                    foreach (OfflineDimMemberInfo offDmInfo in cm.DimMemAL)
                    {
                        // Dimensions with zero or one keyed member are left as they are.
                        if (offDmInfo.memIdOrdDict != null && offDmInfo.memIdOrdDict.Keys.Count > 1)
                        {
                            Hierarchy h = cm.CubeObj.getHierarchyByDimensionType(offDmInfo.DimTypeId);

                            foreach (int memId in offDmInfo.memIdOrdDict.Keys)
                            {
                                int ordMemId = memId;
                                do
                                {
                                    int parentMemId = h.getParent(ordMemId);
                                    List<int> children = h.getChildren(parentMemId);
                                    int index = (children == null) ? 0 : children.IndexOf(ordMemId);
                                    // Every ordinal goes into the list of the starting member, so
                                    // it holds the path from the member up to the top, innermost
                                    // first.
                                    offDmInfo.memIdOrdDict[memId].Add(index);
                                    ordMemId = parentMemId;
                                } while (ordMemId != 0);
                            }
                        }
                    }
                }
            }
        }
		#endregion

		/// goes offline by intersecting queries with data and thus creating the ability to sift through data locally in the book
		public bool saveLocalState(out string errorText)
		{
            #region (1) Preparation and Timing Initialization
            // The steps run in a set order: every table records its axes, member information is
            // gathered per table, child ordinals are reconciled, metadata, property values and
            // templates are saved, result IDOs and query data follow, then cell metadata, and the
            // data is committed only if all steps succeeded.
            Global.DebugMessage("Saving local state in book when going offline...", Global.DebugMessageLevel.Dev);
			bool result = true; //initialize result to be true, and make any change 
			errorText = "";
            ArrayList allTimers = new ArrayList();

			ptTotalSave = new PerfTimer("Spent {0} seconds saving local state in book.");
            allTimers.Add(ptTotalSave);
			ptTotalSave.start();
			if (this.views == null || this.views.Length == 0) 
				return false;
            #endregion

            #region perform first-order intersections for the data.
            // Filled by every table before any member information is gathered, since
            // gatherMemberInformation reads and marks the bundles in it.
            Hashtable localSDAs = new Hashtable();
            ptTableSave = new PerfTimer("   Of that, {0} seconds was spent saving table state.");
            allTimers.Add(ptTableSave);
            ptTableSave.start();
			foreach (View v in this.views)
			{
				if (v is Table)
				{
					((Table)v).saveLocalState(localSDAs);
				}
			}

            ArrayList offlineMetaInfo = new ArrayList();
            ArrayList clientAttribAL = new ArrayList();

            foreach (View v in this.views)
            {
                if (v is Table)
                {
                    Table ttbl = (Table)v;
                    // errorText comes from the last table processed; the loop stops at the first
                    // table that fails.
                    result = gatherMemberInformation(offlineMetaInfo, clientAttribAL, ttbl, localSDAs, out errorText);
                    if (!result)
                        break;
                }
            }

            ptTableSave.end();
            #endregion

			if (result)
			{
                // Runs once after all tables so that ordinals reflect the members merged from
                // every table on each cube.
                reconcileChildOrdinals(offlineMetaInfo);

                #region (2) make sure that the following timers are nested under ptTableSave
                // These timers are fields shared with the per-cube saving code; every timer is
                // added to allTimers so all are shown at the end.
                ptTemplateSave = new PerfTimer("   Of that, {0} seconds was spent saving template data.");
                allTimers.Add(ptTemplateSave);
                ptDimHier = new PerfTimer("   Of that, {0} seconds was spent saving dimension and hierarchy information.");
                allTimers.Add(ptDimHier);
                ptWriteMem = new PerfTimer("   Of that, {0} seconds was spent saving write members.");
                allTimers.Add(ptWriteMem);
                ptTimeLeaf = new PerfTimer("   Of that, {0} seconds was spent saving time leaf members.");
                allTimers.Add(ptTimeLeaf);
                ptLinkedSlicers = new PerfTimer("   Of that, {0} seconds was spent saving linked slicers.");
                allTimers.Add(ptLinkedSlicers);
                #endregion 

                #region (3) make sure that the following timers are nested under ptDimHier
                ptPropInfo = new PerfTimer("   Of that, {0} seconds was spent saving property information.");
                allTimers.Add(ptPropInfo);
                ptGetPartic = new PerfTimer("   Of that, {0} seconds was spent saving rule participating dimension type information.");
                allTimers.Add(ptGetPartic);
                ptClientAttr = new PerfTimer("   Of that, {0} seconds was spent saving client attribute hierarchy information.");
                allTimers.Add(ptClientAttr);
                #endregion

				saveMetaDataPerCube(offlineMetaInfo);

                ptClientAttr.start();
                savePropertyValues(clientAttribAL);
                ptClientAttr.end();

                // Collects the cube keys of localSDAs; the data queries below walk this list.
                ArrayList dhtidL = new ArrayList();
                IDictionaryEnumerator htit = localSDAs.GetEnumerator();
                // Any exception while saving templates is traced and marks the save as failed; the
                // keys added to dhtidL before it still drive the data queries.
                try
                {
                    while (htit.MoveNext())
                    {
                        dhtidL.Add(htit.Key);

                        #region save template information
                        Query.LocalSDABundle lSDAB = (Query.LocalSDABundle)htit.Value;
                        ptTemplateSave.start();
                        // A null template id leaves the cube with no saved template.
                        string templateId = generateTemplateString(lSDAB);
                        if (templateId != null)
                        {
                            ofld.saveDimensionHierarchyTemplateId(lSDAB.cube.Id, templateId);
                        }
                        ptTemplateSave.end();
                        #endregion
                    }
                }
                catch (Exception e)
                {
                    Global.TraceException(e, "Exception while retrieving and saving metadata during offline processing.", Global.DebugMessageLevel.Error);
                    result = false;
                    errorText = e.Message;
                }

				// No cube keys means nothing to query, so the save ends with false here.
				if (dhtidL.Count <= 0)
					return false;

                PerfTimer ptResults = new PerfTimer("   Of that, {0} seconds was spent saving resultIDOs.");
                allTimers.Add(ptResults);
                ptResults.start();
                // Result IDOs are fetched for the server's locale ids and saved once for the whole
                // book, not per cube.
                var resultIDOs = serverProvider.getFMExcelService().getAllResultIDOs(serverProvider.getLocaleids());
                ofld.saveResultIDOs(resultIDOs);
                ptResults.end();

				PerfTimer ptData = new PerfTimer("   Of that, {0} seconds was spent saving data.");
                allTimers.Add(ptData);
                PerfTimer ptDataQy = new PerfTimer("   Of that, {0} seconds was spent querying for data storage.");
                allTimers.Add(ptDataQy);
                PerfTimer ptDataWTD = new PerfTimer("   Of that, {0} seconds was spent writing cell values to disk.");
                allTimers.Add(ptDataWTD);
                PerfTimer ptScrapeZ = new PerfTimer("   Of that, {0} seconds was spent getting protected crossings.");
                allTimers.Add(ptScrapeZ);
                foreach (object o in dhtidL)
				{
					Query.LocalSDABundle lSDAB = (Query.LocalSDABundle)localSDAs[o];
					// The axis ids are copied to a list first and the axes are then read back by
					// id, giving the axis array passed to the query.
					ArrayList sdaIDList = new ArrayList();

                    htit = lSDAB.htSDAs.GetEnumerator();
                    while (htit.MoveNext())                        
                    {
                        sdaIDList.Add(htit.Key);
                    }

					if (sdaIDList.Count > 0)
					{
						ArrayList daxL = new ArrayList();
						foreach (object sdaid in sdaIDList)
						{
							daxL.Add((ODCS.SingleDimAxis)lSDAB.htSDAs[sdaid]);
						}
                        ptDataQy.start();
                        string compressedResultIDs = "";
                        string compressedResultGroupIDs = "";
                        var daxis = (ODCS.SingleDimAxis[])daxL.ToArray(typeof(ODCS.SingleDimAxis));
						// Writable rollup flags for non-time and time members are taken from the
						// bundle's query for each cube.
						ODCS.QueryResult qr = BaseQuery.executeWithoutMunge(this.serverProvider, lSDAB.cube, daxis, out compressedResultIDs, out compressedResultGroupIDs, lSDAB.query, true,
					         isQueryConsumerNonTimeWritableRollUps(lSDAB.query), isQueryConsumerTimeWritableRollUps(lSDAB.query));
                        ptDataQy.end();
						if (qr != null)
						{
                            ptData.start();
							// ptDataWTD is passed in so that the time spent writing cell values is
							// measured inside the data step.
							scrapeZeroes(qr, daxis, ptDataWTD);
                            ptData.end();
						}
						else
						{
                            result = false;
                            // A cube with no query result stops the data loop with a localized
                            // message; cubes after it are not queried.
                            errorText = this._rmT.GetString("FMSQueryNoResultsOffline");
							break;
						}
					}
				}

                #region get cell metadata crossings and create the map, then save it. Note the lack of timer intervals, there is no need for them as there is just one template.
                ptScrapeZ.start();
                List<CubeCrossingIdsMetadataInfoBundle> crossingIdsMetadataInfoBundles = new List<CubeCrossingIdsMetadataInfoBundle>();
                // Cell metadata is gathered only from writable tables, and this still runs when an
                // earlier step set result to false.
                foreach (View v in this.views)
                {
                    if (v is Table)
                    {
                        Table ttbl = (Table)v;
                        if (!ttbl.readOnly)
                            ttbl.goOfflineGetCellMetadata(offlineMetaInfo, crossingIdsMetadataInfoBundles);
                    }
                }
                if (crossingIdsMetadataInfoBundles.Count > 0)
                {
                    ofld.saveCrossingMetadataInfo(crossingIdsMetadataInfoBundles.ToArray());
                }
                ptScrapeZ.end();
                #endregion 
                // The gathered data is committed to the local store only when every step above
                // succeeded.
                if (result)
				{
                    ptDataWTD.start();
                    ofld.SaveData();
                    ptDataWTD.end();
                }
			}
			ptTotalSave.end();

			
            //display PerfTimer objects to the tool's trace window.
			foreach (Object o in allTimers)
			{
				((PerfTimer)o).display(Global.DebugMessageLevel.Dev, 100);
            }
			return result;
		}

        /// <summary>
        /// Converts each query's cube reference from id to code; with no queries it does nothing,
        /// and it always reports true.
        /// </summary>
        public bool convertQueryCubeIdToCode()
        {
            if (queries != null && queries.Length != 0)
            {
                foreach (Query q in queries)
                {
                    q.convertCubeIDtoCode();
                }
            }
            return true;
        }

        /// <summary>
        /// Converts frequency references in the items of each table that has a query, then in the
        /// row, column and slicer chunks of every book query. Items are converted in place and none
        /// are removed; the method always returns true.
        /// </summary>
        public bool convertFrequencyFromClientToServerDimension()
        {
            #region convert queries associated with tables / views
            if (views != null && views.Length != 0)
            {
                foreach (View v in views)
                {
                    if (v is Table)
                    {
                        Table tbl = (Table)v;
                        Query q = tbl.getQuery();
                        if (q != null)
                        {
                            //when the view has a query, we have some convert to do.
                            #region convert CalcMembers from CalcMeasures" if they exist.
                            if (tbl.calculatedValues != null && tbl.calculatedValues.Length != 0)
                            {
                                foreach (CalculatedValue cv in tbl.calculatedValues)
                                {
                                    // Each item is converted against its own table's query, not
                                    // against the book's query list.
                                    cv.convertFrequency(q);
                                }
                            }
                            #endregion

                            #region convert Filters
                            if (tbl.filters != null && tbl.filters.Length != 0)
                            {
                                foreach (Crossing c in tbl.filters)
                                {
                                    c.convertFrequency(q);
                                }
                            }
                            #endregion

                            #region convert Formats
                            if (tbl.formats != null && tbl.formats.Length != 0)
                            {
                                foreach (FormatCell fc in tbl.formats)
                                {
                                    fc.convertFrequency(q);
                                }
                            }
                            #endregion

                            #region convert Notes
                            if (tbl.notes != null && tbl.notes.Length != 0)
                            {
                                foreach (NoteCell nc in tbl.notes)
                                {
                                    nc.convertFrequency(q);
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            #endregion

            #region convert all queries

            if (queries != null && queries.Length != 0)
            {
                foreach (Query q in queries)
                {
                    // Tables' items are converted before the queries themselves, and each chunk is
                    // converted with its own query.
                    Query.convertFrequency(q.rowQueryChunk, q);
                    Query.convertFrequency(q.columnQueryChunk, q);
                    Query.convertFrequency(q.slicerQueryChunk, q);
                }
            }
            #endregion

            return true;
        }

		/// <summary>
		/// Converts ids to codes in each table's calculated values, filters, formats and notes,
		/// then in every query's row, column and slicer chunks. Each item array is rebuilt from
		/// only the items whose conversion returned true, so items that cannot be converted are
		/// dropped and an array can end up empty; the method itself always returns true.
		/// </summary>
		public bool convertIdToCode()
		{
			#region convert queries associated with tables / views
			if (views != null && views.Length != 0)
			{
				foreach (View v in views)
				{
					if (v is Table)
					{
						Table tbl = (Table)v;
						Query q = tbl.getQuery();
						if (q != null)
						{
							//when the view has a query, we have some convert to do.
							#region convert CalcMembers from CalcMeasures" if they exist.
							if (tbl.calculatedValues != null && tbl.calculatedValues.Length != 0)
							{
								ArrayList newCalcs = new ArrayList();
								foreach (CalculatedValue cv in tbl.calculatedValues)
								{
									if (cv.convertIdToCode(q))
									{
										newCalcs.Add(cv);
									}
								}
								// Replaces the array with the kept items in their original order;
								// if none converted, the table gets an empty array.
								tbl.calculatedValues =  (CalculatedValue[])newCalcs.ToArray(typeof(CalculatedValue));
							}
							#endregion

							#region convert Filters
							if (tbl.filters != null && tbl.filters.Length != 0)
							{
								ArrayList newCrossings = new ArrayList();
								foreach (Crossing c in tbl.filters)
								{
									if (c.convertIdToCode(q))
									{
										newCrossings.Add(c);
									}
								}
                                tbl.filters = (Crossing[])newCrossings.ToArray(typeof(Crossing));
							}
							#endregion

							#region convert Formats
							if ( tbl.formats != null && tbl.formats.Length != 0)
							{
								ArrayList newFormats = new ArrayList();
								foreach (FormatCell fc in tbl.formats)
								{
									if (fc.convertIdToCode(q))
									{
										newFormats.Add(fc);
									}
								}
                                tbl.formats = (FormatCell[])newFormats.ToArray(typeof(FormatCell));
							}
							#endregion

							#region convert Notes
							if ( tbl.notes != null && tbl.notes.Length != 0)
							{
								ArrayList newNotes = new ArrayList();
								foreach (NoteCell nc in tbl.notes)
								{
									if (nc.convertIdToCode(q))
									{
										newNotes.Add(nc);
									}
								}
                                tbl.notes = (NoteCell[])newNotes.ToArray(typeof(NoteCell));
							}
							#endregion
						}			
					}
				}
			}
			#endregion

			#region convert all queries

            if (queries != null && queries.Length != 0)
            {
                foreach (Query q in queries)
                {
                    // Query chunks are converted after table items, so items are converted while
                    // their query still holds ids.
                    Query.convertIdToCode(q.rowQueryChunk, q);
                    Query.convertIdToCode(q.columnQueryChunk, q);
                    Query.convertIdToCode(q.slicerQueryChunk, q);
                }
            }
			#endregion

			return true;
		}

		/// <summary>
		/// Converts member attribute hierarchy names to codes in the row, column and slicer chunks
		/// of every query; table items are not touched, and it always returns true.
		/// </summary>
		public bool convertMemberAttributeHierarchyNameToCode()
		{
			#region convert all queries

            if (queries != null && queries.Length != 0)
            {
                foreach (Query q in queries)
                {
                    Query.convertMemberAttributeHierarchyNameToCode(q.rowQueryChunk, q);
                    Query.convertMemberAttributeHierarchyNameToCode(q.columnQueryChunk, q);
                    Query.convertMemberAttributeHierarchyNameToCode(q.slicerQueryChunk, q);
                }
            }
			#endregion

			return true;
		}

        /// <summary>
        /// Converts member property references in the row, column and slicer chunks of every query;
        /// with no queries it returns true at once, as it does after converting.
        /// </summary>
        public bool convertMemberPropertyMSRsToSourcePFRs()
        {
            if (queries==null || queries.Length==0)
                return true;
            #region convert all queries

            foreach (Query q in queries)
            {
                Query.convertMemberPropertyMSRsToSourcePFRs(q.rowQueryChunk, q);
                Query.convertMemberPropertyMSRsToSourcePFRs(q.columnQueryChunk, q);
                Query.convertMemberPropertyMSRsToSourcePFRs(q.slicerQueryChunk, q);
            }
            #endregion

            return true;

        }
        #endregion
        #endregion
	}
}
