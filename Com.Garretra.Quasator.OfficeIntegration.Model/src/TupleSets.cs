using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// Splits the tuples of one query axis for MDX generation: the hierarchies before the
    /// navigable start form the wand of each plane (one plane per distinct outer tuple); the
    /// hierarchies from the navigable start on are written once per axis as named sets, which
    /// every plane cross joins with its wand. Filtering and ranking then apply to each plane.
    /// </summary>
    internal class TupleSets : TupleSetsInterface
    {
        public List<TupleSet> tupleSets = new List<TupleSet>();

        private List<NavigableSet> _navigableSets = new List<NavigableSet>();
        private string _axisName;

        private TupleSets(string axisName)
        {
            _axisName = axisName;
        }

        /// <summary>
        /// Returns one list of axis tuples per plane, and the TupleSets describing the planes. The
        /// wand takes the hierarchies before hidxNavigableStart, or before hidxSubsetStart when that
        /// lies further in; the rest are navigable.
        /// </summary>
        public static List<List<TupleHM[]>> getTupleSets(Query q, QueryChunk qc, out TupleSets tsRet, int hidxNavigableStart, int hidxSubsetStart)
        {
            tsRet = null;
            ArrayList tHms = q.getAxisTHMs(qc);
            if (tHms == null)
            {
                return null;
            }
            int navStart = hidxNavigableStart;
            if (hidxSubsetStart > navStart && hidxSubsetStart < qc.numHierarchies)
            {
                navStart = hidxSubsetStart;
            }

            TupleSets ts = new TupleSets(qc == q.rowQueryChunk ? "Rows" : "Columns");
            List<List<TupleHM[]>> planes = new List<List<TupleHM[]>>();
            Dictionary<string, int> planeByWandKey = new Dictionary<string, int>();
            Dictionary<int, NavigableSet> setByHierarchyIndex = new Dictionary<int, NavigableSet>();

            foreach (TupleHM[] tuple in tHms)
            {
                Wand wand = new Wand(tuple.Take(navStart).ToArray());
                int planeIndex;
                if (!planeByWandKey.TryGetValue(wand.key, out planeIndex))
                {
                    planeIndex = planes.Count;
                    planeByWandKey.Add(wand.key, planeIndex);
                    planes.Add(new List<TupleHM[]>());
                    TupleSet tupleSet = new TupleSet(wand);
                    tupleSet.tupleSetsInterface = ts;
                    ts.tupleSets.Add(tupleSet);
                }
                planes[planeIndex].Add(tuple);

                for (int h = navStart; h < tuple.Length; h++)
                {
                    NavigableSet ns;
                    if (!setByHierarchyIndex.TryGetValue(h, out ns))
                    {
                        ns = new NavigableSet(ts._axisName + "Set" + h);
                        setByHierarchyIndex.Add(h, ns);
                        ts._navigableSets.Add(ns);
                    }
                    ns.add(tuple[h]);
                }
            }
            tsRet = ts;
            return planes;
        }

        public List<NavigableSet> getNavigableSets(bool serverHierarchiesOnly = false)
        {
            if (!serverHierarchiesOnly)
            {
                return new List<NavigableSet>(_navigableSets);
            }
            return _navigableSets.Where(ns => ns.isServer()).ToList();
        }

        /// <summary>
        /// The name of the one set that combines the navigable sets of this axis.
        /// </summary>
        public string getNavigableSetsSetName(bool serverHierarchiesOnly = false)
        {
            return _axisName + "Sets" + String.Join("", getNavigableSets(serverHierarchiesOnly).Select(ns => ns.setName).ToArray());
        }
    }

    /// <summary>
    /// The distinct members of one navigable hierarchy of an axis, in axis order, written as a
    /// named set.
    /// </summary>
    internal class NavigableSet : MemberSetTupleProviderInterface
    {
        public string setName { get; private set; }

        private List<TupleHM> _members = new List<TupleHM>();
        private HashSet<int> _memberIds = new HashSet<int>();

        public NavigableSet(string setName)
        {
            this.setName = setName;
        }

        internal void add(TupleHM thm)
        {
            if (_memberIds.Add(thm.member.Id))
            {
                _members.Add(thm);
            }
        }

        internal bool isServer()
        {
            return _members.Count > 0 && _members[0].hierarchy.isServer();
        }

        public List<TupleHM[]> getMemberSetTuples(bool serverHierarchiesOnly = false, bool serverMembersOnly = false)
        {
            List<TupleHM[]> tuples = new List<TupleHM[]>();
            if (serverHierarchiesOnly && !isServer())
            {
                return tuples;
            }
            foreach (TupleHM thm in _members)
            {
                if (serverMembersOnly && !thm.member.isServer())
                {
                    continue;
                }
                tuples.Add(new TupleHM[] { thm });
            }
            return tuples;
        }
    }

    /// <summary>
    /// The outer (non-navigable) part of an axis tuple, shared by every tuple of one plane.
    /// </summary>
    internal class Wand : MemberSetTupleProviderInterface
    {
        private TupleHM[] _tuple;

        public string key { get; private set; }

        public Wand(TupleHM[] tuple)
        {
            _tuple = tuple;
            key = String.Join(Constants.Key_Separator, tuple.Select(thm => thm.hierarchy.Id + ":" + thm.member.Id).ToArray());
        }

        public List<TupleHM[]> getMemberSetTuples(bool serverHierarchiesOnly = false, bool serverMembersOnly = false)
        {
            List<TupleHM[]> tuples = new List<TupleHM[]>();
            TupleHM[] tuple = serverHierarchiesOnly ? _tuple.Where(thm => thm.hierarchy.isServer()).ToArray() : _tuple;
            if (tuple.Length == 0 || (serverMembersOnly && tuple.Any(thm => !thm.member.isServer())))
            {
                return tuples;
            }
            tuples.Add(tuple);
            return tuples;
        }
    }

    public partial class Query
    {
        /// <summary>
        /// The tuples of the row or column axis; null for any other chunk.
        /// </summary>
        internal ArrayList getAxisTHMs(QueryChunk qc)
        {
            if (qc == this.rowQueryChunk) return this._rowAxisTHMs;
            if (qc == this.columnQueryChunk) return this._columnAxisTHMs;
            return null;
        }
    }
}
