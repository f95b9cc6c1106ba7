/*
 * Provides a Windows Forms base class that loads three image lists from resources and maps a
 * hierarchy's dimension type role to an index into them. getDimensionIconFromTypeRole(int) is the
 * core mapping to indices 0–8. The Hierarchy overloads reuse it, and for attribute hierarchies
 * implementing IMemberProperty they take the role from the server hierarchy and add an offset: 9
 * for ilDimensions and 13 for member icons. getSpecialDimensionIcons walks a tree and gives
 * client-calculated members the separate indices 9–12.
 */
using System.Windows.Forms;

using System.Drawing;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class BaseForm : Form
    {
        /// <summary>
        /// Owns the ImageLists created in InitializeComponent, so Dispose releases them with it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public BaseForm()
        {
            InitializeComponent();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
            this.ilDimensions2 = new System.Windows.Forms.ImageList(this.components);
            this.ilDimensions = new System.Windows.Forms.ImageList(this.components);
            this.ilMemberDimensions = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            //
            // ilDimensions2
            //
            this.ilDimensions2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions2.ImageStream")));
            this.ilDimensions2.TransparentColor = System.Drawing.Color.White;
            this.ilDimensions2.Images.SetKeyName(0, "");
            this.ilDimensions2.Images.SetKeyName(1, "");
            this.ilDimensions2.Images.SetKeyName(2, "");
            this.ilDimensions2.Images.SetKeyName(3, "");
            this.ilDimensions2.Images.SetKeyName(4, "");
            this.ilDimensions2.Images.SetKeyName(5, "");
            this.ilDimensions2.Images.SetKeyName(6, "");
            this.ilDimensions2.Images.SetKeyName(7, "");
            this.ilDimensions2.Images.SetKeyName(8, "");
            this.ilDimensions2.Images.SetKeyName(9, "");
            //
            // ilDimensions
            //
            this.ilDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions.ImageStream")));
            this.ilDimensions.TransparentColor = System.Drawing.Color.White;
            this.ilDimensions.Images.SetKeyName(0, "");
            this.ilDimensions.Images.SetKeyName(1, "");
            this.ilDimensions.Images.SetKeyName(2, "");
            this.ilDimensions.Images.SetKeyName(3, "");
            this.ilDimensions.Images.SetKeyName(4, "");
            this.ilDimensions.Images.SetKeyName(5, "");
            this.ilDimensions.Images.SetKeyName(6, "");
            this.ilDimensions.Images.SetKeyName(7, "");
            this.ilDimensions.Images.SetKeyName(8, "");
            this.ilDimensions.Images.SetKeyName(9, "");
            this.ilDimensions.Images.SetKeyName(10, "");
            this.ilDimensions.Images.SetKeyName(11, "");
            this.ilDimensions.Images.SetKeyName(12, "");
            this.ilDimensions.Images.SetKeyName(13, "");
            this.ilDimensions.Images.SetKeyName(14, "");
            this.ilDimensions.Images.SetKeyName(15, "");
            this.ilDimensions.Images.SetKeyName(16, "");
            this.ilDimensions.Images.SetKeyName(17, "");
            //
            // ilMemberDimensions
            //
            this.ilMemberDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMemberDimensions.ImageStream")));
            this.ilMemberDimensions.TransparentColor = System.Drawing.Color.White;
            this.ilMemberDimensions.Images.SetKeyName(0, "");
            this.ilMemberDimensions.Images.SetKeyName(1, "");
            this.ilMemberDimensions.Images.SetKeyName(2, "");
            this.ilMemberDimensions.Images.SetKeyName(3, "");
            this.ilMemberDimensions.Images.SetKeyName(4, "");
            this.ilMemberDimensions.Images.SetKeyName(5, "");
            this.ilMemberDimensions.Images.SetKeyName(6, "");
            this.ilMemberDimensions.Images.SetKeyName(7, "");
            this.ilMemberDimensions.Images.SetKeyName(8, "");
            this.ilMemberDimensions.Images.SetKeyName(9, "");
            this.ilMemberDimensions.Images.SetKeyName(10, "");
            this.ilMemberDimensions.Images.SetKeyName(11, "");
            this.ilMemberDimensions.Images.SetKeyName(12, "");
            this.ilMemberDimensions.Images.SetKeyName(13, "AccountAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(14, "SourceAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(15, "AnalysisAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(16, "CurrencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(17, "OrgAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(18, "TimeAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(19, "TraderAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(20, "FrequencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(21, "CustomAttributeDimension.gif");
            //
            // BaseForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "BaseForm";
            this.Text = "BaseForm";
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.ImageList ilDimensions2;

        protected System.Windows.Forms.ImageList ilDimensions;

        protected System.Windows.Forms.ImageList ilMemberDimensions;

        // It is very particular about location 13
        static int clientAttributeHierarchyIndex_C = 13;

        /// <summary>
        /// Returns 0 for null. An attribute gets its base index plus 13, so server role 7 maps to 4
        /// and then to 17. Bases 0–8 thus land on 13–21, the last nine of the 22 keys set on
        /// ilMemberDimensions, which leaves 9–12 free for calculated members.
        /// </summary>
        protected int getMemberIconFromTypeRole(Hierarchy h)
        {
            if (h == null) return 0;

            int typeRole = h.dimensionTypeRole;
            bool isAttribute = false;
            int imgIndex = 0;

            if (h is Com.Garretra.Quasator.OfficeIntegration.Model.IMemberProperty)
            {
                isAttribute = true;
                typeRole = ((Model.IMemberProperty)h).serverHierarchy.dimensionTypeRole;
            }

            imgIndex = getDimensionIconFromTypeRole(typeRole);

            if (isAttribute)
            {
                imgIndex += clientAttributeHierarchyIndex_C;
            }

            return imgIndex;

        }

        /// <summary>
        /// Works like getMemberIconFromTypeRole but with offset 9 and no null check: an attribute
        /// with server role 3 maps to 2 and then to 11. Results span 0–17, matching the 18 keys set
        /// on ilDimensions.
        /// </summary>
        protected int getDimensionIconFromTypeRole(Hierarchy h)
        {
            int typeRole = h.dimensionTypeRole;
            bool isAttribute = false;
            int imgIndex = 0;

            if (h is Com.Garretra.Quasator.OfficeIntegration.Model.IMemberProperty)
            {
                isAttribute = true;
                typeRole = ((Model.IMemberProperty)h).serverHierarchy.dimensionTypeRole;
            }

            imgIndex = getDimensionIconFromTypeRole(typeRole);

            if (isAttribute)
            {
                imgIndex += 9;
            }

            return imgIndex;
        }



        /// <summary>
        /// Eight known roles map to 0–7 in switch order, for example 14 to 1 and 18 to 7, and any
        /// other role falls to 8.
        /// </summary>
        protected int getDimensionIconFromTypeRole(int dimTypeRole)
        {
            int imgIndex = 0;

            switch (dimTypeRole)
            {
                case 1:

                    imgIndex = 0;
                    break;

                case 14:

                    imgIndex = 1;
                    break;

                case 3:

                    imgIndex = 2;
                    break;

                case 5:

                    imgIndex = 3;
                    break;

                case 7:

                    imgIndex = 4;
                    break;

                case 11:

                    imgIndex = 5;
                    break;

                case 12:

                    imgIndex = 6;
                    break;
                case 18:

                    imgIndex = 7;
                    break;

                default:
                    imgIndex = 8;
                    break;

            }//end switch
            return imgIndex;
        }

        /// <summary>
        /// Roles 1, 7 and 11 give 9, 10 and 11, and any other role gives 12. These are the slots
        /// between the plain icons 0–8 and the attribute icons from 13.
        /// </summary>
        protected int getCalculatedMemberDimensionIconFromTypeRole(int dimTypeRole)
        {
            switch (dimTypeRole)
            {
                case 1:

                    return 9;

                case 7:

                    return 10;

                case 11:

                    return 11;

                default:

                    return 12;

            }
        }

        /// <summary>
        /// Recurses depth-first through the tree, but the continue skips dummy member nodes before
        /// the recursion, so their children are never visited. Icons come from the role of h, not
        /// from each node's own hierarchy. ImageIndex and SelectedImageIndex are both set so the
        /// icon stays the same when the node is selected.
        /// </summary>
        protected void getSpecialDimensionIcons(TreeNodeCollection tnc, Model.Hierarchy h)
        {
            if ((tnc == null) || (h == null)) return;

            foreach (TreeNode tn in tnc)
            {
                if (tn is Model.MemberTreeNode)
                {
                    Model.MemberTreeNode mnTn = (Model.MemberTreeNode)tn;
                    if (mnTn.isDummyNode())
                        continue;

                    if (mnTn.member.isClientCalculatedMember())
                    {

                        mnTn.ImageIndex = getCalculatedMemberDimensionIconFromTypeRole(h.dimensionTypeRole);
                        mnTn.SelectedImageIndex = mnTn.ImageIndex;
                    }

                }

                if (tn.Nodes.Count > 0)
                {
                    getSpecialDimensionIcons(tn.Nodes, h);
                }
            }


        }

    }
}
