/*
 * Declares table callbacks that report the selected cell coordinates, react to a reset, and scrape
 * totals and replacement CMs into a SupplementalTable.
 */
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface TableEventInterface
    {
        ///<summary>
        ///Returns the selected cells coordinates.
        ///</summary>
        List<ViewCoordinate> getSelectedCellCoords();
        void onReset();
        void scrapeTotalsAndReplacementCMsToSave(SupplementalTable supplementalTable);
    }
}
