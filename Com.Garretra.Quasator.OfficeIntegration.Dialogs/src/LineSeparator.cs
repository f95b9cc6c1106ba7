using System.Drawing;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// A thin etched line that separates parts of a dialog (docked to an edge).
    /// </summary>
    public class LineSeparator : UserControl
    {
        public LineSeparator()
        {
            Height = 2;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
        }
    }
}
