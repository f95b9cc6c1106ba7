using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /**
     * Questions: for one specific kind of measure or another, do the results of the filter exceed 
     * a numerical value? Are they below that value? For instance, "Does the gross profit for this edition
     * ever exceed $1000?" In other words, there's only two sides: exceed and don't exceed.
     */
    public class FilterComparator : INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by the dimension type code, so hierarchies that share a dim type share one member
        /// collection.
        /// </summary>
        private Dictionary<int, ObservableCollection<HierarchicalMemberInfo>> _dictAvblMemsByDim = new Dictionary<int, ObservableCollection<HierarchicalMemberInfo>>();
        private ObservableCollection<HierarchyContainer> _hierarchies = new ObservableCollection<HierarchyContainer>();
        private List<HierarchyContainer> _selectedDims = new List<HierarchyContainer>();

        private bool _comparatorIsCrossing;
        private string _numericalValue;

        public ObservableCollection<HierarchyContainer> rowSlicerHierarchies;
        public ObservableCollection<HierarchyContainer> colSlicerHierarchies;

        /**
         * string comparator for simple > or < numbers
         */ 
        public string NumericalValue
        {
            get { return _numericalValue; }
            // Stored as text, and change is raised on every assignment, even when the value is
            // unchanged.
            set { _numericalValue = value; OnPropertyChanged("NumericalValue"); }
        }

        /**
         * set to true when the measure value is either greater than or less than the NumericalValue
         */
        public bool ComparatorIsCrossing
        {
            get { return _comparatorIsCrossing; }
            set { _comparatorIsCrossing = value; OnPropertyChanged("ComparatorIsCrossing"); }
        }

       /**
        * members in each axis
        */ 
        public Dictionary<int, ObservableCollection<HierarchicalMemberInfo>> MembersByDimTypeCode
        {
            get { return _dictAvblMemsByDim; }
            set { _dictAvblMemsByDim = value; OnPropertyChanged("MembersByDimTypeCode"); }
        }
        
        /**
         * dims available from the cube
         */ 
        public ObservableCollection<HierarchyContainer> Hierarchies
        {
            get { return _hierarchies; }
            set { _hierarchies = value; OnPropertyChanged("Hierarchies"); }
        }


        /**
         * filter -- the ones the user explicitly selected
         */ 
        public List<HierarchyContainer> SelectedDims
        {
            get 
            {
                
                // Rebuilt from Hierarchies on every read, so a list assigned through the setter is
                // replaced the next time this is read. Only hierarchies whose member string
                // matches neither placeholder count as selected.
                _selectedDims = Hierarchies.Where(h => h.selectedMemDisplayString != DataFilterWizard.NoMemberSelected 
                    && h.selectedMemDisplayString != DataFilterWizard.SelectionRequired).ToList();
                return _selectedDims;
            }
            set { _selectedDims = value; OnPropertyChanged("SelectedDims"); }
        }

        /**
         * dims that still require a selection
         */ 
        public List<HierarchyContainer> getRequiredDims()
        {
            // Returns a new list on each call, and an empty one when nothing is still marked as
            // requiring a selection.
            return Hierarchies.Where(h => h.selectedMemDisplayString == DataFilterWizard.SelectionRequired).ToList();
        }

        public FilterComparator() : base() { }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied first so that a subscriber leaving between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
