/*
 * A hierarchy list row whose ToString returns its Text, so a ComboBox holding it shows that label.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class HierarchyComboBoxListNode : HierarchyListNode
    {
        public HierarchyComboBoxListNode(Hierarchy h, bool swap) : base(h, swap) { }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
