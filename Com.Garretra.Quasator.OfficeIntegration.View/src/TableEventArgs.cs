using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    // The event data of the Table's delegates (see the "Delegates" region of Table.cs). No part raises these
    // events with data of its own, so they carry nothing beyond EventArgs.

    public class MemberChangeArgs : EventArgs { }

    public class CellCommentVisibilityChangeArgs : EventArgs { }

    public class CellCommentStateChange : EventArgs { }

    public class EditableCommentsArgs : EventArgs { }

    public class HaveChangedEventArgs : EventArgs { }

    public class ModalityChangedArgs : EventArgs { }

    public class AutomaticAllocationModuleStateChangeArgs : EventArgs { }

    public class AutomaticAllocationToolkitChangeArgs : EventArgs { }

    public class HierarchyComboBoxSelectionChangedArgs : EventArgs { }

    public class EditModeChangedArgs : EventArgs { }
}
