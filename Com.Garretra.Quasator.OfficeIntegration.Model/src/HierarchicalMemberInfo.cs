/*
 * Wraps a server member as a node in a selectable, expandable tree. Each node keeps its display
 * mode, its hierarchy, its parent and its list of children. Changes to isSelected and isExpanded
 * raise PropertyChanged, so a bound view stays in sync. Expanding a node also expands every
 * ancestor up the parent chain.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class HierarchicalMemberInfo : BaseTreeNode, INotifyPropertyChanged
    {
        private MetaDataEntity.DisplayMode _mode;
        private Hierarchy _hierarchy;
        private bool _isSelected;
        private bool _isExpanded;//Keep track of expanded selections
        private HierarchicalMemberInfo _parent;
        public IList<HierarchicalMemberInfo> Children { get; set; }
        public Hierarchy hierarchy { get { return _hierarchy; } private set { _hierarchy = value; } }
        public bool isSelected
        {
            get{
                return _isSelected;
            }
            set{
                if(value!=_isSelected){
                    _isSelected=value;
                    OnPropertyChanged("isSelected");
                }
            }
        }

        public bool isExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("isExpanded");
                }

                // This runs even when the value did not change. Setting true on a leaf walks up
                // through each parent's setter, so an expanded node never sits under a collapsed
                // ancestor. Collapsing does not spread to children or to parents.
                if (_isExpanded && _parent != null)
                {
                    _parent.isExpanded = true;
                }
            }
        }

        /// <summary>
        /// With this constructor, Children, the parent and the hierarchy stay null. Set Children
        /// before adding child nodes.
        /// </summary>
        public HierarchicalMemberInfo() { }
        public HierarchicalMemberInfo(Member m, MetaDataEntity.DisplayMode mode, Hierarchy hierarchy, HierarchicalMemberInfo parent) : base(m)
        {
            _mode = mode;
            _parent = parent;
            _hierarchy = hierarchy;
            Children = new List<HierarchicalMemberInfo>();
        }
        
        public override string ToString() { return member.getDisplayString(_mode, false); }

        #region INotifyPropertyChanged Members

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate, even if a subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
