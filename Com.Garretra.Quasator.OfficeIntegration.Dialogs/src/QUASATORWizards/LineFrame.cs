/*
 * Paints a two-pixel etched horizontal line across the control's width, with a grey row above a
 * white row.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUASATORWizards
{
    public class LineFrame : Control
    {
        public LineFrame()
            : base()
        {}

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            // The custom grey pen is disposed here, while Pens.White is a shared stock pen and is
            // left undisposed.
            using (Pen shadowPen = new Pen(Color.FromArgb(128, 128, 128)))
            {
                g.DrawLine(shadowPen, new Point(0, 0), new Point(Width, 0));
            }
            g.DrawLine(Pens.White, new Point(0, 1), new Point(Width, 1));

            base.OnPaint(pe);
        }

        [DefaultValue(typeof(Size), "75, 2")]
        protected new Size Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        /// <summary>
        /// Setting Width always resets the height to 2, so Width = 300 gives a Size of 300x2.
        /// </summary>
        [Browsable(true),
         Category("Layout"),
         Description("Gets/Sets the width of the line")]
        public int Width
        { get { return Size.Width; } set { Size = new Size(value, 2); } } 
    }
}
