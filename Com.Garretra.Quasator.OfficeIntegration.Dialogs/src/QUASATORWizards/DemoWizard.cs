using System.Reflection;
using System.Resources;

namespace QUASATORWizards
{
    /// <summary>
    /// The strings the wizard steps share (the dialogs' Translate resources).
    /// </summary>
    public static class DemoWizard
    {
        public static ResourceManager ResMgr = new ResourceManager
        ("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());
    }
}
