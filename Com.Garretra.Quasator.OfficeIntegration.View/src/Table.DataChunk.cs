/*
 * Builds the filtered cell grid the table shows. buildDataChunk walks every query row and column
 * and keeps only those that pass the row and column filters. For each kept cell it writes the
 * value, the formula and the attribute bits into a DataChunk packed at filtered coordinates.
 * Before that loop it precomputes per-axis lookups (account balance types, time-writable-parent
 * flags, data types, floating-time protection and crossing identifiers), so the work done per cell
 * is mostly array indexing. rowColIsHeld and getTimeWritabilityParentArray serve that loop.
 * getProtectionMap builds a ProtectionMap through the query's cell metadata cache, using the slice
 * descriptor from getSliceDescriptor.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using System.Diagnostics;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	/// <summary>
	/// Table represents a view of a cube.
	/// </summary>
	public partial class Table: View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
	{
		/// <summary>
		/// Decides the hold state by product state. Under threeCalcArchitecture a hold at either
		/// form or formset level counts. Under twoCalcArchitecture only a formset hold counts. Any
		/// other state is never held. bitsProvided and bits pass unchanged to each check;
		/// buildDataChunk supplies bits it already read from pm.getBits.
		/// </summary>
		private bool rowColIsHeld(ProductState ps, QueryCoordinate qcoord, ProtectionMap protectionMap = null, bool bitsProvided = false, int bits = 0)
		{
			if (ps == ProductState.threeCalcArchitecture)
			{
				// || short-circuits, so the formset check runs only when the form check returns
				// false.
				return this.isFormHeld(qcoord, protectionMap, bitsProvided, bits) || this.isFormsetHeld(qcoord, protectionMap, bitsProvided, bits);
			}
			else if (ps == ProductState.twoCalcArchitecture)
			{
				return this.isFormsetHeld(qcoord, protectionMap, bitsProvided, bits);
			}
			return false;
		}

		/// <summary>
		/// Returns one flag per position along the axis that holds time. A flag is true only when
		/// that position's time member has writeability WritableRollUpMember. buildDataChunk
		/// indexes the result by unfiltered column or row number.
		/// </summary>
		private bool[] getTimeWritabilityParentArray(QueryChunk qc, int numRowsOrCols, int timeDimTypeId)
		{
			Query query = this.getQuery();
			Cube cube = query.cube;
			// Finds which hierarchy within the chunk's tuples is time; for example, index 1 when
			// the chunk crosses Account then Time.
			int timeHierarchyIndex = qc.getHierarchyIndex(timeDimTypeId, query.cube, query);
			bool[] tempTimeWritabilityParentArray = new bool[numRowsOrCols];
			Hierarchy timeHierarchy = cube.getTimeHierarchy();

			for (int mbrIndex = 0; mbrIndex < numRowsOrCols; mbrIndex++)
			{
				Member timeMember = qc.getMember(timeHierarchyIndex, mbrIndex);
				Constants.MemberWriteability mw = query.getMemberWriteability(timeHierarchy, timeMember, true);
				tempTimeWritabilityParentArray[mbrIndex] = (mw == Constants.MemberWriteability.WritableRollUpMember);
			}

			return tempTimeWritabilityParentArray;
		}

		/// <summary>
		/// rows and columns are the unfiltered query sizes, and frows and fcolumns are the filtered
		/// sizes that dimension every output array. frowsA and fcolsA hold one keep flag per
		/// unfiltered row and column. rs returns raw results by unfiltered coordinate. frows must
		/// equal the number of rows kept and fcolumns the number of columns kept, or the packed
		/// writes overrun or leave gaps.
		/// </summary>
		private Chunk buildDataChunk(bool ignoreRowFilter, bool ignoreColumnFilter,
		                             int rows, int columns, int frows, int fcolumns, bool[] frowsA, bool[] fcolsA,
		                             QuerySlice rs, Query q)
		{
			// Incremented before any other work, so the counter changes even if the build later
			// throws.
			buildDataChunkCookie++;
			// Read once per build; only the TIME_WRITABLE_PARENT test near the end of the cell
			// loop uses it.
			bool timeWritableRollupsProtected = q.cubeProvider.isQueryConsumerTimeWritableRollUps(q);

			// clearWBDInfo() is always evaluated; Clear runs only when it returns true and the
			// dictionary exists and is non-empty.
			if (clearWBDInfo() && consumerWBViewDataDict != null && consumerWBViewDataDict.Count > 0)
			{
				consumerWBViewDataDict.Clear();
			}

			bool noFilter = ignoreRowFilter && ignoreColumnFilter;
			ProductState ps = book.serverProvider.getProductState();

			// i and dc are the same object: value is written through the Chunk reference i, and
			// formula and attributeMap through dc.
			Chunk i = new DataChunk();
			DataChunk dc = (DataChunk)i;
			dc.value = new object[frows, fcolumns];
			dc.attributeMap = new DataChunkAttributeMap(frows, fcolumns, !isWriteable(false));

			dc.formula = new object[frows, fcolumns];

			//Cell & Member protection is not supported for customized queries. It is more accurate to set isWriteable to false when customized query is set.
			bool wM = isWriteable(false);
			bool[,] wMask = null;
			// The mask is fetched only for writable views. When wM is false, wMask stays null and
			// every mask-based flag below is skipped, so only the read-protection check still runs
			// per cell.
			if (wM)
			{
				System.Diagnostics.Stopwatch sWatch = new System.Diagnostics.Stopwatch();
				sWatch.Start();
				wMask = q.retrieveWriteabilityMask();
				sWatch.Stop();
				Global.DebugMessage("Query::retrieveWriteabilityMask took " + sWatch.ElapsedMilliseconds + "ms.", Global.DebugMessageLevel.Dev);
			}

			Query.balanceType[] balanceTypes;
			bool[] statisticalBalanceTypes;
			bool[] statisticalBalanceTuples;

			// Both timers bracket the balance-type and time-writability precomputation together
			// and end after both are done.
			ptCrossingBalanceType.start();
			ptIsStatisticalBalance.start();

			balanceTypes = null;
			statisticalBalanceTypes = null;
			statisticalBalanceTuples = null;
			int accountDimTypeId = q.cube.getAccountHierarchy().dimensionTypeId;
			QueryChunk accountQueryChunk = q.getQueryChunkContainingHierarchy(accountDimTypeId);
			// The arrays are sized to columns when account is on the column axis, to rows when it
			// is on the row axis, and otherwise to one entry taken from coordinate (0,0). The
			// per-cell lookup in the loop mirrors these same three cases.
			if (accountQueryChunk == q.columnQueryChunk)
			{
				int accountHierarchyIndex = 0;
				if (accountQueryChunk != null)
				{
					accountHierarchyIndex = accountQueryChunk.getHierarchyIndex(accountDimTypeId, q.cube, q);
				}
				balanceTypes = new Query.balanceType[columns];
				statisticalBalanceTypes = new bool[columns];
				statisticalBalanceTuples = new bool[columns];
				for (int c = 0; c < columns; c++)
				{
					// Positions whose member is not an AccountMember keep the array defaults: the
					// default enum value, false and false.
					AccountMember a = accountQueryChunk.getMember(accountHierarchyIndex, c) as AccountMember;
					if (a != null)
					{
						balanceTypes[c] = a.balanceType;
						statisticalBalanceTypes[c] = a.statisticalBalance;
						statisticalBalanceTuples[c] = a.isBalance();
					}
				}
			}
			else if (accountQueryChunk == q.rowQueryChunk)
			{
				int accountHierarchyIndex = 0;
				if (accountQueryChunk != null)
				{
					accountHierarchyIndex = accountQueryChunk.getHierarchyIndex(accountDimTypeId, q.cube, q);
				}
				balanceTypes = new Query.balanceType[rows];
				statisticalBalanceTypes = new bool[rows];
				statisticalBalanceTuples = new bool[rows];
				for (int r = 0; r < rows; r++)
				{
					AccountMember a = accountQueryChunk.getMember(accountHierarchyIndex, r) as AccountMember;
					if (a != null)
					{
						balanceTypes[r] = a.balanceType;
						statisticalBalanceTypes[r] = a.statisticalBalance;
						statisticalBalanceTuples[r] = a.isBalance();
					}
				}
			}
			else
			{ //default to using zero since the query may not contain the account hierarchy
				balanceTypes = new Query.balanceType[1];
				statisticalBalanceTypes = new bool[1];
				statisticalBalanceTuples = new bool[1];
				QueryCoordinate qc = new QueryCoordinate(0, 0);
				balanceTypes[0] = q.getCrossingBalanceType(qc);
				statisticalBalanceTypes[0] = q.isStatisticalBalance(qc);
				statisticalBalanceTuples[0] = q.isBalanceBehavior(qc);
			}

			bool[] timeWritabilityParentArray = null;
			Hierarchy timeHierarchy = q.cube.getTimeHierarchy();
			QueryChunk timeQueryChunk = q.getQueryChunkContainingHierarchy(timeHierarchy.dimensionTypeId);
			// Uses the same three-way layout as the balance arrays; when time is on neither axis,
			// every cell reads the single flag computed at coordinate (0,0).
			if (timeQueryChunk != null && timeQueryChunk == q.columnQueryChunk)
			{
				timeWritabilityParentArray =
					getTimeWritabilityParentArray(timeQueryChunk, columns, timeHierarchy.dimensionTypeId);
			}
			else if (timeQueryChunk != null && timeQueryChunk == q.rowQueryChunk)
			{
				timeWritabilityParentArray =
					getTimeWritabilityParentArray(timeQueryChunk, rows, timeHierarchy.dimensionTypeId);
			}
			else
			{
				QueryCoordinate qc = new QueryCoordinate(0, 0);
				timeWritabilityParentArray = new bool[1];
				timeWritabilityParentArray[0] = q.isTimeWritableParent(qc);
			}

			ptIsStatisticalBalance.end();
			ptCrossingBalanceType.end();

			int[] slicerDataTypes = null;
			if (q.hasSlicers)
			{
				slicerDataTypes = getDataTypes(q.slicerQueryChunk);
			}

			// The first non-number slicer type wins and later overrides every cell's type; for
			// example, slicer types [Number, String, Date] give String.
			int slicerDataType = SupplementalDataMeasureMember.ValueType_Number;
			if (slicerDataTypes != null)
			{
				foreach (int t in slicerDataTypes)
				{
					if (t != SupplementalDataMeasureMember.ValueType_Number)
					{
						slicerDataType = t;
						break;
					}
				}
			}

			// One data type per unfiltered column and per unfiltered row, indexed in the loop by c
			// and r.
			int[] columnAxisDatatypes = getDataTypes(q.columnQueryChunk);
			int[] rowAxisDatatypes = getDataTypes(q.rowQueryChunk);

			// Use same logic as in Table::getValueForDisplay() to control negative number display.
			bool FLIPDEBITUSER = flipDebits;
			bool FLIPCREDITUSER = flipCredits;
			double SCALEVALUE = scale;

			// Reset on every build so flags from an earlier build are never reused; it stays null
			// unless the floating time rule is editable.
			_axisProtectedPositions = null;
			if (timeQueryChunk != null)
			{
				QueryHierarchy qhTime = getQueryHierarchy(timeHierarchy.dimensionTypeId, true);
				Member[] writeableMemsFromFloatingTime = null;
				if (isFloatingTimeRuleEditable(q, qhTime, out writeableMemsFromFloatingTime))
				{
					// A null list is treated as empty, which marks every time position as
					// protected.
					if (writeableMemsFromFloatingTime == null)
					{
						writeableMemsFromFloatingTime = new Member[0];
					}
					ptProtectedTime.start();

					// Keyed by member Id, so each position's test below is a single lookup and
					// duplicate members collapse into one key.
					Hashtable writeableMemHT = new Hashtable();
					foreach (Member m in writeableMemsFromFloatingTime)
					{
						writeableMemHT[m.Id] = Constants.MemberWriteability.Writeable;
					}

					int tempHierInd = -1;
					for (int indie = 0; indie < timeQueryChunk.hierarchies.Length; indie++)
					{
						if (timeQueryChunk.hierarchies[indie].code.CompareTo(timeHierarchy.dimensionTypeCode) == 0)
						{
							tempHierInd = indie;
							break;
						}
					}
					if (timeQueryChunk == q.columnQueryChunk)
					{
						_axisProtectedPositions = new bool[columns];
						for (int tColInd = 0; tColInd < columns; tColInd++)
						{
							Member tMem = timeQueryChunk.getMember(tempHierInd, tColInd);
							// A position is protected when its time member is not in the writable
							// set.
							_axisProtectedPositions[tColInd] = !(writeableMemHT.ContainsKey(tMem.Id));
						}
					}
					else if (timeQueryChunk == q.rowQueryChunk)
					{
						_axisProtectedPositions = new bool[rows];
						for (int tRowInd = 0; tRowInd < rows; tRowInd++)
						{
							Member tMem = timeQueryChunk.getMember(tempHierInd, tRowInd);
							_axisProtectedPositions[tRowInd] = !(writeableMemHT.ContainsKey(tMem.Id));
						}
					}
					else
					{
						// Time lies in neither the row chunk nor the column chunk here, so one
						// flag taken from member 0 applies to every cell.
						_axisProtectedPositions = new bool[1];
						Member tMem = timeQueryChunk.getMember(tempHierInd, 0);
						_axisProtectedPositions[0] = !(writeableMemHT.ContainsKey(tMem.Id));
					}

					ptProtectedTime.end();
				}
			}

			// getTuples gives the tuples at (0,0) in table order, and sortOrder maps each to its
			// query-order slot. With sortOrder [2,0,1], tuple 0 goes to slot 2, tuple 1 to slot 0
			// and tuple 2 to slot 1.
			QueryCoordinate qcoordZero = new QueryCoordinate(0, 0);
			TupleHM[] tuplesOrigOrder = getTuples(qcoordZero);
			int[] sortOrder = Crossing.getSortOrder(tuplesOrigOrder);
			TupleHM[] queryOrderTuples = new TupleHM[tuplesOrigOrder.Length];
			for (int ti = 0; ti < queryOrderTuples.Length; ti++)
			{
				queryOrderTuples[sortOrder[ti]] = tuplesOrigOrder[ti];
			}

			// Acts as a template crossing for (0,0): its slicer entries are overwritten per row,
			// and its attribute entries are replaced in a per-cell copy.
			Crossing.CrossingId[] crossingIdTuples = new Crossing.CrossingId[queryOrderTuples.Length];
			for (int ti = 0; ti < crossingIdTuples.Length; ti++)
			{
				crossingIdTuples[ti] = new Crossing.CrossingId(queryOrderTuples[ti]);
			}

			TupleHM[] slicerTuples = q.getCrossing(qcoordZero, Constants.CrossingQueryMode.CROSSING_QUERY_INCLUDE_SLICERS, false);
			// slicerIndex[si] is the slot in queryOrderTuples with the same dimension type id as
			// slicer tuple si; if any slicer tuple has no match, the whole array becomes null.
			int[] slicerIndex = new int[slicerTuples.Length];
			for (int si = 0; si < slicerIndex.Length; si++)
			{
				slicerIndex[si] = -1;
				for (int qti = 0; qti < queryOrderTuples.Length; qti++)
				{
					if (slicerTuples[si].hierarchy.dimensionTypeId == queryOrderTuples[qti].hierarchy.dimensionTypeId)
					{
						slicerIndex[si] = qti;
						break;
					}
				}
				if (slicerIndex[si] == -1)
				{
					slicerIndex = null;
					break;
				}
			}

			TupleHM[] attribTuples = q.getCrossing(qcoordZero, Constants.CrossingQueryMode.CROSSING_QUERY_INCLUDE_ATTRIBS, false);
			// Same mapping as slicerIndex, for attribute tuples; one unmatched tuple makes
			// attribIndex null.
			int[] attribIndex = new int[attribTuples.Length];
			for (int ai = 0; ai < attribIndex.Length; ai++)
			{
				attribIndex[ai] = -1;
				for (int qti = 0; qti < queryOrderTuples.Length; qti++)
				{
					if (attribTuples[ai].hierarchy.dimensionTypeId == queryOrderTuples[qti].hierarchy.dimensionTypeId)
					{
						attribIndex[ai] = qti;
						break;
					}
				}
				if (attribIndex[ai] == -1)
				{
					attribIndex = null;
					break;
				}
			}

			// Cached by filtered column fc, so the attribute crossing fetched for the first row
			// that reaches a column is reused for every later row at that column.
			Dictionary<int, TupleHM[]> colIndex2QTOrderQTuples = new Dictionary<int, TupleHM[]>();

			bool colSuppTableAttached = hasAttachedSupplementalTables();
			QueryChunk colQC = q.columnQueryChunk;
			QueryChunk rowQC = q.rowQueryChunk;
			int fr = 0;
			// fr counts kept rows and advances only after a row that passes the row filter, so
			// output rows are packed.
			for (int r = 0; r < rows; r++)
			{
				QueryCoordinate queryCoordinate = QueryCoordinate.Invalid;
				// For kept rows of a non-read-only view, the template's slicer entries are
				// refreshed from this row's crossing; the filtered coordinate (fr,0) is mapped
				// back to a query coordinate first.
				if (ignoreRowFilter || frowsA[r])
				{
					if (!this.readOnly)
					{
						queryCoordinate = new DataChunkCoordinate(fr, 0).toQueryCoordinate(this);
						TupleHM[] slicerTuplesForCoordinate = q.getCrossing(queryCoordinate, Constants.CrossingQueryMode.CROSSING_QUERY_INCLUDE_SLICERS, false);
						for (int si = 0; si < slicerIndex.Length; si++)
						{
							crossingIdTuples[slicerIndex[si]] = new Crossing.CrossingId(slicerTuplesForCoordinate[si]);
						}
					}
				}
				
				// fc advances only on kept cells, which packs columns; with fcolsA
				// [true,false,true], c=0 writes fc=0 and c=2 writes fc=1.
				for (int c = 0, fc = 0; c < columns; c++)
				{
					// Each filter is checked only when it is not ignored, so an ignored
					// filter's array is skipped.
					if ((ignoreRowFilter || frowsA[r]) && (ignoreColumnFilter || fcolsA[c]))
					{
						// Raw results are read at the unfiltered coordinate (r,c) but stored at
						// the filtered (fr,fc).
						i.value[fr, fc] = rs.results(new QueryCoordinate(r, c));
						
						// Chooses per-cell account properties by the axis that carries account,
						// matching how the arrays were sized.
						Query.balanceType balanceType;
						bool statisticalBalanceType;
						bool statisticalBalanceTuple;
						if (accountQueryChunk == colQC)
						{
							balanceType = balanceTypes[c];
							statisticalBalanceType = statisticalBalanceTypes[c];
							statisticalBalanceTuple = statisticalBalanceTuples[c];
						}
						else if (accountQueryChunk == rowQC)
						{
							balanceType = balanceTypes[r];
							statisticalBalanceType = statisticalBalanceTypes[r];
							statisticalBalanceTuple = statisticalBalanceTuples[r];
						}
						else
						{
							balanceType = balanceTypes[0];
							statisticalBalanceType = statisticalBalanceTypes[0];
							statisticalBalanceTuple = statisticalBalanceTuples[0];
						}

						bool timeWritableParent;
						if (timeQueryChunk == colQC)
						{
							timeWritableParent = timeWritabilityParentArray[c];
						}
						else if (timeQueryChunk == rowQC)
						{
							timeWritableParent = timeWritabilityParentArray[r];
						}
						else
						{
							timeWritableParent = timeWritabilityParentArray[0];
						}

						// Precedence: a non-number slicer type, then a non-number column type,
						// then the row type, else Number. For example, column Number with row Date
						// gives Date.
						int valueType = SupplementalDataMeasureMember.ValueType_Number;
						if (slicerDataType != SupplementalDataMeasureMember.ValueType_Number)
						{
							valueType = slicerDataType;
						}
						else if (columnAxisDatatypes[c] != SupplementalDataMeasureMember.ValueType_Number ||
							     rowAxisDatatypes[r] != SupplementalDataMeasureMember.ValueType_Number)
						{
							if (columnAxisDatatypes[c] !=
							    SupplementalDataMeasureMember.ValueType_Number)
							{
								valueType =
									columnAxisDatatypes[c];
							}
							else
							{
								valueType = rowAxisDatatypes[r];
							}
						}

						if (valueType == SupplementalDataMeasureMember.ValueType_String ||
							valueType == SupplementalDataMeasureMember.ValueType_Boolean)
						{
							#region String or Boolean
							object valueStr = i.value[fr, fc];
							string valueAtColumnIndex = null;
							// For string and boolean cells, a double is an index passed to
							// getStringFromValueIndex. If no text is found, a negative index
							// becomes NaN and a non-negative one stays a double.
							if (valueStr is double)
							{
								string valueText = this.getStringFromValueIndex((int)((double)valueStr));
								if (valueText != null)
								{
									i.value[fr, fc] = valueText;
								}
								else if (((double)valueStr) < 0.0)
								{
									i.value[fr, fc] = double.NaN;
								}
							}
							valueStr = i.value[fr, fc];
							// Double.Equals treats NaN as equal to NaN, so this catches NaN where
							// == would not; NaN cells skip formatting and keep NaN.
							if (!(valueStr is double && valueStr.Equals(double.NaN)))
							{
								valueAtColumnIndex = (string)this.getChunkValueFormat().format(i, fr, fc, this, valueType);
								if (valueStr is string)
								{
									getValueIndexFromString((string)valueStr);
								}

								if (valueType == SupplementalDataMeasureMember.ValueType_String)
								{
									i.value[fr, fc] = valueAtColumnIndex;
								}
								else
								{
									i.value[fr, fc] = valueAtColumnIndex;
								}
							}

							// Only string cells get the String bit; boolean cells get no type bit.
							if (valueType == SupplementalDataMeasureMember.ValueType_String)
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.String);
							}
							#endregion
						}
						else if (valueType == SupplementalDataMeasureMember.ValueType_Date ||
						         valueType == SupplementalDataMeasureMember.ValueType_Timestamp)
						{
							#region Date or Timestamp
							// value tracks the text form and parsedValue is what gets stored. If
							// parse returns null, the stored value stays the original double, or
							// NaN for a negative index with no text.
							object value = i.value[fr, fc];
							object parsedValue = value;
							if (value is double)
							{
								string dateValue = this.getStringFromValueIndex((int)((double)value));
								if (dateValue != null)
								{
									value = dateValue;
								}
								else if (((double)value) < 0.0)
								{
									parsedValue = double.NaN;
								}
							}
							
							if (value is string)
							{
								object newValue = getChunkValueFormat().parse(value, this, valueType);
								if (newValue != null)
								{
									parsedValue = newValue;
								}
							}

							i.value[fr, fc] = parsedValue;
							if (valueType == SupplementalDataMeasureMember.ValueType_Date)
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.Date);
							}
							else if (valueType == SupplementalDataMeasureMember.ValueType_Timestamp)
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.Timestamp);
							}
							#endregion
						}
						else //If it is a number or any unknown type
						{
							//Apply Scale Value and Negative to Positive Flip
							i.value[fr, fc] = q.getValueForDisplay((double)i.value[fr, fc], balanceType, statisticalBalanceType, FLIPDEBITUSER, FLIPCREDITUSER, SCALEVALUE);
							if (valueType == SupplementalDataMeasureMember.ValueType_Integer)
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.Integer);
							}
						}

						if (readOnly)
						{
							dc.formula[fr, fc] = i.value[fr, fc];
						}
						else
						{
							dc.formula[fr, fc] = i.value[fr, fc];
						}

						// Protection bits are read once per cell at the unfiltered coordinate and
						// reused by every check below with bitsProvided true; without a map they
						// stay 0.
						ProtectionMap pm = protectionMap;
						QueryCoordinate queryCoordinate2 = new QueryCoordinate(r, c);
						int bits = 0;
						
						if (pm != null)
						{
							bits = pm.getBits(queryCoordinate2);
						}

						if (wM)
						{
							// A false mask entry marks the cell READ_ONLY and skips the
							// floating-time, supplemental, protection and time-parent checks; the
							// hold, cell-protection and holdable checks below still run.
							if (!wMask[r, c])
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.READ_ONLY);
							}
							else
							{
								bool axisProtectionIsCombinedName = false;
								// The floating-time flag is picked by axis in the same way as the
								// other per-axis arrays.
								if (timeQueryChunk != null && _axisProtectedPositions != null && _axisProtectedPositions.Length > 0)
								{
									if (timeQueryChunk == colQC)
									{
										axisProtectionIsCombinedName = _axisProtectedPositions[c];
									}
									else if (timeQueryChunk == rowQC)
									{
										axisProtectionIsCombinedName = _axisProtectedPositions[r];
									}
									else
									{
										axisProtectionIsCombinedName = _axisProtectedPositions[0];
									}
								}
								if (axisProtectionIsCombinedName)
								{
									dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.PROTECTED);
								}
								else if (colSuppTableAttached)
								{
									TupleHM[] attribFromWMForCoordinate;
									if (!colIndex2QTOrderQTuples.TryGetValue(fc, out attribFromWMForCoordinate))
									{
										attribFromWMForCoordinate = q.getCrossing(new DataChunkCoordinate(fr, fc).toQueryCoordinate(this), Constants.CrossingQueryMode.CROSSING_QUERY_INCLUDE_ATTRIBS, false);
										colIndex2QTOrderQTuples.Add(fc, attribFromWMForCoordinate);
									}
									// Copied so the per-row template keeps its attribute entries;
									// only the copy gets this cell's attribute tuples.
									Crossing.CrossingId[] adjustedCrossingIdTuples = new Crossing.CrossingId[crossingIdTuples.Length];
									crossingIdTuples.CopyTo(adjustedCrossingIdTuples, 0);

									for (int ati = 0; ati < attribIndex.Length; ati++)
									{
										adjustedCrossingIdTuples[attribIndex[ati]] = new Crossing.CrossingId(attribFromWMForCoordinate[ati]);
									}
									
									Crossing crossing = new Crossing(adjustedCrossingIdTuples, q, false);
									if (isSupplemented(crossing, null))
									{
										dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.IS_SUPPLEMENTED);
									}
								}

								if (pm != null)
								{
									if (isProtectedCell(queryCoordinate2, null, true, bits))
									{
										dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.PROTECTED);
									}
									if (isProtectedMember(queryCoordinate2, true, bits))
									{
										dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.PROTECTED_BY_ASSOCIATED_MEMBER);
									}
								}
								
								// Evaluated after the PROTECTED bits are set, so isWritable
								// already reflects them; all four conditions must hold.
								if ((timeWritableRollupsProtected)
								    && (dc.attributeMap.isWritable(fr, fc)) && timeWritableParent && statisticalBalanceTuple)
								{
									dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.TIME_WRITABLE_PARENT);
								}
							}

							// HELD_ROW needs a map, a hold under the current product state, and no
							// query result formula at (r,c).
							if (pm != null && this.rowColIsHeld(ps, queryCoordinate2, pm, true, bits) && (!hasQueryResultFormula(new QueryCoordinate(r, c))))
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.HELD_ROW);
							}

							if ((pm != null) && (isFormFormsetOrCubeProtected(queryCoordinate2, pm, true, bits)))
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.CELL_PROTECTED);
							}

							if ((pm != null) && (isHoldableCell(queryCoordinate2, pm, true, bits)))
							{
								dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.HOLDABLE);
							}
						}

						// Read protection is checked for every kept cell, whether or not the view
						// is writable; the value is cleared and the cell flagged.
						if (isReadProtectedCell(queryCoordinate2, pm, true, bits))
						{
							dc.value[fr, fc] = null;
							dc.attributeMap.setBit(new DataChunkCoordinate(fr, fc), DataChunkAttributeMap.IS_READ_PROTECTED);
						}

						fc++;
					}
				}
				// Mirrors the row filter test above, so fr advances exactly once per kept row.
				if (ignoreRowFilter || frowsA[r])
				{
					fr++;
				}
			}

			i.type = Chunk.ChunkType.Data;
			return i;
		}

		/// <summary>
		/// Retrieves if dealing with a multi table (writeable members & sub-tables) - To be used to
		/// determine whether a calculated member needs to be built for this view (multi-table & can't
		/// bind when no time/member attributes are found) - Descends from makeCalcMember().
		/// </summary>
		/// <param name="q">The Query.</param>
		/// <param name="qhTime">The QueryHierarchy (time).</param>
		/// <param name="writeableMemsFromFloatingTime">The array of writable members that floated near a row with a time lag to an axis.</param>
		/// <returns>True/False if dealing with a multi table.</returns>
		public bool getWriteableMembersFromFloatingTime(Query q, QueryHierarchy qhTime, out Member[] writeableMemsFromFloatingTime)
		{
			// Delegates to isFloatingTimeRuleEditable; the out array is whatever that call sets.
			writeableMemsFromFloatingTime = null;
			return this.isFloatingTimeRuleEditable(q, qhTime, out writeableMemsFromFloatingTime);
		}

		/// <inheritdoc/>
		public virtual AxisDescriptor getAxisDescriptor(QueryChunk qc)
		{
			//NOTE - Passing null
			return qc.getAxisDescriptor(this.getQuery(), null);
		}

		/// <summary>
		/// This method is called from localized
		/// to retrieve a descriptor used for requests
		/// returned from getProtectionMap().
		/// </summary>
		/// <param name="sourceCube">The source cube. If supplied, the cube used in forming
		/// the slice descriptor will be the source cube rather than the query cube object;
		/// only the ID of the query cube object is accessed. Used with table cube queries.</param>
		/// <returns>The slice descriptor corresponding to the Query.</returns>
		protected virtual SliceDescriptor getSliceDescriptor(Cube sourceCube = null)
		{
			// Without a query there is no descriptor, and null is returned.
			Query q = getQuery();
			if (q == null)
			{
				return null;
			}
			return q.getSliceDescriptor(sourceCube);
		}

		/// <summary>
		/// Returns the object that encapsulates write access/visibility protection (&amp; hold) data for a view.
		/// </summary>
		/// <param name="hiddenInfoOnly">If true, just update the hidden information (don't reparse the write access rules, etc.)</param>
		/// <param name="sliceDescriptorOverride">Optionally specify a custom, non-null slice descriptor to use for the operation.</param>
		/// <returns>The map corresponding to the view.</returns>
		public ProtectionMap getProtectionMap(bool hiddenInfoOnly = false, SliceDescriptor sliceDescriptorOverride = null)
		{
			DataProtectionInfo dpi = getProtectionInfo();
			Query q = getQuery();
			if (q == null)
			{
				return null;
			}

			// pm stays null when any step throws; the exception is traced and swallowed, so
			// callers get null both when there is no query and when the build fails.
			ProtectionMap pm = null;
			try
			{
				SliceDescriptor sd;
				if (sliceDescriptorOverride != null)
				{
					sd = sliceDescriptorOverride;
				}
				else
				{
					//Using null as sourceCube when sliceDescriptorOverride is not available
					sd = this.getSliceDescriptor(null);
				}

				// The protection-rule, visibility-rule and hold versions for the query's cube,
				// together with dpi and its bit mask, form the descriptor that the cache checks
				// against.
				List<IVersion> versions = new List<IVersion>();
				versions.Add((IVersion)book.protectionRuleVersionsByCubeId.get(q.cube.Id));
				versions.Add((IVersion)book.visibilityRuleVersionsByCubeId.get(q.cube.Id));
				versions.Add((IVersion)book.holdVersionsByCubeId.get(q.cube.Id));

				CellMetadataCache.CellMetadataDescriptor cmd = new CellMetadataCache.CellMetadataDescriptor(dpi, dpi.bitMask, versions);

				// The returned cache replaces the query's cache before the uncached part is asked
				// for.
				q.cellMetadataCache = CellMetadataCache.get(q.cellMetadataCache, sd, cmd);
				int[] sliceIndex;
				// A null result means sd is fully covered by the cache; otherwise it describes
				// only the missing part, and sliceIndex places that part within sd.
				SliceDescriptor uncachedSD = q.cellMetadataCache.getUncachedSliceDescriptor(sd, out sliceIndex);
				if (uncachedSD == null)
				{
					// No need to wait here, and getProtectionMap acts when uncached Descriptor is null.
					pm = q.cellMetadataCache.getProtectionMap(
						null, /* No cached ProtectionMap is available, so give null.*/
						null, /* Doesn't matter because ProtectionMap is null. */
						null, /* Doesn't matter because ProtectionMap is null. */
						sd,
						q,
						hiddenInfoOnly,
						false);
				}
				else
				{
					// The map is fetched only for the uncached slice and then merged with the
					// cached data into a map for the whole of sd.
					ProtectionMap partialUpdatePM = this.getProtectionMap(uncachedSD, dpi, q.cellMetadataCache, true);
					pm = q.cellMetadataCache.getProtectionMap(partialUpdatePM, uncachedSD, sliceIndex, sd, q, hiddenInfoOnly, true);
				}

				// Determine if we should log possible problems...
				if (Global.bTableCubeQuery)
				{
					// Builds a second map without the cache and only logs whether it equals pm;
					// the returned map is unchanged.
					ProtectionMap newPM = this.getProtectionMap(sd, dpi, null, false);
					Global.DebugMessage("ProtectionMap using cache and ProtectionMap not using cache comparison: " + newPM.equals(pm).ToString(), Global.DebugMessageLevel.Dev);
				}
			}
			catch (Exception e)
			{
				Global.TraceException(e, "error retrieving protection map");
			}

			return pm;
		}
	}
}
