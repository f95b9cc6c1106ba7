namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// What an AllocMemberPanel tells its owner when the user changes the panel.
    /// </summary>
    public interface AllocMemberPanelInterface
    {
        void memberUpdated();
        void allowOthersUpdated();
        void sameAsTargetUpdated();
    }
}
