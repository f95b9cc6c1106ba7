/*
 * Validates cell value changes and sends them to the ODCS web service, starting either from a
 * query grid (newWrite) or from explicit dimension and member ids (write). newWrite runs
 * executeWriteSteps, which for each WriteBackTuple checks the new number against the query's
 * cached previous result, checks allocation limits and collects a ClientWritebackDTO. Only when
 * every tuple passes, and the run is not a dry run, does performWriteback order the DTOs by time
 * cardinality and send them. It sends them in batches, or as a single move when an allocation
 * source member is given. After a successful send, the written values are copied into the cached
 * result and each cell is reported to the RefreshListInterface. Integer status codes from the
 * service become strings in getErrorString and then WriteBackReturn values, and stages are timed
 * with PerfTimer objects collected in an ArrayList.
 */
using System;
using System.Collections;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	public partial class WriteBack
	{
		#region - DTO -

		/// <summary>
		/// Pairs a server WritebackDTO with a time cardinality; convertClientToWritebackDTOs uses
		/// that number only as a sort key, ascending, with zero placed after all other values.
		/// </summary>
		public class ClientWritebackDTO
		{
			private int _timeCardinality;
			private Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO _WBDTO;

			public ClientWritebackDTO(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO WBDTO, int timeCardinality)
			{
				_timeCardinality = timeCardinality;
				_WBDTO = WBDTO;

			}

			public int getTimeCardinality()
			{
				return _timeCardinality;
			}

			public Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO getWBDTO()
			{
				return _WBDTO;
			}

		}
		#endregion - DTO -

		#region - result enums -

		/// <summary>
		/// Outcomes of a write; only Succeeded means the value was sent and accepted.
		/// FailedDryRunSucceeded is what a dry run returns when every check passed and nothing was
		/// sent.
		/// </summary>
		public enum WriteBackReturn
		{
			FailedCantUpdateForm = 0,
			Succeeded = 1,
			FailedReadOnly = 2,
			FailedNoValueChange = 3,
			FailedBadParams = 4,
			FailedNoXRate = 5,
			FailedNoValue = 6,
			FailedUnknown = 7,
			FailedNoAllocatePool = 8,
			FailedValueExceedsAllocatePool = 9,
			FailedAllocationValueFlippedSign = 10,
			FailedDryRunSucceeded = 11
		}

		#endregion - result enums -

		/// <summary>
		/// Status codes returned by executeBatchWriteback and executeMove; getErrorString maps them
		/// to message constants, and performWriteback maps those strings back to WriteBackReturn
		/// values.
		/// </summary>
		private const int OK = 0;
		private const int ERROR_INVALID_VALUE = 1;
		private const int ERROR_ODCS = 2;
		private const int ERROR_NAN = 3;
		private const int ERROR_EXCHANGE_RATE = 4;
		private const int ERROR_UNKNOWN = 5;

		#region - WriteBackTuple -

		/// <summary>
		/// One cell to write: its coordinate in the query result grid, the raw new value (double,
		/// decimal or null), and a flag that is passed through to query.isWriteable.
		/// </summary>
		public struct WriteBackTuple
		{
			private QueryCoordinate _qcoord;
			private Object _newValue;
			private bool _forceWrite;

			public QueryCoordinate getQueryCoordinate()
			{
				return _qcoord;
			}

			public int getRow()
			{
				return _qcoord.row;
			}

			public int getColumn()
			{
				return _qcoord.column;
			}

			public Object getNewValue()
			{
				return _newValue;
			}

			public bool getForceWrite()
			{
				return _forceWrite;
			}

			public WriteBackTuple(QueryCoordinate qcoord, Object newValue, bool forceWrite)
			{
				_newValue = newValue;
				_forceWrite = forceWrite;
				_qcoord = qcoord;
			}
		}
		#endregion - WriteBackTuple -

		/// <summary>
		/// Prints each collected timer in the order it was added to the list.
		/// </summary>
		private static void DisplayPerfTimer(ArrayList ptAL)
		{
			foreach (PerfTimer pt in ptAL)
			{
				pt.display();
			}
		}

		/// <summary>
		/// Validates one cell edit and converts it to double. It returns FailedReadOnly if the cell
		/// isn't writeable, FailedBadParams for non-numeric values or a NaN cached value, and
		/// FailedNoValueChange when old and new agree exactly or within 1e-10. A null new value is
		/// treated as 0. If the cell already holds 0, the result is Succeeded with newValueNull
		/// still true, which makes executeWriteSteps stop without writing; otherwise the zero is a
		/// real edit, e.g. old 5 and new null give nv 0 and Succeeded.
		/// </summary>
		private static WriteBackReturn checkNewNumberValid(Query query, QueryCoordinate qcoord, Object newValue, out double nv, out double oldValue, out bool newValueNull, bool forcewrite)
		{
			WriteBackReturn ret = WriteBackReturn.Succeeded;
			// The out values are set to NaN first, so every early return leaves them defined; the
			// caller stores them into oldValues and written.
			nv = Double.NaN;
			oldValue = Double.NaN;
			newValueNull = false;

			if (!query.isWriteable(qcoord, forcewrite))
			{
				return WriteBackReturn.FailedReadOnly;
			}

			if (newValue == null)
			{
				Global.DebugMessage(Constants.WriteBack_Null_Value, Global.DebugMessageLevel.Warn);
				newValue = 0d;
				newValueNull = true;
			}

			if (!(newValue is double) && !(newValue is decimal))
			{
				return WriteBackReturn.FailedBadParams;
			}

			// The cached result is a flat row-major array, e.g. with shape[1] = 4 columns, row 2
			// column 3 sits at index 2*4+3 = 11.
			int numCols = ((Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.OLAPResultSetClient)query.previousResult).shape[1];
			oldValue = (double)((Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.OLAPResultSetClient)query.previousResult).results[qcoord.row * numCols + qcoord.column];

			if (Double.IsNaN(oldValue))
			{
				return WriteBackReturn.FailedBadParams;
			}

			// If it's a decimal put it in the newValue decimal variable and compare, 
			if (newValue is decimal)
			{
				// Compare the decimal values
				if (!Double.IsNaN(oldValue))
				{
					// Convert.ToDecimal rounds the double to 15 significant digits, so a stored
					// 0.1 and an entered 0.1m compare equal here even though the double is not
					// exactly 0.1.
					decimal dOldValue = Convert.ToDecimal(oldValue);
					if (dOldValue == (decimal)newValue)
					{
						return WriteBackReturn.FailedNoValueChange;
					}
				}
				nv = decimal.ToDouble((decimal)newValue);
			}
			else
				nv = (double)newValue;

			// After conversion, exact or near equality counts as no change, except for the null
			// case, which reports Succeeded so the caller can stop quietly.
			if (oldValue == nv)
			{
				if (newValueNull == true)
					return WriteBackReturn.Succeeded;
				else
					return WriteBackReturn.FailedNoValueChange;
			}
			else if (System.Math.Abs(oldValue - nv) < 1e-10)
			{
				Global.DebugMessage("*** WRITEBACK *** Old value and new value are not equal but are within tolerance " +
									"-- considering them equal.", Global.DebugMessageLevel.Warn);
				if (newValueNull == true)
					return WriteBackReturn.Succeeded;
				else
					return WriteBackReturn.FailedNoValueChange;
			}
			else
			{
				// The null-turned-zero differs from the old value, so it is cleared and treated as
				// an ordinary edit to be written.
				newValueNull = false;
			}

			if (Double.IsNaN(nv))
			{
				return WriteBackReturn.FailedBadParams;
			}

			return ret;
		}

		/// <summary>
		/// Applies only when allocateSourceMember is non-null and returns Succeeded otherwise. A
		/// change may not cross zero, and growing the magnitude must fit within a pool of the same
		/// sign. E.g. pool 100, old 20, new 50: delta 30 passes; new 150: delta 130 exceeds the
		/// pool. Shrinking, such as new 10, skips the pool check, and an old value of 0 has no sign
		/// so it never fails the flip test.
		/// </summary>
		private static WriteBackReturn allocationCheck(Member allocateSourceMember, double allocatePool, double newValue, double oldValue)
		{

			if (allocateSourceMember != null)
			{
				if (Double.IsNaN(allocatePool))
				{
					return WriteBackReturn.FailedBadParams;
				}

				// can't go from positive to negative or vice versa when allocating value
				if (((newValue > 0) && (oldValue < 0)) || ((newValue < 0) && (oldValue > 0)))
				{
					return WriteBackReturn.FailedAllocationValueFlippedSign;
				}

				if (((newValue > 0) && (newValue > oldValue)) || ((newValue < 0) && (newValue < oldValue)))
				{
					if (allocatePool == 0)
					{
						return WriteBackReturn.FailedNoAllocatePool;
					}

					double delta = newValue - oldValue;

					// Negative pools mirror the positive case, e.g. pool -100, old -20, new -50
					// gives delta -30 and passes, while new -150 gives delta -130, below the pool.
					if (((allocatePool > 0) && ((delta < 0) || (delta > allocatePool))) ||
						((allocatePool < 0) && ((delta > 0) || (delta < allocatePool))))
					{
						// trying to allocate more than source has, return an error
						return WriteBackReturn.FailedValueExceedsAllocatePool;
					}
				}
			}

			return WriteBackReturn.Succeeded;
		}

		/// <summary>
		/// Ids of time members a query cell may write to: leaf, server-side, non-virtual members of
		/// the query's time hierarchy, deduplicated in first-seen order. If time isn't a query
		/// hierarchy, the single write-default member is used. With no default, or no query
		/// members, it falls back to the cube overload, and it returns an empty array when there is
		/// no cube or time hierarchy.
		/// </summary>
		private static int[] getWriteableTimeMemberIds(Query query)
		{
			if (query == null || query.cube == null)
				return new int[0];

			Hierarchy timeHierarchy = query.cube.getTimeHierarchy();
			if (timeHierarchy == null)
				return new int[0];

			QueryHierarchy qh = query.getQueryHierarchy(timeHierarchy.dimensionTypeId);

			if (qh == null)
			{
				Member defaultTimeMember = query.getWriteDefaultMember(timeHierarchy.dimensionTypeId);
				if (defaultTimeMember == null)
				{
					// use all time members
					return getWriteableTimeMemberIds(query.cube);
				}
				return new int[] { defaultTimeMember.Id };
			}

			// else it's a QueryHierarchy so use the members to determine the server writeable time members
			Member[] queryMembers = qh.getHierarchyMembersFlat(query.cube, query);

			if (queryMembers == null || queryMembers.Length <= 0)
			{
				// use all time members
				return getWriteableTimeMemberIds(query.cube);
			}

			ArrayList timeIdAL = new ArrayList();

			// Each filter skips a member: parents, non-server members, virtual members, and ids
			// already collected.
			foreach (Member m in queryMembers)
			{
				if (timeHierarchy.hasChildren(m))
					continue;
				if (!m.isServer())
					continue;
				if (m.isVirtual())
					continue;
				if (timeIdAL.Contains(m.Id))
					continue;

				timeIdAL.Add(m.Id);
			}

			// ToArray(typeof(int)) works because the list holds only boxed int ids.
			return (int[])timeIdAL.ToArray(typeof(int));
		}

		/// <summary>
		/// Cube-wide fallback that prefers the hierarchy's leafMembers array, returned as is
		/// without the server and virtual filters. Otherwise it filters the members from
		/// getMembers(true, false) the same way as the query overload.
		/// </summary>
		private static int[] getWriteableTimeMemberIds(Cube cube)
		{
			if (cube == null)
				return new int[0];

			Hierarchy timeHierarchy = cube.getTimeHierarchy();
			if (timeHierarchy == null)
				return new int[0];

			if (timeHierarchy.leafMembers != null && timeHierarchy.leafMembers.Length > 0)
				return timeHierarchy.leafMembers;

			Member[] timeMembers = timeHierarchy.getMembers(true, false);
			if (timeMembers == null || timeMembers.Length <= 0)
				return new int[0];

			ArrayList timeIdAL = new ArrayList();

			foreach (Member m in timeMembers)
			{
				if (timeHierarchy.hasChildren(m))
					continue;
				if (!m.isServer())
					continue;
				if (m.isVirtual())
					continue;
				if (timeIdAL.Contains(m.Id))
					continue;

				timeIdAL.Add(m.Id);
			}

			return (int[])timeIdAL.ToArray(typeof(int));
		}

		/// <summary>
		/// Returns the server DTOs ordered by ascending time cardinality using an insertion sort,
		/// with zero-cardinality entries appended last in input order. E.g. cardinalities 3,1,0,2
		/// build [3], then [1,3], then set 0 aside, then [1,2,3], giving 1,2,3,0.
		/// </summary>
		private static Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[] convertClientToWritebackDTOs(ArrayList cwbDTOAL)
		{
			Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[] wbDTOArray = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[cwbDTOAL.Count];
			ArrayList sortedClientWritebackDTOAL = new ArrayList();
			ArrayList timlessClientWritebackDTOAL = new ArrayList();

			// sort the writeback DTOs from least writeable time members to most writeable time members
			// when we send the writebacks to ODCS in this order, each writeback after the first should
			// already have propagate totals calculated and thus not need recalculation
			foreach (ClientWritebackDTO cwbDTO in cwbDTOAL)
			{
				// separate the ones with no time members into a separate AL so that we
				// don't accidentally put them in front of something with a time member assigned.
				if (cwbDTO.getTimeCardinality() == 0)
					timlessClientWritebackDTOAL.Add(cwbDTO);
				// else insert into sortedClientWritebackDTOAL in order
				else if (sortedClientWritebackDTOAL.Count <= 0)
					sortedClientWritebackDTOAL.Add(cwbDTO);
				else
				{
					IEnumerator sortEnum = sortedClientWritebackDTOAL.GetEnumerator();
					int index = 0;
					bool insertBefore = false;
					while (sortEnum.MoveNext() && insertBefore == false)
					{
						ClientWritebackDTO cswbDTO = (ClientWritebackDTO)sortEnum.Current;

						// Strict less-than keeps equal cardinalities in arrival order.
						if (cwbDTO.getTimeCardinality() < cswbDTO.getTimeCardinality())
							insertBefore = true;
						else
							index++;
					}

					if (insertBefore)
						sortedClientWritebackDTOAL.Insert(index, cwbDTO);
					else
						sortedClientWritebackDTOAL.Add(cwbDTO);
				}
			}

			if (timlessClientWritebackDTOAL.Count > 0)
				sortedClientWritebackDTOAL.AddRange(timlessClientWritebackDTOAL);

			// The sorted list holds exactly the input entries, so every slot of the array sized
			// from cwbDTOAL.Count is filled.
			IEnumerator wbEnum = sortedClientWritebackDTOAL.GetEnumerator();
			for (int i = 0; i < wbDTOArray.Length; i++)
			{
				if (wbEnum.MoveNext())
				{
					ClientWritebackDTO cwbDTO = (ClientWritebackDTO)wbEnum.Current;
					wbDTOArray[i] = cwbDTO.getWBDTO();
				}
			}

			return wbDTOArray;
		}

		/// <summary>
		/// Leaves negative ids, a missing cube or hierarchy, and unknown members unchanged; a
		/// target-hierarchy member that has children is returned negated, e.g. 42 becomes -42.
		/// </summary>
		private static int getAllocationDestinationMemberId(Cube cube, int destinationMbrId)
		{
			if (destinationMbrId < 0)
				return destinationMbrId;

			if (cube == null)
				return destinationMbrId;

			Hierarchy h = cube.getTargetHierarchy();

			if (h == null)
				return destinationMbrId;

			Member m = h.getMember(destinationMbrId);

			if (m == null)
				return destinationMbrId;

			if (h.hasChildren(m))
				return destinationMbrId * -1;

			return destinationMbrId;
		}

		/// <summary>
		/// Sends the collected DTOs and, on success, updates caches. Without an allocation source
		/// member it calls executeBatchWriteback; with one it sends only the first DTO as an
		/// executeMove. Any exception, including one from the service call, is logged and reported
		/// as FailedBadParams.
		/// </summary>
		private static WriteBackReturn performWriteback(Query query, Member allocateSourceMember, int currency, WriteBackTuple[] wbt, double[] written, ArrayList cwbDTOAL, RefreshListInterface bui)
		{
			Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[] newWb = convertClientToWritebackDTOs(cwbDTOAL);

			Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.ODCSWebService odcs = query.cube.serverProvider.getODCS();
			Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SecurityDTO securityDTO = query.cube.serverProvider.getSecurityDTO();

			try
			{
				string errorString;
				if (allocateSourceMember == null)
				{
					int ret = -1;

					// Batches of 1000. For 2500 DTOs, i 0-999 fill newWbGroup, which is sent at i
					// 999, and the same happens at 1999. Then 500 remain, fewer than GROUPSIZE, so
					// i 2000-2499 go into the 500-slot remainder at i % 1000, which is sent at the
					// last index.
					int GROUPSIZE = 1000;
					if (newWb.Length > GROUPSIZE)
					{
						Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[] newWbGroup = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[GROUPSIZE];
						Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[] newWbGroupRemainder = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO[newWb.Length % GROUPSIZE];
						int writtenCells = 0;
						int writeGroups = (newWb.Length / GROUPSIZE) + 1;
						int currentGroup = 0;

						for (int i = 0; i < newWb.Length; i++)
						{
							if ((newWb.Length - writtenCells) < GROUPSIZE)
							{
								newWbGroupRemainder[i % GROUPSIZE] = newWb[i];

								if (i == (newWb.Length - 1))
								{
									Global.DebugMessage("Writing the last group...", Global.DebugMessageLevel.Info);
									int groupRet = odcs.executeBatchWriteback(newWbGroupRemainder, currency, securityDTO);
									// ret keeps the first non-OK group code; later groups are
									// still sent but can't overwrite it.
									if (ret == -1 || ret == OK)
										ret = groupRet;
									writtenCells += newWbGroupRemainder.Length;
								}
							}
							else
							{
								// newWbGroup is reused for each full batch and overwritten slot by
								// slot after each send.
								newWbGroup[i % GROUPSIZE] = newWb[i];

								if ((i % GROUPSIZE) == (GROUPSIZE - 1))
								{
									currentGroup++;
									Global.DebugMessage("Writing group: " + currentGroup + " of " + writeGroups, Global.DebugMessageLevel.Info);
									int groupRet = odcs.executeBatchWriteback(newWbGroup, currency, securityDTO);
									if (ret == -1 || ret == OK)
										ret = groupRet;
									writtenCells += newWbGroup.Length;
								}
							}
						}
					}
					else
						ret = odcs.executeBatchWriteback(newWb, currency, securityDTO);

					errorString = getErrorString(ret);
				}
				else
				{
					// The allocation dimension is removed from the dimension, member and
					// read-member lists at the same index, and the member taken out becomes the
					// move destination. If the dimension is absent, IndexOf returns -1 and
					// RemoveAt throws, which ends in FailedBadParams through the catch.
					Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO wbDTO = (Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.WritebackDTO)newWb.GetValue(0);
					ArrayList dimAL = new ArrayList(wbDTO.dimensionIds);
					ArrayList memAL = new ArrayList(wbDTO.memberIds); //Dim members
					ArrayList writeMemAL = new ArrayList(wbDTO.readMemberIds);
					int allocateDimId = allocateSourceMember.dimensionDTO.ID;
					int allocateIndex = dimAL.IndexOf(allocateDimId);
					dimAL.RemoveAt(allocateIndex);
					int destinationMemberId = (int)memAL[allocateIndex];
					memAL.RemoveAt(allocateIndex);
					writeMemAL.RemoveAt(allocateIndex);

					destinationMemberId = getAllocationDestinationMemberId(query.cube, destinationMemberId);

					// The source member id is passed as its absolute value, so a negated id is
					// sent as the positive one.
					int ret = odcs.executeMove(query.cube.serverProvider.getTPI().getFormSetId(),
												allocateDimId, //dimension of sourceMemberId
												System.Math.Abs(allocateSourceMember.Id), //allocation source member id
												wbDTO.newValue, // new number
												wbDTO.oldValue, // old number
												currency,
												destinationMemberId,
												wbDTO.VCube,
												wbDTO.factSetId,
												(int[])dimAL.ToArray(typeof(int)),
												(int[])memAL.ToArray(typeof(int)),
												(int[])writeMemAL.ToArray(typeof(int)),
												wbDTO.calculatedFmObjectId,
												wbDTO.writeableTimeMemberIds,
												securityDTO);
					errorString = getErrorString(ret);
				}

				// Builds a space-separated list of the new values, used only in the log line.
				string writtenString = "";
				for (int i = 0; i < written.Length; i++)
				{
					if (i > 0)
						writtenString += " ";

					writtenString += written[i];
				}

				Global.DebugMessage("Writeback (" + writtenString + ") result: " + errorString, Global.DebugMessageLevel.Info);

				// Comparisons ignore case; any string other than the OK message is a failure, with
				// unrecognised strings mapped to FailedUnknown.
				if (errorString.ToUpper().CompareTo(Constants.WriteBack_No_XRate.ToUpper()) == 0)
					return WriteBackReturn.FailedNoXRate;

				if (errorString.ToUpper().CompareTo(Constants.WriteBack_No_Value.ToUpper()) == 0)
					return WriteBackReturn.FailedNoValue;

				if (errorString.ToUpper().CompareTo(Constants.WriteBack_Unknown_Error.ToUpper()) == 0)
					return WriteBackReturn.FailedUnknown;

				if (errorString.ToUpper().CompareTo(Constants.WriteBack_OK.ToUpper()) != 0)
					return WriteBackReturn.FailedUnknown;

				// Each written value replaces its cached cell, so a later edit of the same cell is
				// compared against what was sent; wbt and written share indices.
				int numCols = ((Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.OLAPResultSetClient)query.previousResult).shape[1];
				for (int i = 0; i < wbt.Length; i++)
				{
					bui.updateRefreshList(query, wbt[i].getQueryCoordinate());
					((Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.OLAPResultSetClient)query.previousResult).results[wbt[i].getRow() * numCols + wbt[i].getColumn()] = written[i];
				}
			}
			catch (Exception e)
			{
				Global.TraceException(e, "Writeback Exception", Global.DebugMessageLevel.Error);
				return WriteBackReturn.FailedBadParams;
			}

			return WriteBackReturn.Succeeded;
		}

		/// <summary>
		/// Runs three steps per tuple in order: number validation, allocation check, and building
		/// the DTO with retrieveWBDTO. The first step that doesn't return Succeeded stops all
		/// remaining tuples and becomes wbRet. The send happens only when all tuples passed and no
		/// null-unchanged case stopped processing; a dry run returns FailedDryRunSucceeded instead.
		/// </summary>
		private static void executeWriteSteps(ArrayList perfTimerAL, out WriteBackReturn wbRet, Query query, WriteBackTuple[] wbt, Member allocateSourceMember, double allocatePool, bool dryRun, out double[] oldValues, out double[] written, RefreshListInterface bui)
		{
			bool continueProcessing = true;
			wbRet = WriteBackReturn.Succeeded;

			PerfTimer pt1 = new PerfTimer("   Of that, {0} seconds was spent validating the new number");
			perfTimerAL.Add(pt1);
			PerfTimer pt4 = new PerfTimer("   Of that, {0} seconds was spent validating Allocation");
			perfTimerAL.Add(pt4);
			PerfTimer pt2 = new PerfTimer("   Of that, {0} seconds was spent preparing the writeback arguments.");
			perfTimerAL.Add(pt2);
			PerfTimer pt3 = new PerfTimer("   Of that, {0} seconds was spent performing the writeback.");
			perfTimerAL.Add(pt3);

			// retrieveWBDTO overwrites currency for each tuple, so the last tuple's value is used
			// for the whole send; it stays -1 when wbt is empty.
			int currency = -1;
			oldValues = new double[wbt.Length];
			written = new double[wbt.Length];

			ArrayList cwbDTOAL = new ArrayList();

			const int steps = 3;

			for (int i = 0; i < wbt.Length && continueProcessing != false; i++)
			{
				for (int j = 0; j < steps && continueProcessing != false; j++)
				{
					WriteBackReturn ret = WriteBackReturn.Succeeded;
					switch (j)
					{
						case 0:
							/*
							 * Check that essential data exists and may be imported into the data object.
							 */
							bool newValueNull = false;
							oldValues[i] = Double.NaN;
							written[i] = Double.NaN;
							double oldValue = Double.NaN;
							double newValueDouble = Double.NaN;

							pt1.start();
							ret = checkNewNumberValid(query, wbt[i].getQueryCoordinate(), wbt[i].getNewValue(), out newValueDouble, out oldValue, out newValueNull, wbt[i].getForceWrite());
							pt1.end();

							oldValues[i] = oldValue;
							written[i] = newValueDouble;

							// A null new value matching the cached value returns Succeeded, and
							// clearing continueProcessing ends the loop without a send while wbRet
							// stays Succeeded, with written[i] = 0.
							if (ret == WriteBackReturn.Succeeded)
							{
								if (newValueNull == true)
								{
									// It may be valid to stop processing, so give control back to our outer wb code
									continueProcessing = false;
								}
							}

							break;
						case 1:
							pt4.start();
							// Check that the the allocation pool and change are valid
							ret = allocationCheck(allocateSourceMember, allocatePool, written[i], oldValues[i]);

							pt4.end();

							break;

						case 2:
							ClientWritebackDTO cwbDTO = null;

							pt2.start();

							/*
							 * Check that the data in the data object is complete an valid to send to the database
							 */
							ret = retrieveWBDTO(query, wbt[i].getQueryCoordinate(), written[i], oldValues[i], out currency, out cwbDTO);

							// Added even when retrieveWBDTO fails; in that case wbRet is set and
							// no send occurs.
							cwbDTOAL.Add(cwbDTO);

							pt2.end();


							break;
					}

					if (ret != WriteBackReturn.Succeeded)
					{
						continueProcessing = false;
						wbRet = ret;
					}
				}
			}

			if (wbRet == WriteBackReturn.Succeeded)
			{
				if (continueProcessing == true)
				{
					if (dryRun == false)
					{
						pt3.start();
						wbRet = performWriteback(query, allocateSourceMember, currency, wbt, written, cwbDTOAL, bui);
						pt3.end();
					}
					else
						wbRet = WriteBackReturn.FailedDryRunSucceeded;
				}
			}
		}
		
		/// <summary>
		/// Public entry point for grid edits. oldValues and written are always sized to wbt.Length,
		/// and entries for tuples never reached stay 0. The overall timer is added first, so it
		/// prints before the breakdown.
		/// </summary>
		public static WriteBackReturn newWrite(Query query, WriteBackTuple[] wbt, Member allocateSourceMember, double allocatePool, bool dryRun, out double[] oldValues, out double[] written, RefreshListInterface bui)
		{
			WriteBackReturn wbRet = WriteBackReturn.Succeeded;

			string logName = "";
			if (dryRun)
				logName = " Dry Run ";

			ArrayList timerAL = new ArrayList();
			PerfTimer pt = new PerfTimer("Writeback (Query" + logName + ") completed in {0} seconds.");
			timerAL.Add(pt);
			pt.start();

			executeWriteSteps(timerAL,out wbRet, query, wbt, allocateSourceMember, allocatePool, dryRun, out oldValues, out written, bui);

			pt.end();
			DisplayPerfTimer(timerAL);

			return wbRet;
		}

		#region - REST API Write Support -

		/// <summary>
		/// Writes one cell given by dimension and member ids. Checks run in order: equality, NaN
		/// old, NaN new, 1e-10 tolerance, cube, server provider, tuples, editability, and each
		/// failure prints the timers and returns. NaN == NaN is false, so NaN inputs pass the first
		/// test and are caught by the IsNaN tests.
		/// </summary>
		public static WriteBackReturn write(ServerProviderInterface serverProvider, Cube cube, int[] dims, int[] mems, double oldValue, double newValue, Member allocateSourceMember, double allocatePool, bool dryRun, RefreshListInterface bui)
		{
			ArrayList perfAL = new ArrayList();

			PerfTimer ptTotalWrite = new PerfTimer("Writeback (CDAPut) completed in {0} seconds.");
			ptTotalWrite.start();

			PerfTimer ptSanityCheck = new PerfTimer("   Of that, {0} seconds was spent validating the new number");
			perfAL.Add(ptSanityCheck);

			PerfTimer ptCubeStateCheck = new PerfTimer("   Of that, {0} seconds was spent checking the cube state.");
			perfAL.Add(ptCubeStateCheck);

			PerfTimer ptPrepareWBArgs = new PerfTimer("   Of that, {0} seconds was spent preparing the writeback arguments.");
			perfAL.Add(ptPrepareWBArgs);

			PerfTimer ptDoWB = new PerfTimer("   Of that, {0} seconds was spent performing the writeback.");
			perfAL.Add(ptDoWB);

			ptSanityCheck.start();
			if (oldValue == newValue)
			{
				ptSanityCheck.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedNoValueChange;
			}

			if (Double.IsNaN(oldValue))
			{
				ptSanityCheck.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedBadParams;
			}

			if (Double.IsNaN(newValue))
			{
				ptSanityCheck.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedBadParams;
			}

			if (System.Math.Abs(oldValue - newValue) < 1e-10)
			{
				Global.DebugMessage("*** WRITEBACK *** Old value and new value are not equal but are within tolerance " +
									"-- considering them equal.", Global.DebugMessageLevel.Warn);
				ptSanityCheck.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedNoValueChange;
			}

			ptSanityCheck.end();


			ptCubeStateCheck.start();

			if (cube == null)
			{
				ptCubeStateCheck.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedBadParams;
			}

			ptCubeStateCheck.end();


			ptPrepareWBArgs.start();

			if (serverProvider == null)
			{
				ptPrepareWBArgs.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedBadParams;
			}

			TupleHM[] tuples = cube.getTuples(dims, mems);

			if (tuples == null)
			{
				ptPrepareWBArgs.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedBadParams;
			}

			if (cube.getCellWriteability(tuples) != Cube.WRITEABILITY_EDITABLE)
			{
				ptPrepareWBArgs.end();
				ptTotalWrite.end();
				DisplayPerfTimer(perfAL);
				return WriteBackReturn.FailedReadOnly;
			}

			// Dimensions the caller didn't give are filled from each server hierarchy, its write
			// default into the write list and its read default into the read list. E.g. dims [3,7]
			// and mems [11,12] with server hierarchy 9 missing give dims [3,7,9], write members
			// [11,12,w] and members [11,12,r].
			ArrayList dimIdAL = new ArrayList(dims);
			ArrayList writeMemAL = new ArrayList(mems);
			ArrayList memAL = new ArrayList(mems);

			foreach (Hierarchy h in cube.hierarchies)
			{
				if (!h.isServer())
					continue;

				if (!dimIdAL.Contains(h.dimensionDTO.ID))
				{
					dimIdAL.Add(h.dimensionDTO.ID);
					writeMemAL.Add(h.getWriteDefault().Id);
					memAL.Add(h.getReadDefault().Id);
				}
			}

			ptPrepareWBArgs.end();


			ptDoWB.start();

			// Delegates to the ten-argument overload; argument order is dimension ids, then write
			// members, then read members.
			WriteBackReturn ret = write(serverProvider, cube,
											(int[])dimIdAL.ToArray(typeof(int)), // dimension ids, first
											(int[])writeMemAL.ToArray(typeof(int)), // then write members,
											(int[])memAL.ToArray(typeof(int)), // then regular members,
											oldValue, // old number,
											newValue, // new number,
											allocateSourceMember, // can be null
											allocatePool,
											(TupleHM[])null,
											dryRun);

			// On success the whole cube, by its code, is marked for refresh instead of individual
			// cells.
			if (ret == WriteBackReturn.Succeeded)
				bui.updateRefreshListOnCDAPut(cube.Code);

			ptDoWB.end();

			ptTotalWrite.end();
			DisplayPerfTimer(perfAL);

			return ret;
		}

		#region - REST API Helper Stuff -

		/// <summary>
		/// Codes 1, 2 and 5, and any unlisted code, all map to the unknown-error string; 3 maps to
		/// no value, 4 to no exchange rate, and only 0 to OK.
		/// </summary>
		private static string getErrorString(int errorCode)
		{
			string ret = "";
			switch (errorCode)
			{
				case OK:
					ret = Constants.WriteBack_OK;
					break;

				case ERROR_INVALID_VALUE:
					ret = Constants.WriteBack_Unknown_Error;
					break;

				case ERROR_ODCS:
					ret = Constants.WriteBack_Unknown_Error;
					break;

				case ERROR_NAN:
					ret = Constants.WriteBack_No_Value;
					break;

				case ERROR_EXCHANGE_RATE:
					ret = Constants.WriteBack_No_XRate;
					break;

				case ERROR_UNKNOWN:
					ret = Constants.WriteBack_Unknown_Error;
					break;

				default:
					ret = Constants.WriteBack_Unknown_Error;
					break;
			}

			return ret;
		}
		#endregion - REST API Helper Stuff -

		#endregion - REST API Write Support -
	}
}
