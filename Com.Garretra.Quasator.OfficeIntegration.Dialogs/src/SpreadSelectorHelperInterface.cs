namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Same selector entry point as FilterSelectorHelperInterface.showSelector, for spreadsheet
    /// cell picking. form is the owner window the selector is shown for.
    /// </summary>
    public interface SpreadSelectorHelperInterface
    {
        /**
         * Shows the cell selector.
         * @param cmd command object contains help information.
         */
        void showSelector(System.Windows.Forms.Form form, CellSelectorData cmd);

    }
}
