using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// 
    /// @ClassVisibility="INTERNAL_USE_ONLY"
    /// </summary>
    public interface RefreshActiveInterface
    {
        /// <summary>
        /// Lists the views on the active sheet and in the whole book, for use by a refresh.
        /// </summary>
        List<View> getViewsFromActiveSheet();
        List<View> getViewsFromBook();
        /// <summary>
        /// Returns true if the view given is on a hidden sheet, false if the view is visible or not found,
        /// or if the sheet is ambiguous due to views with duplicate names.
        /// </summary>
        /// <param name="viewName">name of view to analyze</param>
        /// <returns></returns>
        bool viewIsOnHiddenSheet(string viewName);
        bool refreshActiveSheetOnly();
        /// <summary>
        /// recalculate defaults to true.
        /// </summary>
        void refresh(bool recalculate = true);
    }
}
