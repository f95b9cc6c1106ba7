/*
 * Builds list-view rows for print choices: PrintItem captions a row with its PrintInfo's text, and
 * SlicerInfo sets that text to the dimension name of a query hierarchy.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class PrintItem : System.Windows.Forms.ListViewItem
	{
		public PrintInfo printInfo;

		public PrintItem() {
		}

		public PrintItem(PrintInfo pi)
		{
			printInfo = pi;
			// Copied once, so later changes to pi.text leave the caption unchanged.
			this.Text = pi.text; 
		}
	}

	public class PrintInfo {
		public string text;
		
		public PrintInfo() {
		}
		
		public virtual void print() {
		}

	}

	public class SlicerInfo: PrintInfo {
		public QueryHierarchy qh;
		public Query q;

		public SlicerInfo(QueryHierarchy qh, Query q)
		{
			this.qh = qh;
			this.q = q;

			// Only the first display hierarchy counts, and a failed cast throws.
			BaseEntityDTO dimension = (BaseEntityDTO)((Hierarchy)qh.getDisplayHierarchies(q.cube, q)[0]).dimensionDTO;	
			text = dimension.name;
		}
		
		public override void print() {
		}

	}

}
