using System.Reflection;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// What the calculated member steps and dialog share: the dialogs' strings and the way
    /// dimensions are named in them.
    /// </summary>
    public static class CalculatedMemberWizard
    {
        public static ResourceManager ResMgr = new ResourceManager
        ("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());

        public static Hierarchy.DimensionDisplayMode dimDisplay = Hierarchy.DimensionDisplayMode.DimensionName;
    }
}
