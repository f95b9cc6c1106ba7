/*
 * Defines outcome codes: two successes that differ in whether the display state changed, and one
 * failure.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public enum NavigateToCrossingResult
    {
        SuccessChangedDisplayState = 0,
        SuccessDidNotChangeDisplayState = 1,
        FailureMemberNotSelectedForDisplay = 2
    }
}
