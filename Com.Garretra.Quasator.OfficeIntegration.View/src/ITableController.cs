using System.Collections.Generic;
using System.Runtime.InteropServices;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    [ComVisible(false)]
    ///<summary>
    ///Represent the atom of a table display.
    ///@InvariantContract
    ///</summary>
    public interface ITableController
    {
        /// <summary>
        /// Highlights the given crossings in the given colour.
        /// </summary>
        void hilightCrossings(List<Crossing> crossings, System.Drawing.Color hilightColor);
        ///<summary>
        ///Unhilights all crossings
        ///</summary>
        void unhilightAllCrossings();
        void unhilightCrossings(List<TupleHM[]> tuples);
        /// <summary>
        /// removeEquivalents controls whether equivalent crossings are dropped from the selection.
        /// </summary>
        bool selectCrossing(Crossing crossing, Constants.CrossingQueryMode cqm, bool removeEquivalents);
        bool isTableOnActiveWorksheet();
        ///<summary>
        /// Indicates if we currently have a dirtyTable
        /// @ReturnValue="TRUE" should to be saved as a Template
        /// since it contains regions/tables that require writeback
        ///</summary>
        bool hasDirtyTable();
    }
}
