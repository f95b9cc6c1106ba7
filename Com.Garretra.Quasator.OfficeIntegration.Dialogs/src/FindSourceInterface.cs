namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Implemented by the dialog that lists members. It is used to jump to a member picked from a
    /// context menu.
    /// </summary>
    public interface FindSourceInterface
    {
        /**
         * Attempts to select and show the current member, normally
         * because that was where the context menu was shown.
         *
         * @param member    Quoted name of the member we are looking for
         * @return      True if we found the member, false otherwise
         */
        bool goToMember(string member, bool matchWholeWord, bool ignoreCase);
    }
}
