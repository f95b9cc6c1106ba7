using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The members chosen for one hierarchy in the protection dialogs, each with its selection
    /// rule type, both keyed by member id.
    /// </summary>
    public class TreeMemberObject
    {
        private Hierarchy _hierarchy;
        private Dictionary<Int32, Member> _dictSelectedMems = new Dictionary<Int32, Member>();
        private Dictionary<Int32, Byte> _dictSelectedMemRules = new Dictionary<Int32, Byte>();
        private MetaDataEntity.DisplayMode _mode = MetaDataEntity.DisplayMode.Name;
        private BaseMemberSelectionPanel _msp;

        public TreeMemberObject(Hierarchy hierarchy)
        {
            _hierarchy = hierarchy;
        }

        public Hierarchy hierarchy
        {
            get { return _hierarchy; }
        }

        public Dictionary<Int32, Member> dictSelectedMems
        {
            get { return _dictSelectedMems; }
        }

        public Dictionary<Int32, Byte> dictSelectedMemRules
        {
            get { return _dictSelectedMemRules; }
        }

        /// <summary>
        /// How the hierarchy's members are shown.
        /// </summary>
        public MetaDataEntity.DisplayMode mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        /// <summary>
        /// The member selection panel the members are chosen in, made on first use: the flat panel
        /// for a flat dimension, else the hierarchical one.
        /// </summary>
        public BaseMemberSelectionPanel msp
        {
            get
            {
                if (_msp == null)
                {
                    if (_hierarchy.isFlatDimensionType())
                    {
                        _msp = new MemberSelectionFlatPanel(false, ProductState.UnknownProductState, false);
                    }
                    else
                    {
                        _msp = new MemberSelectionPanel();
                    }
                    _msp.hierarchy = _hierarchy;
                }
                return _msp;
            }
        }

        /// <summary>
        /// Replaces the chosen members with these, each with its rule (same order).
        /// </summary>
        public void setSelectedMems(Member[] members, Byte[] rules)
        {
            _dictSelectedMems.Clear();
            _dictSelectedMemRules.Clear();
            if (members == null)
            {
                return;
            }
            for (int i = 0; i < members.Length; i++)
            {
                if (members[i] == null)
                {
                    continue;
                }
                _dictSelectedMems[members[i].Id] = members[i];
                _dictSelectedMemRules[members[i].Id] = rules[i];
            }
        }

        /// <summary>
        /// The chosen members as the user reads them, comma separated.
        /// </summary>
        public string getMembersToDisplay()
        {
            List<string> names = new List<string>();
            foreach (Member m in _dictSelectedMems.Values)
            {
                names.Add(m.getDisplayString(_mode, false));
            }
            return string.Join(",", names.ToArray());
        }
    }
}
