/*
 * Base class for batched CDA queries. Parameter arrays become an upper-cased, separator-joined
 * key, and validObject prepares the result table _ht and rejects keys already present in it. A
 * subclass's execute fills _ht, and getCDAQuery reads a value back by rebuilding the same key.
 * Each instance also caches cubes by code and, per cube, hierarchies keyed by upper-cased
 * dimension code; reset clears both caches together with _ht. The nested classes gather member
 * codes per cube and hierarchy so their ids and strings can be fetched with one call per
 * hierarchy.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Summary description for CDABaseQuery
	/// </summary>
	public abstract class CDABaseQuery : ServerEntity
	{
        /// <summary>
        /// Optional timer shared by every instance; when it is set, createKey starts and ends it
        /// around each key build.
        /// </summary>
        public static PerfTimer ptCreateKey = null;
		public bool test;

		#region fields

		protected CubeProviderInterface _cubeProvider;

		/// <summary>
		/// Maps keys from createKey to results. It stays null until the first validObject call, and
		/// again after reset.
		/// </summary>
		protected System.Collections.Hashtable _ht;
		protected System.Collections.Hashtable _htCDA;

		// cache these to reduce calls to _cubeProvider.getCube.
		private Dictionary<string, Cube> _dictCubesByCubeCodes;
		// cache this to reduce calls to cube.hierarchies.
		private Dictionary<Cube, Dictionary<string, Hierarchy>> _dictCubeHierarchiesByCubeCodeDicts;

		#endregion

		public abstract void execute();

		#region properties

		public CubeProviderInterface cubeProvider
		{
			get { return _cubeProvider; }
			set { _cubeProvider = value; }
		}

		#endregion

		#region constructor

		public CDABaseQuery(ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider, System.Collections.Hashtable htCDA)
			: base(serverProvider)
		{
			_cubeProvider = cubeProvider;
			_htCDA = htCDA;

			_dictCubesByCubeCodes = new Dictionary<string, Cube>();
			_dictCubeHierarchiesByCubeCodeDicts = new Dictionary<Cube, Dictionary<string, Hierarchy>>();
		}

		#endregion

		// Clear the cached results, if there are any.
		public virtual void reset()
		{
			_ht = null;
			
			_dictCubesByCubeCodes = new Dictionary<string, Cube>();
			_dictCubeHierarchiesByCubeCodeDicts = new Dictionary<Cube, Dictionary<string, Hierarchy>>();
		}

		// Gives every queued formula the same result, as when the queries could not be run.
		protected void setAllResults(object result)
		{
			if (_ht == null)
				return;
			// The keys are copied first, because assigning into a Hashtable while enumerating its
			// Keys collection invalidates the enumerator and throws.
			foreach (object key in new System.Collections.ArrayList(_ht.Keys))
			{
				_ht[key] = result;
			}
		}

		public bool addCDAQuery(string[] parms)
		{
			CDABaseQuery.MissingMembersInformation missingMembersInformation;
			return addCDAQuery(parms, false, out missingMembersInformation);
		}

		/// <summary>
		/// Add a CDAQuery to the collection of queries. Second and third parameters are for detecting missing (i.e. deleted) members in CDA formulae.
		/// </summary>
		public virtual bool addCDAQuery(string[] parms, bool detectMissingMembers, out CDABaseQuery.MissingMembersInformation missingMembersInformation)
		{
			// In this base version the out value is always null and only validObject decides, so
			// the two extra arguments matter only to an override.
			missingMembersInformation = null;

            if (!this.validObject(parms))
			{
				return false;
			}

			return true;
		}

		public virtual object getCDAQuery(string[] parms)
		{
			return this.getObject(parms);
		}

		/// <summary>
		/// Lengths are summed first so the StringBuilder is sized once. Each entry adds its length
		/// plus one separator, a null entry adds only the separator, and the trailing separator is
		/// then subtracted. Example with a one-character separator and {"ab", null, "c"}:
		/// (2+1)+1+(1+1)-1 = 5, giving "AB", separator, separator, "C". Null and empty entries
		/// therefore produce the same key, and upper-casing makes keys case-insensitive.
		/// </summary>
		protected virtual string createKey(string[] parms)
		{
            if (ptCreateKey != null)
                ptCreateKey.start();

			int numBlocks = parms.Length;
			int cumLength = 0;
			int sepLength = Constants.Key_Separator.Length;

			for (int i = 0; i < numBlocks; i++)
			{
				if (parms[i] != null)
				{
					cumLength += (parms[i].Length + sepLength);
				}
				else
				{
					cumLength += sepLength;
				}
			}
			cumLength -= sepLength;
			// Set bufferSize to cumLength, for maximum efficiency.
			StringBuilder sb = new StringBuilder(cumLength);
			for (int i = 0; i < numBlocks; i++)
			{
				if (parms[i] != null)
				{
					sb.Append(parms[i]);
				}
				if (i != (numBlocks - 1))
				{
					sb.Append(Constants.Key_Separator);
				}
			}
			string key = sb.ToString();

            if (ptCreateKey != null)
                ptCreateKey.end();

			return key.ToUpper();
		}

		/// <summary>
		/// Returns null both when nothing has been queued since the last reset and when the key is
		/// unknown; only the second case is logged.
		/// </summary>
		protected virtual object getObject(string[] parms)
		{
			if (null == this._ht)
			{
				return null;
			}
			string key = this.createKey(parms);
			if (!this._ht.ContainsKey(key))
			{
				Global.DebugMessage(string.Format(Constants.CDA_Error_NoKeyFound, key), Global.DebugMessageLevel.Info);
				return null;
			}

			return this._ht[key];
		}

		/// <summary>
		/// Returns false when no server provider is set or when the key is already in _ht. It
		/// creates the table if needed but does not insert the key itself.
		/// </summary>
		protected bool validObject(string[] parms)
		{
			if (null == this.serverProvider)
			{
				return false;
			}

			if (null == this._ht)
			{
				this._ht = new System.Collections.Hashtable();
			}

			string key = this.createKey(parms);
			if (this._ht.ContainsKey(key))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Cached lookups use the exact code string. A null cube from the provider is not cached,
		/// so a missing cube is requested again on every call.
		/// </summary>
		protected Cube getCube(string cubeCode)
		{
			if (null == cubeCode || cubeCode.Length <= 0)
			{
				return null;
			}

			Cube cube;

			if (_dictCubesByCubeCodes.TryGetValue(cubeCode, out cube))
			{
				return cube;
			}

			// First time calling this cube in this CDABaseQuery instance.
			// Initialize cache.

			cube = _cubeProvider.getCube(cubeCode);
			if (null == cube)
			{
				return null;
			}
			_dictCubesByCubeCodes.Add(cubeCode, cube);
			return cube;
		}

		/// <summary>
		/// Builds the map once per cube, keyed by upper-cased dimension code. When two hierarchies
		/// share a dimension code, the first in cube.hierarchies wins. A cube with no hierarchies
		/// returns null and is not cached.
		/// </summary>
		protected Dictionary<string, Hierarchy> getHierarchiesByDimensionCodeUpper(Cube cube)
		{
			if (null == cube)
				return null;

			
			Dictionary<string, Hierarchy> dict;

			if (_dictCubeHierarchiesByCubeCodeDicts.TryGetValue(cube, out dict))
			{
				return dict;
			}

			// First time checking these hierarchies in this CDABaseQuery instance.
			// Initialize cache.

			if (null == cube.hierarchies || cube.hierarchies.Length == 0)
				return null;

			dict = new Dictionary<string, Hierarchy>(cube.hierarchies.Length);

			for (int i = 0; i < cube.hierarchies.Length; i++)
			{
				Hierarchy h = cube.hierarchies[i];
				string dimensionCodeUpper = h.dimensionDTO.code.ToUpper();
				if (!dict.ContainsKey(dimensionCodeUpper))
				{
					dict.Add(dimensionCodeUpper, h);
				}
			}

			_dictCubeHierarchiesByCubeCodeDicts.Add(cube, dict);
			return dict;
		}


		#region stuff for detecting member's missing from CDA formulae (e.g. deleted)

		/// <summary>
		/// Parallel lists: entry n of hierarchies belongs with entry n of memberCodes. add keeps
		/// them aligned, and isValid checks that their counts match.
		/// </summary>
		public class MissingMembersInformation
		{
			public Cube cube;
			private List<Hierarchy> _hierarchies;
			private List<string> _memberCodes;

			public List<Hierarchy> hierarchies { get { return _hierarchies; } }
			public List<string> memberCodes { get { return _memberCodes; } }

			public void add(Hierarchy hierarchy, string memberCode)
			{
				if (_hierarchies == null)
				{
					_hierarchies = new List<Hierarchy>();
				}
				_hierarchies.Add(hierarchy);

				if (_memberCodes == null)
				{
					_memberCodes = new List<string>();
				}
				_memberCodes.Add(memberCode);
			}

			public bool isValid()
			{
				if (cube == null)
					return false;
				if (hierarchies == null || hierarchies.Count <= 0)
					return false;
				if (memberCodes == null || memberCodes.Count <= 0)
					return false;
				if (hierarchies.Count != memberCodes.Count)
					return false;
				return true;
			}
		}

		public class MissingMembersFetcher
		{
			/// <summary>
			/// Nested map of cube, then hierarchy, then member code. The bool values only mark
			/// presence, so each code is kept once per hierarchy.
			/// </summary>
			private Dictionary<Cube,
				Dictionary<Hierarchy,
				Dictionary<string, bool>>> _dictMissingMemberCodesByHierarchyByCube;
			
			public MissingMembersFetcher()
			{
				_dictMissingMemberCodesByHierarchyByCube
					= new Dictionary<Cube,
					Dictionary<Hierarchy,
					Dictionary<string, bool>>>();
			}

			/// <summary>
			/// Null or invalid information is ignored rather than partly added.
			/// </summary>
			public void add(CDABaseQuery.MissingMembersInformation missingMembersInformation)
			{
				if (missingMembersInformation == null || !missingMembersInformation.isValid())
				{
					return;
				}

				Dictionary<Hierarchy, Dictionary<string, bool>> dict;
				if (!_dictMissingMemberCodesByHierarchyByCube.TryGetValue(missingMembersInformation.cube, out dict))
				{
					dict = new Dictionary<Hierarchy, Dictionary<string, bool>>();
					_dictMissingMemberCodesByHierarchyByCube.Add(missingMembersInformation.cube, dict);
				}

				for(int n = 0; n < missingMembersInformation.hierarchies.Count; n++)
				{
					Dictionary<string, bool> dict2;
					if (!dict.TryGetValue(missingMembersInformation.hierarchies[n], out dict2))
					{
						dict2 = new Dictionary<string, bool>();
						dict.Add(missingMembersInformation.hierarchies[n], dict2);
					}

					if (!dict2.ContainsKey(missingMembersInformation.memberCodes[n]))
					{
						dict2.Add(missingMembersInformation.memberCodes[n], true);
					}
				}
			}

			/// <summary>
			/// Issues one fetchMemberIdsAndStrings call per hierarchy, passing its distinct codes
			/// in Code display mode. Nothing is cleared afterwards, so a second fetch repeats the
			/// same requests.
			/// </summary>
			public void fetch()
			{
				if (_dictMissingMemberCodesByHierarchyByCube == null)
					return;

				foreach (Cube cube in _dictMissingMemberCodesByHierarchyByCube.Keys)
				{
				    foreach (Hierarchy hierarchy in _dictMissingMemberCodesByHierarchyByCube[cube].Keys)
				    {
						Dictionary<string, bool> memberCodesDict = _dictMissingMemberCodesByHierarchyByCube[cube][hierarchy];
						string[] memberCodes = new string[memberCodesDict.Keys.Count];
						int n = 0;
						foreach (string memberCode in memberCodesDict.Keys)
						{
							memberCodes[n] = memberCode;
							n++;
						}
						hierarchy.fetchMemberIdsAndStrings(memberCodes, MetaDataEntity.DisplayMode.Code);
				    }
				}
			}
		}

		#endregion
	}
}
