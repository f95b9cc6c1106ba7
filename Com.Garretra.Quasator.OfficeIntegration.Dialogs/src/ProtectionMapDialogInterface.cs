/*
 * Contract with a single method that returns a ProtectionMapControllerObjects instance.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public interface ProtectionMapDialogInterface
    {
        ProtectionMapControllerObjects getFields();
    }
}
