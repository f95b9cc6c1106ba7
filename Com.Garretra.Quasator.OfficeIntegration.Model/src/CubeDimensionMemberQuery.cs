/*
 * Batches lookups of dimension and member codes into server ids for one cube, using a cache of
 * earlier answers shared through a Hashtable. Callers get one query per cube through fetch and
 * register each dimension/member code pair with addDMRequest, which returns a
 * TupleDimensionMemberQuery holding that pair's dimension and member positions. They then call
 * execute, after which the tuple's properties read ids from the stored responses by those
 * positions. getDimensionMemberIds serves what it can from the Hashtable, asks the server for the
 * rest in one call, and writes the answers back to the Hashtable.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	using DimensionMemberIdRequest = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimensionMemberIdRequest;
	using DimensionMemberIdResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimensionMemberIdResponse;

	/// <summary>
	/// Should really be named:
	///
	/// CubeHierarchyMemberQuery
	///
	/// But hierarchies were called something else at one time,
	/// and even the ODCS API has yet to officially adopt
	/// that name.
	///
	/// Though instances of this class are generated
	/// initially to take advantage of just-in-time
	/// creation, instances are usually "connected"
	/// to a Cube object (meaning, all hierarchies defined
	/// each have access to the cube for their dimensions
	/// and members (before modification)).
	/// </summary>
	internal class CubeDimensionMemberQuery
	{
		/// <summary>
		/// _dmirqs and _dmirps are parallel: the response at a position answers the request at the
		/// same position, and that position is the dimensionIdx kept by tuples.
		/// </summary>
		private Cube _cube;

		private DimensionMemberIdRequest[] _dmirqs;

		private DimensionMemberIdResponse[] _dmirps;

		/// <summary>
		/// A cache shared by every query given the same Hashtable. Keys are the as-of value, a
		/// separator and the dimension code, plus a separator and member code for members.
		/// Dimension keys hold DimensionMemberIdResponse objects and member keys hold boxed int
		/// ids.
		/// </summary>
		private Hashtable _htCDA;

        /// <summary>
        /// Per request, maps each member code added so far to its position in the memberCodes array
        /// that execute builds, while _dictMemberCodeCountByDMIRQ holds the next free position.
        /// execute clears both, so every addDMRequest call must come before it.
        /// </summary>
        private Dictionary<DimensionMemberIdRequest, Dictionary<string, int>> _dictMemberCodeIndexByDMIRQ =
            new Dictionary<DimensionMemberIdRequest, Dictionary<string, int>>();

        private Dictionary<DimensionMemberIdRequest, int> _dictMemberCodeCountByDMIRQ =
            new Dictionary<DimensionMemberIdRequest, int>();

		public CubeDimensionMemberQuery(Hashtable htCDA)
		{
			_htCDA = htCDA;
		}

		/// <summary>
		/// Unless you know better, this is the preferred method
		/// for creating and referencing CubeDimensionMemberQuery
		/// objects.
		/// </summary>
		public static CubeDimensionMemberQuery fetch(Cube c, ArrayList cubeQueries, Hashtable htCDA)
		{
			// Returns the first query in cubeQueries whose cube has the same Id as c, so a list
			// built only through this method holds at most one query per cube. A new query is
			// added to the list only when the list isn't null.
			CubeDimensionMemberQuery cubeQuery = null;

			if (cubeQueries != null && cubeQueries.Count > 0)
			{
				foreach (object o in cubeQueries)
				{
					cubeQuery = (CubeDimensionMemberQuery) o;

					if (cubeQuery._cube.Id == c.Id)
					{
						return cubeQuery;
					}
				}
			}

			cubeQuery = new CubeDimensionMemberQuery(htCDA);
			cubeQuery._cube = c;
			if (cubeQueries != null)
				cubeQueries.Add(cubeQuery);

			return cubeQuery;
		}

        // Strip off the virtual child if there is one
        // Method created when virtual children were implemented.

        private string getMemberCode(string member)
        {
            // Trims the code, then removes the virtual-child suffix when the code ends with it in
            // any letter case, so a code and its virtual child map to the same member entry.
            string memberCode = member.Trim();
            if (memberCode.ToUpper().EndsWith(Constants.VirtualChild_Suffix.ToUpper()))
            {
                memberCode = memberCode.Substring(0, memberCode.Length - Constants.VirtualChild_Suffix.Length);
            }
            return memberCode;
        }

		/// <summary>
		/// Adds a request for dimension and member information to 
		/// this query.
		/// 
		/// Returns a TupleDimensionMemberQuery object that can be
		/// used to retrieve requested dimension and member information
		/// from the respective methods against this CubeDimensionMemberQuery
		/// object, after execute() obtains it from the server.
		/// </summary>
		/// <param name="dimension">Dimension to locate</param>
		/// <param name="member">Member to locate</param>
		/// <returns>An object referencing the
		/// dimension and member to query, for retrieving information</returns>
		public TupleDimensionMemberQuery addDMRequest(string dimension, string member)
		{
			int dimensionIdx = -1;
            int memberIdx = -1;

            string memberCode = this.getMemberCode(member);

			DimensionMemberIdRequest dmirq = null;
			if (_dmirqs != null && _dmirqs.Length > 0)
			{
				for (int i = 0; i < _dmirqs.Length; i++)
				{
					DimensionMemberIdRequest iDmirq = _dmirqs[i];

					// Dimension codes match ignoring case, and member codes are keyed with a
					// case-insensitive comparer, so repeats share one position. Example: (Acct,
					// A1) gives (0, 0), (ACCT, a1) again gives (0, 0), (Acct, A2) gives (0, 1) and
					// (Entity, E1) gives (1, 0).
					if (iDmirq.dimensionCode.ToUpper().CompareTo(dimension.ToUpper()) == 0)
					{
						dimensionIdx = i;

                        bool foundIt = false;
                        if (_dictMemberCodeIndexByDMIRQ.ContainsKey(iDmirq) &&
                            _dictMemberCodeIndexByDMIRQ[iDmirq].ContainsKey(memberCode))
                        {
                            memberIdx = _dictMemberCodeIndexByDMIRQ[iDmirq][memberCode];
                            foundIt = true;
                        }
                        if (!foundIt)
                        {
                            int c = _dictMemberCodeCountByDMIRQ[iDmirq];
                            memberIdx = c;
                            _dictMemberCodeIndexByDMIRQ[iDmirq].Add(memberCode, memberIdx);
                            c++;
                            _dictMemberCodeCountByDMIRQ[iDmirq] = c;
                        }

						dmirq = iDmirq;
						break;
					}
				}
			}

			if (dmirq == null)
			{
				dmirq = new DimensionMemberIdRequest();
				dmirq.asofDateTime = - 1;
				// The as-of value comes from the first cube hierarchy whose dimension code matches
				// exactly, case included; with no cube or no match it stays -1.
				if (_cube != null)
				{
					foreach (Hierarchy h in _cube.hierarchies)
					{
						if (h.dimensionDTO.code.CompareTo(dimension) == 0)
						{
							dmirq.asofDateTime = h.asof;
							break;
						}
					}
				}
				dmirq.dimensionCode = dimension;
				// memberCodes stays null here; execute fills it from the member position map.
				dmirq.memberCodes = null;

				ArrayList experimental;
                if (_dmirqs == null)
                    experimental = new ArrayList();
                else
    				experimental = new ArrayList(_dmirqs);
				experimental.Add(dmirq);
				// The array is rebuilt one element longer for each new dimension, so the new
				// request is last and its index is Length - 1.
				_dmirqs = (DimensionMemberIdRequest[]) experimental.ToArray(typeof(DimensionMemberIdRequest));

				dimensionIdx = _dmirqs.Length - 1;
				memberIdx = 0;

                Dictionary<string, int> dictMemberCode_idx = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
                dictMemberCode_idx.Add(memberCode, 0);
                _dictMemberCodeIndexByDMIRQ.Add(dmirq, dictMemberCode_idx);
                _dictMemberCodeCountByDMIRQ.Add(dmirq, 1);
			}
            return new TupleDimensionMemberQuery(dimensionIdx, memberIdx, this);
		}

		/// <summary>
		/// Links one member, or a whole dimension, sent to the server back to where its answer
		/// belongs. dmirqIdx and dmirqMbrIdIdx locate it among the requests sent; dmirpIdx and
		/// dmirpMbrIdIdx locate it in the result array. Member indices of -1 mean the whole request
		/// was sent and its response is copied as is.
		/// </summary>
		private class MergedDimensionMemberIdRequestBundle
		{
			public int dmirqIdx = -1;
			public int dmirqMbrIdIdx = -1;
			public int dmirpIdx = -1;
			public int dmirpMbrIdIdx = -1;
		}

		public static DimensionMemberIdResponse[] getDimensionMemberIds(DimensionMemberIdRequest[] dmirqs, Hashtable htCDA, ServerProviderInterface spi, Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.ODCSWebServiceInterface metadata)
		{
			DimensionMemberIdResponse[] dmirps = null;
			// With a non-empty cache each request is split. A cached dimension gets a new response
			// built from the cached dimension ids and cached member ids, and only its uncached
			// codes are sent. An uncached dimension is sent whole.
			if (htCDA != null && htCDA.Count > 0)
			{
				PerfTimer timerLong = new PerfTimer("Time with cached member ids is {0}.");
				timerLong.start();

				dmirps = new DimensionMemberIdResponse[dmirqs.Length];
				ArrayList childDims = new ArrayList();
				ArrayList dmirqsToSend = new ArrayList();
				for (int i = 0; i < dmirqs.Length; i++)
				{
					DimensionMemberIdRequest dmirq = dmirqs[i];

					string dimKey = dmirq.asofDateTime + Constants.Key_Separator + dmirq.dimensionCode;
					if (htCDA.ContainsKey(dimKey))
					{
						DimensionMemberIdResponse dmirp = (DimensionMemberIdResponse) htCDA[dimKey];
						bool needMemberRetrieval = false;
						dmirps[i] = new DimensionMemberIdResponse();
						dmirps[i].dimId = dmirp.dimId;
						dmirps[i].dimTypeId = dmirp.dimTypeId;
						dmirps[i].mbrIds = new int[dmirq.memberCodes.Length];

						ArrayList memCodes = new ArrayList();

						for (int j = 0; j < dmirq.memberCodes.Length; j++)
						{
							string mbrKey = dimKey + Constants.Key_Separator + dmirq.memberCodes[j];
							if (htCDA.ContainsKey(mbrKey))
							{
								dmirps[i].mbrIds[j] = (int) htCDA[mbrKey];
							}
							else
							{
								// Example: for codes [a, b, c] with a and c cached, a request for
								// [b] alone is sent, and the bundle records member 0 of that sent
								// request as member 1 of result i.
								memCodes.Add(dmirq.memberCodes[j]);

								MergedDimensionMemberIdRequestBundle childBundle = new MergedDimensionMemberIdRequestBundle();
								childBundle.dmirqIdx = dmirqsToSend.Count;
								childBundle.dmirqMbrIdIdx = memCodes.Count - 1;
								childBundle.dmirpIdx = i;
								childBundle.dmirpMbrIdIdx = j;
								childDims.Add(childBundle);

								needMemberRetrieval = true;
							}
						}

						if (needMemberRetrieval)
						{
							DimensionMemberIdRequest dmirqToSend = new DimensionMemberIdRequest();
							dmirqToSend.asofDateTime = dmirq.asofDateTime;
							dmirqToSend.dimensionCode = dmirq.dimensionCode;
							dmirqToSend.memberCodes = (string[]) memCodes.ToArray(typeof(string));
							dmirqsToSend.Add(dmirqToSend);
						}
					}
					else
					{
						dmirqsToSend.Add(dmirq);

						MergedDimensionMemberIdRequestBundle childBundle = new MergedDimensionMemberIdRequestBundle();
						childBundle.dmirqIdx = dmirqsToSend.Count - 1;
						childBundle.dmirqMbrIdIdx = - 1;
						childBundle.dmirpIdx = i;
						childBundle.dmirpMbrIdIdx = - 1;
						childDims.Add(childBundle);
					}
				}

				// All misses go to the server in one call; server errors are logged and rethrown.
				if (dmirqsToSend.Count > 0)
				{
					DimensionMemberIdResponse[] dmirpsToSend = null;
					try
					{
						dmirpsToSend = metadata.getDimensionMemberIds((DimensionMemberIdRequest[])dmirqsToSend.ToArray(typeof(DimensionMemberIdRequest)));
					}
					catch (Exception e)
					{
						Global.TraceException(e, "", Global.DebugMessageLevel.Error);
						throw e;
					}

					if (dmirpsToSend != null && dmirps.Length != 0)
					{
						for (int i = 0; i < childDims.Count; i++)
						{
							MergedDimensionMemberIdRequestBundle childBundle = (MergedDimensionMemberIdRequestBundle) childDims[i];
							DimensionMemberIdRequest childDmirq = (DimensionMemberIdRequest) dmirqsToSend[childBundle.dmirqIdx];

							if (childBundle.dmirpMbrIdIdx == - 1)
							{
								// A whole-dimension answer fills the result slot, and the
								// dimension and each of its members are cached under the codes
								// that were sent.
								dmirps[childBundle.dmirpIdx] = dmirpsToSend[childBundle.dmirqIdx];

								string dimKey = childDmirq.asofDateTime + Constants.Key_Separator + childDmirq.dimensionCode;
								htCDA[dimKey]= dmirpsToSend[childBundle.dmirqIdx];

								for (int j = 0; j < childDmirq.memberCodes.Length; j++)
								{
									string mbrKey = dimKey + Constants.Key_Separator + childDmirq.memberCodes[j];
									htCDA[mbrKey]= dmirpsToSend[childBundle.dmirqIdx].mbrIds[j];
								}
							}
							else
							{
								// A single-member answer fills its slot in the response built from
								// the cache and is cached under its own member key.
								dmirps[childBundle.dmirpIdx].mbrIds[childBundle.dmirpMbrIdIdx] = dmirpsToSend[childBundle.dmirqIdx].mbrIds[childBundle.dmirqMbrIdIdx];

								string mbrKey = childDmirq.asofDateTime + Constants.Key_Separator + childDmirq.dimensionCode + Constants.Key_Separator + childDmirq.memberCodes[childBundle.dmirqMbrIdIdx];
								htCDA[mbrKey]= dmirpsToSend[childBundle.dmirqIdx].mbrIds[childBundle.dmirqMbrIdIdx];
							}
						}
					}
				}

				timerLong.end();
				timerLong.display(Global.DebugMessageLevel.Info, 100);
			}
			else
			{
				// With a null or empty cache every request is sent unchanged and all answers are
				// written to htCDA.
				PerfTimer timerShort = new PerfTimer("Time with no cached member ids is {0}.");
				timerShort.start();

				try
				{
					dmirps = metadata.getDimensionMemberIds(dmirqs);
				}
				catch (Exception e)
				{
					Global.TraceException(e, "", Global.DebugMessageLevel.Error);
					throw e;
				}

				if (dmirps != null && dmirps.Length != 0)
				{
					for (int i = 0; i < dmirps.Length; i++)
					{
						DimensionMemberIdRequest dmirq = dmirqs[i];

						string dimKey = dmirq.asofDateTime + Constants.Key_Separator + dmirq.dimensionCode;
						htCDA[dimKey]= dmirps[i];

						for (int j = 0; j < dmirps[i].mbrIds.Length; j++)
						{
							// Member ids are paired with member codes by position, so the
							// response's mbrIds must follow the order of the request's
							// memberCodes.
							string mbrKey = dmirq.asofDateTime + Constants.Key_Separator + dmirq.dimensionCode + Constants.Key_Separator + dmirq.memberCodes[j];
							htCDA[mbrKey]= dmirps[i].mbrIds[j];
						}
					}
				}

				timerShort.end();
				timerShort.display(Global.DebugMessageLevel.Info, 100);
			}

			return dmirps;
		}

		/// <summary>
		/// This method executes the request for dimension data that has
		/// been made by calling addDMRequest() one or more times
		/// before calling this method.
		/// </summary>
		public void execute(ServerProviderInterface spi, Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.ODCSWebServiceInterface metadata)
		{
			try
			{
                foreach (DimensionMemberIdRequest dmirq in _dmirqs)
                {
                    // Places each code at the position addDMRequest handed out, so a tuple's
                    // memberIdx indexes the server's answer directly. _dmirqs must have been set
                    // by at least one addDMRequest call before this runs.
                    dmirq.memberCodes = new string[_dictMemberCodeCountByDMIRQ[dmirq]];
                    Dictionary<string, int> dictCodeIdx = _dictMemberCodeIndexByDMIRQ[dmirq];
                    foreach (string code in dictCodeIdx.Keys)
                    {
                        dmirq.memberCodes[dictCodeIdx[code]] = code;
                    }
                }
                _dictMemberCodeCountByDMIRQ.Clear();
                _dictMemberCodeIndexByDMIRQ.Clear();
				_dmirps = getDimensionMemberIds(_dmirqs, _htCDA, spi, metadata);
			}
			catch (Exception e)
			{
				Global.TraceException(e, "", Global.DebugMessageLevel.Error);
				throw e;
			}
		}

        /// <summary>
        /// Reads from the request, so it works before execute; -1 is returned when there are no
        /// requests or the tuple has no dimension.
        /// </summary>
        public long getAsOf(TupleDimensionMemberQuery tq)
        {
            if (_dmirqs == null || _dmirqs.Length == 0)
                return -1;
            if (tq.dimensionIdx == -1)
                return -1;
            return _dmirqs[tq.dimensionIdx].asofDateTime;
        }

        /// <summary>
        /// This getter and the two that follow read _dmirps, so they need execute to have run;
        /// until then they return -1.
        /// </summary>
        public int getDimensionId(TupleDimensionMemberQuery tq)
        {
            if (_dmirps == null || _dmirps.Length == 0)
                return -1;
            if (tq.dimensionIdx == -1)
                return -1;
            return _dmirps[tq.dimensionIdx].dimId;
        }

        public int getDimensionTypeId(TupleDimensionMemberQuery tq)
        {
            if (_dmirps == null || _dmirps.Length == 0)
                return -1;
            if (tq.dimensionIdx == -1)
                return -1;
            return _dmirps[tq.dimensionIdx].dimTypeId;
        }

        public int getMemberId(TupleDimensionMemberQuery tq)
        {
            if (_dmirqs == null || _dmirqs.Length == 0)
                return -1;
            if (_dmirps == null || _dmirps.Length == 0)
                return -1;
            if (tq.dimensionIdx == -1)
                return -1;
            if (_dmirqs[tq.dimensionIdx].memberCodes == null ||
                _dmirqs[tq.dimensionIdx].memberCodes.Length == 0)
                return -1;
            if (tq.memberIdx == -1)
                return -1;
            // Reads the id at the position the member code had in the request's memberCodes.
            return _dmirps[tq.dimensionIdx].mbrIds[tq.memberIdx];
        }

        public Cube getCube()
        {
            return _cube;
        }
	}

    /// <summary>
    /// Handle returned by addDMRequest. It stores only positions and its owning query, and each
    /// property asks that query again, so values reflect the query's latest execute.
    /// </summary>
    internal class TupleDimensionMemberQuery
    {
        private int _dimensionIdx = -1;

        public int dimensionIdx
        {
            get { return _dimensionIdx; }
        }

        private int _memberIdx = -1;

        public int memberIdx
        {
            get { return _memberIdx; }
        }

        private CubeDimensionMemberQuery _cubeQuery;

        public TupleDimensionMemberQuery(
           int dimensionIdx, int memberIdx, CubeDimensionMemberQuery cubeQuery)
        {
            this._dimensionIdx = dimensionIdx;
            this._memberIdx = memberIdx;
            this._cubeQuery = cubeQuery;
        }

        public long asOf
        {
            get
            {
                return _cubeQuery.getAsOf(this);
            }
        }

        public int dimensionId
        {
            get
            {
                return _cubeQuery.getDimensionId(this);
            }
        }

        public int dimensionTypeId
        {
            get
            {
                return _cubeQuery.getDimensionTypeId(this);
            }
        }

        public int memberId
        {
            get
            {
                return _cubeQuery.getMemberId(this);
            }
        }

        public Cube cube
        {
            get
            {
                return _cubeQuery.getCube();
            }
        }
    }
}
