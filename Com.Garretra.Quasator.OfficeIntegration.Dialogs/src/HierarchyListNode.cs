/*
 * List-view rows for hierarchies and cubes in the wizard. A hierarchy row normally shows its
 * dimension's name, with the hierarchy's display string in a second column. A missing hierarchy or
 * DTO gives an error text instead. Hierarchy rows convert to HierarchyTreeNode and keep the same
 * display mode. Cube rows show only the display string and have no tree form.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class HierarchyListNode : QUASATORWizardListNode
	{
        private Model.Hierarchy _hierarchy;
        private MetaDataEntity.DisplayMode _displayMode;

        public Hierarchy hierarchy
        {
            get { return _hierarchy; }
            set { _hierarchy = value; }
        }

        /// <summary>
        /// Uses the Name display mode, which getAsTreeNode passes on.
        /// </summary>
        public HierarchyListNode(Hierarchy h) 
		{
            hierarchy = h;
            _displayMode = MetaDataEntity.DisplayMode.Name;

			if(h == null || h.DTO == null)
				this.Text = Constants.Dialogs_ErrorNoInfo;
			else
			{
				this.Text = ((Server.ODCS.BaseEntityDTO)h.dimensionDTO).name;
				this.SubItems.Add(MetaDataEntity.getDisplayString(h.DTO, _displayMode,Constants.Character_Null));
			}
		}

        /// <summary>
        /// When swapDisplayText is false, Text holds only the hierarchy's display string, with no
        /// second column. When it is true, the row gets the same two-column layout as the other
        /// constructors.
        /// </summary>
        public HierarchyListNode(Hierarchy h, bool swapDisplayText)
        {
            hierarchy = h;
            _displayMode = MetaDataEntity.DisplayMode.Name;

            if (h == null || h.DTO == null)
                this.Text = Constants.Dialogs_ErrorNoInfo;
            else
            {
                if (swapDisplayText == false)
                {
                    this.Text = MetaDataEntity.getDisplayString(h.DTO, _displayMode, Constants.Character_Null);
                }
                else
                {
                    this.Text = ((Server.ODCS.BaseEntityDTO)h.dimensionDTO).name;
                    this.SubItems.Add(MetaDataEntity.getDisplayString(h.DTO, _displayMode, Constants.Character_Null));
                }
            }
        }

        public HierarchyListNode(Hierarchy h, MetaDataEntity.DisplayMode displayMode)
        {
            hierarchy = h;
            _displayMode = displayMode;

            if (h == null || h.DTO == null)
                this.Text = Constants.Dialogs_ErrorNoInfo;
            else
            {
                this.Text = ((Server.ODCS.BaseEntityDTO)h.dimensionDTO).name;
                this.SubItems.Add(MetaDataEntity.getDisplayString(h.DTO, _displayMode, Constants.Character_Null));
            }
        }


		/// <summary>
		/// The tree node shows only the display string, so the dimension-name column is dropped.
		/// Converting back with getAsListNode restores it through the display-mode constructor.
		/// </summary>
		public override QUASATORWizardTreeNode getAsTreeNode()
		{
			return new HierarchyTreeNode(this.hierarchy, _displayMode);
		}

	}

    public class CubeListNode : QUASATORWizardListNode
    {
        private Cube _cube;
        public Cube cube
        {
            get { return _cube; }
            set { _cube = value; }
        }

        public CubeListNode(Cube c, MetaDataEntity.DisplayMode displayMode)
        {
            cube = c;

            if (c == null || c.DTO == null)
                this.Text = Constants.Dialogs_ErrorNoInfo;
            else
            {
                this.Text = MetaDataEntity.getDisplayString(c.DTO, displayMode, Constants.Character_Null);
            }
        }

        /// <summary>
        /// Returns null, so callers converting a cube row must expect no tree node.
        /// </summary>
        public override QUASATORWizardTreeNode getAsTreeNode()
        {
            return null;
        }
    
    }
}
