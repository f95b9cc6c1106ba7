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
    }
}
