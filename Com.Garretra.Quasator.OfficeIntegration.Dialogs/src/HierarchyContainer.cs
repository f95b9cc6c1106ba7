using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using System.ComponentModel;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class HierarchyContainer : INotifyPropertyChanged
    {
        private int _hierarchyDimTypeID;
        private string _hierDisplayString;
        private int _selectedMemID;
        private string _selectedMemDisplayString;
        private Axis _axis;

        /* set true if this is in rows or columns. Lets us know to exclude from edit rule memory. */
        public bool isAvailableForOrderBy;

        /** 
         * Will hold the selected hierarchy as well. This is how we get the list of all available
         * hierarchies -- and update the available hierarchies with each additional slicer/selector.
         * All the member information needs to know what the original dim type was, not its unqiue instance.
         */
        public int hierarchyDimTypeID
        {
            get { return _hierarchyDimTypeID; }
            // Unlike the display-string setters, this and the selectedMemID and axis setters raise
            // no change, so bound views are not refreshed.
            set { _hierarchyDimTypeID = value; }
        }

        /*
         * Entire tree from root
         */
        public string hierarchyDisplayString
        {
            get { return _hierDisplayString; }
            set { _hierDisplayString = value; OnPropertyChanged("hierarchyDisplayString"); }
        }

        /*
         * the chosen member will have a unique name as well
         */ 
        public int selectedMemID
        {
            get { return _selectedMemID; }
            set { _selectedMemID = value; }
        }

        /*
         * the corresponding full parent-child member combo display string
         */ 
        public string selectedMemDisplayString
        {
            get { return _selectedMemDisplayString; }
            set { _selectedMemDisplayString = value; OnPropertyChanged("selectedMemDisplayString"); }
        }

        /*
         * axis
         */
        public Axis axis
        {
            get { return _axis; }
            set { _axis = value; }
        }

        public HierarchyContainer() { }
        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised during construction.
        /// When axis is omitted it is default(Axis).
        /// </summary>
        public HierarchyContainer(int dimTypeID, string hierDispString, int memId, string memDisplayString, Axis axis = default(Axis), bool isAvailableForOrderBy = false) 
        {
            this._hierarchyDimTypeID = dimTypeID;
            this._hierDisplayString = hierDispString;
            this._selectedMemID = memId;
            this._selectedMemDisplayString = memDisplayString;
            this._axis = axis;
            this.isAvailableForOrderBy = isAvailableForOrderBy;
        }

        /// <summary>
        /// Equality uses hierarchyDimTypeID only. Two containers with different members, axes or
        /// display strings are equal, so Contains, Remove, IndexOf, Distinct and hash keys all
        /// treat them as the same hierarchy.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null and other types are never equal.
            if (!(obj is HierarchyContainer))
            {
                return false;
            }

            HierarchyContainer toCheck = (HierarchyContainer)obj;
            if (this.hierarchyDimTypeID == toCheck.hierarchyDimTypeID)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            int hash = 1;
            // Depends only on hierarchyDimTypeID, matching Equals. For example, an id of 5 gives 1
            // * 31 + 5 = 36.
            hash = (hash * 31) + this.hierarchyDimTypeID.GetHashCode();
            return hash;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
