using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// Walks every combination of one item from each list, in mixed-radix order where the last list
    /// varies fastest. The enumerator can be steered while it runs through skipToNextItem and
    /// excludeItem.
    /// </summary>
    public class MultipleListCollection<T> {
        private List<List<T>> _lists;
        private Dictionary<List<T>, int> _dictIndicesByList;
        private int _index;
        private Dictionary<int, Dictionary<T, bool>> _excluded; // <list_index, list_of_items_to_exclude>

        private int[] _cardinalities;
		private int[] _multipliers;

        public MultipleListCollection(List<T[]> arrays) {
            // Convert arrays into lists and then initialize using the lists
            _lists = new List<List<T>>();
            if(arrays != null) {
                foreach(T[] array in arrays) {
                    List<T> list = new List<T>();
                    list.AddRange(array);
                    _lists.Add(list);
                }
            }
            initialize();
		}
		
        public MultipleListCollection(List<List<T>> lists) {
            _lists = lists;
            if(_lists == null) {
                _lists = new List<List<T>>();
            }
            initialize();
        }

        public List<T> getAxis(List<T> list) {
            return getAxis(getListIndex(list));
        }

        public List<T> getAxis(int listIndex) {
            // What is returned is the list of items in the requested list.
            // listIndex == the index of the list to get the items for.
            // 0 <= listIndex < number_of_lists_given_to_this_collection_container

            if(listIndex < 0 || listIndex >= _lists.Count) {
                return null;
            }

            // The number of items is determined by the product of the cardinality of this list and the multiplier for this list
            int numItems = _multipliers[0] * _cardinalities[0];

            // Create the return list
            List<T> axis = new List<T>(numItems);
            for(int i = 0; i < numItems; i++) {
                // This builds a whole combination for each position just to read one slot, so the
                // cost grows with the total number of combinations.
                axis.Add(getItemsAtFlatIndex(i)[listIndex]);
            }

            return axis;
        }

        public List<T> getItems(int index) {
            return getItemsAtFlatIndex(index);
        }

        public System.Collections.IEnumerator GetEnumerator() {
            // Exclusions last only for a single enumeration, because every new foreach clears them
            // before it starts.
            if(_excluded != null) {
                _excluded.Clear();
            }

            // _index is shared state, so skipToNextItem and excludeItem only affect the
            // enumeration currently running. Two enumerations running at the same time would
            // interfere with each other.
            _index = 0;
            // A collection with no lists yields nothing. _cardinalities[0] * _multipliers[0] is
            // the total number of combinations, so for lists of 5, 4 and 2 items it runs through
            // 40.
            while(_cardinalities.Length > 0 && _index < _cardinalities[0] * _multipliers[0]) {
                List<T> items = getItemsAtFlatIndex(_index);
                if(!this.isExcluded(items)) {
                    yield return items;
                }
                _index++;
            }
        }

        public void skipToNextItem(List<T> list) {
            skipToNextItem(getListIndex(list));
        }

        /// <summary>
        /// This is meant to be called from inside a foreach body. It moves _index to the last
        /// combination that still has the current item of this list, and the enumerator's _index++
        /// then steps past it.
        /// </summary>
        public void skipToNextItem(int listIndex) {
            if(listIndex < 0 || listIndex >= _lists.Count) {
                return;
            }

            // Get the cardinality for the items to the "right" of this list's items in the iterator, including self
            int multiplier = _multipliers[listIndex];
            // The remainder when the current index is divided by the cardinality is the position in the array of the "current" item's position in the list
            int currentRemainder = _index % multiplier;
            // We want to jump to the last position where the "current" item will be continued to being iterated so we can increment past it shortly
            _index += multiplier - currentRemainder - 1;
        }

        public void excludeItem(T itemToExclude, List<T> list) {
            excludeItem(itemToExclude, getListIndex(list));
        }

        /// <summary>
        /// A null item or an index outside the range of lists is ignored without any error. Adding
        /// the same item twice has no further effect.
        /// </summary>
        public void excludeItem(T itemToExclude, int listIndex) {
            if(itemToExclude == null) {
                return;
            }

            if(listIndex < 0 || listIndex >= _lists.Count) {
                return;
            }

            Dictionary<T, bool> itemsToExclude;
            if(!_excluded.TryGetValue(listIndex, out itemsToExclude)) {
                // This is if no items have been excluded for this list
                itemsToExclude = new Dictionary<T, bool>();
                _excluded.Add(listIndex, itemsToExclude);
            }
            if(itemsToExclude.ContainsKey(itemToExclude) == false) {
                // We have to be able to check if an item search fails.
                // TryGetValue backfills the out parameter with the default value when it fails.
                // If we map this item to False (bad) it would look exactly the same as a fail.
                // So always map to True (good).
                itemsToExclude.Add(itemToExclude, true);
            }
        }

        // Internal Methods

        private void initialize() {
            int numLists = _lists.Count; // could be 0
            _excluded = new Dictionary<int,Dictionary<T,bool>>();

            // Create quick way to look up the index of a list
            _dictIndicesByList = new Dictionary<List<T>, int>();
            for(int i = 0; i < numLists; i++) {
                // Lists are keyed by reference. Passing the same List instance twice makes Add
                // throw, and an equal but different list is not found by the list-based overloads.
                _dictIndicesByList.Add(_lists[i], i);
            }

            // Setup the cardinalities and multipliers for quick lookup
            _cardinalities = new int[numLists];
            for(int i = 0; i < numLists; i++) {
                _cardinalities[i] = _lists[i].Count;
            }

            // The multipliers are assumed to be the product of the cardinalities to the right of
            // each list, so an empty list gives zero combinations.
            _multipliers = CommonUtils.getMultipliers(_cardinalities);
        }

        private bool isExcluded(List<T> items) {
            if(_excluded == null || _excluded.Keys.Count <= 0) {
                // Nothing can be excluded
                return false;
            }

            if(items == null || items.Count <= 0) {
                // There are no items... nothing to exclude
                return false;
            }

            // If any of these items are in the excluded dictionary for their corresponding axis, then this item needs to be excluded
            foreach(int i in _excluded.Keys) {
                // A combination is dropped if any one of its items is excluded on its own list.
                // The exclusions are not checked as a set of items together.
                if(items.Count > i && _excluded[i].ContainsKey(items[i])) {
                    // This item needs to be excluded
                    return true;
                }
            }

            return false;
        }
		
        private List<T> getItemsAtFlatIndex(int index) {
            if(_cardinalities.Length == 0 || index < 0 || index >= _cardinalities[0] * _multipliers[0]) {
                return null;
            }

            // indicesForFlatIndex[n] == index of item in the (n+1)th (nth) list
            int[] indicesForFlatIndex = CommonUtils.getCubeIndices(index, _multipliers);

            // Retreive the items at the specified location on the cube
            T[] itemsAtIndex = new T[indicesForFlatIndex.Length];
            for(int i = 0; i < indicesForFlatIndex.Length; i++) {
                // i == list index, indicesForFlatIndex[i] == item index in (i+1)th (ith) list
                itemsAtIndex[i] = _lists[i][indicesForFlatIndex[i]];
            }

            // Create a list from the array
            List<T> items = new List<T>(itemsAtIndex.Length);
            items.AddRange(itemsAtIndex);

            return items;
        }

        private int getListIndex(List<T> list) {
            if(list == null) {
                return -1;
            }

            int index;
            if(!_dictIndicesByList.TryGetValue(list, out index)) {
                return -1;
            }

            return index;
        }

        /// <summary>
        /// This is a demonstration that writes each enumeration to the debug output. It is not
        /// called by the collection itself.
        /// </summary>
        public static void test() {
            // Create some lists to work with
            List<string> jobs = new List<string>(new string[] { "Progammer", "Manager", "Director", "VP", "CEO" });
            List<string> location = new List<string>(new string[] { "Wake", "NC", "US", "World" });
            List<string> stuff = new List<string>(new string[] { "Shoes", "Shirts" });
            List<List<string>> lists = new List<List<string>>() { jobs, location, stuff };

            // Create the container for these lists
            MultipleListCollection<string> container = new MultipleListCollection<string>(lists);

            Global.DebugMessage("Get the axes for each of the lists:", Global.DebugMessageLevel.Info);
            foreach(List<string> list in lists) {
                CommonUtils.outputList<string>(container.getAxis(list));
            }

            // Iterate over all combinations in the container
            Global.DebugMessage("Iteration of all item combinations (string lists):", Global.DebugMessageLevel.Info);
            foreach(List<string> items in container) {
                CommonUtils.outputList<string>(items);
            }

            Global.DebugMessage("Iteration of all item combinations, skipping Manager (Manager will never show):", Global.DebugMessageLevel.Info);
            // Iterate over all combinations in the container, skipping manager when it is found (first iteration occurs after the first item in this enumeration set)
            foreach(List<string> items in container) {
                if(items[0] == "Manager") {
                    // Wherever Manager is found, we can skip past the combos for that position.
                    container.skipToNextItem(0);
                } else {
                    CommonUtils.outputList<string>(items);
                } 
            }

            Global.DebugMessage("Iteration of all item combinations, skipping NC (NC will never show):", Global.DebugMessageLevel.Info);
            // Iterate over all combinations in the container, skipping NC when it is found (first iteration occurs after the first item in this enumeration set)
            foreach(List<string> items in container) {
                if(items[1] == "NC") {
                    // Wherever NC is found, we can skip past the combos for that position.
                    container.skipToNextItem(1);
                } else {
                    CommonUtils.outputList<string>(items);
                }
            }

            Global.DebugMessage("Iteration of all item combinations, skipping Manager and NC when they are found together (Manager will never show again, other NCs will):", Global.DebugMessageLevel.Info);
            // Iterate over all combinations in the container, skipping manager and NC when they are both found (first iteration occurs after the first item in this enumeration set)
            foreach(List<string> items in container) {
                if(items[0] == "Manager" && items[1] == "NC") {
                    // Wherever Manager and NC are found, we can skip past the combos for that position.
                    container.skipToNextItem(jobs);
                    container.skipToNextItem(1);
                } else {
                    CommonUtils.outputList<string>(items);
                }
            }

            Global.DebugMessage("Iteration of all item combinations, excluding Manager and NC when they are found together (Manager nor NC will ever show again):", Global.DebugMessageLevel.Info);
            // Iterate over all combinations in the container, excluding manager and NC when they are both found (first iteration occurs after the first item in this enumeration set)
            foreach(List<string> items in container) {
                if(items[0] == "Manager" && items[1] == "NC") {
                    // Wherever Manager and NC are found, we can skip it.
                    container.excludeItem("Manager", 0);
                    container.excludeItem(items[1], location);
                } else {
                    CommonUtils.outputList<string>(items);
                }
            }

            Global.DebugMessage("Iteration of all item combinations, skipping Director and US when they are found individually (Director will never show, US will never show):", Global.DebugMessageLevel.Info);
            // Iterate over all combinations of cube 1, skipping director and US when they are found (first iteration occurs after the first item in this enumeration set)
            foreach(List<string> items in container) {
                if(items[0] == "Director") {
                    // Wherever Director is found, we can skip past the combos for that position.
                    container.skipToNextItem(jobs);
                } else if(items[1] == "US") {
                    // Wherever US is found, we can skip past the combos for that position.
                    container.skipToNextItem(1);
                } else {
                    CommonUtils.outputList<string>(items);
                }
            }

            Global.DebugMessage("Iteration of all item combinations (string lists):", Global.DebugMessageLevel.Info);
            foreach(List<string> items in container) {
                CommonUtils.outputList<string>(items);
            }


            // Demonstrate usage of multiple lists in the container with different underlying types
            List<int> evenList = new List<int>(new int[] { 2, 4, 6, 8 });
            List<int> oddList = new List<int>(new int[] { 1, 3, 5, 7, 9 });
            List<List<int>> intLists = new List<List<int>>();
            intLists.Clear();
            intLists.Add(evenList);
            intLists.Add(oddList);
            MultipleListCollection<int> intContainer = new MultipleListCollection<int>(intLists);
            Global.DebugMessage("Iteration of all item combinations (int lists):", Global.DebugMessageLevel.Info);
            foreach(List<int> items in intContainer) {
                CommonUtils.outputList<int>(items);
            }
        }
    }
}
