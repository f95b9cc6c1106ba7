/*
 * Converts between .NET Image or Icon objects and the COM IPictureDisp type by subclassing AxHost,
 * which gives access to its protected static picture helpers.
 */
using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace GARRETRA.FM.Common
{
    internal class PictureConverter : AxHost
    {
        #region Constructors

        /// <summary>
        /// Private, so the class is used only through its static methods; the empty string fills
        /// the base constructor's CLSID argument.
        /// </summary>
        private PictureConverter()
            : base(string.Empty)
        {
        }

        #endregion

        #region Public Methods

        public static IPictureDisp ImageToPictureDisp(Image image)
        {
            return (IPictureDisp)GetIPictureDispFromPicture(image);
        }

        public static IPictureDisp IconToPictureDisp(Icon icon)
        {
            return ImageToPictureDisp(icon.ToBitmap());
        }

        public static Image PictureDispToImage(IPictureDisp picture)
        {
            return GetPictureFromIPicture(picture);
        }

        #endregion
    }
}
