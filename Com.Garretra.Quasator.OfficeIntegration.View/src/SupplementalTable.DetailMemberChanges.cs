using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	/// <summary>
	/// This class implements the Table interface but instead of performing a
	/// self-contained query it deals with a source table and supplemental
	/// Data from the 5.2 Customizable Data Collection Server (CDCS).
	/// </summary>
	public partial class SupplementalTable : Table, SupplementalTableInterface
	{
		/// <summary>
		/// Deletes a detail member of a supplemental Table
		/// </summary>
		/// <param name="vcoord"></param>
		/// <param name="supplementalSavior"></param>
		/// <returns>bool</returns>
		public bool deleteDetailMember(ViewCoordinate vcoord, SupplementalSaverInterface supplementalSavior)
		{
			if (isDetailDimensionCoord(vcoord))
			{
				bool deleted = false;
				SupplementalTableCube sCube = getQuery().cube as SupplementalTableCube;
				ClientDetailHierarchy dHier = getDetailHierarchy();
                if (_supplementalDataProviderInterface == null)
				{
					return false;
				}
				if (_supplementalDataProviderInterface.getSupplementalTableInterface() == null)
				{
					return false;
				}

				string detailOwnerDimensionTypeCode = dHier.dimensionTypeCode;
				int detailTypeRole = dHier.dimensionTypeRole;
				string detailDimension = dHier.dimensionDTO.code;
				SupplementalDataHierarchy supplementalDataHierarchy = new SupplementalDataHierarchy(detailOwnerDimensionTypeCode, detailTypeRole, detailDimension, dHier.Code);
				SupplementalDataModelEnvironment supplementalDataModelEnvironment = getSupplementalDataModelEnvironment();
				SupplementalDataUserEnvironment supplementalDataUserEnvironment = getSupplementalDataUserEnvironment();
				SupplementalDataTuple[] tuples = getProviderValidSlicerReadTuples();
				// The tuples are changed in place, so the write-default codes are what
				// removeDetailDimensionMember receives below.
				replaceSourceDimensionMemberWithWriteDefault(tuples, sCube);

				// The confirmation is shown before the member lookup, so the user is asked even if
				// the member later turns out not to be a known detail member.
				DialogResult dr = AppMessageBox.Show(_rmT.GetString("ConfirmDelete"), null, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						
				if (dr == DialogResult.Yes)
				{
					Member dMember = getMember(vcoord);
					SupplementalDataDetailMember[] namedMembers = dHier.detailMembers;
					SupplementalDataDetailMember existingDetailMember = null;
					// Codes are matched without regard to case in the current culture; the first
					// match wins.
					if (namedMembers != null && namedMembers.Length != 0)
					{
						for (int i = 0; i < namedMembers.Length; i++)
						{
							if (dMember.Code.Equals(namedMembers[i].code, StringComparison.CurrentCultureIgnoreCase))
							{
								if (namedMembers[i] != null)
								{
									existingDetailMember = namedMembers[i];
									break;
								}
							}
						}
					}
					// A member not found among the detail members leads to no deletion and returns
					// false without any message.
					if (existingDetailMember != null)
					{
						// Only members with the NewlyAdded bit set may be deleted; other state
						// bits are ignored by this test.
						if ((existingDetailMember.memberState & SupplementalDataDetailMember.MemberState_NewlyAdded) != SupplementalDataDetailMember.MemberState_NewlyAdded)
						{
							MessageBox.Show(_rmT.GetString("OnlyNewMembersCanBeDeleted"), null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return false;
						}
						else
						{
							// Unsaved supplemental changes are checked before the server call that
							// removes the member.
							supplementalSavior.checkForUnsavedSupplemental();
							_supplementalDataProviderInterface.removeDetailDimensionMember(supplementalDataModelEnvironment, supplementalDataHierarchy, SupplementalUtils.stripVC(dHier.detailOwnerMemberCode), tuples, existingDetailMember, supplementalDataUserEnvironment);
							deleted = true;
						}
					}
				}
				else if (dr == DialogResult.No)
				{
					return false;
				}
				// The detail chunk is refreshed only after a removal, so a cancelled or refused
				// delete leaves the view untouched.
				if (deleted)
				{
					refreshDetailChunk();
				}
				return deleted;
			}
			else // not detail member
			{
				return false;
			}
		}

		/// <summary>
		/// This method replaces measure and detail with their write default instead of the source match equivalent.
		/// </summary>
		/// <param name="tuples"></param>
		/// <param name="sCube"></param>
		private static void replaceSourceDimensionMemberWithWriteDefault(SupplementalDataTuple[] tuples, SupplementalTableCube sCube)
		{
			// Role 14 is the only role replaced here; tuples with any other role keep their source
			// member code.
			foreach (SupplementalDataTuple tuple in tuples)
			{
				if (tuple.dimension.dimensionTypeRole == Constants.DimTypeRole_Source)
				{
					tuple.memberCode = sCube.getSourceHierarchy().getWriteDefault().Code;
				}
			}
		}

		private void checkForRemovedAccountMeasure(string memberCode)
		{
			Hierarchy accHier = this.getSourceTable().getQuery().cube.getAccountHierarchy();
			if (this._measureHierarchyDimensionTypeCode.Equals(accHier.dimensionTypeCode))
			{
				Member accMember = accHier.getMember(memberCode);
				if (accMember != null)
				{
					unSupplementForDetails(accMember, accHier);
				}
			}

		}
		/// <summary>
		/// Removes pending save records from the WriteBack manager.
		/// </summary>
		/// <param name="dimTypeCode"></param>
		/// <param name="memberCode"></param>
		private void removePendingSaveRecords(string dimTypeCode, string memberCode)
		{
			book.writeBackManager.removeCommittedItemsPerCriteria(dimTypeCode, memberCode);
		}

		/// <summary>
		/// This method is used to provide on GARRETRA 5.2 supplemental data interface for an updated name and/or description of an existing member.
		/// </summary>
		/// <param name="sdMember"></param>
		/// <param name="name"></param>
		/// <param name="description"></param>
		/// <returns></returns>
		public bool changeDetailMemberDescription(SupplementalDataDetailMember sdMember, string name, string description)
		{

			if (sdMember != null)
			{
				if (_supplementalDataProviderInterface == null)
				{
					return false;
				}

				SupplementalTableCube sCube = getQuery().cube as SupplementalTableCube;
				ClientDetailHierarchy dHier = getDetailHierarchy();

				string detailOwnerDimensionTypeCode = dHier.dimensionTypeCode;
				int detailTypeRole = dHier.dimensionTypeRole;
				string detailDimension = dHier.dimensionDTO.code;
				SupplementalDataHierarchy sdh = new SupplementalDataHierarchy(detailOwnerDimensionTypeCode, detailTypeRole, detailDimension, dHier.Code);
				SupplementalDataModelEnvironment sde = getSupplementalDataModelEnvironment();
				SupplementalDataUserEnvironment sdue = getSupplementalDataUserEnvironment();

				_supplementalDataProviderInterface.updateDetailDimensionMember(sde, sdh, sdMember.code, name, description, sdue);

				refreshDetailChunk();
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method goes through the crossings of the tables and checks if any of them is not writeable
		/// </summary>
		private void checkWriteabilityOfSourceTableCrossings()
		{
			// Nothing is checked when the table itself is not writeable, and every measure keeps
			// its current edit rule.
			if (!isWriteable(false))
				return;

			OlapTable sourceTable = getSourceTable();
			ClientDetailHierarchy detailHier = getDetailHierarchy();
			ClientMeasureHierarchy measureHier = getMeasureHierarchy();
			Hierarchy sHier = sourceTable.getHierarchy(detailHier.dimensionTypeId);
			Hierarchy sMhier = sourceTable.getHierarchy(measureHier.dimensionTypeId);
			Member detailOwner = detailHier.getSourceDetailOwner(sHier);

			Query suppQuery = getSourceQuery();
			suppQuery.serverProvider.getTPI();
			Cube sc = suppQuery.cube;

			//get all Measure members
			SupplementalDataMeasureMember[] suppMeasureMembers = measureHier.getSupplementalDataMeasureMembers();
			#region Write Xing Upper Left Measure Corner
			Query query = getQuery();
			// Can narrow down detail dimensions to first one as that is the only one that has crossing influence.
			QueryCoordinate suppQueryCoordinate = new QueryCoordinate(0, 0);
			TupleHM[] suppQueryWriteDefaultHierarchyMemberTuple = query.getCrossing(suppQueryCoordinate, Constants.CrossingQueryMode.WriteComplete, false);
			// Need a non-null query coordinate to make sure that the Xing object is not null.
			TupleHM[] suppQueryWriteXingUpperLeft = query.getCrossing(suppQueryCoordinate, Constants.CrossingQueryMode.ColumnOnly, false);
			#endregion Write Xing Upper Left Measure Corner
			List<string> twMeasuresFM = new List<string>();
			for (int i = 0; i < suppMeasureMembers.Length; ++i)
			{
				SupplementalDataMeasureMember suppMeasureMember = suppMeasureMembers[i];

				// The original edit rule is restored first so that an override set by an earlier
				// pass does not carry over; the checks below can then only make the measure
				// stricter.
				suppMeasureMember.restoreOriginalEditRule();
				// If restoring from original edit rule is not enough, we need to verify that we cannot write.

				if (suppMeasureMember.editRule != SupplementalDataMeasureMember.EditRule_Never && (suppMeasureMember.columnOperation & SupplementalDataMeasureMember.ColumnOperation_Total) != 0)
				{
					//get source qury coordinates of supplemental measure member
					TupleHM[] sqMeasureTuple = substituteSourceForSuppTuples(suppQueryWriteDefaultHierarchyMemberTuple, sMhier, suppMeasureMember.code, sHier, detailOwner);
					TupleHM[] ssqMeasureTuple = substituteSourceForSuppTuples(suppQueryWriteXingUpperLeft, sMhier, suppMeasureMember.code, sHier, detailOwner);
					if (sqMeasureTuple != null && ssqMeasureTuple != null)
					{
						Crossing newCrossing = new Crossing(ssqMeasureTuple, suppQuery);
						//calculate the coordinates
						bool isCalcFormatAggregate = false;
						TupleHM[] columnHierarchyMemberTuples = suppQuery.getCrossing(new QueryCoordinate(0, 0), Constants.CrossingQueryMode.ColumnOnly, false);
						QueryCoordinate[] qCoords = sourceTable.getQueryCoordinates(newCrossing, columnHierarchyMemberTuples, false);
						// When no query coordinate is found, the writeability check runs with
						// QueryCoordinate.Invalid.
						QueryCoordinate qCoord = QueryCoordinate.Invalid;
						if (qCoords != null && qCoords.Length >= 1)
						{
							//just take the left corner
							qCoord = qCoords[0];
						}																					

						//then check writebility of the coordinates
						Constants.MemberWriteability cellWriteable = sourceTable.getCellWriteability(qCoord, ssqMeasureTuple, false, false, false);
						// A cell whose writeability is exactly WRITE combined with
						// FILTER_OR_META_MEMBER still counts as writeable, so the measure is not
						// blocked.
						isCalcFormatAggregate = (cellWriteable == (Constants.MemberWriteability.Writeable| Constants.MemberWriteability.FILTER_OR_META_MEMBER));


						//and set the measure member accordingly
						if (cellWriteable != Constants.MemberWriteability.Writeable && !isCalcFormatAggregate)
							suppMeasureMember.setOverrideEditRule(SupplementalDataMeasureMember.EditRule_Never);

						// Only FM measures still editable after the writeability check are passed
						// on to the server-side formula lookup.
						if (suppMeasureMember.getIsFM() && suppMeasureMember.isEditable(null))
						{
							twMeasuresFM.Add(suppMeasureMember.code);
						}
					}
				}
			}
			// With no candidate measures the formula lookup, and any server query it would run, is
			// skipped.
			if (twMeasuresFM.Count == 0)
				return;

			var lookUpFormula = hasServerSideFormula(twMeasuresFM.ToArray(), suppQueryWriteXingUpperLeft);
			foreach (SupplementalDataMeasureMember suppMeasureMember in suppMeasureMembers)
			{
				bool hasFormulaRes;
				// Measures missing from the lookup result keep the edit rule set above.
				if (lookUpFormula.TryGetValue(suppMeasureMember.code, out hasFormulaRes))
				{
					if (hasFormulaRes)
					{
						suppMeasureMember.setOverrideEditRule(SupplementalDataMeasureMember.EditRule_Never);
					}
				}
			}
		}
		/// <summary>
		/// Returns a Dictionary with keys being the measure codes listed in 'measureMemberCodesFM' and values being a bool denoting if the measure has a server side formula on the supplied cell coordinates rooted at 'suppQueryWriteXingUpperLeft'.
		/// </summary>
		/// <param name="measureMemberCodesFM">Array of measures that need to be looked up for server side formula existence. Limitation: all measures should all be in the same measure dimension. If not, the measures not in the same measure dimension as the first measure in the array will not be looked up.</param>
		/// <param name="suppQueryWriteXingUpperLeft">Location to check for server side formula.</param>
		/// <returns>Returns a Dictionary with keys being the measure codes listed in 'measureMemberCodesFM' and values being a bool denoting if the measure has a server side formula on the supplied cell coordinates rooted at 'suppQueryWriteXingUpperLeft'.</returns>
		public Dictionary<string,bool> hasServerSideFormula(string[] measureMemberCodesFM, TupleHM[] suppQueryWriteXingUpperLeft)
		{
			// Null, rather than an empty dictionary, is returned for empty input or a missing
			// query.
			if (measureMemberCodesFM == null || measureMemberCodesFM.Length == 0)
				return null;
			if (suppQueryWriteXingUpperLeft == null || suppQueryWriteXingUpperLeft.Length == 0)
				return null;
			Query q = getQuery();
			if (q == null)
				return null;

			// The cached dictionary is returned as-is while the query cookie is unchanged, even if
			// the requested measure codes differ from the last call; Int32.MinValue marks "no
			// result cached yet".
			if ((_cookieHasFormulaByMeasureMemberCodeLatest != Int32.MinValue && _dictHasFormulaByMeasureMemberCodeLatest != null && _cookieHasFormulaByMeasureMemberCodeLatest == q.queryCookie))
			{
				Global.DebugMessage("SupplementalTable::hasServerSideFormula => Query has not changed, sending previous information.", Global.DebugMessageLevel.Dev);
				return _dictHasFormulaByMeasureMemberCodeLatest;
			}

			Dictionary<string, bool> dictHasFormulaResByMeasureMemberCode = new Dictionary<string, bool>(measureMemberCodesFM.Length);
			List<TupleHM> lstNonMeasureHierarchyXingMembers = new List<TupleHM>(suppQueryWriteXingUpperLeft.Length);
			foreach (TupleHM xingMember in suppQueryWriteXingUpperLeft)
			{
				if (xingMember.hierarchy.dimensionTypeCode.CompareTo(this._measureHierarchyDimensionTypeCode) != 0)
				{
					lstNonMeasureHierarchyXingMembers.Add(xingMember);
				}
			}
			Crossing nonMeasureXing = new Crossing(lstNonMeasureHierarchyXingMembers.ToArray(), q, true);
			string strXingCodes = nonMeasureXing.crossingCodes;
			// An empty crossing string is turned into null so that it is never used as a cache
			// key; with null the per-crossing cache is neither read nor filled.
			if ((strXingCodes != null) && (strXingCodes.CompareTo("") == 0))
			{
				strXingCodes = null;
			}
			List<string> lookUpMeasureMemberCodes = new List<string>(measureMemberCodesFM.Length);
			lookUpMeasureMemberCodes.AddRange(measureMemberCodesFM);
			Dictionary<string, bool> obtainedResForXingMemberCombination = null;
			// The per-crossing cache is keyed by the codes of the non-measure members only, so the
			// same slice reuses results across different measure sets; only measures already in
			// the entry are taken from it.
			if ((strXingCodes != null) && (this._dictHasFormulaByMeasureMemberCodeByNonColumnDimsCache.TryGetValue(strXingCodes, out obtainedResForXingMemberCombination)))
			{
				foreach (String measureMemberCode in measureMemberCodesFM)
				{
					bool boolObtainedRes;
					if (obtainedResForXingMemberCombination.TryGetValue(measureMemberCode, out boolObtainedRes))
					{
						dictHasFormulaResByMeasureMemberCode.Add(measureMemberCode, boolObtainedRes);
						lookUpMeasureMemberCodes.Remove(measureMemberCode);
					}
				}
				Global.DebugMessage("SupplementalTable::hasServerSideFormula => " + obtainedResForXingMemberCombination.Keys.Count + " measures have cached information.", Global.DebugMessageLevel.Dev);
			}
			// When every requested measure came from the cache, no server query is run, but the
			// result is still stored as the latest answer for this query cookie.
			if (lookUpMeasureMemberCodes.Count <= 0)
			{
				this._dictHasFormulaByMeasureMemberCodeLatest = dictHasFormulaResByMeasureMemberCode;
				this._cookieHasFormulaByMeasureMemberCodeLatest = q.queryCookie;
				return dictHasFormulaResByMeasureMemberCode;
			}

			Global.DebugMessage("SupplementalTable::hasServerSideFormula => " + lookUpMeasureMemberCodes.Count + " measures will have their information obtained from the server.", Global.DebugMessageLevel.Dev);
			// The query is deep-copied so that the row and column changes below do not touch the
			// live query; the providers are set again on the copy after the XML round trip.
			Query clonedSrcQuery = q.deepCopyViaXML();
			clonedSrcQuery.cubeProvider = q.cubeProvider;
			clonedSrcQuery.serverProvider = q.serverProvider;
			QueryMember topMemberRowQuery = new QueryMember(this._detailHierarchyOwnerMemberCode);
			topMemberRowQuery.include = true;
			// The row axis is narrowed to the single detail owner member, so result row 0 is the
			// only row read below.
			clonedSrcQuery.rowQueryChunk.hierarchies[0].members = new QueryMember[] { topMemberRowQuery };
			clonedSrcQuery.rowQueryChunk.hierarchies[0].code = this._detailHierarchyDimensionTypeCode;

			List<QueryMember> lstMeasureMember = new List<QueryMember>();
			foreach (string measureMemberCode in lookUpMeasureMemberCodes)
			{
				QueryMember newMeasureFM = new QueryMember(measureMemberCode);
				newMeasureFM.include = true;
				lstMeasureMember.Add(newMeasureFM);
			}
			// Column i of the cloned query holds lookUpMeasureMemberCodes[i], which is why
			// isFormulaResult(0, i) below maps back to that measure by index.
			clonedSrcQuery.columnQueryChunk.hierarchies[0].members = lstMeasureMember.ToArray();
			clonedSrcQuery.columnQueryChunk.hierarchies[0].code = this._measureHierarchyDimensionTypeCode;

			clonedSrcQuery.cubeCode = getSourceQuery().cubeCode;
			clonedSrcQuery.execute(false);


			// A new cache entry is created only when no entry was found for this crossing; when
			// one was found, the newly fetched measures are added to that same dictionary.
			if ((strXingCodes != null) && (obtainedResForXingMemberCombination == null))
			{
				obtainedResForXingMemberCombination = new Dictionary<string, bool>(lookUpMeasureMemberCodes.Count);
				this._dictHasFormulaByMeasureMemberCodeByNonColumnDimsCache.Add(strXingCodes, obtainedResForXingMemberCombination);
			}
			bool hasIsFormulaResults = clonedSrcQuery.previousResult.hasIsFormulaResult();
			for (int i = 0; i < lookUpMeasureMemberCodes.Count; ++i)
			{
				// If the result holds no formula flags, every looked-up measure is recorded as
				// having no server-side formula.
				bool isResDim0 = (hasIsFormulaResults && clonedSrcQuery.previousResult.isFormulaResult(new QueryCoordinate(0, i)));
				dictHasFormulaResByMeasureMemberCode.Add(lookUpMeasureMemberCodes[i], isResDim0);
				if (obtainedResForXingMemberCombination != null)
				{
					obtainedResForXingMemberCombination.Add(lookUpMeasureMemberCodes[i], isResDim0);
				}
			}
			this._dictHasFormulaByMeasureMemberCodeLatest = dictHasFormulaResByMeasureMemberCode;
			this._cookieHasFormulaByMeasureMemberCodeLatest = q.queryCookie;
			return dictHasFormulaResByMeasureMemberCode;
		}


		/// <summary>
		/// Determines whether the write-back data information is to be cleared.
		/// </summary>
		/// <returns>bool</returns>
		public override bool clearWBDInfo()
		{
			if (book.destroyTransientData)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determine if source table contains invalid linked information.
		/// </summary>
		/// <returns></returns>
		public override bool hasInvalidLinked()
		{
			return getSourceTable().hasInvalidLinked();
		}
		/// <summary>
		/// Performs the filtering for columns based on isf and vr report properties
		/// </summary>
		/// <param name="frowsA">out</param>
		/// <param name="rows">int</param>
		/// <param name="fcolsA">out</param>
		/// <param name="columns">int</param>
		/// <param name="frowCt">out</param>
		/// <param name="fcolCt">out</param>
        public override void performFiltering(out bool[] frowsA, int rows, out bool[] fcolsA, int columns, out int frowCt, out int fcolCt)
        {
            base.performFiltering(out frowsA, rows, out fcolsA, columns, out frowCt, out fcolCt);

            if (protectionMap == null || !protectionMap.visibilityRuleExists())
                return;

            int detailIdx = 0;

            // Check each Vertical Range
            for (int k = 0; k < columns; k++)
            {
                // Row index 0 is used for every column, so only the first detail row decides
                // whether a column is hidden.
                if (fcolsA[k] && isReadProtectedCell(new QueryCoordinate(detailIdx, k), null, false, 0))
                {
                    fcolsA[k] = false;
                    // fcolCt starts from the count set by the base filtering and goes down by one
                    // for each hidden column.
                    fcolCt--;
                }
            }

            // The index map is rebuilt only when at least one column stays visible; otherwise the
            // table is marked as having nothing to render and the previous map is not replaced.
            if (fcolCt > 0)
            {
                _columnQueryMemberIndices = new int[fcolCt];
                int cx = 0;

                for (int k = 0; k < columns; k++)
                {
                    if (fcolsA[k])
                    {
                        _columnQueryMemberIndices[cx++] = k;
                    }
                }
            }
            else
            {
                _hasNoRenderCells = true;
            }
        }

        public override void postQuery()
        {
            base.postQuery();
			Query q = getQuery();

			ClientMeasureHierarchy mh = getMeasureHierarchy();

			QueryCoordinate qc = new QueryCoordinate(0, 0);
			TupleHM[] suppTuple = q.getCrossing(qc, Constants.CrossingQueryMode.ColumnOnly, false);

			// The read-only status is updated only when the column crossing at (0, 0) holds
			// tuples; the writeability check runs either way.
			if (suppTuple != null && suppTuple.Length != 0)
				updateReadOnlyStatus(suppTuple);

			checkWriteabilityOfSourceTableCrossings();
		}

		public override void calculateAndSetParentsWritable()
		{
			calculateAndSetParentsWritable(getSourceTable());
		}

		#region MMDC enhancements

		/// <summary>
		/// Syncs the supplemental schedule with changes made to the non-detail and non-measure hierarchies of the source schedule
		/// </summary>
		/// <returns><c>true</c>true if the source query has significantly changed and requires a rebuild. <c>false</c> if source query hasn't changed at all or 'only' requires members to have their text or their filters synced.</returns>
		public bool syncSuppScheduleWithSourceChanges()
		{
			Query suppQ = getQuery();
			Hierarchy suppMeasureHier = getMeasureHierarchy();
			Hierarchy suppDetailHier = getDetailHierarchy();
			Query srcQ = getSourceQuery();
			bool sourceQueryEvolvedSinceLastQuery = false;
			// Any change of the source query cookie since the last query counts as a change that
			// needs a rebuild, and this is the value returned.
			if (_sourceQueryCookie != srcQ.queryCookie)
			{
				sourceQueryEvolvedSinceLastQuery = true;
			}

			#region Synchronize display modes of hierarchies in the supplemental schedule
			QueryHierarchy suppDetailQueryHierarchy = suppQ.getQueryHierarchy(suppDetailHier.dimensionTypeId);
			QueryHierarchy suppMeasureQueryHierarchy = suppQ.getQueryHierarchy(suppMeasureHier.dimensionTypeId);
			if (suppMeasureQueryHierarchy != null)
			{
				MetaDataEntity.DisplayMode prevDM = suppMeasureQueryHierarchy.displayModeEnum;
				QueryHierarchy sourceMeasureQueryHierarchy = srcQ.getQueryHierarchy(suppMeasureHier.dimensionTypeId);
				if (sourceMeasureQueryHierarchy != null)
				{
					MetaDataEntity.DisplayMode newDM = sourceMeasureQueryHierarchy.displayModeEnum;
					suppMeasureQueryHierarchy.displayModeEnum = newDM;
				}
			}
			if (suppDetailQueryHierarchy != null)
			{
				MetaDataEntity.DisplayMode prevDM = suppDetailQueryHierarchy.displayModeEnum;
				QueryHierarchy sourceDetailQueryHierarchy = srcQ.getQueryHierarchy(suppDetailHier.dimensionTypeId);
				if (sourceDetailQueryHierarchy != null)
				{
					MetaDataEntity.DisplayMode newDM = sourceDetailQueryHierarchy.displayModeEnum;
					suppDetailQueryHierarchy.displayModeEnum = newDM;
				}
			}
			// Don't check org and detail, as they don't have any slicers.
			if ((!sourceQueryEvolvedSinceLastQuery) && suppQ.hasSlicers)
			{
				QueryHierarchy[] suppSlicerHierarchies = suppQ.slicerQueryChunk.hierarchies;
				if (suppSlicerHierarchies != null)
				{
					foreach (QueryHierarchy queryHierarchy in suppSlicerHierarchies)
					{
						int tempDimTypeId = queryHierarchy.getDimTypeId(suppQ);
						QueryHierarchy sourceQueryHierarchy = srcQ.getQueryHierarchy(tempDimTypeId);
						if (sourceQueryHierarchy != null)
						{
							queryHierarchy.displayModeEnum = sourceQueryHierarchy.displayModeEnum;
						}
					}
				}
			}
			#endregion Synchronize display modes of hierarchies in the supplemental schedule

			// The source query is synchronised before the display settings are copied from the
			// source table.
			this.syncSuppScheduleWithSourceChanges(srcQ, suppQ, sourceQueryEvolvedSinceLastQuery);
			OlapTable sourceTable = getSourceTable();
			this.scale = sourceTable.scale;
			this.scaleText = sourceTable.scaleText;
			this.applyNonTableVisibilityRules = sourceTable.applyNonTableVisibilityRules;
			// The second argument chooses credits (true) or debits (false).
			setCreditsDebitsDisplayEnum(sourceTable.getCreditsDisplayEnum(), true);
			setCreditsDebitsDisplayEnum(sourceTable.getDebitsDisplayEnum(), false);
			this.displayDebitCreditOnLabel = sourceTable.displayDebitCreditOnLabel;
			return sourceQueryEvolvedSinceLastQuery;
		}

		#endregion MMDC enhancements
	}
}
