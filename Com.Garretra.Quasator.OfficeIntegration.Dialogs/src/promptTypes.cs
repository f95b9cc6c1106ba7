namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The kinds of prompt an analytics (op risk) stored process asks for, named as the prompts'
    /// names start ("INPUT_ACCOUNT_3" is the third input account prompt).
    /// </summary>
    public enum promptTypes
    {
        UNKNOWN = 0,
        INPUT_ACCOUNT,
        INPUT_ANALYSIS,
        INPUT_TIME,
        OUTPUT_ACCOUNT,
        OUTPUT_ANALYSIS,
        OUTPUT_TIME,
        BY_VAR_DIM_CODE
    }
}
