/*
 * Wraps a metadata hierarchy for display in list or tree controls. ToString returns the dimension
 * text computed once by the three-argument constructor, and the role and member display mode ride
 * along as settable properties.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class HierarchyTreeMember 
	{
        protected Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy _h;
        /// <summary>
        /// Neither constructor sets this, so it stays Unknown until the role setter is used.
        /// </summary>
        protected Constants.ForecastType _role = Constants.ForecastType.Unknown;
        public object results = null;
        /// <summary>
        /// Computed only in the three-argument constructor. Assigning hierarchy later does not
        /// change what ToString returns.
        /// </summary>
        protected string _hierarchyString = "";

        /// <summary>
        /// Defaults to Code, and the three-argument constructor overwrites it.
        /// </summary>
        protected Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode _memberMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode.Code;


        /// <summary>
        /// Leaves the hierarchy null and the display text at its initial value.
        /// </summary>
        public HierarchyTreeMember()
		{
			
		}
		public HierarchyTreeMember(Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h,
            Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy.DimensionDisplayMode displayMode,
            Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode memberMode
            )
		{   
			_h = h;
            _memberMode = memberMode;
            // The dimension display mode is used only to build this text and is not stored.
            _hierarchyString = _h.getDimensionDisplayString(displayMode);

		}

		public Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy hierarchy
		{
			get
			{
                return _h;
			}
			set
			{
                _h = value;
			}
		}

		public Constants.ForecastType role
		{
			get
			{
                return _role;
			}
			set
			{
                _role = value;
			}
		}


        public override string ToString()
        {
            return _hierarchyString;
        }


        public Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode MemberMode
        {
            get
            {
                return _memberMode;
            }
            set
            {
                _memberMode = value;
            }
        }
	}
}
