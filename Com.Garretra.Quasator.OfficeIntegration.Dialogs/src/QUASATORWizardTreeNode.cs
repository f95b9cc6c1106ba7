/*
 * The base tree node for wizard items; each subclass supplies the matching list-view row.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public abstract class QUASATORWizardTreeNode : TreeNode
	{
		protected QUASATORWizardTreeNode(){}
		public abstract QUASATORWizardListNode getAsListNode();
	}
}
