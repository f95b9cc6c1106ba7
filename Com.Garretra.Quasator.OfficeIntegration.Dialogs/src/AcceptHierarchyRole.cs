namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Where a hierarchy accepted by HierarchyAcceptOutput sits: the target, on the table or off it.
    /// </summary>
    public enum AcceptHierarchyRole
    {
        Target,
        OnTable,
        OffTable
    }
}
