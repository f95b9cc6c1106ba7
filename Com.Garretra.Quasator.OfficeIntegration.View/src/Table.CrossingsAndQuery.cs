/*
 * Maps worksheet coordinates of a table view onto its query model. A view coordinate is resolved
 * to its cached chunk, then to a data-chunk or query coordinate, and from there to tuple
 * crossings, query chunks, hierarchies and members. Those crossings feed the formula-string
 * builders and the edit path in change, which either hands a QueryWriteBack to the book or
 * triggers or defers a book refresh. The class also converts filter and credits/debits settings
 * between strings and enums, gathers client calculated members per axis into priority-ordered
 * bundles whose formulas and attribute bits are written into the data chunk, and patches
 * data-chunk cells and the query's previous result after write-backs.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
	{
		/// <summary>
		/// Returns a copy of the crossing without the tuples that belong to the
		/// given hierarchy.
		/// </summary>
		/// <param name="crossing"> </param>
		/// <param name="h"> </param>
		private Crossing mungeCrossingToEliminateHierarchy(Crossing crossing, Hierarchy h)
		{
			// Each early exit returns the input crossing unchanged, so a missing query, cube or
			// hierarchy means nothing is removed.
			Query query = getQuery();
			if (query == null)
			{
				return crossing;
			}
			if (query.cube == null)
			{
				return crossing;
			}
			if (h == null)
			{
				return crossing;
			}
			// A tuple is dropped only when both its dimension DTO ID and its hierarchy Id match
			// these two values; a tuple that matches on only one of them is kept.
			int dimId = ((BaseEntityDTO)h.dimensionDTO).ID;
			int dimTypeId = ((MetaDataEntity)h).Id;
			ArrayList alTuples = new ArrayList();
			// Tuples are resolved against the current query; a null array also yields the original
			// crossing.
			TupleHM[] arrTuples = crossing.getTuples(query);
			if (arrTuples == null)
			{
				return crossing;
			}
			foreach (TupleHM tuple in arrTuples)
			{
				if (((BaseEntityDTO)tuple.hierarchy.dimensionDTO).ID != dimId || ((MetaDataEntity)tuple.hierarchy).Id != dimTypeId)
				{
					alTuples.Add(tuple);
				}
			}
			// Kept tuples stay in their original order; if every tuple matched, the result is a
			// crossing over an empty array.
			return new Crossing((TupleHM[])alTuples.ToArray(typeof(TupleHM)), query);
		}

		/// <summary>
		/// Both getCrossing overloads wrap the write-complete tuples for the coordinate together
		/// with the current query.
		/// </summary>
		private Crossing getCrossing(DataChunkCoordinate dccoord)
		{
			return new Crossing(getTuples(dccoord), getQuery());
		}

		private Crossing getCrossing(QueryCoordinate qcoord)
		{
			return new Crossing(getTuples(qcoord), getQuery());
		}

		private TupleHM[] getTuples(DataChunkCoordinate dccoord)
		{
			// Converts the data-chunk coordinate to a query coordinate through this table, then
			// defers to the query-coordinate overload.
			return getTuples(dccoord.toQueryCoordinate(this));
		}

		private TupleHM[] getTuples(QueryCoordinate qcoord)
		{
			// Uses the WriteComplete mode without filters; callers needing another mode go through
			// the public getCrossing(ViewCoordinate, ...).
			return getQuery().getCrossing(qcoord, Constants.CrossingQueryMode.WriteComplete, false);
		}

		public TupleHM[] getReadCompleteCrossing(ViewCoordinate vcoord, bool includeFilters)
		{
			// The three public wrappers differ only in the crossing mode they pass to getCrossing.
			return getCrossing(vcoord, Constants.CrossingQueryMode.ReadComplete, includeFilters);
		}

		public TupleHM[] getWriteCompleteCrossing(ViewCoordinate vcoord, bool includeFilters)
		{
			return getCrossing(vcoord, Constants.CrossingQueryMode.WriteComplete, includeFilters);
		}

		public TupleHM[] getQueriedCrossing(ViewCoordinate vcoord, bool includeFilters)
		{
			return getCrossing(vcoord, Constants.CrossingQueryMode.Queried, includeFilters);
		}

		public TupleHM[] getCrossing(ViewCoordinate vcoord, Constants.CrossingQueryMode cqm, bool includeFilters)
		{
			Chunk cachedChunk = getChunk(vcoord);
			// Null means the coordinate lies in no cached chunk, while an empty array means it
			// lies in a non-data chunk such as a header, so callers can tell the two apart.
			if (cachedChunk == null)
			{
				return null;
			}
			if (cachedChunk.type != Chunk.ChunkType.Data)
			{
				return new TupleHM[0];
			}

			Query query = getQuery();
			// The view coordinate is first made relative to the data chunk, then mapped through
			// this table to a query coordinate.
			QueryCoordinate qcoord = vcoord.toDataChunkCoordinate((DataChunk) cachedChunk).toQueryCoordinate(this);

			return query.getCrossing(qcoord, cqm, includeFilters);
		}

		public string getCDAString(ViewCoordinate vcoord, Constants.ApplyTableStylesSetting applyTableStylesSetting)
		{
			// Defaults to failing on any invalid tuple and to the invariant argument separator.
			return getCDAString(vcoord, applyTableStylesSetting, true, false);
		}

		public string getCDAString(ViewCoordinate vcoord, Constants.ApplyTableStylesSetting applyTableStylesSetting, bool bFailOnInvalid, bool useUserLocaleArgumentSeparator = false)
		{
			Chunk cachedChunk = getChunk(vcoord);
			if (cachedChunk == null)
			{
				return null;
			}

			// The user-locale separator replaces the invariant one only when requested;
			// getMemberDMTuple makes the same choice for the inner tuple text.
			string method_args_separator = book.li.getArgumentSeparatorInvariant();
			if (useUserLocaleArgumentSeparator)
			{
				method_args_separator = book.li.getArgumentSeparatorUserLocale();
			}
			string cubeCode = getQuery().cube.Code;
			// Header cells produce a description formula for their single member; a null member or
			// one that is not a server member gives null.
			if (cachedChunk.type == Chunk.ChunkType.ColumnHeader || cachedChunk.type == Chunk.ChunkType.RowHeader)
			{
				Member m = getMember(vcoord);
				if (m == null || !m.isServer())
				{
					return null;
				}
				return string.Format(Constants.CDADesc_Method_Signature, cubeCode, getMemberDMTuple(m, useUserLocaleArgumentSeparator), method_args_separator);
			}
			else if (cachedChunk.type == Chunk.ChunkType.Data)
			{
				// Data cells use the Queried crossing, not the write-complete one, and never
				// include filters.
				TupleHM[] tuples = getCrossing(vcoord, Constants.CrossingQueryMode.Queried, false);
				return getCDAString(tuples, applyTableStylesSetting, bFailOnInvalid, useUserLocaleArgumentSeparator);
			}
			// Slicer cells and any other chunk type yield null.
			return null;
		}


		public string getCDAString(TupleHM[] thms, Constants.ApplyTableStylesSetting applyTableStylesSetting, bool bFailOnInvalid, bool useUserLocaleArgumentSeparator = false)
		{
				// thms must not be null; an empty array produces a call whose member list is
				// empty.
				string method_args_separator = book.li.getArgumentSeparatorInvariant();
				if (useUserLocaleArgumentSeparator)
				{
					method_args_separator = book.li.getArgumentSeparatorUserLocale();
				}
				string cubeCode = getQuery().cube.Code;
				string members = "";

				// convert to DMTuples
				foreach (TupleHM thm in thms)
				{
					// A tuple is invalid when its hierarchy is not a server hierarchy or its
					// member is null or not a server member; bFailOnInvalid decides whether one
					// such tuple voids the whole result or is just left out.
					if (!thm.hierarchy.isServer())
					{
						if (bFailOnInvalid)
						{
							return null;
						}
						else
						{

							continue;
						}
					}
					else if (thm.member == null || !thm.member.isServer())
					{
						if (bFailOnInvalid)
						{
							return null;
						}
						else
						{
							continue;
						}
					}
					// Each kept member is prefixed with the separator and a space, so the list
					// starts with a separator; two members give separator, space, tuple1,
					// separator, space, tuple2.
					members = members + method_args_separator + Constants.Character_Space + getMemberDMTuple(thm.member, useUserLocaleArgumentSeparator);
				}
				string method_signature = string.Format(Constants.CDAGet_Method_Signature, cubeCode, members);

				// add cell style tag
				if (applyTableStylesSetting != Constants.ApplyTableStylesSetting.None)
				{
					// Styles are applied to the finished signature using the full tuple array,
					// including any tuples skipped above.
					method_signature = applyTableStyles(method_signature, thms, applyTableStylesSetting);
				}
				return method_signature;

		}

		private string getMemberDMTuple(Member m, bool useUserLocaleArgumentSeparator = false)
		{
			string method_args_separator = book.li.getArgumentSeparatorInvariant();
			if (useUserLocaleArgumentSeparator)
			{
				method_args_separator = book.li.getArgumentSeparatorUserLocale();
			}
			// The tuple text combines the member's dimension code and member code with the chosen
			// separator.
			return string.Format(Constants.CDA_DMTuple, ((BaseEntityDTO) m.dimensionDTO).code, ((MetaDataEntity)m).Code, method_args_separator);
		}

		public virtual bool allowStringFacts()
		{
			// The base table disallows string facts; subclasses may override this.
			return false;
		}

		protected virtual bool isValidNewValue(TupleHM[] tuples, object newValue)
		{
			// The base table accepts every value for every crossing; subclasses may override this.
			return true;
		}

		public override void change(ViewCoordinate vcoord, object newValue, WriteBackResponseHandler wbrh)
		{
			// Any edit ends a drag-and-drop in progress.
			if (_doingDragAndDrop)
			{
				_doingDragAndDrop = false;
			}
			Chunk targetChunk = getChunk(vcoord);
			if (targetChunk != null)
			{
				// Records each chunk type edited so far, once per type; the list is created on the
				// first edit.
				if (_dirtyChunkTypes == null)
				{
					_dirtyChunkTypes = new List<Chunk.ChunkType>();
				}
				if (!_dirtyChunkTypes.Contains(targetChunk.type))
				{
					_dirtyChunkTypes.Add(targetChunk.type);
				}
			}
			// Three outcomes follow: slicer edits may switch the slicer member, other non-data
			// edits refresh the book, and data edits are written back.
			if (targetChunk != null && targetChunk.type == Chunk.ChunkType.SlicerSelector)
			{
				// Offsets are converted to one-based positions for the slicer chunk; editing the
				// chunk's top-left cell passes row 1, column 1.
				int slicerOrdinal = ((SlicerChunk) targetChunk).getOrdinal(vcoord.row - targetChunk.startRow + 1, vcoord.column - targetChunk.startColumn + 1);
				if (!((SlicerChunk) targetChunk).isReadOnly(slicerOrdinal))
				{
					int slicerRow = ((SlicerChunk) targetChunk).getMemberRow(slicerOrdinal);
					int slicerColumn = ((SlicerChunk) targetChunk).getMemberColumn(slicerOrdinal);
					bool whackTableClean = false;
					// Only the exact cell that shows the slicer's member counts as a member
					// change; any other slicer cell falls through to the refresh.
					if (vcoord.row == targetChunk.startRow + (slicerRow - 1) && vcoord.column == targetChunk.startColumn + (slicerColumn - 1))
					{
						whackTableClean = true;
					}
					if (whackTableClean)
					{
						Hierarchy h = getHierarchy(vcoord);
						if (h != null)
						{
							Member m1 = getMember(vcoord);
							// The typed text is looked up as a member of that hierarchy;
							// ChangeSlicer runs and the method returns without a refresh only when
							// that text names a different member than the current one.
							Member m2 = h.getMember(newValue?.ToString());
							if (m2 != null && m2 != m1)
							{
								ChangeSlicer(slicerOrdinal, m2);
								return;
							}
						}
					}
				}
				// While refreshes are held, the flag records that a refresh is owed instead of
				// refreshing now.
				if (!holdRefreshOnChange)
				{
					book.refresh();
				}
				else
				{
					_refreshAfterOnChangeHold = true;
				}
			}
			else if (targetChunk == null || targetChunk.type != Chunk.ChunkType.Data)
			{
				// Header cells and cells outside every chunk are not written back; they only cause
				// the same immediate or deferred refresh.
				if (!holdRefreshOnChange)
				{
					book.refresh();
				}
				else
				{
					_refreshAfterOnChangeHold = true;
				}
			}
			else if (targetChunk == null || targetChunk.type == Chunk.ChunkType.Data)
			{
				if (wbrh == null)
				{
					// Without a response handler, a data edit is dropped silently.
					return;
				}

				DataChunkCoordinate dccoord = vcoord.toDataChunkCoordinate((DataChunk) targetChunk);
				// The write-back uses the Queried crossing without filters, the same crossing
				// getCDAString uses for data cells.
				Crossing crossing = new Crossing(getQueriedCrossing(vcoord, false), getQuery());

				QueryWriteBack wb = new QueryWriteBack(book, wbrh, this, dccoord, getQuery().cubeCode, crossing, newValue);
				// The book performs the write and reports through the handler.
				book.write(this, wbrh, wb);
			}
		}

		public void setQueryHierarchy(ViewCoordinate vcoord, QueryHierarchy qh)
		{
			int hierarchyIndex, memberIndex;
			// The member index is not needed here; the hierarchy index selects the slot in the
			// chunk's hierarchies array.
			QueryChunk qc = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
			if (qc == null)
			{
				return;
			}
			// The coordinate must fall in a header or slicer chunk; other cells leave the query
			// untouched.
			qc.hierarchies[hierarchyIndex] = qh;
		}

		public QueryHierarchy getQueryHierarchy(ViewCoordinate vcoord)
		{
			int hierarchyIndex, memberIndex;
			QueryChunk qc = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
			if (qc == null)
			{
				return null;
			}
			return qc.hierarchies[hierarchyIndex];
		}

		public QueryHierarchy getQueryHierarchy(int dimensionTypeId, bool considerLinked)
		{
			Query query = getQuery();
			if (query == null)
			{
				return null;
			}
			// Returns the regular hierarchy unless all of the following hold: considerLinked is
			// set, the query has linked members, the hierarchy sits in the slicer chunk, and both
			// the linked hierarchy and the linked member resolve with LQRC_Ok.
			QueryHierarchy regularQH = query.getQueryHierarchy(dimensionTypeId);
			if (regularQH == null)
			{
				return regularQH;
			}
			if (!considerLinked)
			{
				return regularQH;
			}
			if (!query.hasLinkedQueryMembers())
			{
				return regularQH;
			}
			QueryChunk qc = query.getQueryChunkContainingHierarchy(dimensionTypeId);
			if (qc == null || !qc.slicer)
			{
				return regularQH;
			}
			// returnCode is reused for the member lookup below, so each check reads the result of
			// its own call.
			QueryHierarchy linkedQR = query.getLinkedQueryHierarchy(dimensionTypeId, out LinkedQueryReturnCode returnCode);
			if (linkedQR == null || returnCode != LinkedQueryReturnCode.LQRC_Ok)
			{
				return regularQH;
			}
			Member linkedMember = query.getLinkedQueryMember(dimensionTypeId, out returnCode);
			if (linkedMember == null || returnCode != LinkedQueryReturnCode.LQRC_Ok)
			{
				return regularQH;
			}

			return linkedQR;
		}

		public virtual void reset()
		{
			if (_tableEventInterface != null)
			{
				// The listener is notified first; the cached visibility-rule sets and their
				// version listeners are then cleared.
				_tableEventInterface.onReset();
			}
			__visibilityRuleDimTypeIdSets = null;
			_visibilityRuleDimTypeIdSetsVersionListener = null;
			_visibilityRuleDimTypeIdSetsQueryVersionListener = null;
		}

		public void resetChunk(ViewCoordinate vcoord)
		{
			int hIndex, mIndex;
			// Only header and slicer coordinates reach a query chunk to reset.
			QueryChunk qc = getQueryChunk(vcoord, out hIndex, out mIndex);
			if (qc == null)
			{
				return;
			}
			qc.reset();
		}

		private QueryChunk getQueryChunk(ViewCoordinate vcoord, out int hierarchyIndex, out int memberIndex)
		{

			// Indices start at -1 so that callers can detect an unresolved coordinate.
			hierarchyIndex = -1;
			memberIndex = -1;

			Chunk chunk = getChunk(vcoord);
			if (chunk == null)
			{
				return null;
			}
			if (chunk.type != Chunk.ChunkType.ColumnHeader && chunk.type != Chunk.ChunkType.RowHeader && chunk.type != Chunk.ChunkType.SlicerSelector)
			{
				return null;
			}
			// Offsets are zero-based within the chunk.
			int offsetRow = vcoord.row - chunk.startRow;
			int offsetColumn = vcoord.column - chunk.startColumn;
			Query query = getQuery();
			// In column headers each row is a hierarchy and each column maps through
			// _columnQueryMemberIndices to a member; row headers are the transpose. The cell two
			// rows down and three columns across a column header gives hierarchy 2 and member
			// _columnQueryMemberIndices[3].
			if (chunk.type == Chunk.ChunkType.ColumnHeader)
			{
				hierarchyIndex = offsetRow;
				memberIndex = _columnQueryMemberIndices[offsetColumn];
				return query.columnQueryChunk;
			}
			else if (chunk.type == Chunk.ChunkType.RowHeader)
			{
				hierarchyIndex = offsetColumn;
				memberIndex = _rowQueryMemberIndices[offsetRow];
				return query.rowQueryChunk;
			}
			else if (chunk.type == Chunk.ChunkType.SlicerSelector)
			{
				// A slicer cell maps to an ordinal that serves as the hierarchy index, and the
				// slicer uses member 0.
				hierarchyIndex = ((SlicerChunk) chunk).getOrdinal(offsetRow + 1, offsetColumn + 1);
				memberIndex = 0;
				return query.slicerQueryChunk;
			}
			return null;
		}

		public Member getMember(ViewCoordinate vcoord)
		{
			int hierarchyIndex, memberIndex;
			QueryChunk qc = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
			if (qc == null)
			{
				return null;
			}
			// Rejects unresolved indices before asking the chunk for a member.
			if (hierarchyIndex == -1 || memberIndex == -1)
			{
				return null;
			}
			return qc.getMember(hierarchyIndex, memberIndex);
		}

		private Hierarchy getHierarchy(ViewCoordinate vcoord, bool filtered = false)
		{
			int hierarchyIndex, memberIndex;
			QueryChunk qc = getQueryChunk(vcoord, out hierarchyIndex, out memberIndex);
			if (qc == null)
			{
				return null;
			}
			if (hierarchyIndex == -1 || memberIndex == -1)
			{
				return null;
			}
			Query query = getQuery();
			if (query == null)
			{
				return null;
			}
			// filtered is passed straight to the query chunk along with the current cube and
			// query.
			return qc.getHierarchy(hierarchyIndex, memberIndex, query.cube, query, filtered);
		}

		public FilterLocations getFilterLocationsEnum(string property)
		{
			// Null and unrecognised strings both fall back to RowsAndColumns; matching uses
			// CompareTo against the constant strings.
			if (property == null)
			{
				return FilterLocations.RowsAndColumns;
			}
			if (property.CompareTo(Constants.Table_filterLocations_Rows) == 0)
			{
				return FilterLocations.Rows;
			}
			else if (property.CompareTo(Constants.Table_filterLocations_Columns) == 0)
			{
				return FilterLocations.Columns;
			}
			else if (property.CompareTo(Constants.Table_filterLocations_RowsAndColumns) == 0)
			{
				return FilterLocations.RowsAndColumns;
			}
			else if (property.CompareTo(Constants.Table_filterLocations_None) == 0)
			{
				return FilterLocations.None;
			}
			return FilterLocations.RowsAndColumns;
		}

		public static string getFilterLocationsString(FilterLocations property)
		{
			// Inverse of getFilterLocationsEnum; any value other than the three named ones maps to
			// the None string.
			if (property == FilterLocations.Rows)
			{
				return Constants.Table_filterLocations_Rows;
			}
			else if (property == FilterLocations.Columns)
			{
				return Constants.Table_filterLocations_Columns;
			}
			else if (property == FilterLocations.RowsAndColumns)
			{
				return Constants.Table_filterLocations_RowsAndColumns;
			}
			return Constants.Table_filterLocations_None;
		}

		public FilterValues getFilterValuesEnum(string property)
		{
			// Null and unknown strings map to Default, which has no string constant of its own
			// here.
			if (property == null)
			{
				return FilterValues.Default;
			}
			if (property.CompareTo(Constants.Table_filterValues_NaN) == 0)
			{
				return FilterValues.NaN;
			}
			else if (property.CompareTo(Constants.Table_filterValues_Zeros) == 0)
			{
				return FilterValues.Zeros;
			}
			else if (property.CompareTo(Constants.Table_filterValues_NaNAndZeros) == 0)
			{
				return FilterValues.NaNAndZeros;
			}
			else if (property.CompareTo(Constants.Table_filterValues_None) == 0)
			{
				return FilterValues.None;
			}
			return FilterValues.Default;
		}

		public CreditsDebitsDisplay getCreditsDisplayEnum()
		{
			// Credits and debits settings are stored as strings in displayCredits and
			// displayDebits and converted on every read and write.
			return getCreditsDebitsDisplayEnum(displayCredits);
		}

		public CreditsDebitsDisplay getDebitsDisplayEnum()
		{
			return getCreditsDebitsDisplayEnum(displayDebits);
		}

		private CreditsDebitsDisplay getCreditsDebitsDisplayEnum(string property)
		{
			// Null and unknown strings both read as Default.
			if (property == null)
			{
				return CreditsDebitsDisplay.Default;
			}
			if (property.CompareTo(Constants.Table_creditsDebitsDisplay_Default) == 0)
			{
				return CreditsDebitsDisplay.Default;
			}
			else if (property.CompareTo(Constants.Table_creditsDebitsDisplay_Positive) == 0)
			{
				return CreditsDebitsDisplay.Positive;
			}
			else if (property.CompareTo(Constants.Table_creditsDebitsDisplay_Negative) == 0)
			{
				return CreditsDebitsDisplay.Negative;
			}
			return CreditsDebitsDisplay.Default;
		}

		public void setCreditsDisplayEnum(CreditsDebitsDisplay property)
		{
			setCreditsDebitsDisplayEnum(property, true);
		}

		public void setDebitsDisplayEnum(CreditsDebitsDisplay property)
		{
			setCreditsDebitsDisplayEnum(property, false);
		}

		public void setCreditsDebitsDisplayEnum(CreditsDebitsDisplay property, bool credits)
		{
			// Starts from Default, so any enum value outside the three listed stores the Default
			// string.
			string value = Constants.Table_creditsDebitsDisplay_Default;
			if (property == CreditsDebitsDisplay.Positive)
			{
				value = Constants.Table_creditsDebitsDisplay_Positive;
			}
			else if (property == CreditsDebitsDisplay.Negative)
			{
				value = Constants.Table_creditsDebitsDisplay_Negative;
			}
			else if (property == CreditsDebitsDisplay.Default)
			{
				value = Constants.Table_creditsDebitsDisplay_Default;
			}

			if (credits)
			{
				displayCredits = value;
			}
			else
			{
				displayDebits = value;
			}
		}

		public QuerySlice query(Query q)
		{
			if (q == null)
			{
				return null;
			}

			// Execution is delegated to the book, with this table as the requesting view.
			return book.queryExecute(this, q);
		}

		private void renderCalculatedMember(CalculatedMemberBundle cmb, string[,] formulas, DataChunk dc, int numTuples, bool ignoreTupleFilter, bool[] postFilterTupleVisibility)
		{
			// Each formula row i belongs to one bundled member; for slicer bundles it goes to data
			// index i, otherwise to the recorded filtered index fmidxs[i].
			for (int i = 0; i < formulas.GetLength(0); i++)
			{
				int j;
				if (cmb.qc.slicer)
				{
					j = i;
				}
				else
				{
					j = cmb.fmidxs[i];
				}
				int c = 0;
				int r = 0;
				// c walks all tuples while r counts only visible ones, so r is the position within
				// the filtered data chunk; with visibility false, true, true, tuples 1 and 2 land
				// at r 0 and 1.
				while (c < numTuples)
				{
					if (ignoreTupleFilter || postFilterTupleVisibility[c])
					{
						// For a bundle on the row chunk, j picks the data column and r the row;
						// otherwise j picks the row and r the column.
						bool aggregateColumn = getQuery().rowQueryChunk == cmb.qc;
						int r2 = aggregateColumn ? j : r;
						int c2 = aggregateColumn ? r : j;
						DataChunkCoordinate dccoord = new DataChunkCoordinate(r2, c2);
						SortInformation sortInfo = getSortInformation();
						Query query = getQuery();
						QueryCoordinate qcoord = dccoord.toQueryCoordinate(this);

						// While sorting is active, the cell is blanked instead of given a formula;
						// a null formula resets only cells not already flagged as calculated
						// members.
						if (sortInfo != null)
						{
							dc.value[r2, c2] = string.Empty;
							dc.formula[r2, c2] = string.Empty;
						}
						else if (formulas[i, r] != null)
						{
							// Formula cells carry Double.MaxValue as their value alongside the
							// formula text.
							dc.value[r2, c2] = Double.MaxValue;
							dc.formula[r2, c2] = formulas[i, r];
						}
						else if (!dc.attributeMap.isCalculatedMember(dccoord))
						{
							dc.value[r2, c2] = double.NaN;
							dc.formula[r2, c2] = double.NaN;
						}

						// Set the PROTECTED bit
						if (isWriteable(false) && isProtectedCell(qcoord, null, false, 0))
						{
							dc.attributeMap.setBit(dccoord, 16);
						}

						// Set the PROTECTED_SELECTOR bit
						if (isWriteable(false) && isProtectedMember(qcoord, false, 0))
						{
							dc.attributeMap.setBit(dccoord, 65536);
						}

						// Set the READ_PROTECTED or READ_NOT_PROTECTED bit
						if (isWriteable(false) && isReadProtectedCell(qcoord, null, false, 0))
						{
							dc.attributeMap.setBit(dccoord, 2048);
						}
						else
						{
							// Reached both for cells that are not read-protected and whenever the
							// table is not writeable.
							dc.attributeMap.setBit(dccoord, 4);
						}
						r++;
					}
					c++;
				}
			}
		}

		private void getCalculatedMembersForAxis(ArrayList cmBundlesAL, QueryChunk qc, int numTuples, bool ignoreTupleFilter, bool[] postFilterTupleVisibility)
		{
			Query query = getQuery();

			if (query == null)
			{
				return;
			}

			// Records each hierarchy's dimension type from member 0, so members are matched to
			// dimension types by position i in each tuple.
			int[] dimTypeIds = new int[qc.numHierarchies];
			for (int i = 0; i < qc.numHierarchies; i++)
			{
				dimTypeIds[i] = qc.getHierarchy(i, 0, query.cube, query, false).dimensionTypeId;
			}
			int c = 0;
			int r = 0;
			// As in renderCalculatedMember, c indexes all tuples and r only the visible ones.
			while (c < numTuples)
			{
				if (ignoreTupleFilter || postFilterTupleVisibility[c])
				{
					int hidx = -1;
					Member[] members = qc.getMembers(c);
					CalculatedMember tmpCM = null;
					CalculatedMemberState tmpCMS = null;
					for (int i = 0; i < members.Length; i++)
					{
						if (members[i].isClientCalculatedMember())
						{
							CalculatedMember cm = getCalculatedMember(members[i].Code, dimTypeIds[i]);
							if (cm != null)
							{
								CalculatedMemberState cms = getCalculatedMemberState(cm);
								if (cms != null)
								{
									// Within one tuple, the client calculated member whose state
									// has the highest priority wins; on equal priority the
									// earliest hierarchy is kept because the comparison is strict.
									if (tmpCM == null || cms.priority > tmpCMS.priority)
									{
										tmpCM = cm;
										tmpCMS = cms;
										hidx = i;
									}
								}
							}
						}
					}
					if (tmpCM != null)
					{
						bool foundInList = false;
						//search for it in the current calc member list to see if there is already an instance
						//of this calc member to which we should append.
						if (cmBundlesAL.Count > 0)
						{
							// At most one bundle exists per calculated member; later tuples append
							// their unfiltered index c to midxs and their filtered index r to
							// fmidxs, so both arrays stay parallel.
							foreach (CalculatedMemberBundle cmb in cmBundlesAL)
							{
								if (cmb.cm == tmpCM)
								{
									foundInList = true;
									// it's in the list, so just append the midxs element
									ArrayList al = new ArrayList(cmb.midxs);
									// Both arrays are rebuilt through an ArrayList each time a
									// tuple is appended.
									al.Add(c);
									cmb.midxs = (int[]) al.ToArray(typeof(int));

									ArrayList al2 = new ArrayList(cmb.fmidxs);
									al2.Add(r);
									cmb.fmidxs = (int[]) al2.ToArray(typeof(int));
									// done, so break
									break;
								}
							}
						}
						if (!foundInList)
						{
							CalculatedMemberBundle cmb = new CalculatedMemberBundle();
							cmb.cm = tmpCM;
							cmb.fmidxs = new int[1];
							cmb.fmidxs[0] = r;
							cmb.hidx = hidx;
							cmb.midxs = new int[1];
							cmb.midxs[0] = c;
							// The bundle's priority and hierarchy index come from the first tuple
							// that selected this member.
							cmb.priority = tmpCMS.priority;
							cmb.qc = qc;
							if (cmBundlesAL == null)
							{
								cmBundlesAL = new ArrayList();
							}
							if (cmBundlesAL.Count == 0)
							{
								cmBundlesAL.Add(cmb);
							}
							else
							{
								// Bundles are kept ordered by priority. The new bundle goes before
								// the first existing bundle with a higher priority, or at the end
								// if none is higher.
								int tmpIndex = -1;
								// Equal priorities go after existing ones, so ties keep insertion
								// order; inserting priority 2 into 1, 2, 3 yields 1, 2, 2, 3.
								for (int j = 0; j < cmBundlesAL.Count; j++)
								{
									if (cmb.priority < ((CalculatedMemberBundle) cmBundlesAL[j]).priority)
									{
										tmpIndex = j;
										break;
									}
								}
								if (tmpIndex == -1)
								{
									cmBundlesAL.Add(cmb);
								}
								else
								{
									cmBundlesAL.Insert(tmpIndex, cmb);
								}
							}
						}
					}
					r++;
				}
				c++;
			}
		}

		protected virtual string getStringFromValueIndex(int index)
		{
			// In the base class, every index maps to an empty string.
			return "";
		}

		protected virtual int getValueIndexFromString(string aString)
		{
			// In the base class, every string maps to index 0.
			return 0;
		}

		protected virtual int getMemberDataType(Hierarchy hierarchy, Member member)
		{
			// Every member is treated as numeric unless a subclass overrides this.
			return SupplementalDataMeasureMember.ValueType_Number;
		}

		private int[] getDataTypes(QueryChunk qc)
		{
			Query query = getQuery();
			if (query == null)
			{
				return null;
			}

			int[] dataTypes = null;
			// Slicer chunks get one type per hierarchy, taken from its single member; axis chunks
			// get one type per tuple, taken from the last hierarchy.
			if (qc.slicer)
			{
				dataTypes = new int[qc.hierarchies.Length];
				for (int i = 0; i < dataTypes.Length; i++)
				{
					dataTypes[i] = getMemberDataType(qc.getHierarchy(i, query.cube, query, false), qc.getMember(i, 0));
				}
			}
			else
			{
				dataTypes = new int[qc.numTuples];
				// For an axis with 3 hierarchies and 5 tuples, the entries come from hierarchy 2,
				// members 0 to 4.
				int i = qc.hierarchies.Length - 1;
				for (int j = 0; j < dataTypes.Length; j++)
				{
					dataTypes[j] = getMemberDataType(qc.getHierarchy(i, query.cube, query, false), qc.getMember(i, j));
				}
			}
			return dataTypes;
		}

		private Chunk buildEmptyDataChunk()
		{
			// A single NaN cell whose attribute map is initialised from the inverse of
			// isWriteable(false).
			DataChunk dataChunk = new DataChunk {value = new object[1, 1]};
			dataChunk.value[0, 0] = double.NaN;
			dataChunk.attributeMap = new DataChunkAttributeMap(1, 1, !isWriteable(false));
			dataChunk.formula = new object[1, 1];
			dataChunk.formula[0, 0] = double.NaN;
			dataChunk.type = Chunk.ChunkType.Data;
			return dataChunk;
		}

		private void setValueAndFormula(QueryCoordinate qcoord, object newValue)
		{
			// Any missing piece (an invalid query coordinate, no query, no data chunk, or a
			// coordinate outside the data chunk) makes this a no-op.
			if (!qcoord.isValid())
			{
				return;
			}

			Query query = getQuery();
			if (query == null)
			{
				return;
			}

			DataChunk dataChunk = getDataChunk();
			if (dataChunk == null)
			{
				return;
			}

			DataChunkCoordinate dcoord = getDataChunkCoordinate(qcoord);
			if (!dcoord.isValid())
			{
				return;
			}

			object valueForDisplay = newValue;
			// Only doubles update the previous result and are converted for display using the
			// crossing's balance type and statistical-balance flag; other values are stored as
			// given.
			if (newValue is double)
			{
				updateQueryPreviousResult(getQuery(), qcoord, valueForDisplay);
				Query.balanceType bt = query.getCrossingBalanceType(qcoord);
				bool statisticalBalance = query.isStatisticalBalance(qcoord);
				valueForDisplay = getValueForDisplay((double) newValue, bt, statisticalBalance);
			}
			// Value and formula receive the same display value, which replaces any formula in the
			// cell.
			dataChunk.value[dcoord.row, dcoord.column] = valueForDisplay;
			dataChunk.formula[dcoord.row, dcoord.column] = valueForDisplay;

			// Add to boldList for slice formatting
			addToBoldList(qcoord);
		}

		private object getQueryPreviousResult(Query query, QueryCoordinate qcoord)
		{
			if (!qcoord.isValid())
			{
				// Invalid coordinates give null; otherwise the result is whatever the previous
				// result holds at that coordinate.
				return null;
			}
			return query.previousResult.results(qcoord);
		}

		private void updateQueryPreviousResult(Query query, QueryCoordinate qcoord, object value)
		{
			if (!qcoord.isValid())
			{
				return;
			}

			// value must be a double; setValueAndFormula calls this only for doubles.
			query.previousResult.update(qcoord, (double) value);
		}

		public void updateDataChunkAndLists(QueryCoordinate qcoord, WriteBackData wbd, object newValue)
		{
			// The edited cell is updated first; a delta write-back then also adjusts its source
			// cell.
			setValueAndFormula(qcoord, newValue);

			if (wbd.isDelta())
			{
				Query query = getQuery();
				// The source tuples are mapped to write-complete query coordinates, and only the
				// first one is adjusted.
				AllocDelta tb = wbd.getSourceInfo(query.cube);
				qcoord = QueryCoordinate.Invalid;
				Crossing crossing = new Crossing(tb.sourceTupleHMs, query);
				QueryCoordinate[] qcs = getQueryCoordinates(crossing, Constants.CrossingQueryMode.WriteComplete, false, false, false);
				if (qcs != null && qcs.Length > 0)
				{
					qcoord = qcs[0];
				}
				if (!qcoord.isValid())
				{
					return;
				}
				if (getDataChunk() == null)
				{
					return;
				}
				DataChunkCoordinate dcc = getDataChunkCoordinate(qcoord);
				if (!dcc.isValid())
				{
					return;
				}
				object prevValue = getQueryPreviousResult(query, qcoord);
				// A previous result that is not numeric stops the adjustment.
				if (!(prevValue is double))
				{
					return;
				}
				// The source cell becomes its previous result plus the delta; a previous 100 and a
				// delta of 25 give 125, which setValueAndFormula also stores back as the previous
				// result.
				double targetValue = (double) prevValue + tb.delta;

				setValueAndFormula(qcoord, targetValue);
			}
		}

		protected virtual bool isFloatingTimeRuleEditable(Query q, QueryHierarchy qhTime, out Member[] writeableMems)
		{
			// writeableMems is null whenever false is returned; editability itself is decided by
			// the single-argument overload.
			if (q == null || qhTime == null)
			{
				writeableMems = null;
				return false;
			}
			else if (isFloatingTimeRuleEditable(qhTime))
			{
				writeableMems = qhTime.getEditableFloatingTimeMembers(q.cube, q);
				return true;
			}
			else
			{
				writeableMems = null;
				return false;
			}
		}
	}
}
