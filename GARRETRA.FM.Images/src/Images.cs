using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GARRETRA.FM.Images
{
    /// <summary>
    /// Hands out the application's toolbar and menu pictures, looked up by IMAGEID from the
    /// embedded resources listed in ImageToResMap.
    /// </summary>
    public class Images
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        // Returns an icon that owns its own copy of the handle, then destroys the original handle.
        private static Icon IconFromHicon(IntPtr hIcon)
        {
            try
            {
                using (Icon tmp = Icon.FromHandle(hIcon))
                {
                    return new Icon(tmp, tmp.Size);
                }
            }
            finally
            {
                // A Windows icon handle; elsewhere (Mono) user32 has no DestroyIcon.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(hIcon);
            }
        }

        private class IMAGETORESITEM
        {
            public IMAGEID ImageID;
            public string NameResId;

            public IMAGETORESITEM(IMAGEID ImageID, string NameResId)
            {
                this.ImageID = ImageID;
                this.NameResId = NameResId;
            }
        }

        /// <summary>
        /// Every lookup searches this table by ImageID, so the order of entries does not have to
        /// match the order of the enum values. GetImageList, however, adds images in table order,
        /// so an image's index in that list is its position here, not its enum value. Reordering
        /// entries shifts those indices. Several IDs may share one resource, as Save and
        /// SaveSuppData both use Save.gif.
        /// </summary>
        private static IMAGETORESITEM[] ImageToResMap = {
            new IMAGETORESITEM(IMAGEID.None, "None.ico"),
            new IMAGETORESITEM(IMAGEID.Edit, "Edit.ico"),
            new IMAGETORESITEM(IMAGEID.Export, "Export.gif"),
            new IMAGETORESITEM(IMAGEID.Filter, "FilterMemberCombinations.jpg"),
            new IMAGETORESITEM(IMAGEID.GenericTableDrillThru, "GenericTableDrillThru.gif"),
            new IMAGETORESITEM(IMAGEID.LogonSecure, "LogonSecure.ico"),
            new IMAGETORESITEM(IMAGEID.Metadata, "Metadata.gif"),
            new IMAGETORESITEM(IMAGEID.Pivot, "Pivot.ico"),
            new IMAGETORESITEM(IMAGEID.Properties, "Properties.ico"),
            new IMAGETORESITEM(IMAGEID.Refresh, "Refresh.ico"),
            new IMAGETORESITEM(IMAGEID.RefreshMultiple, "RefreshMultiple.ico"),
            new IMAGETORESITEM(IMAGEID.Save, "Save.gif"),
            new IMAGETORESITEM(IMAGEID.ShowMembers, "ShowMembers.gif"),
            new IMAGETORESITEM(IMAGEID.InsertReadOnly, "InsertReadOnly.gif"),
            new IMAGETORESITEM(IMAGEID.InsertCDA, "InsertCDA.gif"),
            new IMAGETORESITEM(IMAGEID.InsertDataEntry, "InsertDataEntry.gif"),
            new IMAGETORESITEM(IMAGEID.Navigate, "Navigate.gif"),
            new IMAGETORESITEM(IMAGEID.DrillDown, "DrillDown_default.gif"),
            new IMAGETORESITEM(IMAGEID.DrillUp, "DrillUp_default.gif"),
            new IMAGETORESITEM(IMAGEID.Expand, "ExpandCategory_default.gif"),
            new IMAGETORESITEM(IMAGEID.ExpandAll, "ExpandAllNodes.gif"),
            new IMAGETORESITEM(IMAGEID.Collapse, "CollapseCategory_default.gif"),
            new IMAGETORESITEM(IMAGEID.Check, "Check.gif"),
            new IMAGETORESITEM(IMAGEID.NewPosition, "NewPosition.gif"),
            new IMAGETORESITEM(IMAGEID.RepeatNewPosition, "RepeatNewPosition.gif"),
            new IMAGETORESITEM(IMAGEID.DeletePosition, "DeletePosition.gif"),
            new IMAGETORESITEM(IMAGEID.ChangeDescription, "ChangeDescription.gif"),
            new IMAGETORESITEM(IMAGEID.SaveSuppData, "Save.gif"),
            new IMAGETORESITEM(IMAGEID.ContributingData, "ContributingData.gif"),
            new IMAGETORESITEM(IMAGEID.Document, "Document.gif"),
            new IMAGETORESITEM(IMAGEID.InsertSuppTable, "InsertSuppTable.gif"),
            new IMAGETORESITEM(IMAGEID.Publish, "Publish.gif"),
            new IMAGETORESITEM(IMAGEID.CreateIMAP, "InformationMap.gif"),
            new IMAGETORESITEM(IMAGEID.CheckOutForm, "CheckOutForm.gif"),
            new IMAGETORESITEM(IMAGEID.InsertMenu, "InsertMenu.gif"),
            new IMAGETORESITEM(IMAGEID.HelpMenu, "HelpIcon.gif"),
            new IMAGETORESITEM(IMAGEID.Ellipsis_button, "Ellipsis_button.gif"),
            new IMAGETORESITEM(IMAGEID.Comments, "Comments.gif"),
            new IMAGETORESITEM(IMAGEID.ContributingCommentIndicator, "ContributingCommentIndicator.png"),
            new IMAGETORESITEM(IMAGEID.CommentIndicator, "CommentIndicator.png"),
            new IMAGETORESITEM(IMAGEID.Forecast, "Forecast.gif"),
            new IMAGETORESITEM(IMAGEID.SortAscending, "SortAscending.png"),
            new IMAGETORESITEM(IMAGEID.SortAscendingRow, "SortAscendingRow.png"),
            new IMAGETORESITEM(IMAGEID.SortDescending, "SortDescending.png"),
            new IMAGETORESITEM(IMAGEID.SortDescendingRow, "SortDescendingRow.png"),
            new IMAGETORESITEM(IMAGEID.LoadingSpinner, "LoadingSpinner.gif"),
            new IMAGETORESITEM(IMAGEID.Rank, "Rank.jpg"),
            new IMAGETORESITEM(IMAGEID.DataFilter, "Filter.ico"),
            new IMAGETORESITEM(IMAGEID.DataValidation, "DataValidation.jpg"),
            new IMAGETORESITEM(IMAGEID.OpRisk, "OpRisk.gif"),
            new IMAGETORESITEM(IMAGEID.SuppCopy, "CopyDetails.gif"),
            new IMAGETORESITEM(IMAGEID.SuppPaste, "PasteDetails.gif"),
            new IMAGETORESITEM(IMAGEID.SuppDetails, "SuppDetails.gif"),
            new IMAGETORESITEM(IMAGEID.EditProtectionMap, "EditProtectionMap.gif"),
            new IMAGETORESITEM(IMAGEID.VisibilityRules, "VisibilityRules.gif"),
            new IMAGETORESITEM(IMAGEID.Protectable, "Protectable.gif"),
            new IMAGETORESITEM(IMAGEID.Holdable, "Holdable.gif"),
            new IMAGETORESITEM(IMAGEID.InvalidDataFilter, "InvalidDataFilter.gif")
        };

        /// <summary>
        /// This enumeration lists the images managed by this class.
        /// </summary>
        public enum IMAGEID
        {
            /// <summary>
            /// Every value defined here needs an entry in ImageToResMap. GetBitmap and GetIcon pass
            /// the IsDefined check for any defined value but throw if the table has no matching
            /// entry. None is -1, so Edit starts at 0.
            /// </summary>
            None = -1, Edit, Export, Filter, GenericTableDrillThru, LogonSecure, Metadata, Pivot, Properties,
            Refresh, RefreshMultiple, Save, ShowMembers, InsertReadOnly, InsertCDA, InsertDataEntry,
            Navigate, DrillDown, DrillUp, Expand, ExpandAll, Collapse, Check, ChangeDescription,
            NewPosition, RepeatNewPosition, DeletePosition, SaveSuppData, ContributingData, Document, InsertSuppTable, Publish, CreateIMAP, CheckOutForm, InsertMenu, HelpMenu, Ellipsis_button, Comments, ContributingCommentIndicator, CommentIndicator,
            Forecast, SortAscending, SortAscendingRow, SortDescending, SortDescendingRow, LoadingSpinner,
            Rank, DataValidation, OpRisk, DataFilter, SuppCopy, SuppPaste, SuppDetails, Protectable, Holdable, EditProtectionMap, VisibilityRules, InvalidDataFilter
        }

        /// <summary>
        /// Returns the resource name of the specified image.
        /// </summary>
        /// <param name="imageID">The enumerated value of the image whose name is being requested.</param>
        /// <returns>The resource name of the specified image. NULL is returned if no corresponding entry was found in the ImageToResMap array.</returns>
        public static string GetImageName(IMAGEID imageID)
        {
            // Returns null only for an ID with no table entry. None has an entry, so it yields
            // "None.ico".
            IEnumerable<IMAGETORESITEM> imageToResMapSeq = ImageToResMap;
            IMAGETORESITEM      imageMapItem = imageToResMapSeq.FirstOrDefault(i => i.ImageID == imageID);
            return (imageMapItem == null) ? null : imageMapItem.NameResId;
        }

        /// <summary>
        /// Returns the Bitmap image that corresponds to the supplied enumeration.
        /// </summary>
        /// <param name="image">Which image is being requested.</param>
        /// <returns>The Bitmap that corresponds to the supplied enumeration.</returns>
        public static Bitmap GetBitmap(IMAGEID image)
        {
            // Ensure the supplied IMAGEID is supported.
            if (!Enum.IsDefined(typeof(IMAGEID), image))
            {
                // Rejects values cast from integers that the enum does not define, such as
                // (IMAGEID)999.
                throw new ArgumentOutOfRangeException("image", image, "The supplied enumerated value is not supported.");
            }

            // If we made it this far, then we know that the supplied IMAGEID value is defined (valid).  
            // Loop through the ImageToResMap array to find it...
            foreach (IMAGETORESITEM iR in ImageToResMap)
            {
                // The first matching entry wins. A duplicate ImageID further down the table is
                // never reached.
                if (iR.ImageID == image)
                {
                    // The extension test is case-insensitive because of ToLower, so "Edit.ICO" is
                    // also treated as an icon.
                    if (iR.NameResId.ToLower().EndsWith(".ico"))
                    {
                        Icon icon = new Icon(typeof(Images), iR.NameResId);
                        // ToBitmap returns a separate Bitmap, so the icon can be disposed before
                        // the bitmap is returned.
                        Bitmap iconBmp = icon.ToBitmap();
                        icon.Dispose();
                        return iconBmp;
                    }
                    else if (iR.NameResId.ToLower().EndsWith(".bmp") || iR.NameResId.ToLower().EndsWith(".gif") || iR.NameResId.ToLower().EndsWith(".jpg") || iR.NameResId.ToLower().EndsWith(".png"))
                    {
                        // The caller owns the returned Bitmap and must dispose it.
                        return new Bitmap(typeof(Images), iR.NameResId);
                    }
                    else
                    {
                        // Resource names must end in .ico, .bmp, .gif, .jpg or .png. Any other
                        // extension fails here, not when the table is built.
                        throw new NotSupportedException("An image resource type was encountered which is not supported.");
                    }
                }
            }

            // Again, at this point we know that the IMAGEID is defined (valid), but the item in the array still didn't appear to exist.            
            throw new Exception("Although the Enum.IsDefined() method evaluated the supplied enumerated value as being valid, no item with that value was found within the ImageToResMap array.");
        }

        /// <summary>
        /// Returns the Bitmap image that corresponds to the supplied enumeration by converting the Icon to a Bitmap.
        /// </summary>
        /// <param name="image">Which icon is being requested.</param>
        /// <param name="width">The width of the icon.</param>
        /// <param name="height">The height of the icon.</param>
        /// <returns>The Bitmap made from the Icon that corresponds to the supplied enumeration and conforms to the supplied size.</returns>
        public static Bitmap GetIconAsBitmap(IMAGEID image, int width, int height)
        {
            // Bitmap.FromHicon copies the icon's pixels while the handle is still valid, so the
            // icon can be disposed by the using block afterwards.
            using (Icon icon = GetIcon(image, width, height))
            {
                return Bitmap.FromHicon(icon.Handle);
            }                
        }

        /// <summary>
        /// Returns the Icon image that corresponds to the supplied enumeration.
        /// </summary>
        /// <param name="image">Which icon is being requested.</param>
        /// <param name="size">The <code>Size</code> of the resulting <code>Icon</code></param>
        /// <returns>The Icon that corresponds to the supplied enumeration and conforms to the supplied size.</returns>
        public static Icon GetIcon(IMAGEID image, Size size)
        {
            return GetIcon(image, size.Width, size.Height);
        }

        /// <summary>
        /// Returns the Icon image that corresponds to the supplied enumeration.
        /// </summary>
        /// <param name="image">Which icon is being requested.</param>
        /// <param name="width">The width of the resulting <code>Icon</code>.</param>
        /// <param name="height">The height of the resulting <code>Icon</code>.</param>
        /// <returns>The Icon that corresponds to the supplied enumeration and conforms to the supplied width and height.</returns>
        public static Icon GetIcon(IMAGEID image, int width, int height)
        {
            // Ensure the supplied IMAGEID is supported.
            if (!Enum.IsDefined(typeof(IMAGEID), image))
            {
                throw new ArgumentOutOfRangeException("image", image, "The supplied enumerated value is not supported.");
            }

            // If we made it this far, then we know that the supplied IMAGEID value is defined (valid).  
            // Loop through the ImageToResMap array to find it...
            foreach (IMAGETORESITEM iR in ImageToResMap)
            {
                if (iR.ImageID == image)
                {
                    // For .ico resources, the new Icon(icon, width, height) constructor picks the
                    // image inside the icon file that is closest to the requested size. The
                    // temporary icon can then be released.
                    if (iR.NameResId.ToLower().EndsWith(".ico"))
                    {
                        using (Icon tmp = new Icon(typeof(Images), iR.NameResId))
                        {
                            return new Icon(tmp, width, height);
                        }                        
                    }
                    else if (iR.NameResId.ToLower().EndsWith(".bmp") || iR.NameResId.ToLower().EndsWith(".gif") || iR.NameResId.ToLower().EndsWith(".jpg") || iR.NameResId.ToLower().EndsWith(".png"))
                    {
                        // The loaded bitmap is released on leaving the block. The icon handle made
                        // from it by GetHicon stays valid after that.
                        using (Bitmap tmp = new Bitmap(typeof(Images), iR.NameResId))
                        {
                            // Do we have an image with transparency?
                            if (((tmp.PixelFormat & PixelFormat.Format1bppIndexed) == PixelFormat.Format1bppIndexed))
                            {
                                // If so, we have to create an icon that has the background picked forward.
                                using (ImageList il = new ImageList())
                                {
                                    // The list is sized to the source image, so this branch
                                    // ignores the requested width and height.
                                    il.ImageSize = new Size(tmp.Width, tmp.Height);
                                    // White, RGB 255,255,255, is the colour treated as see-through
                                    // for images that pass the pixel-format test.
                                    il.TransparentColor = Color.FromArgb(255, 255, 255);
                                    il.Images.Add(tmp, Color.FromArgb(255, 255, 255));

                                    // Images[0] returns a bitmap with the white pixels already
                                    // made transparent. Its handle becomes the icon.
                                    using (Bitmap frame = (Bitmap)il.Images[0])
                                    {
                                        return IconFromHicon(frame.GetHicon());
                                    }
                                }
                            }
                            else
                            {
                                // No transparency with this image, can just go ahead and create the icon.
                                return IconFromHicon(tmp.GetHicon());
                            }
                        }
                    }
                    else
                    {
                        throw new NotSupportedException("An image resource type was encountered which is not supported.");
                    }
                }
            }

            // Again, at this point we know that the IMAGEID is defined (valid), but the item in the array still didn't appear to exist.            
            throw new Exception("Although the Enum.IsDefined() method evaluated the supplied enumerated value as being valid, no item with that value was found within the ImageToResMap array.");
        }

        /// <summary>
        /// Returns an ImageList containing all the images managed by this class.
        /// </summary>
        /// <param name="size">The size of the image to access.</param>
        /// <returns>The ImageList containing all the images.</returns>
        public static ImageList GetImageList(Size size)
        {
            return GetImageList(size.Width, size.Height);
        }

        /// <summary>
        /// Returns an ImageList containing all the images managed by this class.
        /// </summary>
        /// <param name="X">The width of the image to access.</param>
        /// <param name="Y">The height of the image to access.</param>
        /// <returns>The ImageList containing all the images.</returns>
        public static ImageList GetImageList(int X, int Y)
        {
            // Builds a list with one image per table entry, None included, in table order. Every
            // image is scaled to X by Y.
            Bitmap tmp;
            ImageList il = new ImageList();
            il.ImageSize = new Size(X, Y);

            // Load the resources and convert them to icons...
            foreach (IMAGETORESITEM iR in ImageToResMap)
            {
                // If the image is a .ICO file, then it's easy.
                if (iR.NameResId.ToLower().EndsWith(".ico"))
                {
                    Icon icon = new Icon(typeof(Images), iR.NameResId);
                    // The new Icon constructor picks the closest size from the icon file. The
                    // ImageList then stores its own copy of the image.
                    il.Images.Add(new Icon(icon, X, Y));
                }
                else if (iR.NameResId.ToLower().EndsWith(".bmp") || iR.NameResId.ToLower().EndsWith(".gif") || iR.NameResId.ToLower().EndsWith(".jpg") || iR.NameResId.ToLower().EndsWith(".png"))
                {
                    tmp = new Bitmap(typeof(Images), iR.NameResId);

                    // Images that pass this pixel-format test are added with white as the
                    // transparent colour. All others are added unchanged.
                    if ((tmp.PixelFormat & PixelFormat.Format1bppIndexed) == PixelFormat.Format1bppIndexed)
                    {
                        il.Images.Add(tmp, Color.FromArgb(255, 255, 255));
                    }
                    else
                    {
                        il.Images.Add(tmp);
                    }
                }
                else
                {
                    throw new NotSupportedException("An image resource type was encountered which is not supported.");
                }
            }

            // If we reached this point, everything has gone as planned...
            return il;
        }

#region "FontAttribIcons"

        /// <summary>
        /// Returns one 16 by 15 letter picture cut from the strip for Type. The letter is chosen by
        /// the first character of AtoZ, whatever its case.
        /// </summary>
        public static Icon GetFontAttribIcon(FontAttribImageType Type, string AtoZ)
        {
            // Ensure the supplied FontAttribImageType is supported.
            if (!Enum.IsDefined(typeof(FontAttribImageType), Type))
            {
                throw new ArgumentOutOfRangeException("Type", Type, "The supplied enumerated value is not supported.");
            }

            // Check the input parameter.
            if (AtoZ == null || AtoZ.Length < 1)
            {
                throw new ArgumentOutOfRangeException("AtoZ", AtoZ, "The AtoZ parameter is either null or empty.");
            }

            // The character code of the first character. Only this character is used, and any
            // further characters are ignored.
            int Index = Convert.ToInt32(AtoZ[0]);

            // Codes above 90 ('Z') are measured from 'a' (97), the rest from 'A' (65). For
            // example, 'c' is 99 and 99 - 97 = 2, and 'C' is 67 and 67 - 65 = 2. Both select the
            // third picture.
            if (Index > 90)
            {
                Index = Index - 97;
            }
            else
            {
                Index = Index - 65;
            }

            // Make sure it's within the bounds of the 26 item array.
            if (Index < 0 || Index > 25)
            {
                // Characters outside A to Z, such as '1' (49 - 65 = -16), fall back to the letter
                // that stands for the style: index 8 is 'I' for Italic, 20 is 'U' for Underline,
                // and 1 is 'B' for Bold.
                switch (Type)
                {
                    case FontAttribImageType.Italic:
                        Index = 8; break;
                    case FontAttribImageType.Underline:
                        Index = 20; break;
                    default:
                        Index = 1; break; //Bold
                }
            }

            // Make an image list containing a series of the images.
            ImageList il = new ImageList();
            // AddStrip divides the strip into 16 pixel wide frames. Each strip bitmap must
            // therefore be 15 pixels high and at least 26 frames wide, 416 pixels, for indices 0
            // to 25 to exist.
            il.ImageSize = new Size(16, 15);
            il.TransparentColor = Color.FromArgb(255, 255, 255);

            // Figure out which image we're going to use...
            String SourceImage;
            // The IsDefined check above already rejects unknown values, so the default branch is
            // reached only if FontAttribImageType gains a member without a strip here.
            switch (Type)
            {
                case FontAttribImageType.Bold:      SourceImage = "FontAttribsBold.bmp";      break;
                case FontAttribImageType.Italic:    SourceImage = "FontAttribsItalic.bmp";    break;
                case FontAttribImageType.Underline: SourceImage = "FontAttribsUnderline.bmp"; break;
                default:
                    throw new Exception("Unexpected FontAttribImageType enumeration value.");
            }

            // Add this image as a strip to the image list.
            using (il)
            using (Bitmap Strip = new Bitmap(typeof(Images), SourceImage))
            {
                il.Images.AddStrip(Strip);

                // Get the individual image from the image list.
                using (Image Frame = il.Images[Index])
                using (Bitmap TmpBitMap = new Bitmap(Frame))
                {
                    // Return the icon.
                    return IconFromHicon(TmpBitMap.GetHicon());
                }
            }
        }

        /// <summary>
        /// Given the enumerated list of FontAttribImages - returns the ImageList that contains
        /// all of them.
        /// </summary>
        /// <param name="Type">The requested FontAttribImageType.</param>
        /// <returns>ImageList containing all of the requested images from this class.</returns>
        public static ImageList GetFontAttribImageList(FontAttribImageType Type)
        {
            // Ensure the supplied FontAttribImageType is supported.
            if (!Enum.IsDefined(typeof(FontAttribImageType), Type))
            {
                throw new ArgumentOutOfRangeException("Type", Type, "The supplied enumerated value is not supported.");
            }

            //load the image list object with the bitmap
            ImageList il = new ImageList();
            // Must match the 16 by 15 frame size in GetFontAttribIcon, so that both methods cut
            // the strip into the same frames.
            il.ImageSize = new Size(16, 15);
            il.TransparentColor = Color.FromArgb(255, 255, 255);

            // Figure out which image we're going to use...
            String SourceImage;
            switch (Type)
            {
                case FontAttribImageType.Bold:      SourceImage = "FontAttribsBold.bmp";        break;
                case FontAttribImageType.Italic:    SourceImage = "FontAttribsItalic.bmp";      break;
                case FontAttribImageType.Underline: SourceImage = "FontAttribsUnderline.bmp";   break;
                default:
                    throw new Exception("Unexpected FontAttribImageType enumeration value.");
            }

            // Actually do the add.
            il.Images.AddStrip(new Bitmap(typeof(Images), SourceImage));

            // Return that image list.
            return il;
        }

#endregion

    } //of class

    /// <summary>
    /// The numeric values are only checked with Enum.IsDefined. Adding a member also needs a strip
    /// name in both switch statements, or those statements throw.
    /// </summary>
    public enum FontAttribImageType
    {
        Bold = 0,
        Italic = 1,
        Underline = 2
    }
} //of namespace
