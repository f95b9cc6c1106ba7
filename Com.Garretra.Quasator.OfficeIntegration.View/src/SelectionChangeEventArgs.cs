/*
 * Event arguments for a selection change in a view, tagged
 * ViewDependencyChangeType.SelectionChange by the base constructor. They carry the changed view
 * coordinate and, through the three-argument constructor, the new source member and the changed
 * source hierarchy. All three values are read-only after construction, and with the one-argument
 * constructor the last two stay null.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public class SelectionChangeEventArgs : ViewDependencyChangeEventArgs
    {
        private ViewCoordinate _vcoord;
        private Member _newSourceMember;
        private Hierarchy _changedSourceHierarchy;
        public ViewCoordinate vcoord { get { return _vcoord; } }
        public Member newSourceMember { get { return _newSourceMember; } }
        public Hierarchy changedSourceHierarchy { get { return _changedSourceHierarchy; } }

        private SelectionChangeEventArgs() { }
        public SelectionChangeEventArgs(ViewCoordinate vcoord) : base(ViewDependencyChangeType.SelectionChange) 
        {
            _vcoord = vcoord;
        }
        public SelectionChangeEventArgs(ViewCoordinate vcoord, Member newSourceMember, Hierarchy changedSourceHierarchy) : this(vcoord)
        {
            _newSourceMember = newSourceMember;
            _changedSourceHierarchy = changedSourceHierarchy;
        }
    }
}
