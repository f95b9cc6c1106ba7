/*
 * Event data for a pivot operation, tagged ViewPivotOperation so handlers can tell it apart
 * through getChangeType. It carries the three lists given to its constructor and exposes each
 * through a read-only property of matching name.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class ViewPivotOperationEventArgs : ViewDependencyChangeEventArgs
    {
        private List<SharedSlicer> _ssToBeLinkedOrUnlinkedList = null;
        private List<bool> _ssLinkedOrUnlinkedBoolList = null;
        private List<string> _dimTypeCodesMovedOnOffRowsColsList = null;

        public List<SharedSlicer> ssToBeLinkedOrUnlinkedList
        {
            get { return _ssToBeLinkedOrUnlinkedList; }
        }
        public List<bool> ssLinkedOrUnlinkedBoolList
        {
            get { return _ssLinkedOrUnlinkedBoolList; }
        }
        public List<string> dimTypeCodesMovedOnOffRowsColsList
        {
            get { return _dimTypeCodesMovedOnOffRowsColsList; }
        }

        /// <summary>
        /// Stores the given list references as they are, with no copy or null check, so every
        /// handler of one event shares the same lists and sees changes any of them makes.
        /// slicersToBeUnlinkedList is exposed as ssToBeLinkedOrUnlinkedList.
        /// </summary>
        public ViewPivotOperationEventArgs(List<string> dimTypeCodesMovedOnOffRowsColsList, List<SharedSlicer> slicersToBeUnlinkedList,
            List<bool> slicersLinkedOrUnlinkedBoolList)
            : base(ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPivotOperation)
        {
            _dimTypeCodesMovedOnOffRowsColsList = dimTypeCodesMovedOnOffRowsColsList;
            _ssToBeLinkedOrUnlinkedList = slicersToBeUnlinkedList;
            _ssLinkedOrUnlinkedBoolList = slicersLinkedOrUnlinkedBoolList;
        }
    }
}
