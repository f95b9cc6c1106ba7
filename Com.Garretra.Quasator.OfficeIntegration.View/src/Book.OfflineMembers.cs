/*
 * Partial members of Book that build and check the offline copy of cube metadata and choose which
 * member ids go into it. compareServerAndLocalMembers asks the ODCS service for one cube's details
 * and reports differences from the locally saved hierarchies as debug messages.
 * saveMetaDataPerCube writes each cube's hierarchies, time leaves, ancestor ordinals, default
 * write members, property information and rule dimension data through ofld. The remaining helpers
 * collect member ids for a query's hierarchies (slicer members, time members before and after the
 * default period, default write members and linked or default read members), then rewire a
 * hierarchy so each kept member points to its nearest kept ancestor, and add new ids to the
 * locally held single dimension axes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using garretraParameterPrompting = GARRETRA.ParameterPrompting;
using DimHierDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails;
using SingleDimAxis = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis;
using VCubeDetailRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDetailRequest;
using VCubeResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeResponse;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	/// <summary>
	///   Summary description for Book.
	/// </summary>
	public partial class Book : FormElement, Com.Garretra.Quasator.OfficeIntegration.Model.CubeProviderInterface, Com.Garretra.Quasator.OfficeIntegration.Model.ConversionInterface, OfflineInterface, Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackProviderWriteConsumerInterface, Com.Garretra.Quasator.OfficeIntegration.Model.FormProviderInterface
	{
		/// <summary>
		/// Matches each axis the server returns for the cube with the local entry of the same
		/// dimTypeId and hands each pair to compareARecord. It then fetches the server's default
		/// write members for all matched dimensions in one call and compares them afterwards. Its
		/// only output is debug messages.
		/// </summary>
		private void compareServerAndLocalMembers(int cubeid, ArrayList dimMemAL, ODCSWebServiceInterface myODCS, FMExcelServiceInterface srmi)
		{
			int[] dimTypeIds = { };

			VCubeDetailRequest vreqbase = new VCubeDetailRequest();
			vreqbase.dimTypeIds = dimTypeIds;

			// The flags are combined with bitwise OR, so the one request asks for all these kinds
			// of detail together.
			vreqbase.options = Model.Constants.VCubeDetailRequestFlag_Basic
				| Model.Constants.VCubeDetailRequestFlag_DimHierDfltMbrLabels
				| Model.Constants.VCubeDetailRequestFlag_MemberIds
				| Model.Constants.VCubeDetailRequestFlag_MemberRelationships
				| Model.Constants.VCubeDetailRequestFlag_MemberCodes
				| Model.Constants.VCubeDetailRequestFlag_MemberNames
				| Model.Constants.VCubeDetailRequestFlag_MemberDescs
				| Model.Constants.VCubeDetailRequestFlag_Debits
				| Model.Constants.VCubeDetailRequestFlag_StatisticalAccounts
				| Model.Constants.VCubeDetailRequestFlag_UserReadableMembers
				| Model.Constants.VCubeDetailRequestFlag_IsLeaf;
				
				
			vreqbase.vcubeId = cubeid;

			getVCubeDetailsRequest request = new getVCubeDetailsRequest();
			

			request.requestList = new VCubeDetailRequest[] { vreqbase };
			// The server is asked to use the locale ids that serverProvider returns.
			request.localeIdList = serverProvider.getLocaleids();

			VCubeResponse[] vcresList = myODCS.getVCubeDetails(request);
			ArrayList dimTypeIdAL = new ArrayList();
			ArrayList defWriteMemIdAL = new ArrayList();
			ArrayList warningMessageAL = new ArrayList();
			bool topLevelWriteMemFound = false;

			foreach (VCubeResponse vcres in vcresList)
			{
				foreach (DimHierDetails dhdsServer in vcres.axes)
				{
					bool dimHierFound = false;
					IEnumerator ienum = dimMemAL.GetEnumerator();
					// The search stops at the first local entry with a matching dimTypeId, so any
					// later entry with the same dimTypeId is never compared.
					while (ienum.MoveNext() && !dimHierFound)
					{
						OfflineDimMemberInfo omi = (OfflineDimMemberInfo)ienum.Current;
						if (omi.DHDS.dimTypeId == dhdsServer.dimTypeId)
						{
							// topLevelWriteMemFound is passed by value and never changed in this
							// method, so every call receives false.
							compareARecord(cubeid, dhdsServer, omi.DHDS, omi.LeafMembers, srmi, topLevelWriteMemFound);
							// The dimId is stored here, not the dimTypeId. Position n in this list
							// and in defWriteMemIdAL refer to the same matched dimension.
							dimTypeIdAL.Add(omi.DHDS.dimId);
							defWriteMemIdAL.Add(omi.DefaultWriteMemberId);
							dimHierFound = true;
						}
					}

					// This means there was no local offline hierarchy to match up with a DimHier that was returned
					// from the server.  Don't bother tagging it as a mismatch, because it's no information that is wrong,
					// but information that is missing.
					if (!dimHierFound)
					{
						warningMessageAL.Add("dimTypeId was not saved locally: " + dhdsServer.dimTypeId + " (" + dhdsServer.dimId + " " + dhdsServer.dimTypeCode + " " + dhdsServer.dimName + ")");
					}
				}
			}

			// check default writemembers separately at the end, all at once
			Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService.getWriteMemberArrayRequest gwmRequ = new Model.FMExcelService.getWriteMemberArrayRequest();
            gwmRequ.resultId = cubeid;
			// ToArray(typeof(int)) works only because every element added above is an int dimId.
			gwmRequ.dimensionIdList = (int[])dimTypeIdAL.ToArray(typeof(int));
			// The code treats the returned array as following the order of dimensionIdList,
			// because it reads it with the same counter that walks dimTypeIdAL.
			int[] defWriteMemIds = srmi.getWriteMemberArray(gwmRequ);

			int ctr = 0;
			foreach (int i in dimTypeIdAL)
			{
				// TC will be different, users need to keep using old dates, so that's not a bug
				if (defWriteMemIdAL.Contains(defWriteMemIds[ctr]) == false)
				{
					Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage("\tMISMATCH\t\t\tDefault write member id found in server but not local, dimId= " + i + ", member id= " + defWriteMemIds[ctr], Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessageLevel.Warn);
				}
				ctr++;  
			}

			// print warnings at the end so that they are not mixed in with the other MISMATCH output
			if (warningMessageAL.Count > 0)
			{
				foreach (string warningMessage in warningMessageAL)
				{
					// Axes with no local copy are reported at Error level. A mismatch of default
					// write members is reported only at Warn level.
					Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessage(warningMessage, Com.Garretra.Quasator.OfficeIntegration.Model.Global.DebugMessageLevel.Error);
				}
			}
		}

		/// <summary>
		/// Passes each stored rule entry to ofld. An entry is passed only when its string array is
		/// non-null and non-empty and its object list has more than three items. Items 0 to 2 are
		/// cast to int and item 3 to string, so an item of another type throws
		/// InvalidCastException. Entries that fail a check are skipped without a message.
		/// </summary>
		private void saveRuleParticipatingDimensionTypeIds(OfflineCubeMetaInfo rec)
		{
			if (rec.compressedParticipatingRuleDimTypeIds != null)
			{
				if (rec.compressedParticipatingRuleDimTypeIds.Keys.Count > 0)
				{
					foreach (string key in rec.compressedParticipatingRuleDimTypeIds.Keys)
					{
						if (rec.compressedParticipatingRuleDimTypeIds[key].Key != null)
						{
							if (rec.compressedParticipatingRuleDimTypeIds[key].Key.Length > 0)
							{
                                if (rec.compressedParticipatingRuleDimTypeIds[key].Value != null)
                                {
                                    if (rec.compressedParticipatingRuleDimTypeIds[key].Value.Count > 3)
                                    {
                                        KeyValuePair<string[], List<object>> recInfo = rec.compressedParticipatingRuleDimTypeIds[key];
                                        ofld.saveRuleParticipatingDimensionTypeIds((int)recInfo.Value[0], (int)recInfo.Value[1], (int)recInfo.Value[2], (string)recInfo.Value[3], recInfo.Key);
                                    }
                                }
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For each cube, saves the per-dimension data first, then the cube's hierarchy details and
		/// write members, then property information and rule dimension data. ptDimHier times the
		/// whole loop, and ptPropInfo and ptGetPartic time their own steps within it.
		/// </summary>
		private void saveMetaDataPerCube(ArrayList omiAL)
		{
			ptDimHier.start();
			IEnumerator ienum = omiAL.GetEnumerator();
			while (ienum.MoveNext())
			{
				OfflineCubeMetaInfo rec = (OfflineCubeMetaInfo)ienum.Current;
				int index = 0;
				// The three arrays share positions with DimMemAL, so dimIds[i] and
				// defaultMemIds[i] describe the same dimension when they are passed to
				// saveWriteMembers.
				DimHierDetails[] dhdsArrary = new DimHierDetails[rec.DimMemAL.Count];
				int[] dimIds = new int[rec.DimMemAL.Count];
				int[] defaultMemIds = new int[rec.DimMemAL.Count];
				foreach (OfflineDimMemberInfo omi in rec.DimMemAL)
				{
					dhdsArrary[index] = omi.DHDS;
					// Leaf members are saved only for dimensions with the time role, and only when
					// they were loaded.
					if (omi.DHDS.dimTypeRole == Constants.DimTypeRole_Time && omi.LeafMembers != null)
					{
						ofld.saveTimeLeafMembers(rec.CubeObj.Id, omi.LeafMembers);
					}
					dimIds[index] = omi.DHDS.dimId;
					defaultMemIds[index] = omi.DefaultWriteMemberId;
					ofld.saveAncestorOrdinals(rec.CubeObj.Id, omi.DimTypeId, omi.memIdOrdDict);
					index++;
				}

				ofld.saveMetaData(rec.CubeObj.Id, dhdsArrary);
				// The write members are keyed by getResultIdoUnTypedId(), whereas the other saves
				// in this loop use CubeObj.Id.
				ofld.saveWriteMembers(rec.CubeObj.getResultIdoUnTypedId(), dimIds, defaultMemIds);

				ptPropInfo.start();
				savePropertyInformation(rec.CubeObj.hierarchies);
				ptPropInfo.end();

				// for local SDA's to find which rule folder ids participating dims reside in
				ptGetPartic.start();
				saveRuleParticipatingDimensionTypeIds(rec);
				ptGetPartic.end();
			}
			ptDimHier.end();
		}

		/// <summary>
		/// Returns the given members plus their ancestors, cut off above the highest point on the
		/// first member's ancestor chain that another member's path also reaches. Root 0 is left
		/// out when nothing joins below it. A null or empty list gives null, and a single id is
		/// returned alone. Example: A's parent is P, P's parent is G, G's parent is 0, and B's
		/// parent is P. Input [A, B] gives counts A1 P2 G1 0:1 B1. Walking from the root, 0 and G
		/// are dropped, P stops the walk, and the result holds {A, P, B} in no promised order.
		/// </summary>
		private List<int> getAllParents(Hierarchy hi, List<int> initialMemIdList)
		{
			if (initialMemIdList == null || initialMemIdList.Count <= 0)
			{
				return null;
			}
			if (initialMemIdList.Count == 1)
			{
				return new int[] { initialMemIdList[0] }.ToList<int>();
			}
			Dictionary<int, int> dict = new Dictionary<int, int>();
			List<int> ordered = new List<int>();
			int mId = initialMemIdList[0];
			dict.Add(mId, 1);
			ordered.Add(mId);
			int parentId = hi.getParent(mId);
			// hi.getParent returning 0 marks the top of the chain, and 0 is then recorded as a
			// shared root node.
			while (parentId != 0)
			{
				dict.Add(parentId, 1);
				ordered.Add(parentId);
				parentId = hi.getParent(parentId);
			}
			dict.Add(0, 1);
			ordered.Add(0);

			for (int cc = 1; cc < initialMemIdList.Count; cc++)
			{
				if (dict.ContainsKey(initialMemIdList[cc]) == true)
				{
					// A member that is already present, because it is an ancestor or a repeat,
					// gains a count and adds no path.
					dict[initialMemIdList[cc]]++;
				}
				else
				{
					dict.Add(initialMemIdList[cc], 1);
					bool addZeroParent = true;
					parentId = hi.getParent(initialMemIdList[cc]);
					// The climb stops at the first ancestor already known and marks it as a join
					// point. A path that reaches the top without meeting one counts as joining at
					// root 0.
					while (parentId != 0)
					{
						if (dict.ContainsKey(parentId))
						{
							dict[parentId]++;
							addZeroParent = false;
							break;
						}
						else
						{
							dict.Add(parentId, 1);
						}
						parentId = hi.getParent(parentId);
					}
					if (addZeroParent) dict[0]++;
				}
			}
			int maxId = 0;
			// The reversed chain runs from root 0 down to the first member, so single-use nodes
			// are removed top-down until the first node that more than one path reaches.
			ordered.Reverse();
			foreach (int id in ordered)
			{
				if (dict[id] > 1)
				{
					maxId = id;
					break;
				}
				else
				{
					dict.Remove(id);
				}
			}

			// maxId stays 0 when root 0 itself was shared or nothing was found. In either case 0
			// is removed from the result.
			if (maxId == 0)
			{
				if (dict.ContainsKey(0))
				{
					dict.Remove(0);
				}
			}
			return dict.Keys.ToList<int>();
		}

		/// <summary>
		/// Linear search that returns the first entry with the given DimTypeId, or null when none
		/// matches.
		/// </summary>
		private OfflineDimMemberInfo findDimMemObject(ArrayList dimMemAL, int dimTypeId)
		{
			OfflineDimMemberInfo omi = null;
			IEnumerator ienum = dimMemAL.GetEnumerator();
			while (ienum.MoveNext())
			{
				OfflineDimMemberInfo omiCur = (OfflineDimMemberInfo)ienum.Current;
				if (omiCur.DimTypeId == dimTypeId)
				{
					omi = omiCur;
					break;
				}
			}
			return omi;
		}

		/// <summary>
		/// Client-calculated members are ignored. Virtual members go to vcsMemIdList and all others
		/// go to memIdList, each without duplicates.
		/// </summary>
		private void addIfNotAlreadyPresent(List<int> memIdList, List<int> vcsMemIdList, Member mem)
		{
			if (!mem.isClientCalculatedMember())
			{
				if (mem.isVirtual() == false)
				{
					if (memIdList.Contains(mem.Id) == false)
					{
						memIdList.Add(mem.Id);
					}
				}
				else
				{
					if (vcsMemIdList.Contains(mem.Id) == false)
					{
						vcsMemIdList.Add(mem.Id);
					}
				}
			}
		}

		/// <summary>
		/// Only the most negative rangeEnd and the largest positive rangeStart across the entries
		/// are used. Both walks start at the default read member's index and include it. Example:
		/// with dfReadRangeIdx 5 and lowRangeEnd -2, indexes 5 and 4 are added. With highRangeStart
		/// 3, indexes 5, 6 and 7 are added.
		/// </summary>
		private void addPrePostTimes(QueryPeriodMember[] qpmArray, Member[] levelMems, int dfReadRangeIdx, Dictionary<int, bool> memIdDict)
		{
			int lowRangeEnd = 0;
			int highRangeStart = 0;
			foreach (QueryPeriodMember qpm in qpmArray)
			{
				if (qpm.rangeEnd < 0)
				{
					if (qpm.rangeEnd < lowRangeEnd)
					{
						lowRangeEnd = qpm.rangeEnd;
					}
				}
				if (qpm.rangeStart > 0)
				{
					if (qpm.rangeStart > highRangeStart)
					{
						highRangeStart = qpm.rangeStart;
					}
				}
			}

			if (lowRangeEnd < 0)
			{
				int rangeStart = dfReadRangeIdx + lowRangeEnd;
				// The indexes stay inside levelMems. An offset that passes either end of the
				// level stops at that end, and a dfReadRangeIdx of -1 when the default is not
				// found adds nothing.
				for (int cc = dfReadRangeIdx; cc > rangeStart && cc >= 0; cc--)
				{
					if (memIdDict.ContainsKey(levelMems[cc].Id) == false)
					{
						memIdDict.Add(levelMems[cc].Id, true);
					}
				}
			}

			if (highRangeStart > 0)
			{
				int rangeEnd = dfReadRangeIdx + highRangeStart;
				for (int cc = dfReadRangeIdx; cc < rangeEnd && cc >= 0 && cc < levelMems.Length; cc++)
				{
					if (memIdDict.ContainsKey(levelMems[cc].Id) == false)
					{
						memIdDict.Add(levelMems[cc].Id, true);
					}
				}
			}
		}

		/// <summary>
		/// For time hierarchies with pre or post period members, returns a new list of the incoming
		/// ids plus the members found around the read default on its level. In every other case the
		/// incoming list is returned as is, so callers must use the return value. A null memIdList
		/// yields only the period members.
		/// </summary>
		private List<int> addTimeMembers(Table table, List<int> memIdList, Hierarchy hier, QueryHierarchy qh)
		{
			if (hier.dimensionTypeRole != Constants.DimTypeRole_Time)
			{
				return memIdList;
			}

			QueryPeriodMember[] prePeriodMembers = qh.membersPeriodPre;
			QueryPeriodMember[] postPeriodMembers = qh.membersPeriodPost;

			if ((prePeriodMembers == null || prePeriodMembers.Length == 0) && (postPeriodMembers == null || postPeriodMembers.Length == 0))
			{
				return memIdList;
			}

			Dictionary<int, bool> memIdDict = null;

			if (memIdList != null && memIdList.Count > 0)
			{
				// The dictionary removes duplicates between the incoming ids and the period
				// members added later.
				memIdDict = new Dictionary<int, bool>(memIdList.Count);
				foreach (int i in memIdList)
				{
					memIdDict.Add(i, true);
				}
			}
			else
			{
				memIdDict = new Dictionary<int, bool>();
			}

			Member tMem = hier.getReadDefault();
			int tDefaultId = tMem.Id;
			Member[] levelMems = hier.getMembersOfSameLevel(tMem);
			int dfReadRangeIdx = -1;
			// dfReadRangeIdx stays -1 if the read default is not found on its own level.
			for (int ss = 0; ss < levelMems.Length; ss++)
			{
				if (levelMems[ss].Id == tDefaultId)
				{
					dfReadRangeIdx = ss;
					break;
				}
			}

			if (prePeriodMembers != null && prePeriodMembers.Length > 0)
			{
				addPrePostTimes(prePeriodMembers, levelMems, dfReadRangeIdx, memIdDict);
			}

			if (postPeriodMembers != null && postPeriodMembers.Length > 0)
			{
				addPrePostTimes(postPeriodMembers, levelMems, dfReadRangeIdx, memIdDict);
			}

			// The result is built from the dictionary keys, so its order is not promised to match
			// memIdList.
			List<int> newMemIdList = new List<int>(memIdDict.Count);
			foreach (int i in memIdDict.Keys)
			{
				newMemIdList.Add(i);
			}
			return newMemIdList;
		}

		/// <summary>
		/// Adds the hierarchy's write default member when its dimension id is in dimsOffTable or
		/// its dimension role is source.
		/// </summary>
		private void getWriteDefaultMembers(List<int> memIdList, List<int> vcsAL, Hierarchy targHier, int[] dimsOffTable)
		{
			if (dimsOffTable.Contains(targHier.dimensionDTO.ID) || targHier.dimensionTypeRole == Constants.DimTypeRole_Source)
			{
				Member wdMem = targHier.getWriteDefault();
				addIfNotAlreadyPresent(memIdList, vcsAL, wdMem);
			}
		}

		/// <summary>
		/// Uses only the first available hierarchy with the target's dimension type. It takes that
		/// dimension's linked query member if the query has one, and otherwise the query's read
		/// default member. The id is always appended to memberOnlyList, even when
		/// addIfNotAlreadyPresent skips it or it is already listed.
		/// </summary>
		private void findNonQueriedMembers(Query q, List<int> memIdList, List<int> memberOnlyList, List<int> vcsMemIdList, Hierarchy[] availHiers, Hierarchy targHier)
		{
			foreach (Hierarchy h in availHiers)
			{
				if (h.dimensionTypeId == targHier.dimensionTypeId)
				{
					Member mem = null;
					if (q.hasLinkedQueryMembers())
					{
						LinkedQueryReturnCode ret;
						mem = q.getLinkedQueryMember(h.dimensionTypeId, out ret);
					}
					if (mem == null)
					{
						mem = q.getReadDefaultMember(h.dimensionTypeId);
					}
					addIfNotAlreadyPresent(memIdList, vcsMemIdList, mem);
					memberOnlyList.Add(mem.Id);
					return;
				}
			}
		}

		/// <summary>
		/// Collects member ids for one query hierarchy. If the hierarchy is also a slicer, only the
		/// slicer member and any target or building block driver members are taken, and the
		/// single-dimension axis and ordinal entries are updated. Otherwise every navigable member
		/// is resolved through the metadata hierarchy. errorText is always empty and the method
		/// always returns true. A null or empty navigable set adds nothing.
		/// </summary>
		private bool findQueryHierarchyMembers(List<int> memIdList, List<int> vcsAL, List<int> memberOnlyAL, Dictionary<int, List<int>> memIdOrdDict, QueryHierarchy qh, Hierarchy hi, Query q, TupleHM[] tupleHMArray, Hashtable localSDAs, out bool slicerHier, out string errorText)
		{
			slicerHier = false;
			errorText = "";
			bool ret = true;
			Member[][] memArrayMult = qh.getNavigableMembers(q.cube, q);

			if (memArrayMult != null && memArrayMult.Length > 0)
			{
				bool isSlicerHier = false;
				Hierarchy metaHier = qh.getMetaDataHierarchy(q.cube, q);

				if (q.hasSlicers == true)
				{
					// cc counts slicer hierarchies, so getMember(cc, 0) reads the first member of
					// the matching slicer hierarchy.
					int cc = 0;
					foreach (QueryHierarchy qHier in q.slicerQueryChunk.hierarchies)
					{
						if (qHier.getDimTypeId(q) == qh.getDimTypeId(q))
						{
							slicerHier = true;
							isSlicerHier = true;
							Member sMem = q.slicerQueryChunk.getMember(cc, 0);
							addIfNotAlreadyPresent(memIdList, vcsAL, sMem);

							// If there is a target dimension in the workbook,  and it matches with the slicer member that
							// was added above, we need to include the building block driver members as well.  Really only Time
							// can ever result in a mulitple target member case, if the build block has multiple levels, because
							// other than Time they are forced to be one level.
							bool tryAddOrd = true;
							List<int> bbDriverIdList = new List<int>();
							ServerProviderInterface tServerProvider = serverProvider;
							if (tServerProvider != null)
							{
								TargetProviderInterface itpi = tServerProvider.getTPI();
								if (itpi != null)
								{
									int targetMemId = itpi.getTargetMember(hi.dimensionDTO.ID, hi.Id);
									if (targetMemId != -1)
									{
										// no ancestors, slicer member must be a driver 
										// (previously, Assisted Data Entry used to ensure this to be true, but holes removed the restriction)
										// Therefore simple driver rendering logic applies accordingly for simplicity

										// ...otherwise need to account for off-driver slicer member

										int tMemId = sMem.Id;

										// A virtual slicer member is compared by its VC parent id.
										if (Member.isVirtual(sMem.Id))
										{
											tMemId = Member.getVCParentID(sMem.Id);
										}

										if (targetMemId == tMemId)
										{
											// When the slicer member is the target member, the
											// writeable building block driver members found in
											// metaHier are added to both lists and to
											// bbDriverIdList.
											int[] bbDriverIds = itpi.getTargetHierarchyScopedMembers(tServerProvider);
											if (bbDriverIds != null && bbDriverIds.Length > 0)
											{
												for (int i = 0; i < bbDriverIds.Length; i++)
												{
													if (itpi.isTargetHierarchyScopedMemberWriteable(bbDriverIds[i], tServerProvider))
													{
														if (metaHier != null) // need metahier for add to memIdList call below, but do rest of override processing first
														{
															Member bbDriverMbr = metaHier.getMember(bbDriverIds[i]);
															if (bbDriverMbr != null)
															{
																addIfNotAlreadyPresent(memIdList, vcsAL, bbDriverMbr);
																memberOnlyAL.Add(bbDriverMbr.Id);
																bbDriverIdList.Add(bbDriverMbr.Id);
															}
														}
													}
												}
											}
										}
										else
										{
											// When the slicer member differs from the target, the
											// target member is added in its place. tryAddOrd is
											// then cleared so the slicer id does not go into
											// memberOnlyAL.
											Member bbDriverMbr = null;
											if (metaHier != null)
											{
												bbDriverMbr = metaHier.getMember(targetMemId);
											}
											if (bbDriverMbr != null)
											{
												tryAddOrd = false;
												addIfNotAlreadyPresent(memIdList, vcsAL, bbDriverMbr);
												bbDriverIdList.Add(bbDriverMbr.Id);
											}
										}
									}
								}
							}

							if (tryAddOrd) memberOnlyAL.Add(sMem.Id);

							// Add SDA's retrieved from server.
							// After adding the current simple driver member, add the building block driver 
							// members to the local SDA ID array so that data gets pulled off into the
							// associated sheet at offline document creation time.  Offline document remains
							// editable, and if you go offline to offline at end user time, whatever SDA's are
							// in the document do not get overwritten.
							string cubeKey = q.cube.Id.ToString();
							if (localSDAs.ContainsKey(cubeKey))
							{
								Query.LocalSDABundle lsb = (Query.LocalSDABundle)localSDAs[cubeKey];
								// An axis bundle that has already been pruned keeps its members.
								// Otherwise the axis is replaced by the slicer member followed by
								// the driver ids.
								if (!lsb.prunedAtLeastOnce)
								{
									string offSdaKey = Query.getSDAOfflineKey(hi.dimensionDTO.ID, hi.Id);
									if (lsb.htSDAs.ContainsKey(offSdaKey))
									{
										SingleDimAxis curSDA = (SingleDimAxis)lsb.htSDAs[offSdaKey];
										int[] newSDAMemIds;
										if (bbDriverIdList != null && bbDriverIdList.Count > 0)
										{
											newSDAMemIds = new int[1 + bbDriverIdList.Count];
											newSDAMemIds[0] = sMem.Id;
											for (int i = 0; i < bbDriverIdList.Count; i++)
											{
												newSDAMemIds[i + 1] = bbDriverIdList[i];
											}
										}
										else
										{
											newSDAMemIds = new int[1];
											newSDAMemIds[0] = sMem.Id;
										}
										curSDA.setMemberIDs(newSDAMemIds, true);
									}
								}
							}

							// Every collected id gets an empty ordinal list if it has none. The
							// loop then breaks, so only the first matching slicer hierarchy is
							// used.
							foreach (int mId in memIdList)
							{
								if (memIdOrdDict.ContainsKey(mId) == false)
								{
									memIdOrdDict.Add(mId, new List<int>());
								}
							}
							break;
						}
						cc++;
					}
				}

				// Logic only differs here for a slicer hierarchy, the rest is the same
				if (isSlicerHier == false)
				{
					if (metaHier != null)
					{
						foreach (Member[] memArray in memArrayMult)
						{
							for (int cc = 0; cc < memArray.Length; cc++)
							{
								Member mem = null;
								mem = metaHier.getMember(memArray[cc].Id);

								addIfNotAlreadyPresent(memIdList, vcsAL, mem);
							}
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Climbs parentMbrIds from parentId until it reaches an id in memIdList and returns that
		/// id. It returns 0 when the chain reaches 0 or an id missing from mbrIds. Example:
		/// memIdList {A, G}, where P's parent is G. A call with parentId P finds P, moves to G and
		/// returns G.
		/// </summary>
		private int recursiveFindParent(DimHierDetails dhds, List<int> memIdList, int parentId)
		{
			int newParentId = parentId;
			if (memIdList.Contains(parentId) == false)
			{
				newParentId = 0;
				for (int ss = 0; ss < dhds.mbrIds.Length; ss++)
				{
					if (dhds.mbrIds[ss] == parentId)
					{
						newParentId = dhds.parentMbrIds[ss];
						break;
					}
				}
				if (newParentId != 0)
				{
					newParentId = recursiveFindParent(dhds, memIdList, newParentId);
				}
			}
			return newParentId;
		}

		/// <summary>
		/// Rewrites, in place, the parent of each kept member to its nearest kept ancestor or 0.
		/// Members absent from mbrIds keep -1 unused and are left untouched. Order does not matter,
		/// because the climb stops at kept members and reads parents only of members that are never
		/// rewritten.
		/// </summary>
		private void performReparenting(List<int> memIdList, DimHierDetails dhds)
		{
			foreach (int memId in memIdList)
			{
				int newParentId = -1;
				for (int cc = 0; cc < dhds.mbrIds.Length; cc++)
				{
					if (dhds.mbrIds[cc] == memId)
					{
						newParentId = recursiveFindParent(dhds, memIdList, dhds.parentMbrIds[cc]);
						dhds.parentMbrIds[cc] = newParentId;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Appends the ids in newMembersAL that the cube's offline axis lacks, after its existing
		/// ids in their current order. The axis is written back only when at least one id was
		/// added.
		/// </summary>
		private void adjustOfflineSDAs(int cubeId, Hierarchy hier, List<int> newMembersAL, Hashtable localSDAs)
		{
			string cubeKey = cubeId.ToString();
			if (localSDAs.ContainsKey(cubeKey))
			{
				Query.LocalSDABundle lsb = (Query.LocalSDABundle)localSDAs[cubeKey];
				string offSdaKey = Query.getSDAOfflineKey(hier.dimensionDTO.ID, hier.Id);
				if (lsb.htSDAs.ContainsKey(offSdaKey))
				{
					SingleDimAxis curSDA = (SingleDimAxis)lsb.htSDAs[offSdaKey];
					int[] prevSDAMemIds = curSDA.getMemberIDs();
					ArrayList memPrevAL = new ArrayList(prevSDAMemIds);
					ArrayList memNewAL = new ArrayList(prevSDAMemIds);
					bool foundNew = false;
					foreach (int pKey in newMembersAL)
					{
						if (memPrevAL.Contains(pKey) == false)
						{
							memNewAL.Add(pKey);
							foundNew = true;
						}
					}
					// Sort of unneccesary, since this is being pruned at offline doc open time,
					// but can't hurt
					if (foundNew)
					{
						int[] newSDAMemIds = new int[memNewAL.Count];
						memNewAL.CopyTo(newSDAMemIds);
						curSDA.setMemberIDs(newSDAMemIds, true);
					}
				}
			}
		}
	}
}
