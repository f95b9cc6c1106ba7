/*
 * Exposes a Wand and an optional tuple-sets interface together as one list of member-set tuple
 * providers. The key comes from the wand and is cached on first read.
 */
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    internal class TupleSet
    {
        public Wand wand { get; private set; }
        public TupleSetsInterface tupleSetsInterface = null;

        private string _key = null;
        public string key
        {
            get
            {
                // The wand is set only in the constructor, so a null wand always yields a null key
                // and nothing is cached.
                if (wand == null) { return null; }
                // Once cached, the key is not read from the wand again, so later changes to
                // wand.key are not seen here.
                if (_key == null)
                {
                    _key = wand.key;
                }
                return _key;
            }
        }
        public TupleSet(Wand wand)
        {
            this.wand = wand;
        }

        /// <summary>
        /// The wand comes first, then the navigable sets in the order getNavigableSets returns
        /// them. serverHierarchiesOnly is passed straight to that call. The list is empty when both
        /// sources are absent.
        /// </summary>
        public List<MemberSetTupleProviderInterface> getMemberSets(bool serverHierarchiesOnly = false)
        {
            List<MemberSetTupleProviderInterface> msInterfaces = new List<MemberSetTupleProviderInterface>();
            
            if (wand != null) { msInterfaces.Add(wand); }
            if(tupleSetsInterface != null)
            {
                List<NavigableSet> navisets = tupleSetsInterface.getNavigableSets(serverHierarchiesOnly);
                if(navisets != null && navisets.Count > 0)
                {
                    msInterfaces.AddRange(navisets);
                }
            }
            return msInterfaces;
        }
    }
}
