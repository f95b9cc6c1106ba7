/*
 * Defines close policies: always ask, ask when not finished, or always allow.
 */
namespace QUASATORWizards
{
    public enum AllowClose
    {
        Ask,
        AskIfNotFinish,
        AlwaysAllow,
    }
}
