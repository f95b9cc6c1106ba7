/*
 * A base control that fills its parent and supplies two image lists, plus helpers that map a
 * hierarchy's dimension type role to an image index. Client attribute hierarchies, the
 * IMemberProperty ones, use the role of their server hierarchy and then shift into a separate
 * range of indexes.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs {
	public class BaseControl : UserControl {
		public BaseControl() {
			InitializeComponent();
			Dock = DockStyle.Fill;
		}

		/// <summary>
		/// For client attributes the role index is doubled and 10 is added. A time role gives 5 and
		/// then 20, and an unknown role gives 8 and then 26, the last of the 27 entries in
		/// ilDimensions.
		/// </summary>
		protected int getDimensionIconFromTypeRole(Hierarchy h) {
			bool isClientAttr = false;
			int dimTypeRole = h.dimensionTypeRole;

			int ret = 0;
			if (h is IMemberProperty) {
				isClientAttr = true;
				dimTypeRole = ((IMemberProperty)h).serverHierarchy.dimensionTypeRole;
			}
			ret = getDimensionIconFromTypeRole(dimTypeRole);
			if(isClientAttr) {
				ret = (ret*2) + 10;
			}			
			return ret;
		}

		/// <summary>
		/// Maps the eight listed roles to 0 through 7 and any other role to 8.
		/// </summary>
		protected internal static int getDimensionIconFromTypeRole(int dimTypeRole) {
			int ret = 0;
			switch (dimTypeRole) {
				case Constants.DimTypeRole_Account:
					ret = 0;
					break;
				case Constants.DimTypeRole_Source:
					ret = 1;
					break;
				case Constants.DimTypeRole_Analysis:
					ret = 2;
					break;
				case Constants.DimTypeRole_Currency:
					ret = 3;
					break;
				case Constants.DimTypeRole_Organization:
					ret = 4;
					break;
				case Constants.DimTypeRole_Time:
					ret = 5;
					break;
				case Constants.DimTypeRole_Trader:
					ret = 6;
					break;
				case Constants.DimTypeRole_Frequency:
					ret = 7;
					break;
				default:
					ret = 8;
					break;
			}
			return ret;
		}

		/// <summary>
		/// Calculated members use 9 through 12: account, organization and time each have their own
		/// index, and every other role gets 12.
		/// </summary>
		protected internal static int getCalculatedMemberDimensionIconFromTypeRole(int dimTypeRole) {
			int ret = 0;

			switch (dimTypeRole) {
				case Constants.DimTypeRole_Account:
					ret = 9;
					break;

				case Constants.DimTypeRole_Organization:
					ret = 10;
					break;

				case Constants.DimTypeRole_Time:
					ret = 11;
					break;

				default:
					ret = 12;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Returns 0 for null. Client attributes add 13, which lines up with the named attribute
		/// images in ilMemberDimensions: a time role gives 5 + 13 = 18, the
		/// TimeAttributeDimension.gif entry.
		/// </summary>
		protected int getMemberIconFromTypeRole(Hierarchy h) {
			if (h == null) {
				return 0;
			}

			int dimTypeRole = h.dimensionTypeRole;
			bool isClientAttr = false;

			int ret = 0;
			if (h is IMemberProperty) {
				isClientAttr = true;
				dimTypeRole = ((IMemberProperty)h).serverHierarchy.dimensionTypeRole;
			}
			ret = getDimensionIconFromTypeRole(dimTypeRole);
			if (isClientAttr) {
				ret += clientAttributeHierarchyIndex_C;
			}

			return ret;
		}

		#region Control Generated code

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseControl));
			this.ilDimensions = new System.Windows.Forms.ImageList(this.components);
			this.ilMemberDimensions = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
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
			this.ilDimensions.Images.SetKeyName(18, "");
			this.ilDimensions.Images.SetKeyName(19, "");
			this.ilDimensions.Images.SetKeyName(20, "");
			this.ilDimensions.Images.SetKeyName(21, "");
			this.ilDimensions.Images.SetKeyName(22, "");
			this.ilDimensions.Images.SetKeyName(23, "");
			this.ilDimensions.Images.SetKeyName(24, "");
			this.ilDimensions.Images.SetKeyName(25, "");
			this.ilDimensions.Images.SetKeyName(26, "");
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
			// BaseControl
			// 
			this.AutoSize = true;
			this.Name = "BaseControl";
			this.ResumeLayout(false);

		}

		#endregion

		protected System.Windows.Forms.ImageList ilDimensions;
		protected System.Windows.Forms.ImageList ilMemberDimensions;
		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// The offset from a plain role icon to its attribute icon in ilMemberDimensions.
		/// </summary>
		private static int clientAttributeHierarchyIndex_C = 13;
	}
}
