/*
 * Defines verb kinds: Normal, Check or Cascade.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public enum verbType { Normal, Check, Cascade };
}
