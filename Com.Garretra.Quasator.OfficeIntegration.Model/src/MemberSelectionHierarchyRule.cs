using System;

using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// We represent member visibility, restirictions and deletions using the same
	/// interface hence this is a generalized way of representing dimension member
	/// rules. The rules that relate to the deletion of members map to the QUASATORCore
	/// constant VISIBILITY_RULE_TYPE_MEMBER_EXISTANCE. The Memeber Type rule
	/// (VISIBILITY_RULE_TYPE_MEMBER_TYPE) the Member Enabled rule 
	/// (VISIBILITY_RULE_TYPE_MEMBER_ENABLED) and the Property Filter Rule
	/// (VISIBILITY_RULE_TYPE_PROPERTY) all map to the concept of restricting
	/// access to a member.
	/// 
	/// Restrictions (Member Type and Member Enabled) rules are cleared based on the min level,
	/// max level and specific members.
	/// 
	/// Member Existance rules (also known as deletions) clear only at the specific level
	/// to which they are applied.
	/// </summary>
	public class MemberSelectionHierarchyRule
	{
		private int[]				_memberIds;
		private int[]				_memberSelectionRuleTypes;
		private int					_dimensionTypeID;
		private bool				_includeVCs;
		private PropertyFilterRule[]_propertyFilterRules;

		public int[]	memberIds
		{
			get		{ return _memberIds;   }
			set		{ _memberIds = value;  }
		}

		public int[]	memberSelectionRuleTypes
		{
			get		{ return _memberSelectionRuleTypes;   }
			set		{ _memberSelectionRuleTypes = value;  }
		}
		
		public int		dimensionTypeID
		{
			get		{ return _dimensionTypeID;		}
			set		{ _dimensionTypeID = value;		}
		}

		public bool		includeVCs
		{
			get		{ return _includeVCs;			}
			set		{ _includeVCs = value;			}
		}

		/// <summary>
		/// This is simply an aggregated collection of Property Rules
		/// </summary>
		public PropertyFilterRule[] propertyFilterRules
		{
			get	{ return _propertyFilterRules;	}
			set	{ _propertyFilterRules = value;	}
		}
	}
}
