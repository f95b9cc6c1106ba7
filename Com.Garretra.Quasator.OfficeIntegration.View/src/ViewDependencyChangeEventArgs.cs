/*
 * Base event data for view dependency notifications, holding one ViewDependencyChangeType. Its
 * constructors are protected, so only subclasses create instances.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class ViewDependencyChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves the change type at its default of 0, which is the first member, SlicerChange.
        /// </summary>
        protected ViewDependencyChangeEventArgs()
        {

        }

        public enum ViewDependencyChangeType { SlicerChange, SelectionChange, ViewRefreshNotification, ViewDeleteNotification, ViewPivotOperation, ViewPropertiesChanged }

        private ViewDependencyChangeType _changeType = 0;
        protected ViewDependencyChangeEventArgs(ViewDependencyChangeType vdct)
        {
            this._changeType = vdct;
        }

        public ViewDependencyChangeType getChangeType()
        {
            return _changeType;
        }
    }
}
