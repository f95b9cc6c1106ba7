using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	/// <summary>
	/// This class stores the data necessary to run the create/edit calc member wizards, build
	/// forumulas, and run the cell selector.
	/// </summary>
	public class CellSelectorData
	{
        /// <summary>
        /// Base for wizard data shared with the cell selector; it holds no state itself.
        /// </summary>
        public CellSelectorData()
        {
        }
    }
}
