/*
 * The base list-view row for wizard items; each subclass supplies its tree-node form, possibly
 * null.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public abstract class QUASATORWizardListNode : ListViewItem
	{
		protected QUASATORWizardListNode(){}
		public abstract QUASATORWizardTreeNode getAsTreeNode();

	}

}
