using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Hidden from COM because its members take Windows Forms and model types. Keep it hidden
    /// unless every parameter type can cross COM.
    /// </summary>
    [ComVisible(false)]
    public interface FilterSelectorHelperInterface
    {
        /**
         * Shows the cell selector.
         * @param cmd command object contains help information.
         */
        void showSelector(System.Windows.Forms.Form form, CellSelectorData cmd);

        /**
         * Shows Custom Filter Wizard for a specified table.
         * @param dfInfo DataFilter info containing information about the table.
         */
        void showDataFilterDialog(DataFilterUserInfo dfInfo);

        /**
         * Shows Filter Wizard for a specified table in case of rank filters custom options are provided
         * @param dfInfo DataFilter info containg information about reportabstraction id and other details
         */
        void showRankFilterWizard(bool isFilter, DataFilterUserInfo dfInfo);

        /**
         * Returns the selected crossing as a complete string that can be dropped into a filter by the caller.
         *
         * @param query    The report to apply the axes and ranking data to.
         * @param axisChosen    Returns which axis/crossing was selected
         * @param xings    Returns the list of xings for performance
         * @param dfuInfo    dfuInfo Optional data
         *
         * @return      Returns "" if no axes selected, else crossing
         */
        string getCellCrossing(Query query, out Constants.Axis axisChosen, out List<TupleHM> xings, DataFilterUserInfo dfuInfo = null);

        /**
         * Build a Rank filter from given criteria.
         *
         * @param isFilter         if TRUE a filter will be returned otherwise rank filter will be created.
         * @param table Table with the necessary informations.
         * @param prepopulate      if TRUE a new created rank filter will be filled
         * @param excludeDims    User may specify dimensions to exclude from consideration in cell,row and column rank
         *                            filters by using this value.
         *
         * @return      a prepopulated rank filter info object
         */
        DataFilterInfo buildRankFilter(bool isFilter, Table table, bool prepopulate = true, List<int> excludeDims = null);
    }
}
