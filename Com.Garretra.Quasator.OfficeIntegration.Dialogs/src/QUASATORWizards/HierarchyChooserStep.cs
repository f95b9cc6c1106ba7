/*
 * A wizard step whose virtual getters for member step names and column, row and slicer counts
 * return null or zero unless a subclass overrides them.
 */
using System.ComponentModel;
using System.Drawing;

using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace QUASATORWizards
{
    public partial class HierarchyChooserStep : BaseStep
    {
        public HierarchyChooserStep()
        {
            InitializeComponent();
        }

        #region Public Methods

        public virtual string[] getMemberStepNames()
        {
            return null;
        }

        public virtual int getNumColumns()
        {
            return 0;
        }

        public virtual int getNumRows()
        {
            return 0;
        }

        public virtual int getNumSlicers()
        {
            return 0;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Loads both image lists from this type's resources between SuspendLayout and
        /// ResumeLayout(false), so layout does not run while the image lists and size are being
        /// set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HierarchyChooserStep));
            this.SuspendLayout();
            //
            // ilDimensions
            //

            ilDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions.ImageStream")));
            ilDimensions.Images.SetKeyName(0, "");
            ilDimensions.Images.SetKeyName(1, "");
            ilDimensions.Images.SetKeyName(2, "");
            ilDimensions.Images.SetKeyName(3, "");
            ilDimensions.Images.SetKeyName(4, "");
            ilDimensions.Images.SetKeyName(5, "");
            ilDimensions.Images.SetKeyName(6, "");
            ilDimensions.Images.SetKeyName(7, "");
            ilDimensions.Images.SetKeyName(8, "");
            ilDimensions.Images.SetKeyName(9, "");
            ilDimensions.Images.SetKeyName(10, "");
            ilDimensions.Images.SetKeyName(11, "");
            ilDimensions.Images.SetKeyName(12, "");
            ilDimensions.Images.SetKeyName(13, "");
            ilDimensions.Images.SetKeyName(14, "");
            ilDimensions.Images.SetKeyName(15, "");
            ilDimensions.Images.SetKeyName(16, "");
            ilDimensions.Images.SetKeyName(17, "");
            ilDimensions.Images.SetKeyName(18, "");
            ilDimensions.Images.SetKeyName(19, "");
            ilDimensions.Images.SetKeyName(20, "");
            ilDimensions.Images.SetKeyName(21, "");
            ilDimensions.Images.SetKeyName(22, "");
            ilDimensions.Images.SetKeyName(23, "");
            ilDimensions.Images.SetKeyName(24, "");
            ilDimensions.Images.SetKeyName(25, "");
            ilDimensions.Images.SetKeyName(26, "");
            //
            // ilMemberDimensions
            //

            ilMemberDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMemberDimensions.ImageStream")));
            ilMemberDimensions.Images.SetKeyName(0, "");
            ilMemberDimensions.Images.SetKeyName(1, "");
            ilMemberDimensions.Images.SetKeyName(2, "");
            ilMemberDimensions.Images.SetKeyName(3, "");
            ilMemberDimensions.Images.SetKeyName(4, "");
            ilMemberDimensions.Images.SetKeyName(5, "");
            ilMemberDimensions.Images.SetKeyName(6, "");
            ilMemberDimensions.Images.SetKeyName(7, "");
            ilMemberDimensions.Images.SetKeyName(8, "");
            ilMemberDimensions.Images.SetKeyName(9, "");
            ilMemberDimensions.Images.SetKeyName(10, "");
            ilMemberDimensions.Images.SetKeyName(11, "");
            ilMemberDimensions.Images.SetKeyName(12, "");
            //
            // HierarchyChooserStep
            //

            this.Name = "HierarchyChooserStep";
            this.Size = new Size(664, 499);
            this.ResumeLayout(false);
        }

        #endregion Private Methods
    }
}
