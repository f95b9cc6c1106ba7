/*
 * A tree node for a hierarchy in the wizard. It is labelled with the hierarchy's display string in
 * the chosen mode, Name by default, or with an error text when the hierarchy or its DTO is
 * missing.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class HierarchyTreeNode : QUASATORWizardTreeNode
	{
        private Model.Hierarchy _hierarchy;
        private MetaDataEntity.DisplayMode _displayMode;

        public Hierarchy hierarchy
        {
            get { return _hierarchy; }
            set { _hierarchy = value; }
        }
        
        public HierarchyTreeNode(Hierarchy h) 
		{
            hierarchy = h;
            _displayMode = MetaDataEntity.DisplayMode.Name;

			if(h == null || h.DTO == null)
				this.Text = Constants.Dialogs_ErrorNoInfo;
			else
                this.Text = MetaDataEntity.getDisplayString(h.DTO, _displayMode, Constants.Character_Null);
		
		}

        public HierarchyTreeNode(Hierarchy h, MetaDataEntity.DisplayMode displayMode)
        {
            hierarchy = h;
            _displayMode = displayMode;

            if (h == null || h.DTO == null)
                this.Text = Constants.Dialogs_ErrorNoInfo;
            else
                this.Text = MetaDataEntity.getDisplayString(h.DTO, _displayMode, Constants.Character_Null);

        }

		/// <summary>
		/// Converts to a list row with the dimension name as Text and the display string as a
		/// second column, keeping the display mode.
		/// </summary>
		public override QUASATORWizardListNode getAsListNode()
		{
			return new HierarchyListNode(this.hierarchy, _displayMode);
		}

	
	}

}
