/*
 * Holds the member-selection rules for one hierarchy of a query and turns them into the member
 * trees that are actually shown. Rules come in blocks: pre and post period members give offsets
 * from the read-default member on its level, and the main block holds explicit members with
 * include, leaves and rollups settings. Property filter rules and reorder rules then refine the
 * result. createDisplayHierarchies lazily builds one nested DisplayHierarchy per block over the
 * cube's hierarchy, and its overrideMembers runs rule resolution, property filtering and
 * reordering; the navigable-member, level and tree accessors call it first and then read the
 * cached trees. The rule setters, reset() and the onSet hooks drop those caches so the next access
 * rebuilds them, and the rule setters also bump a version counter. Rules also convert to and from
 * MemberSelectionHierarchyRule, which packs each member's flags as 9×include + 3×rollups + leaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Windows.Forms;
using System.Collections;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// <code>QueryHierarchy</code> defines what members to include in a 
    /// <code>Query</code> instance. <code>QueryHierarchy</code> can be 
    /// used by <code>Query</code> as a row hierarchy, column hierarchy, 
    /// or in the row or column hierarchy of a slicer (in a 
    /// <code>QueryChunk</code>).
    /// </summary>
    public class QueryHierarchy : QueryEntity, ICloneable, IVersion
    {
        /// <summary>
        /// Counter behind currentVersion. newVersion increments it whenever the main or period
        /// member arrays or the property filter rules are replaced, so a holder of an earlier value
        /// can tell that the rules changed. Clone does not copy it, so a copy starts at zero.
        /// </summary>
        private int _version;
        [XmlIgnore]
        public int currentVersion { get { return _version; } }

        /// <summary>
        /// When true, isMemberIncludedByRules skips the check that limits slicer members to the
        /// hierarchy's user-readable member ids.
        /// </summary>
        private bool _ignoreUserReadableMbrIds;
        [XmlIgnore]
        public bool ignoreUserReadableMbrIds
        {
            get
            {
                return _ignoreUserReadableMbrIds;
            }
            set
            {
                // Only a real change resets, because reset discards every cached display hierarchy
                // and the cached dimension type id; both are rebuilt on the next access.
                if (_ignoreUserReadableMbrIds != value)
                {
                    _ignoreUserReadableMbrIds = value;
                    reset();
                }
            }
        }

        /// <summary>
        /// Cached result of getDimTypeId(Cube); int.MaxValue doubles as the 'not resolved' value
        /// returned to callers. _cubeIdDimTypeIdRequest is the Id of the cube the cache was filled
        /// from, and reset sets the pair back to MaxValue and 0.
        /// </summary>
        private int _dimTypeId = int.MaxValue;
        private int _cubeIdDimTypeIdRequest;

        /// <summary>
        /// A null query yields the int.MaxValue 'not resolved' value; otherwise the query's cube
        /// decides.
        /// </summary>
        public int getDimTypeId(Query q)
        {
            if (q == null)
            {
                return int.MaxValue;
            }
            return getDimTypeId(q.cube);
        }

        /// <summary>
        /// Tries to get the dimension type ID from the cube. Will cache the 
        /// result by nature of tied to the cube ID.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public int getDimTypeId(Cube c)
        {
            if (c == null)
            {
                return int.MaxValue;
            }
            // The cache counts only when it holds a real id and was filled for this same cube, so
            // asking with another cube repeats the lookup.
            if (_dimTypeId != int.MaxValue && _cubeIdDimTypeIdRequest == c.Id)
            {
                return _dimTypeId;
            }
            else
            {
                // Looks up by this entity's code. A miss leaves the cache untouched and falls
                // through to int.MaxValue, so every later call repeats the lookup until one
                // succeeds.
                Hierarchy h = c.getHierarchyByDimensionType(code);
                if (h != null)
                {
                    _dimTypeId = h.dimensionTypeId;
                    _cubeIdDimTypeIdRequest = c.Id;
                    return _dimTypeId;
                }
            }

            return int.MaxValue;
        }

        private QueryMember[] _members;
        [XmlElement(ElementName = "Member")]
        public QueryMember[] members
        {
            get
            {
                return this._members;
            }
            // Setting members drops only the main-block tree. The post period setter drops only its
            // own block trees; the pre period setter drops every block tree, as the block numbers
            // follow the pre blocks. Each bumps the version.
            set
            {
                _members = value;
                _displayHierarchy = null;

                newVersion();
            }
        }

        private QueryPeriodMember[] _membersPeriodPre;
        [XmlArray(ElementName = "PeriodMemberPre")]
        [XmlArrayItem(ElementName = "Member", Type = typeof(QueryPeriodMember))]
        public QueryPeriodMember[] membersPeriodPre
        {
            get
            {
                return this._membersPeriodPre;
            }
            set
            {
                this._membersPeriodPre = value;
                this._displayHierarchiesPre = null;
                this._displayHierarchy = null;
                this._displayHierarchiesPost = null;

                newVersion();
            }
        }

        private QueryPeriodMember[] _membersPeriodPost;
        [XmlArray(ElementName = "PeriodMemberPost")]
        [XmlArrayItem(ElementName = "Member", Type = typeof(QueryPeriodMember))]
        public QueryPeriodMember[] membersPeriodPost
        {
            get
            {
                return this._membersPeriodPost;
            }
            set
            {
                _membersPeriodPost = value;
                _displayHierarchiesPost = null;

                newVersion();
            }
        }

        /// <summary>
        /// _isReversed mirrors the direction; isReversed() returns it to getNavigableMembers, which
        /// uses it to order members.
        /// </summary>
        private string _expandCollapseDirection;
        private bool _isReversed;
        [XmlAttribute(AttributeName = "expandCollapseDirection")]
        public string expandCollapseDirection
        {
            get
            {
                return this._expandCollapseDirection;
            }
            set
            {
                // Normalises the value: null, empty or anything other than the 'after' or 'before'
                // constant (compared case-insensitively) is replaced by the 'after' constant,
                // while a valid value keeps the caller's casing. For example, the 'before'
                // constant in upper case is stored as given and sets _isReversed, whereas an
                // unknown word is stored as the 'after' constant with _isReversed false.
                this._expandCollapseDirection = value;
                string def = Constants.QueryHierarchy_expandCollapseDirection_after;
                if (this._expandCollapseDirection == null || this._expandCollapseDirection.Length <= 0)
                {
                    this._expandCollapseDirection = def;
                }
                else if (this._expandCollapseDirection.ToUpper().CompareTo(Constants.QueryHierarchy_expandCollapseDirection_after.ToUpper()) != 0
                    && this._expandCollapseDirection.ToUpper().CompareTo(Constants.QueryHierarchy_expandCollapseDirection_before.ToUpper()) != 0)
                {
                    this._expandCollapseDirection = def;
                }
                if (_expandCollapseDirection.ToUpper().CompareTo(Constants.QueryHierarchy_expandCollapseDirection_before.ToUpper()) == 0)
                {
                    _isReversed = true;
                }
                else
                {
                    _isReversed = false;
                }
            }
        }

        /// <summary>
        /// Raw display mode name as serialised. displayModeEnum parses it, and rebuildHierarchy
        /// passes the parsed mode when it fetches member strings.
        /// </summary>
        private string _displayMode;
        [XmlAttribute(AttributeName = "displayMode")]
        public string displayMode
        {
            get
            {
                return this._displayMode;
            }
            set
            {
                this._displayMode = value;
            }
        }

        /// <summary>
        /// Defaults to true. While true, a virtual member with no explicit rule of its own is
        /// excluded in isMemberIncludedByRules, and getMemberSelectionHierarchyRules sends its
        /// negation as includeVCs.
        /// </summary>
        private bool _vcFilter = true;
        [XmlAttribute(AttributeName = "vcFilter")]
        public bool vcFilter
        {
            get
            {
                return this._vcFilter;
            }
            set
            {
                // A change drops the display caches because it alters which virtual members
                // survive rule resolution; setting the same value keeps them.
                if (value != _vcFilter)
                {
                    reset();
                }
                this._vcFilter = value;
            }
        }

        /// <summary>
        /// When false, applyPropertyFilters skips every property filter rule flagged as hidden.
        /// </summary>
        private bool _evaluateHidden = true;
        [XmlIgnore]
        public bool evaluateHidden
        {
            get { return _evaluateHidden; }
            set { _evaluateHidden = value; }
        }

        /// <summary>
        /// Controls whether a member-property hierarchy used in a slicer gets the synthetic 'All'
        /// member inserted at the top by overrideMembers. Outside a slicer the 'NA' member is
        /// inserted instead, regardless of this flag.
        /// </summary>
        private bool _showAllMember = true;
        [XmlIgnore]
        public bool showAllMember
        {
            get { return _showAllMember; }
            set { _showAllMember = value; }
        }

        /// <summary>
        /// Owning chunk. isSlicer reads its slicer flag, which switches on the user-readable id
        /// check and chooses between the 'All' and 'NA' synthetic members.
        /// </summary>
        private QueryChunk _QC;
        /// <summary>
        /// Reference back to the query chunk, will be set by QueryChunk when 
        /// created. A reset will occur if reference is changed.
        /// </summary>
        [XmlIgnore]
        public QueryChunk queryChunk
        {
            get
            {
                return this._QC;
            }
            set
            {
                if (value != this._QC)
                {
                    reset();
                }
                this._QC = value;
            }
        }

        /// <summary>
        /// When set, createDisplayHierarchy builds on this hierarchy instead of looking one up in
        /// the cube, and does not wrap it with client calculated members. attachBasicQuery can set
        /// it.
        /// </summary>
        [XmlIgnore]
        public Hierarchy hierarchyOverride;

        [XmlIgnore]
        public MetaDataEntity.DisplayMode displayModeEnum
        {
            get
            {
                // Enum.IsDefined matches the exact member name, so only an exactly spelled name
                // reaches Enum.Parse; null or any other text yields Name.
                if (displayMode != null
                    && Enum.IsDefined(typeof(MetaDataEntity.DisplayMode), displayMode))
                {
                    return (MetaDataEntity.DisplayMode)Enum.Parse(typeof(MetaDataEntity.DisplayMode), displayMode, true);
                }
                else
                {
                    return MetaDataEntity.DisplayMode.Name;
                }
            }
            // Stores the enum's name, which the getter reads back as the same value.
            set { displayMode = Enum.GetName(typeof(MetaDataEntity.DisplayMode), value); }
        }

        [XmlIgnore]
        public string dimensionTypeCode
        {
            get
            {
                return this.code;
            }
        }

        /// <summary>
        /// Serialised flag that each DisplayHierarchy constructor overwrites: first false, then
        /// true when the metadata hierarchy it wraps is not a server hierarchy. With several
        /// blocks, the block built last decides.
        /// </summary>
        private bool _clientHierarchy;
        [XmlAttribute(AttributeName = "clientHierarchy")]
        public bool clientHierarchy
        {
            get { return _clientHierarchy; }
            set { _clientHierarchy = value; }
        }

        /// <summary>
        /// Applied by DisplayHierarchy.reorderMembers, in array order, after rules and property
        /// filters have shaped the tree.
        /// </summary>
        private DisplayMemberReorderRule[] _displayMemberReorderRules;
        [XmlArray(ElementName = "MemberReorderRules")]
        public DisplayMemberReorderRule[] displayMemberReorderRules
        {
            get
            {
                return _displayMemberReorderRules;
            }
            set
            {
                _displayMemberReorderRules = value;
            }
        }

        private PropertyFilterRule[] _propertyFilterRules;
        [XmlArray(ElementName = "PropertyFilterRules")]
        [XmlArrayItem(ElementName = "PropertyFilterRule", Type = typeof(PropertyFilterRule))]
        public PropertyFilterRule[] propertyFilterRules
        {
            get
            {
                return _propertyFilterRules;
            }
            set
            {
                // Filter rules affect every block, so the pre, main and post trees are all dropped
                // and the version is bumped; the next access rebuilds them with the new rules.
                _propertyFilterRules = value;
                _displayHierarchiesPre = null;
                _displayHierarchy = null;
                _displayHierarchiesPost = null;

                newVersion();
            }
        }

        /// <summary>
        /// Gates the configured propertyFilterRules in applyPropertyFilters and
        /// getMemberPropertyFilterRules. Filters built from sliced member property values do not
        /// depend on it.
        /// </summary>
        private bool _enablePropertyFilters;
        [XmlAttribute(AttributeName = "enablePropertyFilters")]
        public bool enablePropertyFilters
        {
            get { return _enablePropertyFilters; }
            set { _enablePropertyFilters = value; }
        }

        /// <summary>
        /// When true, applyPropertyFilters adds an Equals rule for each member property value
        /// sliced in the query, and such a rule takes precedence over a configured rule with the
        /// same property code.
        /// </summary>
        private bool _createPFRsFromSlicedMPVs = false;
        [XmlIgnore]
        public bool createPFRsFromSlicedMPVs
        {
            get { return _createPFRsFromSlicedMPVs; }
            set { _createPFRsFromSlicedMPVs = value; }
        }

        /// <summary>
        /// When true, client calculated members are included by the leaf level instead of by the
        /// parent's calculated-member decision, and they count as showable in nothingToShow.
        /// Member-property hierarchies then also go through rule resolution instead of being left
        /// as they are.
        /// </summary>
        [XmlIgnore]
        public bool memberFormatting = false;
        /// <summary>
        /// Memo for isMemberPropertyHierarchy. Once set, the answer is kept for the life of the
        /// instance, because reset does not clear it.
        /// </summary>
        private bool _memberPropertyHierarchyHasBeenDetermined;
        private bool _isMemberPropertyHierarchy;

        /// <summary>
        /// Lazily built trees: one for the main block and one per pre or post period member, where
        /// array slot i-1 corresponds to display index -i for pre and +i for post. null means
        /// 'build on the next call to createDisplayHierarchies'.
        /// </summary>
        private DisplayHierarchy _displayHierarchy;
        private DisplayHierarchy[] _displayHierarchiesPre;
        private DisplayHierarchy[] _displayHierarchiesPost;

        public QueryHierarchy()
            : base()
        {
        }

        public QueryHierarchy(string code)
            : base(code)
        {
        }

        /// <summary>
        /// True when any of the three rule arrays has an entry; an empty or null array counts as no
        /// rules.
        /// </summary>
        public bool hasMemberSelectionRules()
        {
            if (members != null && members.Length > 0)
            {
                return true;
            }
            if (membersPeriodPre != null && membersPeriodPre.Length > 0)
            {
                return true;
            }
            if (membersPeriodPost != null && membersPeriodPost.Length > 0)
            {
                return true;
            }
            return false;
        }

        public bool hasPropertyFilteringRules()
        {
            if (this.propertyFilterRules != null && this.propertyFilterRules.Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty array, never null, when there are no rules or filtering is disabled.
        /// Otherwise it returns a new array holding the same rule objects, so replacing entries in
        /// the result leaves this hierarchy alone, but changing a rule object changes it here too.
        /// </summary>
        public PropertyFilterRule[] getMemberPropertyFilterRules()
        {
            if (!hasPropertyFilteringRules())
            {
                return new PropertyFilterRule[] { };
            }
            if (!enablePropertyFilters)
            {
                return new PropertyFilterRule[] { };
            }

            PropertyFilterRule[] pfrs = new PropertyFilterRule[this.propertyFilterRules.Length];
            for (int i = 0; i < this.propertyFilterRules.Length; i++)
            {
                pfrs[i] = this.propertyFilterRules[i];
            }

            return pfrs;
        }

        protected void newVersion()
        {
            _version++;
        }

        /// <summary>
        /// A hierarchy not attached to a chunk is treated as not being in a slicer.
        /// </summary>
        private bool isSlicer()
        {
            if (_QC == null)
            {
                return false;
            }
            return _QC.slicer;
        }

        /// <summary>
        /// Hierarchies report the descendants constant as their default include setting.
        /// </summary>
        public override string getDefaultIncludeLeavesRollups()
        {
            return Constants.QueryEntity_includeLeavesRollups_descendants;
        }

        /// <summary>
        /// Id, includeLeaves and includeRollups feed rule resolution; the latter two are the
        /// starting levels when a block has no explicit rules. Changing any of them therefore drops
        /// every cached tree.
        /// </summary>
        protected override void onSetId()
        {
            _displayHierarchy = null;
            _displayHierarchiesPre = null;
            _displayHierarchiesPost = null;
        }

        protected override void onSetIncludeLeaves()
        {
            _displayHierarchy = null;
            _displayHierarchiesPre = null;
            _displayHierarchiesPost = null;
        }
        protected override void onSetIncludeRollups()
        {
            _displayHierarchy = null;
            _displayHierarchiesPre = null;
            _displayHierarchiesPost = null;
        }

        /// <summary>
        /// Convenience overload without per-member data strings.
        /// </summary>
        public List<QueryMember> setMemberSelectionHierarchyRules(Cube c, MemberSelectionHierarchyRule rules)
        {
            return setMemberSelectionHierarchyRules(c, rules, null);
        }
        /// <summary>
        /// Rebuilds the main-block members from a packed rule in which memberIds[i] is paired with
        /// memberSelectionRuleTypes[i]. It returns null and leaves members untouched when the cube,
        /// rules or hierarchy is missing, the dimension type differs, or the arrays differ in
        /// length. It returns an empty list and clears members when there are no ids; otherwise it
        /// replaces members and returns the same QueryMember objects.
        /// </summary>
        public List<QueryMember> setMemberSelectionHierarchyRules(Cube c, MemberSelectionHierarchyRule rules, Dictionary<int, string> dictDataByMemberId, bool useCubeToGetHierarchy = true, OverrideProviderInterface opi = null)
        {
            if (c == null)
            {
                return null;
            }
            if (rules == null)
            {
                return null;
            }
            // The rule must target the same dimension type that this hierarchy resolves to in the
            // given cube.
            if (rules.dimensionTypeID != getDimTypeId(c))
            {
                return null;
            }
            Hierarchy h;
            // Without the cube lookup, the hierarchy comes from getMetaDataHierarchy, which builds
            // the display hierarchies first and so may return an override, wrapped or
            // calculated-member hierarchy; an opi is then required.
            if (!useCubeToGetHierarchy)
            {
                if (opi == null)
                {
                    return null;
                }
                else
                {
                    h = getMetaDataHierarchy(c, opi);
                }
            }
            else
            {
                h = c.getHierarchyByDimensionType(rules.dimensionTypeID);
            }
            if (h == null)
            {
                return null;
            }

            List<QueryMember> qms = new List<QueryMember>();

            if (rules.memberIds == null || rules.memberIds.Length <= 0)
            {
                // Null, not an empty array. The members setter drops the main-block tree and bumps
                // the version, and hasMainBlock then depends on the period blocks.
                this.members = null;
                return qms;
            }

            if (rules.memberSelectionRuleTypes == null
                || rules.memberSelectionRuleTypes.Length != rules.memberIds.Length)
            {
                return null;
            }

            // Asks for the strings of all requested ids in Code mode in one call, before the loop
            // reads each member's Code.
            h.fetchMemberStrings(rules.memberIds, MetaDataEntity.DisplayMode.Code);

            Dictionary<int, QueryMember> dictQmByMemberId = new Dictionary<int, QueryMember>(rules.memberIds.Length);
            // Ids the hierarchy does not know are skipped. A repeated id reuses the QueryMember
            // created for it, so that object ends up with the later rule, and it is added to the
            // returned list once per occurrence.
            for (int i = 0; i < rules.memberIds.Length; i++)
            {
                int memberId = rules.memberIds[i];
                Member m = h.getMember(memberId);
                if (m == null)
                {
                    continue;
                }

                QueryMember qm;
                if (!dictQmByMemberId.TryGetValue(memberId, out qm))
                {
                    qm = new QueryMember(m.Code);
                    dictQmByMemberId.Add(memberId, qm);
                }

                bool include;
                QueryHierarchy.IncludeLeavesRollups iru;
                QueryHierarchy.IncludeLeavesRollups il;
                // Unpacks the rule number. For example, 14 gives include true, rollups Children
                // and leaves Descendants (see getIncludeVariables).
                getIncludeVariables(rules.memberSelectionRuleTypes[i], out include, out iru, out il);
                qm.include = include;
                qm.includeRollups = getIncludeLeavesRollupsString(iru);
                qm.includeLeaves = getIncludeLeavesRollupsString(il);
                string data;
                // Data is attached only for ids present in the optional dictionary; other members
                // get no data from this call.
                if (dictDataByMemberId != null && dictDataByMemberId.TryGetValue(memberId, out data))
                {
                    qm.data = data;
                }

                qms.Add(qm);
            }

            // Assigning through the property drops the main-block tree and bumps the version.
            this.members = qms.ToArray();

            return qms;
        }

        public MemberSelectionHierarchyRule getMemberSelectionHierarchyRules(Cube c)
        {
            Dictionary<int, string> dictDataByMemberId;
            return getMemberSelectionHierarchyRules(c, out dictDataByMemberId);
        }
        /// <summary>
        /// Packs the main-block members into parallel id and rule-number arrays. dictDataByMemberId
        /// is always a new dictionary, even when null is returned, and it receives each member's
        /// non-null data keyed by id. Null comes back for a null cube, or when members exist,
        /// useCubeToGetHierarchy is false and no opi is given.
        /// </summary>
        public MemberSelectionHierarchyRule getMemberSelectionHierarchyRules(Cube c, out Dictionary<int, string> dictDataByMemberId, bool useCubeToGetHierarchy = true, OverrideProviderInterface opi = null)
        {
            dictDataByMemberId = new Dictionary<int, string>();
            if (c == null)
            {
                return null;
            }
            MemberSelectionHierarchyRule rules = new MemberSelectionHierarchyRule();
            int dimensionTypeId = getDimTypeId(c);
            rules.dimensionTypeID = dimensionTypeId;

            // The wire flag is the inverse: vcFilter true means virtual members are not included.
            rules.includeVCs = !vcFilter;

            if (members != null && members.Length > 0)
            {
                List<int> mids = new List<int>(members.Length);
                List<int> rts = new List<int>(members.Length);
                Hierarchy h;
                if (!useCubeToGetHierarchy)
                {
                    if (opi == null)
                    {
                        return null;
                    }
                    h = getMetaDataHierarchy(c, opi);
                }
                else
                {
                    h = c.getHierarchyByDimensionType(dimensionTypeId);
                }
                foreach (QueryMember member in members)
                {
                    // Members whose id resolves to 0 in the hierarchy are left out, so the arrays
                    // can be shorter than members.
                    int memberId = member.getMemberId(h);
                    if (memberId == 0)
                    {
                        continue;
                    }
                    IncludeLeavesRollups iru = getIncludeLeavesRollupsEnum(member.includeRollups);
                    IncludeLeavesRollups il = getIncludeLeavesRollupsEnum(member.includeLeaves);

                    mids.Add(memberId);
                    // Packs the flags. For example, include true, rollups Descendants and leaves
                    // Children gives 9 + 6 + 1 = 16.
                    int rule = QueryHierarchy.getRuleInt(member.include, iru, il);
                    rts.Add(rule);

                    if (member.data != null)
                    {
                        dictDataByMemberId[memberId] = member.data;
                    }
                }

                rules.memberIds = mids.ToArray();
                rules.memberSelectionRuleTypes = rts.ToArray();
            }
            else
            {
                // Empty arrays rather than null when there are no explicit members.
                rules.memberIds = new int[] { };
                rules.memberSelectionRuleTypes = new int[] { };
            }

            // Empty when filtering is disabled, so the packed form carries filter rules only while
            // they are in force.
            rules.propertyFilterRules = getMemberPropertyFilterRules();

            return rules;
        }

        /// <summary>
        /// Builds a set of ids, all values true, from the ancestors given by getAncestors(member,
        /// true) of every main-block member the hierarchy knows. An empty dictionary comes back
        /// when the cube, the members or the hierarchy is missing.
        /// </summary>
        public Dictionary<int, bool> getParentsOfMembersThatHaveRules(Cube cube)
        {
            Dictionary<int, bool> dictParentsOfMembersThatHaveRules = new Dictionary<int, bool>();

            if (cube == null)
            {
                return dictParentsOfMembersThatHaveRules;
            }

            if (members == null || members.Length == 0)
            {
                return dictParentsOfMembersThatHaveRules;
            }

            // Uses the cube's hierarchy for this dimension type directly rather than the display
            // trees, so override and calculated-member wrappers play no part here.
            Hierarchy h = cube.getHierarchyByDimensionType(getDimTypeId(cube));
            if (h == null)
            {
                return dictParentsOfMembersThatHaveRules;
            }

            foreach (QueryMember member in members)
            {
                int memberId = member.getMemberId(h);
                // The variable named parent holds the ruled member itself; its ancestors are what
                // get recorded.
                Member parent = h.getMember(memberId);
                if (parent == null)
                {
                    continue;
                }
                Member[] ancestors = h.getAncestors(parent, true);
                if (ancestors == null || ancestors.Length == 0)
                {
                    continue;
                }

                for (int i = 0; i < ancestors.Length; i++)
                {
                    Member ancestor = ancestors[i];
                    // Members that share an ancestor record it only once.
                    if (!dictParentsOfMembersThatHaveRules.ContainsKey(ancestor.Id))
                    {
                        dictParentsOfMembersThatHaveRules.Add(ancestor.Id, true);
                    }
                }
            }

            return dictParentsOfMembersThatHaveRules;
        }

        /// <summary>
        /// Decodes the packed rule number 9×include + 3×rollups + leaves, where None, Children and
        /// Descendants count as 0, 1 and 2. For example, 7 is below 9, so include is false; 7 ≥ 6
        /// gives rollups Descendants and leaves 1, which gives leaves Children. A leftover other
        /// than 1 or 2 gives leaves None.
        /// </summary>
        public static void getIncludeVariables(int rule, out bool include, out IncludeLeavesRollups iru, out IncludeLeavesRollups il)
        {
            int incomingRule = rule;

            include = false;
            if (incomingRule >= 9)
            {
                include = true;
                incomingRule -= 9;
            }

            iru = IncludeLeavesRollups.None;
            if (incomingRule >= 6)
            {
                iru = IncludeLeavesRollups.Descendants;
                incomingRule -= 6;
            }
            else if (incomingRule >= 3)
            {
                iru = IncludeLeavesRollups.Children;
                incomingRule -= 3;
            }

            il = IncludeLeavesRollups.None;
            if (incomingRule == 2)
            {
                il = IncludeLeavesRollups.Descendants;
            }
            else if (incomingRule == 1)
            {
                il = IncludeLeavesRollups.Children;
            }
        }

        /// <summary>
        /// Inverse of getIncludeVariables, so results lie between 0 and 17. For example, include
        /// false, rollups Children and leaves None gives 3.
        /// </summary>
        public static int getRuleInt(bool include, IncludeLeavesRollups iru, IncludeLeavesRollups il)
        {
            int rule = 0;
            if (include)
            {
                rule += 9;
            }
            if (iru == IncludeLeavesRollups.Children)
            {
                rule += 3;
            }
            else if (iru == IncludeLeavesRollups.Descendants)
            {
                rule += 6;
            }

            if (il == IncludeLeavesRollups.Children)
            {
                rule += 1;
            }
            else if (il == IncludeLeavesRollups.Descendants)
            {
                rule += 2;
            }

            return rule;
        }

        /// <summary>
        /// Maps the children or descendants constant to the enum and any other text to None. The
        /// argument must not be null, because CompareTo is called on it.
        /// </summary>
        public IncludeLeavesRollups getIncludeLeavesRollupsEnum(string property)
        {
            if (property.CompareTo(Constants.QueryEntity_includeLeavesRollups_children) == 0)
            {
                return IncludeLeavesRollups.Children;
            }
            else if (property.CompareTo(Constants.QueryEntity_includeLeavesRollups_descendants) == 0)
            {
                return IncludeLeavesRollups.Descendants;
            }

            return IncludeLeavesRollups.None;
        }

        /// <summary>
        /// Inverse mapping, with None mapped to the none constant.
        /// </summary>
        public static string getIncludeLeavesRollupsString(IncludeLeavesRollups enumvalue)
        {
            if (enumvalue == IncludeLeavesRollups.Children)
            {
                return Constants.QueryEntity_includeLeavesRollups_children;
            }
            else if (enumvalue == IncludeLeavesRollups.Descendants)
            {
                return Constants.QueryEntity_includeLeavesRollups_descendants;
            }

            return Constants.QueryEntity_includeLeavesRollups_none;
        }

        /// <summary>
        /// Wraps the exclusion and filter arguments into a MembersAsTreeRequest; block int.MinValue
        /// means every block.
        /// </summary>
        public void getMembersAsTree(Cube cube, TreeNodeCollection tnc,
            MetaDataEntity.DisplayMode displayMode, OverrideProviderInterface opi,
            long memberRequestExclusion = 0, Dictionary<int, bool> filterMembersD = null, int block = int.MinValue)
        {
            Hierarchy.MembersAsTreeRequest matrq = new Hierarchy.MembersAsTreeRequest();
            matrq.memberRequestExclusion = memberRequestExclusion;
            matrq.filterMembersD = filterMembersD;
            getMembersAsTree(cube, tnc, displayMode, opi, matrq, block);
        }
        /// <summary>
        /// Builds the display hierarchies if needed, then lets each append its members to tnc in
        /// block order: pre blocks, main block, post blocks. When a block number is given, only
        /// display hierarchies whose block equals it contribute, using the numbering from
        /// getBlockFromDisplayHierarchyIndex.
        /// </summary>
        public void getMembersAsTree(Cube cube, TreeNodeCollection tnc,
            MetaDataEntity.DisplayMode displayMode, OverrideProviderInterface opi,
            Hierarchy.MembersAsTreeRequest matrq, int block = int.MinValue)
        {
            bool useBlock = block != int.MinValue;

            createDisplayHierarchies(cube, opi);
            if (_displayHierarchiesPre != null && _displayHierarchiesPre.Length > 0)
            {
                for (int i = 0; i < _displayHierarchiesPre.Length; i++)
                {
                    if (useBlock)
                    {
                        if (block != _displayHierarchiesPre[i].block)
                        {
                            continue;
                        }
                    }
                    _displayHierarchiesPre[i].getMembersAsTree(tnc, displayMode, matrq);
                }
            }
            if (_displayHierarchy != null)
            {
                if (useBlock)
                {
                    if (block == _displayHierarchy.block)
                    {
                        _displayHierarchy.getMembersAsTree(tnc, displayMode, matrq);
                    }
                }
                else
                {
                    _displayHierarchy.getMembersAsTree(tnc, displayMode, matrq);
                }
            }
            if (_displayHierarchiesPost != null && _displayHierarchiesPost.Length > 0)
            {
                for (int i = 0; i < _displayHierarchiesPost.Length; i++)
                {
                    if (useBlock)
                    {
                        if (block != _displayHierarchiesPost[i].block)
                        {
                            continue;
                        }
                    }
                    _displayHierarchiesPost[i].getMembersAsTree(tnc, displayMode, matrq);
                }
            }
        }

        /// <summary>
        /// Linear search for the first rule whose member resolves to memberId in h, so each lookup
        /// costs one getMemberId call per rule. Null when nothing matches or the array is empty.
        /// </summary>
        public QueryMember getQueryMember(Hierarchy h, int memberId, QueryMember[] members)
        {
            if (members == null || members.Length == 0)
            {
                return null;
            }

            for (int i = 0; i < members.Length; i++)
            {
                QueryMember qm = members[i];
                if (qm.getMemberId(h) == memberId)
                {
                    return qm;
                }
            }

            return null;
        }

        private QueryMember getQueryMember(Hierarchy h, Member member, QueryMember[] members)
        {
            if (member == null)
            {
                return null;
            }

            return getQueryMember(h, member.Id, members);
        }

        /// <summary>
        /// Will NOT return
        /// - KeyFigures, as those will be taken care of client-side via the
        /// adhoc framework
        /// - Anything in the main block
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="opi"></param>
        /// <returns></returns>
        public Member[] getEditableFloatingTimeMembers(Cube cube, OverrideProviderInterface opi)
        {
            // Returns the top-level period members of the editable ranges. Each one with children
            // is followed by the members below it, as the first display hierarchy returns them
            // with recurse set.
            if (!isFloatingTimeRuleEditable())
            {
                return null;
            }

            // Safe to size from membersPeriodPre, because isFloatingTimeRuleEditable has confirmed
            // it is non-empty. An unset (int.MinValue) start or end stays 0 in these arrays, which
            // means the read-default member's own position.
            int[] editableRangeStarts = new int[membersPeriodPre.Length];
            int[] editableRangeEnds = new int[membersPeriodPre.Length];
            for (int i = 0; i < membersPeriodPre.Length; i++)
            {
                if (membersPeriodPre[i].editableRangeStart > int.MinValue)
                {
                    editableRangeStarts[i] = (membersPeriodPre[i].editableRangeStart);
                }
                if (membersPeriodPre[i].editableRangeEnd > int.MinValue)
                {
                    editableRangeEnds[i] = (membersPeriodPre[i].editableRangeEnd);
                }
            }

            if (editableRangeStarts == null || editableRangeStarts.Length == 0)
                return null;
            if (editableRangeEnds == null || editableRangeEnds.Length == 0)
                return null;
            if (editableRangeStarts.Length != editableRangeEnds.Length)
                return null;
            if (cube == null)
                return null;
            if (opi == null)
                return null;

            // The first display hierarchy is the first pre block, since pre blocks exist here; its
            // metadata hierarchy supplies the levels and children.
            DisplayHierarchy[] dhs = getDisplayHierarchies(cube, opi);
            if (dhs == null || dhs.Length == 0)
                return null;
            DisplayHierarchy dh = dhs[0];
            Hierarchy h = dh.metaDataHierarchy;
            if (h == null)
                return null;

            int eftms = editableRangeStarts.Length;

            // Get target memberIds (bottom of the relevant trees) from the
            // floating time member ranges
            QueryPeriodMember[] qpms = new QueryPeriodMember[eftms];
            // Builds throwaway period members whose ranges are the editable ranges, so the usual
            // offset resolution can be reused.
            for (int i = 0; i < eftms; i++)
            {
                qpms[i] = new QueryPeriodMember();
                qpms[i].rangeStart = (editableRangeStarts[i]);
                qpms[i].rangeEnd = (editableRangeEnds[i]);
            }
            // Passing true drops a range that lies wholly outside the level instead of clamping it
            // to the first or last member.
            Member[] topTimeMembers = membersFromQueryPeriodMembers(qpms, h, opi, true);
            if (topTimeMembers == null || topTimeMembers.Length == 0)
                return null;

            ArrayList members = new ArrayList();
            foreach (Member topTimemember in topTimeMembers)
            {
                members.Add(topTimemember);
                if (h.hasChildren(topTimemember))
                {
                    Member[] subMembers = dh.getMembers(topTimemember, true, false);
                    if (subMembers != null && subMembers.Length > 0)
                    {
                        members.AddRange(subMembers);
                    }
                }
            }
            return (Member[])members.ToArray(typeof(Member));
        }

        /// <summary>
        /// Overload that clamps out-of-range offsets instead of dropping them.
        /// </summary>
        private static Member[] membersFromQueryPeriodMembers(QueryMember[] qpms, Hierarchy h, OverrideProviderInterface opi)
        {
            return membersFromQueryPeriodMembers(qpms, h, opi, false);
        }
        /// <summary>
        /// Resolves each period member's rangeStart and rangeEnd as offsets from the read-default
        /// member's position among the members of its level, and concatenates the results in input
        /// order. Entries that are not QueryPeriodMember are ignored. Null when the input,
        /// hierarchy or opi is missing.
        /// </summary>
        private static Member[] membersFromQueryPeriodMembers(QueryMember[] qpms, Hierarchy h, OverrideProviderInterface opi, bool allowNoMemberQPMs)
        {
            if (qpms == null || qpms.Length == 0)
                return null;
            if (h == null)
                return null;
            if (opi == null)
                return null;
            Member d = opi.getReadDefaultMember(h.dimensionTypeId);
            ArrayList members = new ArrayList();
            foreach (QueryMember qpm in qpms)
            {
                if (qpm is QueryPeriodMember)
                {
                    QueryPeriodMember qpmz = (QueryPeriodMember)qpm;
                    int rs = qpmz.rangeStart;
                    int re = qpmz.rangeEnd;
                    // A range of 0 to 0 is the default member itself, without looking at its
                    // level.
                    if (rs == re && rs == 0)
                    {
                        members.Add(d);
                    }
                    else
                    {
                        Member[] mz = h.getMembersOfSameLevel(d);
                        // If the default member is not found among its own level, the range adds
                        // nothing.
                        int mzi = -1;
                        for (int i = 0; i < mz.Length; i++)
                        {
                            if (mz[i].Id == d.Id)
                            {
                                mzi = i;
                                break;
                            }
                        }
                        if (mzi != -1)
                        {
                            // Offsets become indices and are swapped when given in reverse. For
                            // example, with 12 members and the default at index 5, range -2 to 0
                            // gives indices 3 to 5, and range 0 to -2 gives the same.
                            int si = mzi + rs;
                            int ei = mzi + re;
                            if (si > ei)
                            {
                                int temp = ei;
                                ei = si;
                                si = temp;
                            }
                            // With allowNoMemberQPMs, a range lying entirely before the first or
                            // after the last member is skipped. Otherwise, and for partly
                            // overlapping ranges, both ends are clamped: range -10 to -8 from
                            // index 5 gives -5 to -3, clamped to 0 and 0, so only the first
                            // member.
                            if (allowNoMemberQPMs && (si < 0 && ei < 0 || si >= mz.Length && ei >= mz.Length))
                            {
                                continue;
                            }
                            if (si < 0)
                                si = 0;
                            if (si >= mz.Length)
                                si = mz.Length - 1;
                            if (ei < 0)
                                ei = 0;
                            if (ei >= mz.Length)
                                ei = mz.Length - 1;
                            for (int i = si; i <= ei; i++)
                            {
                                members.Add(mz[i]);
                            }
                        }
                    }
                }
            }
            return (Member[])members.ToArray(typeof(Member));
        }

        /// <summary>
        /// Turns resolved period members into main-style rules that include the member and set
        /// leaves and rollups to all descendants, so each period member brings its whole subtree.
        /// Null when nothing resolves.
        /// </summary>
        private static QueryMember[] parseQueryPeriodMembers(QueryMember[] qpms, Hierarchy h, OverrideProviderInterface opi)
        {
            Member[] m = membersFromQueryPeriodMembers(qpms, h, opi);
            if (m == null || m.Length == 0)
                return null;
            QueryMember[] qms = new QueryMember[m.Length];
            for (int i = 0; i < m.Length; i++)
            {
                QueryMember qm = new QueryMember(m[i].Code);
                qm.include = true;
                qm.includeLeaves = Constants.QueryEntity_includeLeavesRollups_descendants;
                qm.includeRollups = Constants.QueryEntity_includeLeavesRollups_descendants;
                qms[i] = qm;
            }
            return qms;
        }

        /// <summary>
        /// Combined method for getting the right list of QueryMembers depending
        /// on the index 0 = main block, &lt;0 or &gt;0 = pre- or post-, respectively.
        /// Needed to properly handle the period to member parsing.
        ///
        /// aka period to member parser
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="h"></param>
        /// <param name="opi"></param>
        /// <returns></returns>
        private QueryMember[] getMembersList(int idx, Hierarchy h, OverrideProviderInterface opi)
        {
            // Display index -1 maps to membersPeriodPre[0], -2 to membersPeriodPre[1], and +1 to
            // membersPeriodPost[0]; each period entry is resolved against the read default on
            // every call. Index 0 returns the explicit members as stored.
            if (idx < 0)
            {
                return parseQueryPeriodMembers(new QueryMember[] { membersPeriodPre[(-1 * idx) - 1] }, h, opi);
            }
            else if (idx == 0)
            {
                return this.members;
            }
            else if (idx > 0)
            {
                return parseQueryPeriodMembers(new QueryMember[] { membersPeriodPost[idx - 1] }, h, opi);
            }
            return null;
        }



        /// <summary>
        /// Decides inclusion by depth below a ruled member. Depth 0 uses the rule's include flag.
        /// Depth 1 needs a leaf level (for a leaf) or a rollup level (for a parent) of at least 1.
        /// Deeper members need a level above 1, which only Descendants (int.MaxValue) gives. For
        /// example, a rule with leaves Children includes a leaf child but not a leaf grandchild.
        /// </summary>
        public bool isMemberIncludedByRule(QueryMember queryMember, int depth, bool hasChildren)
        {
            bool include = false;
            IncludeLeavesRollups iruPropertyEnum = getIncludeLeavesRollupsEnum(queryMember.includeLeaves);
            IncludeLeavesRollups ruPropertyEnum = getIncludeLeavesRollupsEnum(queryMember.includeRollups);

            int leafLevel;
            int rollupLevel;
            getIncludeLevels(iruPropertyEnum, ruPropertyEnum, out leafLevel, out rollupLevel);

            if (depth == 0)
            {
                include = queryMember.include;
            }
            else if (depth == 1)
            {
                if (!hasChildren
                    && leafLevel >= 1)
                {
                    include = true;
                }
                if (hasChildren
                    && rollupLevel >= 1)
                {
                    include = true;
                }
            }
            else if (depth > 1)
            {
                if (!hasChildren
                    && leafLevel > 1)
                {
                    include = true;
                }
                if (hasChildren
                    && rollupLevel > 1)
                {
                    include = true;
                }
            }

            return include;
        }

        /// <summary>
        /// Checks in this order: an explicit rule decides by its include flag; a virtual member
        /// without a rule is dropped while vcFilter is on; a client calculated member follows
        /// leafLevel under memberFormatting and allowCMs otherwise; the synthetic NA and All
        /// member-property values are always kept; any other leaf needs leafLevel &gt; 0 and any
        /// parent needs rollupLevel &gt; 0.
        /// </summary>
        public bool isMemberIncludedByRules(Hierarchy h, Member member, bool hasChildren, bool allowCMs, QueryMember qm,
            int leafLevel, int rollupLevel)
        {
            bool include = false;

            if (qm != null)
            {
                include = qm.include;
            }
            else if (Member.isVirtual(member.Id) &&
                vcFilter)
            // ok for shared layout: queried always sets vcFilter to false for shared layout records
            // if vcFilter is false it will get virtual members
            // you do not need to run it twice
            {
                include = false;
            }
            else if (member.isClientCalculatedMember())
            {
                if (memberFormatting)
                {
                    include = leafLevel > 0;
                }
                else
                {
                    include = allowCMs;
                }
            }
            else
            {
                if (member.isMemberPropertyValue()
                    && (member.Id == Constants.FMSMemberPropertyNAID
                    || member.Id == Constants.FMSMemberPropertyAllID))
                {
                    include = true;
                }
                else if (!hasChildren)
                {
                    include = leafLevel > 0;
                }
                else
                {
                    include = rollupLevel > 0;
                }
            }

            // In a slicer, an included server member must also be among the hierarchy's
            // user-readable ids, looked up by absolute id. A null or empty set means no
            // restriction, and ignoreUserReadableMbrIds turns the check off.
            if (!_ignoreUserReadableMbrIds
                && include
                && isSlicer()
                && member.isServer())
            {
                Dictionary<int, bool> dictUserMbashIds = null;
                if (h != null)
                {
                    dictUserMbashIds = h.getUserReadableMemberIdsDict();
                }
                if (dictUserMbashIds != null && dictUserMbashIds.Count > 0)
                {
                    bool hasmbrid = false;
                    int absmid = Math.Abs(member.Id);
                    if (dictUserMbashIds.ContainsKey(absmid))
                    {
                        hasmbrid = true;
                    }

                    if (!hasmbrid)
                    {
                        include = false;
                    }
                }
            }

            return include;
        }
        /// <summary>
        /// Determine if calculated members should be included with this list of members
        /// Could be calculated members of a child ie just one calculated member 
        /// of a parent is in the list of members
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="members"></param>
        /// <param name="dictCMsByParentMember"></param>
        /// <param name="h"></param>
        /// <param name="qms"></param>
        /// <param name="leafLevelX"></param>
        /// <param name="rollupLevelX"></param>
        /// <returns></returns>
        private bool allowCalculatedMembers(int parentId, Member[] members, Dictionary<int, bool> dictCMsByParentMember, Hierarchy h,
            QueryMember[] qms, int leafLevelX, int rollupLevelX)
        {
            // Calculated members are allowed freely unless parents with enabled calculated members
            // were recorded and parentId is one of them.
            if (dictCMsByParentMember == null || dictCMsByParentMember.Keys == null || dictCMsByParentMember.Keys.Count <= 0)
            {
                return true;
            }
            if (!dictCMsByParentMember.ContainsKey(parentId))
            {
                return true;
            }

            // In that case they are allowed only when at least one of the given members would
            // itself be shown. For example, if parent 40 has a calculated child and every ordinary
            // child of 40 is excluded, the calculated child is excluded too.
            bool allowCalcMembers = false;
            foreach (Member childMebmer in members)
            {
                // Each candidate starts from the inherited levels, and an explicit rule on it
                // replaces them. allowCMs is passed as false so a calculated member cannot qualify
                // itself.
                int leafLevel = leafLevelX;
                int rollupLevel = rollupLevelX;
                bool hasChildren = h.hasChildren(childMebmer);
                QueryMember qm = getQueryMember(h, childMebmer, qms);
                if (qm != null)
                {
                    IncludeLeavesRollups iruPropertyEnum = getIncludeLeavesRollupsEnum(qm.includeLeaves);
                    IncludeLeavesRollups ruPropertyEnum = getIncludeLeavesRollupsEnum(qm.includeRollups);

                    getIncludeLevels(iruPropertyEnum, ruPropertyEnum, out leafLevel, out rollupLevel);
                }

                if (isMemberIncludedByRules(h, childMebmer, hasChildren, false, qm, leafLevel, rollupLevel))
                {
                    allowCalcMembers = true;
                    break;
                }
            }
            if (!allowCalcMembers)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Depth-first walk that decides each member. A kept member goes into keepAL, and its
        /// nearest kept ancestor (null at the top) goes into keepParentsAL at the same index, so
        /// excluded intermediate members are skipped when the tree is rebuilt. Excluded members go
        /// into tossD. Levels and data flow down the recursion and are replaced at each member that
        /// has an explicit rule.
        /// </summary>
        private void resolveRules(Hierarchy h,
            Dictionary<Member, bool> tossD, List<Member> keepAL, List<Member> keepParentsAL,
            Member member, Member lastDisplayedParent,
            int leafLevel, int rollupLevel, int idx, QueryMember[] qms, string currentData,
            Dictionary<int, string> dataByMemberId, Dictionary<Member, int> keepIndicesD, bool allowCMs, Dictionary<int, bool> dictCMsByParentMember)
        {
            bool hasChildren = h.hasChildren(member);
            QueryMember qm = getQueryMember(h, member, qms);
            if (qm != null)
            {
                IncludeLeavesRollups iruPropertyEnum = getIncludeLeavesRollupsEnum(qm.includeLeaves);
                IncludeLeavesRollups ruPropertyEnum = getIncludeLeavesRollupsEnum(qm.includeRollups);
                getIncludeLevels(iruPropertyEnum, ruPropertyEnum, out leafLevel, out rollupLevel);
                currentData = qm.data;
            }

            bool include = isMemberIncludedByRules(h, member, hasChildren, allowCMs, qm, leafLevel, rollupLevel);

            // Levels shrink by one per step only below a member without its own rule, so a ruled
            // member's children see its levels intact. Example: a Children rule (levels 1) on M
            // gives M's children level 1, so they are eligible; the level then drops to 0 for the
            // grandchildren, which are excluded. Descendants starts at int.MaxValue and stays
            // positive.
            if (qm == null)
            {
                leafLevel--;
                rollupLevel--;
            }

            if (include)
            {
                // keepIndicesD stops a member from being added twice, which keeps keepAL and
                // keepParentsAL the same length.
                if (!keepIndicesD.ContainsKey(member))
                {
                    keepIndicesD.Add(member, keepAL.Count);
                    keepAL.Add(member);
                    keepParentsAL.Add(lastDisplayedParent);
                }
                // Only a kept member becomes the parent for its descendants; an excluded member
                // passes on its own nearest kept ancestor.
                lastDisplayedParent = member;
                // The data string of the nearest ruled ancestor, or of the hierarchy when there is
                // none, is recorded for each kept member.
                if (currentData != null)
                {
                    dataByMemberId[member.Id] = currentData;
                }
            }
            else
            {
                if (!tossD.ContainsKey(member))
                {
                    tossD.Add(member, true);
                }
            }

            if (hasChildren)
            {
                Member[] childrenArray = h.getMembers(member, false, false);
                // Decided once per parent for all of its children, from the levels already
                // adjusted for this member.
                bool subCalcMemberResult = allowCalculatedMembers(member.Id, childrenArray, dictCMsByParentMember, h, qms,
                    leafLevel, rollupLevel);
                foreach (Member kid in childrenArray)
                {
                    resolveRules(h, tossD, keepAL, keepParentsAL, kid, lastDisplayedParent, leafLevel, rollupLevel
                        , idx, qms, currentData, dataByMemberId, keepIndicesD, subCalcMemberResult, dictCMsByParentMember);
                }
            }
        }

        /// <summary>
        /// True when every main-block rule hides its own member and includes no leaves or rollups
        /// below it. It is false as soon as one rule shows anything, and false when there are no
        /// rules. With ignoreIncludeDescendentRulesOnLeaves, the leaves and rollups settings of a
        /// rule on a leaf are not checked, because a leaf has nothing below it.
        /// </summary>
        private bool allHidden(Cube cube, OverrideProviderInterface opi, bool ignoreIncludeDescendentRulesOnLeaves = true)
        {
            if (members == null || members.Length == 0)
            {
                return false;
            }

            createDisplayHierarchies(cube, opi);

            foreach (QueryMember qm in members)
            {
                bool isLeaf = false;
                if (_displayHierarchy != null && _displayHierarchy.metaDataHierarchy != null)
                {
                    Member m = _displayHierarchy.metaDataHierarchy.getMember(qm.getMemberId(_displayHierarchy.metaDataHierarchy));
                    // A rule whose member the hierarchy lacks is skipped and so cannot make the
                    // result false.
                    if (m == null)
                    {
                        continue;
                    }
                    if (!_displayHierarchy.metaDataHierarchy.hasChildren(m))
                    {
                        isLeaf = true;
                    }
                }

                // An including rule means something is shown, whatever its member is.
                if (qm.include)
                {
                    return false;
                }
                else if (!(isLeaf && ignoreIncludeDescendentRulesOnLeaves))
                {
                    if (getIncludeLeavesRollupsEnum(qm.includeLeaves) != IncludeLeavesRollups.None)
                    {
                        return false;
                    }
                    if (getIncludeLeavesRollupsEnum(qm.includeRollups) != IncludeLeavesRollups.None)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public enum IncludeLeavesRollups
        {
            None, Children, Descendants
        }

        /// <summary>
        /// None gives level 0, Children gives 1 and Descendants gives int.MaxValue. resolveRules
        /// subtracts one per step, so MaxValue acts as unlimited depth. The first argument sets the
        /// leaf level and the second the rollup level.
        /// </summary>
        public void getIncludeLevels(IncludeLeavesRollups il, IncludeLeavesRollups iru, out int leafLevel, out int rollupLevel)
        {
            if (il == QueryHierarchy.IncludeLeavesRollups.None)
                leafLevel = 0;
            else if (il == QueryHierarchy.IncludeLeavesRollups.Children)
                leafLevel = 1;
            else
                leafLevel = int.MaxValue;

            if (iru == QueryHierarchy.IncludeLeavesRollups.None)
                rollupLevel = 0;
            else if (iru == QueryHierarchy.IncludeLeavesRollups.Children)
                rollupLevel = 1;
            else
                rollupLevel = int.MaxValue;
        }

        /// <summary>
        /// Block numbers run over all blocks in display order, pre blocks first. With two pre
        /// blocks, a main block and one post block, index -1 is block 0, -2 is block 1, 0 is block
        /// 2 and 1 is block 3. -1 comes back when that kind of block does not exist.
        /// </summary>
        private int getBlockFromDisplayHierarchyIndex(int idx)
        {
            if (idx < 0 && hasPreBlocks())
            {
                int pbi = getPreBlocksIndex();
                return pbi + Math.Abs(idx) - 1;
            }
            else if (idx == 0 && hasMainBlock())
            {
                return getMainBlockIndex();
            }
            else if (idx > 0 && hasPostBlocks())
            {
                return getPostBlocksIndex() + idx - 1;
            }
            return -1;
        }

        /// <summary>
        /// Answers false without caching while the main display hierarchy or its metadata hierarchy
        /// is missing, so an early call does not fix the answer.
        /// </summary>
        public bool isMemberPropertyHierarchy()
        {
            if (this._memberPropertyHierarchyHasBeenDetermined)
            {
                return this._isMemberPropertyHierarchy;
            }
            if (this._displayHierarchy == null)
            {
                return false;
            }
            Hierarchy h = _displayHierarchy.metaDataHierarchy;
            if (h == null)
            {
                return false;
            }
            this._isMemberPropertyHierarchy = h.isMemberProperty();
            this._memberPropertyHierarchyHasBeenDetermined = true;
            return this._isMemberPropertyHierarchy;
        }

        private bool hasPreBlocks()
        {
            if (membersPeriodPre != null && membersPeriodPre.Length > 0)
            {
                return true;
            }
            return false;
        }

        private bool hasPostBlocks()
        {
            if (membersPeriodPost != null && membersPeriodPost.Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The main block exists when there are explicit members, and also when there are no blocks
        /// of any kind, so a hierarchy with no rules shows its whole tree under the default levels.
        /// Only period blocks with no members means there is no main block.
        /// </summary>
        public bool hasMainBlock()
        {
            if (members != null && members.Length > 0)
            {
                return true;
            }

            if (hasPreBlocks() || hasPostBlocks())
            {
                return false;
            }

            return true;
        }

        public bool hasOnlyMainBlock()
        {
            if (!hasMainBlock())
            {
                return false;
            }

            if (hasPreBlocks() || hasPostBlocks())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts kinds of block, not blocks: two pre blocks alone give false, while one pre block
        /// plus the main block gives true.
        /// </summary>
        public bool hasMultipleBlocks()
        {
            int blocks = 0;
            if (hasPreBlocks())
            {
                blocks++;
            }
            if (hasMainBlock())
            {
                blocks++;
            }
            if (hasPostBlocks())
            {
                blocks++;
            }

            if (blocks > 1)
            {
                return true;
            }
            return false;
        }

        public enum LevelInformationDirection
        {
            FromRoot, FromLeaf
        }

        /// <summary>
        /// Maps member ids of the main-block tree to their distance from the nearest navigable
        /// leaf, with leaves at 0. Only FromLeaf is computed; FromRoot, a negative targetLevel, a
        /// missing main block or no leaves all give null. With targetLevel 0 only the leaves are
        /// returned.
        /// </summary>
        public Dictionary<int, int> getLevelInformation(LevelInformationDirection direction, int targetLevel, Cube cube, OverrideProviderInterface opi,
            bool maxDistanceToLeaf = true)
        {
            if (direction == LevelInformationDirection.FromRoot)
            {
                return null;
            }

            if (targetLevel < 0)
            {
                return null;
            }

            DisplayHierarchy dh = getMainBlockDisplayHierarchy(cube, opi);
            if (dh == null)
            {
                return null;
            }

            if (direction == LevelInformationDirection.FromLeaf)
            {
                Member[] navLeafMembers = getNavigableLeafMembersFlat(cube, opi);
                if (navLeafMembers == null || navLeafMembers.Length == 0)
                {
                    return null;
                }

                Dictionary<int, int> dictLvlByMid = new Dictionary<int, int>();

                Dictionary<int, List<int>> dictLMidsByLvl = new Dictionary<int, List<int>>();
                // Leaf ids, taken from all blocks via getNavigableLeafMembersFlat, are recorded at
                // level 0. Parents are then looked up in the main block's tree, where getParent
                // returns 0 at the top.
                dictLMidsByLvl.Add(0, new List<int>(navLeafMembers.Length));
                foreach (Member navLeafMember in navLeafMembers)
                {
                    List<int> leafIds;
                    if (!dictLMidsByLvl.TryGetValue(0, out leafIds))
                    {
                        return null;
                    }
                    leafIds.Add(navLeafMember.Id);
                    dictLvlByMid.Add(navLeafMember.Id, 0);
                }

                if (targetLevel == 0)
                {
                    return dictLvlByMid;
                }

                if (maxDistanceToLeaf)
                {
                    // In this case we want to find out the distance between
                    // the leaf and the root; entries farther away than
                    // targetLevel are removed afterwards
                    List<int> l0Ids = dictLMidsByLvl[0];
                    // Walks each leaf's whole ancestor chain and keeps the largest distance seen
                    // for each ancestor. Example: with leaf L under P under R and leaf K directly
                    // under R, R first gets 2 from L and keeps it when K offers 1.
                    int lvlMax = 0;
                    foreach (int l0Id in l0Ids)
                    {
                        int lvlTemp = 0;
                        int pid = l0Id;
                        while (pid != 0)
                        {
                            pid = dh.getParent(pid);
                            if (pid != 0)
                            {
                                lvlTemp++;
                                if (lvlTemp > lvlMax)
                                {
                                    lvlMax = lvlTemp;
                                }

                                int temp;
                                if (!dictLvlByMid.TryGetValue(pid, out temp))
                                {
                                    dictLvlByMid.Add(pid, lvlTemp);
                                }
                                else
                                {
                                    if (lvlTemp > temp)
                                    {
                                        dictLvlByMid[pid] = lvlTemp;
                                    }
                                }
                            }
                        }
                    }

                    // Entries farther than targetLevel are removed only after all chains are
                    // walked, so each kept value is still the true maximum.
                    if (lvlMax > targetLevel)
                    {
                        dictLvlByMid = dictLvlByMid.Where(kvp => kvp.Value <= targetLevel).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    }
                }
                else
                {
                    // In this case we want to find out just get the list of
                    // ancestors that meet the distance constraint
                    List<int> l0Ids = dictLMidsByLvl[0];
                    // Here each chain climbs at most targetLevel steps, and an ancestor keeps its
                    // smallest distance. Reaching an ancestor already recorded at a shorter
                    // distance ends that chain, because the ancestors above it were already
                    // reached by the shorter path.
                    int lvlMax = 0;
                    int treeAncestorCountMax = 0;
                    foreach (int l0Id in l0Ids)
                    {
                        int lvlTemp = 0;
                        int pid = l0Id;
                        do
                        {
                            int parent = dh.getParent(pid);
                            if (parent == 0)
                            {
                                break;
                            }
                            lvlTemp++;
                            if (lvlMax < lvlTemp)
                            {
                                lvlMax = lvlTemp;
                            }

                            int temp;
                            if (!dictLvlByMid.TryGetValue(parent, out temp))
                            {
                                dictLvlByMid.Add(parent, lvlTemp);
                                treeAncestorCountMax++;
                            }
                            else
                            {
                                if (lvlTemp > temp)
                                {
                                    break;
                                }
                                dictLvlByMid[parent] = lvlTemp;
                            }
                            pid = parent;
                        } while (lvlTemp < targetLevel);
                    }
                }

                return dictLvlByMid;
            }

            return null;
        }

        /// <summary>
        /// Get all leaf members relative to the main block
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="opi"></param>
        /// <returns></returns>
        public Member[] getNavigableLeafMembersFlat(Cube cube, OverrideProviderInterface opi)
        {
            // Tracks which block each flat entry came from using the per-block counts, and keeps
            // entries that have no children in that block's display hierarchy, so a leaf is judged
            // by the displayed tree rather than the cube's. Null when there are no members or when
            // the counts and display hierarchies do not line up.
            int[] displayHierarchyMemberCounts;
            Member[] navMembers = getNavigableMembersFlat(cube, opi, out displayHierarchyMemberCounts);
            if (navMembers == null || navMembers.Length == 0)
            {
                return null;
            }
            if (displayHierarchyMemberCounts == null
                || displayHierarchyMemberCounts.Length == 0)
            {
                return null;
            }

            DisplayHierarchy[] dhs = getDisplayHierarchies(cube, opi);
            if (dhs == null || dhs.Length == 0 || dhs.Length != displayHierarchyMemberCounts.Length)
            {
                return null;
            }

            List<Member> leaves = new List<Member>(navMembers.Length);
            int block = 0;
            int blockCount = 0;
            for (int i = 0; i < navMembers.Length; i++)
            {
                // Advances past finished blocks, including empty ones. With counts [0, 3, 2],
                // index 0 moves straight to block 1 and index 3 moves to block 2.
                while (blockCount >= displayHierarchyMemberCounts[block])
                {
                    block++;
                    blockCount = 0;
                }
                blockCount++;
                if (!dhs[block].hasChildren(navMembers[i].Id))
                {
                    leaves.Add(navMembers[i]);
                }
            }

            return leaves.ToArray();
        }

        public Member[] getNavigableMembersFlat(Cube cube, OverrideProviderInterface opi)
        {
            int[] displayHierarchyMemberCounts;
            return getNavigableMembersFlat(cube, opi, out displayHierarchyMemberCounts);
        }

        /// <summary>
        /// Keeps only the writeable members, and only when opi is a Query.
        /// </summary>
        public Member[] getNavigableWriteableMembers(Cube cube, OverrideProviderInterface opi)
        {
            // opi is used twice: it supplies the hierarchy used for writeability, and it must
            // itself be a Query that answers getMemberWriteability. Any other opi yields null.
            Member[] nvmbrs = getNavigableMembersFlat(cube, opi);
            if (nvmbrs == null || nvmbrs.Length < 1)
            {
                return null;
            }
            if (!(opi is Query))
            {
                return null;
            }
            Query query = (Query)opi;

            Hierarchy cqhmd = opi.getHierarchy(getDimTypeId(cube));
            List<Member> l = new List<Member>();

            foreach (Member m in nvmbrs)
            {
                if (query.getMemberWriteability(cqhmd, m, true) == Constants.MemberWriteability.Writeable)
                {
                    l.Add(m);
                }
            }

            return l.ToArray();
        }

        /// <summary>
        /// Gets a flat list of all navigable (unhidden) members in all 
        /// "display hierarchies" in block order.
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="opi"></param>
        /// <param name="displayHierarchyMemberCounts">array of sizes of each block type in relation to the 
        /// block index. Expected to be in the same order as <code>getDisplayHierarchies()</code></param>
        /// <returns></returns>
        public Member[] getNavigableMembersFlat(Cube cube, OverrideProviderInterface opi, out int[] displayHierarchyMemberCounts)
        {
            // Concatenates the per-block member arrays from getNavigableMembers in order and
            // reports each block's length. Example: blocks with 2, 0 and 3 members give counts [2,
            // 0, 3] and a five-member result.
            displayHierarchyMemberCounts = null;

            createDisplayHierarchies(cube, opi);

            Member[][] members = getNavigableMembers(cube, opi);
            if (members == null || members.GetLength(0) <= 0)
            {
                return null;
            }

            int loops = (1);

            Member[] result = null;
            displayHierarchyMemberCounts = new int[members.GetLength(0)];
            for (int Looper = 0; Looper < loops; Looper++)
            {
                int rowsLooper = 0;
                for (int curDisplayHierarchy = 0; curDisplayHierarchy < members.GetLength(0); curDisplayHierarchy++)
                {
                    rowsLooper += members[curDisplayHierarchy].Length;
                    displayHierarchyMemberCounts[curDisplayHierarchy] = members[curDisplayHierarchy].Length;
                }
                result = new Member[rowsLooper];
                int pos = 0;
                for (int curDisplayHierarchy = 0; curDisplayHierarchy < members.GetLength(0); curDisplayHierarchy++)
                {
                    members[curDisplayHierarchy].CopyTo(result, pos);
                    pos += members[curDisplayHierarchy].Length;
                }
            }

            return result;
        }

        /// <summary>
        /// Recursive form: returns members at every depth.
        /// </summary>
        public Member[][] getNavigableMembers(Cube cube, OverrideProviderInterface opi)
        {
            return getNavigableMembers(cube, true, opi);
        }

        /// <summary>
        /// Gets a list of navigable (unhidden) members by each "display hierarchy" grouping.
        /// </summary>
        /// <param name="cube"></param>
        /// <param name="recurse"></param>
        /// <param name="opi"></param>
        /// <returns></returns>
        public Member[][] getNavigableMembers(Cube cube, bool recurse, OverrideProviderInterface opi)
        {
            // Returns one array per built display hierarchy, in the order pre, main, post, each
            // ordered by isReversed(). Null slots in the pre and post arrays are skipped, and the
            // main block is added only when hasMainBlock holds and its tree exists.
            createDisplayHierarchies(cube, opi);
            ArrayList al = new ArrayList();
            if (hasPreBlocks())
            {
                for (int i = 1; i <= this._displayHierarchiesPre.Length; i++)
                {
                    if (this._displayHierarchiesPre[i - 1] != null)
                        al.Add(this._displayHierarchiesPre[i - 1].getMembers(recurse, this.isReversed()));
                }
            }
            if (hasMainBlock() && this._displayHierarchy != null)
            {
                al.Add(this._displayHierarchy.getMembers(recurse, this.isReversed()));
            }
            if (hasPostBlocks())
            {
                for (int i = 1; i <= this._displayHierarchiesPost.Length; i++)
                {
                    if (this._displayHierarchiesPost[i - 1] != null)
                        al.Add(this._displayHierarchiesPost[i - 1].getMembers(recurse, this.isReversed()));
                }
            }
            return (Member[][])al.ToArray(typeof(Member[]));
        }

        /// <summary>
        /// Creates a minimal Query whose row chunk holds only qh, so qh can be resolved with that
        /// query as its opi. An override hierarchy is applied to qh only when one is passed;
        /// otherwise qh keeps its existing override.
        /// </summary>
        public static Query attachBasicQuery(QueryHierarchy qh, Cube cube, Hierarchy hierarchyOverride = null)
        {
            if (qh == null)
            {
                return null;
            }
            if (cube == null)
            {
                return null;
            }
            if (hierarchyOverride != null)
            {
                qh.hierarchyOverride = hierarchyOverride;
            }
            Query query = new Query();
            query.cube = cube;
            query.rowQueryChunk = new QueryChunk();
            query.rowQueryChunk.hierarchies = new QueryHierarchy[] { qh };
            return query;
        }

        /// <summary>
        /// Same idea without a cube on the query: the cube is passed directly, and the new query
        /// serves only as the opi.
        /// </summary>
        public static Member[][] getNavigableMembers(QueryHierarchy qh, Cube cube)
        {
            if (qh == null)
            {
                return null;
            }
            if (cube == null)
            {
                return null;
            }
            Query query = new Query();
            query.rowQueryChunk = new QueryChunk();
            query.rowQueryChunk.hierarchies = new QueryHierarchy[] { qh };
            return qh.getNavigableMembers(cube, query);
        }

        /// <summary>
        /// Linear search by id over the flattened members of every block.
        /// </summary>
        public bool isMemberNavigable(Member m, Cube cube, OverrideProviderInterface opi)
        {
            if (m == null)
            {
                return false;
            }
            Member[] mbrs = getNavigableMembersFlat(cube, opi);
            if (mbrs == null || mbrs.Length == 0)
            {
                return false;
            }
            foreach (Member mbr in mbrs)
            {
                if (mbr.Id == m.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A cached tree is rebuilt when it is missing, has no metadata hierarchy, or wraps a
        /// QueryMemberPropertyHierarchy that reports itself stale.
        /// </summary>
        private bool needsToBeRecreated(DisplayHierarchy dh)
        {
            if (dh == null)
            {
                return true;
            }
            Hierarchy h = dh.metaDataHierarchy;
            if (h == null)
            {
                return true;
            }
            if (h is QueryMemberPropertyHierarchy)
            {
                if (((QueryMemberPropertyHierarchy)h).needsToBeRecreated)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills only missing or stale trees, so repeated calls are cheap once everything is built.
        /// Pre and post arrays are sized from their member arrays when created, and the setters
        /// null them whenever those arrays change, so the sizes stay in step. Pre and post trees
        /// never get client calculated members.
        /// </summary>
        private void createDisplayHierarchies(Cube cube, OverrideProviderInterface opi)
        {
            if (hasPreBlocks())
            {
                if (this._displayHierarchiesPre == null)
                {
                    this._displayHierarchiesPre = new DisplayHierarchy[membersPeriodPre.Length];
                }
                for (int i = 1; i <= this._displayHierarchiesPre.Length; i++)
                {
                    if (this._displayHierarchiesPre[i - 1] == null
                        || this.needsToBeRecreated(this._displayHierarchiesPre[i - 1]))
                    {
                        this._displayHierarchiesPre[i - 1] = createDisplayHierarchy(cube, -1 * i, opi, false);
                    }
                }
            }
            if (hasMainBlock())
            {
                if (this._displayHierarchy == null
                    || this.needsToBeRecreated(this._displayHierarchy))
                {
                    this._displayHierarchy = createDisplayHierarchy(cube, 0, opi);
                }
            }
            if (hasPostBlocks())
            {
                if (this._displayHierarchiesPost == null)
                {
                    this._displayHierarchiesPost = new DisplayHierarchy[membersPeriodPost.Length];
                }
                for (int i = 1; i <= this._displayHierarchiesPost.Length; i++)
                {
                    if (this._displayHierarchiesPost[i - 1] == null
                        || this.needsToBeRecreated(this._displayHierarchiesPost[i - 1]))
                    {
                        this._displayHierarchiesPost[i - 1] = createDisplayHierarchy(cube, i, opi, false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh main-block tree that is not stored in the cache.
        /// </summary>
        public DisplayHierarchy createDisplayHierarchy(Cube cube, OverrideProviderInterface opi,
            bool allowCalculatedMembers = true)
        {
            return createDisplayHierarchy(cube, 0, opi, allowCalculatedMembers);
        }
        /// <summary>
        /// Chooses the metadata hierarchy. The override wins if set, and then calculated members
        /// are not added. Otherwise the cube's hierarchy for this dimension type is used, wrapped
        /// as a ClientSummaryHierarchy2 for client-summary types or a QueryMemberPropertyHierarchy
        /// for member-property types when opi supplies the needed query. Returns null when no
        /// hierarchy is found.
        /// </summary>
        private DisplayHierarchy createDisplayHierarchy(Cube cube, int idx, OverrideProviderInterface opi,
            bool allowCalculatedMembers = true)
        {
            Hierarchy h = null;

            bool doCalcMems = allowCalculatedMembers;

            if (hierarchyOverride != null)
            {
                h = hierarchyOverride;
                doCalcMems = false;
            }
            else if (cube != null)
            {
                Hierarchy dh = cube.getHierarchyByDimensionType(getDimTypeId(cube));
                if (dh != null)
                {
                    if (dh.getHierarchyType() == Hierarchy.HierarchyType.ClientSummary)
                    {
                        if (opi != null)
                        {
                            Query q = opi.getQuery();
                            if (q != null)
                            {
                                h = new ClientSummaryHierarchy2((ClientSummaryHierarchy)dh, q);
                            }
                        }
                    }
                    else if (dh.getHierarchyType() == Hierarchy.HierarchyType.MemberProperty)
                    {
                        if (opi != null)
                        {
                            Query memberQuery = opi.getQuery();
                            if (memberQuery != null)
                            {
                                MemberPropertyHierarchy mph = ((MemberPropertyHierarchy)dh);
                                // The member-property wrapper needs the query's own QueryHierarchy
                                // for the underlying server hierarchy; without one, the plain cube
                                // hierarchy is used.
                                QueryHierarchy serverQh = memberQuery.getQueryHierarchy(mph.serverHierarchy.dimensionTypeId);
                                if (serverQh != null)
                                {
                                    h = new QueryMemberPropertyHierarchy(mph, serverQh, cube, opi);
                                }
                            }
                        }
                    }

                    if (h == null)
                    {
                        h = dh;
                    }
                }
            }

            if (h == null)
            {
                return null;
            }

            // Only the main block (idx 0) gets the calculated-member wrapper, and only when opi's
            // interface reports calculated members for this dimension type.
            if (doCalcMems &&
                idx == 0
                && opi != null)
            {
                ClientCalculatedMemberInterface cmi = opi.getClientCalculatedMemberInterface();
                if (cmi != null
                    && cmi.hasCalculatedMembers(getDimTypeId(cube)))
                {
                    h = new ClientMetaDataHierarchy(h, cmi);
                }
            }

            // Constructing the DisplayHierarchy writes clientHierarchy on this object and records
            // the block number.
            return new DisplayHierarchy(h, this, idx, opi, cube);
        }

        /// <summary>
        /// One block's visible tree: an override over the metadata hierarchy whose overrideMembers
        /// reshapes the children by rules, property filters and reorder rules, and which keeps the
        /// data string of each kept member.
        /// </summary>
        public class DisplayHierarchy : HierarchyOverride
        {
            /// <summary>
            /// Parent code that reorderMembers treats as the top level (parent id 0).
            /// </summary>
            public static string RootCode = "_root_";

            private QueryHierarchy _queryHierarchy;
            private int _idx;
            private ResourceManager _rmT;
            private Cube _cube;
            private OverrideProviderInterface _opi;
            /// <summary>
            /// Filled by rule resolution for kept members whose nearest ruled ancestor, or the
            /// hierarchy, carries data; cleared each time rules are resolved.
            /// </summary>
            private Dictionary<int, string> _dataByMemberId;

            /// <summary>
            /// Number of this tree's block among all blocks; left at 0 when no query hierarchy is
            /// given.
            /// </summary>
            public int block { get; private set; }

            private Hierarchy _metaDataHierarchy;
            public Hierarchy metaDataHierarchy
            {
                get { return _metaDataHierarchy; }
            }

            /// <summary>
            /// Set to false when rule resolution or property filtering leaves nothing but synthetic
            /// or calculated members. _hideMemberCase marks that the tree was rebuilt from
            /// hierarchy defaults because every explicit rule hides its member.
            /// </summary>
            private bool _hasMembersToDisplay = true;

            public bool hasMembersToDisplay { get { return _hasMembersToDisplay; } }

            private bool _hideMemberCase;

            public bool hideMemberCase { get { return _hideMemberCase; } }

            public DisplayHierarchy(Hierarchy h, QueryHierarchy queryHierarchy, int idx, OverrideProviderInterface opi, Cube c)
                : base(h)
            {
                _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);

                _metaDataHierarchy = h;

                _queryHierarchy = queryHierarchy;
                _idx = idx;
                _cube = c;
                _opi = opi;
                _dataByMemberId = new Dictionary<int, string>();
                if (_queryHierarchy != null)
                {
                    // Default
                    _queryHierarchy.clientHierarchy = false;
                    // The default of false is replaced only when a metadata hierarchy exists and
                    // is not a server hierarchy.
                    if (metaDataHierarchy != null && !metaDataHierarchy.isServer())
                    {
                        _queryHierarchy.clientHierarchy = true;
                    }
                    this.block = _queryHierarchy.getBlockFromDisplayHierarchyIndex(_idx);
                }
            }

            /// <summary>
            /// A tree is not navigable when it has nothing to display outside the hide case, or
            /// when it wraps a ClientMeasureHierarchy whose busted flag is set.
            /// </summary>
            public bool isValidNavigableState()
            {
                if (!_hasMembersToDisplay && !_hideMemberCase)
                {
                    return false;
                }

                if (metaDataHierarchy != null
                    && metaDataHierarchy is ClientMeasureHierarchy
                    && ((ClientMeasureHierarchy)metaDataHierarchy).busted)
                {
                    return false;
                }

                return true;
            }

            // A "data string" attached to a member is currently "what was 
            // typed into the box" for the garretra:mdx function path
            public string getMemberData(int memberId)
            {
                // Returns null for ids without recorded data, including before any rules have been
                // resolved.
                if (this._dataByMemberId == null || this._dataByMemberId.Keys.Count <= 0)
                {
                    return null;
                }
                if (!this._dataByMemberId.ContainsKey(memberId))
                {
                    return null;
                }
                return this._dataByMemberId[memberId];
            }

            /// <summary>
            /// True when nothing real is kept: the list is empty, or it holds only the synthetic NA
            /// and All member-property values plus, unless memberFormatting is on, client
            /// calculated members.
            /// </summary>
            private bool nothingToShow(List<Member> keepAL)
            {
                if (keepAL.Count <= 0)
                {
                    return true;
                }
                foreach (Member m in keepAL)
                {
                    if (m.isMemberPropertyValue()
                        && (m.Id == Constants.FMSMemberPropertyNAID
                        || m.Id == Constants.FMSMemberPropertyAllID))
                    {
                        continue;
                    }
                    else if (m.isClientCalculatedMember()
                        && !_queryHierarchy.memberFormatting)
                    {
                        continue;
                    }
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Inserts a synthetic member-property value at position 0 with the given id, name and
            /// code, copying the provider, hash, dimension data and vcString from the first
            /// top-level member. overrideMembers calls it only after hasMembers() has held, which
            /// keeps members[0] valid.
            /// </summary>
            private void createDynamicAttributeMember(int memberId, string name, string code)
            {
                Member[] members = getMembers(false, false);
                Member member1 = members[0];
                Member member = new Member("", member1.serverProvider);
                member.dmHash = member1.dmHash;
                member.dimensionDTO = member1.dimensionDTO;

                member.Id = memberId;
                member.asof = -1;
                member.vcString = member1.vcString;

                member.makeMemberPropertyValue("noowningquery");

                MemberDTO dto = new MemberDTO();
                dto.ID = member.Id;

                string tempname = name;
                dto.code = code;
                dto.description = tempname;
                dto.name = tempname;
                member.DTO = dto;

                insertMember(member, 0);
            }

            private enum ParentCertainty
            {
                NotSet, Uncertain, MostlyCertain, Certain
            }

            /// <summary>
            /// Applies the selection rules of this tree's block and rebuilds the tree. Returns
            /// false and leaves the tree as it was when there is no query hierarchy, when it is a
            /// member-property hierarchy without memberFormatting, or when nothing was excluded and
            /// no calculated members were involved.
            /// </summary>
            private bool resolveRules()
            {
                if (_queryHierarchy == null)
                {
                    return false;
                }

                if (_queryHierarchy.isMemberPropertyHierarchy()
                    && !_queryHierarchy.memberFormatting)
                {
                    return false;
                }

                bool doCalcMems = false;

                Hierarchy h = this.metaDataHierarchy;

                Dictionary<Member, bool> tossD = new Dictionary<Member, bool>();
                List<Member> keepAL = new List<Member>();
                List<Member> keepParentsAL = new List<Member>();

                Dictionary<Member, int> keepIndicesD = new Dictionary<Member, int>();

                int leafLevel = 0;
                int rollupLevel = 0;

                QueryMember[] qms = _queryHierarchy.getMembersList(_idx, h, _opi);

                // Without rules for this block, the walk starts from the hierarchy-wide leaves and
                // rollups settings. With rules it starts at level 0, so members above and beside
                // the ruled ones are excluded unless a rule includes them.
                if (qms == null || qms.Length == 0)
                {
                    _queryHierarchy.getIncludeLevels(_queryHierarchy.getIncludeLeavesRollupsEnum(
                        _queryHierarchy.includeLeaves), _queryHierarchy.getIncludeLeavesRollupsEnum(
                        _queryHierarchy.includeRollups), out leafLevel, out rollupLevel);
                }

                this._dataByMemberId.Clear();

                string currentHQdata = _queryHierarchy.data;

                int repetitions = 1;
                Dictionary<int, bool> dictCMsByParentMember = new Dictionary<int, bool>();
                bool hitCalcMem = true;
                for (int j = 0; j < repetitions; j++)
                {
                    // Records the parent id (0 for a top-level member) of every enabled calculated
                    // member found in this tree; allowCalculatedMembers consults these ids.
                    if (qms != null && qms.Length > 0 && _opi != null)
                    {
                        ClientCalculatedMemberInterface cmi = _opi.getClientCalculatedMemberInterface();
                        if (cmi != null)
                        {
                            CalculatedMember[] cms = cmi.getEnabledCalculatedMembers(this.dimensionTypeId);
                            if (cms != null && cms.Length > 0)
                            {
                                foreach(CalculatedMember cm in cms)
                                {
                                    Member mem = this.getMember(cm.code);
                                    if(mem != null)
                                    {
                                        int pid = 0;
                                        Member parent = this.getParent(mem);
                                        if(parent != null)
                                        {
                                            pid = parent.Id;
                                        }
                                        dictCMsByParentMember[pid] = true;
                                    }
                                }
                            }
                        }
                    }

                    Member singleMember = null;
                    // With exactly one rule, outside member-property hierarchies, the walk starts
                    // at that member instead of at the top, so nothing above or beside it is
                    // visited.
                    if (qms != null && qms.Length == 1 && !_queryHierarchy.isMemberPropertyHierarchy())
                    {
                        singleMember = this.getMember(qms[0].code);
                    }
                    Member[] membersZ = null;
                    if (singleMember != null)
                    {
                        membersZ = new Member[] { singleMember };
                        // A single-rule start always counts as involving calculated members, which
                        // forces the rebuild below even if nothing was excluded.
                        doCalcMems = true;
                        hitCalcMem = true;
                        if (dictCMsByParentMember.Keys.Count > 0)
                        {
                            int pid = 0;
                            Member parent = this.getParent(singleMember);
                            if (parent != null)
                            {
                                pid = parent.Id;
                            }
                            // When some parent has calculated members, the ruled member decides
                            // whether its calculated siblings come along. If they do, the start
                            // set becomes the ruled member plus those siblings, in the parent's
                            // child order.
                            hitCalcMem = _queryHierarchy.allowCalculatedMembers(pid, membersZ, dictCMsByParentMember, this, qms, leafLevel,
                                rollupLevel);

                            if (hitCalcMem)
                            {
                                List<Member> mzl = new List<Member>();
                                Member[] membersSibs = null;
                                if (parent != null)
                                {
                                    membersSibs = this.getMembers(parent, false, false);
                                }
                                else
                                {
                                    membersSibs = this.getMembers(false, false);
                                }
                                foreach (Member memberWSibs in membersSibs)
                                {
                                    if (memberWSibs == singleMember)
                                    {
                                        mzl.Add(memberWSibs);
                                    }
                                    else if (memberWSibs.isClientCalculatedMember())
                                    {
                                        mzl.Add(memberWSibs);
                                    }
                                }
                                membersZ = mzl.ToArray();
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the walk starts at the top-level members, and calculated
                        // members at the top are allowed only if some top-level member is shown.
                        membersZ = this.getMembers(false, false);
                        hitCalcMem = _queryHierarchy.allowCalculatedMembers(0, membersZ, dictCMsByParentMember, this, qms, leafLevel, rollupLevel);
                    }

                    foreach (Member member in membersZ)
                    {
                        _queryHierarchy.resolveRules(this, tossD, keepAL, keepParentsAL, member, null, leafLevel, rollupLevel, _idx, qms, currentHQdata,
                            this._dataByMemberId, keepIndicesD, hitCalcMem, dictCMsByParentMember);
                    }

                    if (j != repetitions - 1)
                    {
                        tossD.Clear();
                        keepAL.Clear();
                        keepParentsAL.Clear();
                        keepIndicesD.Clear();
                        this._dataByMemberId.Clear();
                        currentHQdata = _queryHierarchy.data;
                    }
                }

                this._hasMembersToDisplay = true;
                this._hideMemberCase = false;

                // When nothing real survived and every rule hides its own member, the walk is
                // repeated from the hierarchy-wide levels. The rules still apply, so each hidden
                // member, and everything beneath it without a rule of its own, stays out while the
                // rest of the tree shows by default.
                if (nothingToShow(keepAL))
                {
                    doCalcMems = false;

                    // Passing false makes the leaves and rollups settings of rules on leaves count
                    // as showing something.
                    bool doHide = _queryHierarchy.allHidden(_cube, _opi, false);
                    if (doHide)
                    {
                        tossD.Clear();
                        keepAL.Clear();
                        keepParentsAL.Clear();
                        keepIndicesD.Clear();

                        _queryHierarchy.getIncludeLevels(
                            _queryHierarchy.getIncludeLeavesRollupsEnum(_queryHierarchy.includeLeaves),
                            _queryHierarchy.getIncludeLeavesRollupsEnum(_queryHierarchy.includeRollups),
                            out leafLevel, out rollupLevel);

                        this._dataByMemberId.Clear();
                        currentHQdata = _queryHierarchy.data;
                        Member[] members = this.getMembers(false, false);
                        hitCalcMem = _queryHierarchy.allowCalculatedMembers(0, members, dictCMsByParentMember, this, qms, leafLevel,
                            rollupLevel);
                        foreach (Member member in members)
                        {
                            _queryHierarchy.resolveRules(this, tossD, keepAL, keepParentsAL, member, null, leafLevel, rollupLevel, _idx, qms,
                                currentHQdata, this._dataByMemberId, keepIndicesD, hitCalcMem, dictCMsByParentMember);
                        }

                        this._hideMemberCase = true;
                    }

                    // If even that leaves nothing real, the tree is marked as having nothing to
                    // display. In the hide case the toss list is emptied, so the rebuild below is
                    // skipped.
                    if (nothingToShow(keepAL))
                    {
                        
                        this._hasMembersToDisplay = false;
                        if (doHide)
                        {
                            tossD.Clear();
                        }
                    }
                }
                
                // No exclusions and no calculated members means the original tree already matches
                // the rules.
                if (!doCalcMems && tossD.Count <= 0)
                {
                    return false;
                }

                bool trim = true;
                if (doCalcMems
                    || tossD.Count > keepAL.Count)
                {
                    trim = false;
                }

                this.rebuildHierarchy(trim, tossD, keepAL, keepParentsAL);

                return true;
            }

            /// <summary>
            /// Rebuilds the children lists from the parallel kept lists. Each kept member is
            /// appended under its nearest kept ancestor's id, or under the top level (0), in the
            /// order the members were kept. An empty kept list clears the tree.
            /// </summary>
            private void rebuildHierarchy(bool trim, Dictionary<Member, bool> tossD, List<Member> keepAL, List<Member> keepParentsAL)
            {
                if (keepParentsAL.Count <= 0)
                {
                    this.setChildren(null);
                    return;
                }

                Dictionary<int, List<int>> h = new Dictionary<int, List<int>>();
                List<int> remoteIds = new List<int>(keepAL.Count);
                for (int i = 0; i < keepParentsAL.Count; i++)
                {
                    int pid = 0;
                    Member parent = keepParentsAL[i];
                    if (parent != null)
                    {
                        pid = parent.Id;
                    }

                    int mid = keepAL[i].Id;
                    // Server ids that are not virtual are gathered for the string fetch below.
                    if (keepAL[i].isServer()
                        && !keepAL[i].isVirtual())
                    {
                        remoteIds.Add(mid);
                    }

                    List<int> l;
                    if (!h.TryGetValue(pid, out l))
                    {
                        l = new List<int>();
                        h.Add(pid, l);
                    }
                    l.Add(mid);
                }

                // Strings are fetched only when the main block has explicit members, using the
                // query hierarchy's display mode.
                if (_queryHierarchy.members != null
                    && _queryHierarchy.members.Length > 0)
                {
                    this.fetchMemberStrings(remoteIds.ToArray(), _queryHierarchy.displayModeEnum);
                }

                if (h.Keys.Count > 0)
                {
                    foreach (int pid in h.Keys)
                    {
                        List<int> ml = h[pid];
                        if (pid == 0)
                        {
                            this.setChildren(ml);
                        }
                        else
                        {
                            this.setChildren(pid, ml);
                        }
                        
                        foreach (int mid in ml)
                        {
                            // A kept member with no kept children gets an explicit empty child
                            // list, so it has no children in this tree.
                            if (!h.ContainsKey(mid))
                            {
                                this.setChildren(mid,
                                    new List<int>());
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Find out which members in list are possibly not displayed by 
            /// parent hierarchy.
            ///
            /// Returns dictionary with all members that are uncertain.
            /// Also outputs all that are definitely not.
            /// </summary>
            /// <param name="dictDefinitelyNot"></param>
            /// <returns></returns>
            private Dictionary<Member, bool> identifyUncertainParents(out Dictionary<Member, bool> dictDefinitelyNot)
            {
                // For each rule member, collects the member and its ancestors and grades how
                // certain it is that they are shown. Returns the ancestors left Uncertain, and
                // moves into dictDefinitelyNot those that are non-leaf members shown alone and not
                // an ancestor of another rule that shows something.
                dictDefinitelyNot = new Dictionary<Member, bool>();

                Dictionary<Member, bool> resD = new Dictionary<Member, bool>();

                Dictionary<Member, ParentCertainty> parentCertaintyD = new Dictionary<Member, ParentCertainty>();
                Dictionary<QueryMember, List<Member>> rlD = new Dictionary<QueryMember, List<Member>>();

                Dictionary<Member, bool> mightBeNot = new Dictionary<Member, bool>();

                QueryMember[] qms = _queryHierarchy.getMembersList(_idx, metaDataHierarchy, _opi);
                if (qms == null || qms.Length == 0)
                {
                    return resD;
                }

                Hierarchy h = this.metaDataHierarchy;
                foreach (QueryMember qm in qms)
                {
                    Member m1 = h.getMember(qm.code);
                    if (m1 != null)
                    {
                        bool isLeaf = !h.hasChildren(m1);
                        IncludeLeavesRollups iruPropertyEnum = _queryHierarchy.getIncludeLeavesRollupsEnum(qm.includeRollups);
                        IncludeLeavesRollups ruPropertyEnum = _queryHierarchy.getIncludeLeavesRollupsEnum(qm.includeLeaves);
                        int leafLevel;
                        int rollupLevel;
                        _queryHierarchy.getIncludeLevels(ruPropertyEnum, iruPropertyEnum, out leafLevel, out rollupLevel);

                        List<Member> lz = new List<Member>();
                        // A non-leaf rule member joins its own chain when the rule shows it or
                        // anything below it. One that shows only itself, with include set but no
                        // levels, is marked as possibly not displayed.
                        if (!isLeaf)
                        {
                            if (qm.include || rollupLevel > 0 || leafLevel > 0)
                            {
                                lz.Add(m1);
                            }
                            if (qm.include
                                && rollupLevel == 0
                                && leafLevel == 0
                                && !mightBeNot.ContainsKey(m1))
                            {
                                mightBeNot.Add(m1, true);
                            }
                        }
                        Member m2 = h.getParent(m1);
                        while (m2 != null)
                        {
                            lz.Add(m2);
                            // Any ancestor of a rule that shows something is taken off that
                            // possibly-not list.
                            if (qm.include || rollupLevel > 0 || leafLevel > 0)
                            {
                                if (mightBeNot.ContainsKey(m2))
                                {
                                    mightBeNot.Remove(m2);
                                }
                            }
                            m2 = h.getParent(m2);
                        }

                        // Grades the chain from the member upwards and stops at the first member
                        // already Certain. Ancestors of an included member become Certain.
                        // Otherwise, a member not yet Uncertain becomes Uncertain for a leaf rule,
                        // MostlyCertain for a rule with a leaf level above 1 or with both levels
                        // set, and Uncertain for anything else.
                        foreach (Member mz in lz)
                        {
                            if (!parentCertaintyD.ContainsKey(mz))
                            {
                                parentCertaintyD.Add(mz, ParentCertainty.NotSet);
                            }

                            if (parentCertaintyD[mz] == ParentCertainty.Certain)
                            {
                                break;
                            }
                            if (qm.include && mz != m1)
                            {
                                parentCertaintyD[mz] = ParentCertainty.Certain;
                            }
                            else if (parentCertaintyD[mz] != ParentCertainty.Uncertain)
                            {
                                if (isLeaf)
                                {
                                    parentCertaintyD[mz] = ParentCertainty.Uncertain;
                                }
                                else if (leafLevel > 1)
                                {
                                    parentCertaintyD[mz] = ParentCertainty.MostlyCertain;
                                }
                                else if (rollupLevel > 0 && leafLevel > 0)
                                {
                                    parentCertaintyD[mz] = ParentCertainty.MostlyCertain;
                                }
                                else
                                {
                                    parentCertaintyD[mz] = ParentCertainty.Uncertain;
                                }
                            }
                        }
                        rlD[qm] = lz;
                    }
                }

                // A chain whose first member ended MostlyCertain is promoted to Certain up to the
                // first member that is already Certain.
                foreach (QueryMember qm in qms)
                {
                    List<Member> lmz;
                    if (rlD.TryGetValue(qm, out lmz))
                    {
                        if (lmz != null && lmz.Count > 0
                            && parentCertaintyD[lmz[0]] == ParentCertainty.MostlyCertain)
                        {
                            foreach (Member member in lmz)
                            {
                                if (parentCertaintyD[member] == ParentCertainty.Certain)
                                {
                                    break;
                                }
                                parentCertaintyD[member] = ParentCertainty.Certain;
                            }
                        }
                    }
                }

                // Uncertain members still on the possibly-not list go to dictDefinitelyNot; the
                // rest form the returned set.
                foreach (Member m in parentCertaintyD.Keys)
                {
                    if (parentCertaintyD[m] == ParentCertainty.Uncertain)
                    {
                        if (mightBeNot.ContainsKey(m))
                        {
                            dictDefinitelyNot.Add(m, true);
                        }
                        else
                        {
                            resD.Add(m, true);
                        }
                    }
                }

                return resD;
            }

            /// <summary>
            /// Member-property hierarchies with members first get a synthetic top member: 'All' in
            /// a slicer when showAllMember is on, and 'NA' outside a slicer. Then rules are
            /// resolved, property filters applied and reorder rules run, in that order.
            /// </summary>
            protected override void overrideMembers()
            {
                if (metaDataHierarchy != null
                    && metaDataHierarchy.isMemberProperty()
                    && hasMembers())
                {
                    if (_queryHierarchy.isSlicer())
                    {
                        if (_queryHierarchy.showAllMember)
                        {
                            createDynamicAttributeMember(Constants.FMSMemberPropertyAllID,
                                Com.Garretra.Quasator.OfficeIntegration.Model.MemberPropertyHierarchy.strAll,
                                Constants.FMSMemberPropertyAllCode);
                        }
                    }
                    else
                    {
                        createDynamicAttributeMember(Constants.FMSMemberPropertyNAID,
                            Com.Garretra.Quasator.OfficeIntegration.Model.MemberPropertyHierarchy.strNA,
                            Constants.FMSMemberPropertyNACode);
                    }
                }
                bool resolvedRules = resolveRules();
                bool appliedPropertyFilters = applyPropertyFilters();
                bool memberReorderding = reorderMembers();
                if (!resolvedRules && !appliedPropertyFilters)
                {
                    return;
                }
            }

            /// <summary>
            /// Filters the tree's members by property values. Rules come from the query's sliced
            /// member property values when createPFRsFromSlicedMPVs is set, and from
            /// propertyFilterRules when enablePropertyFilters is set; a sliced rule wins over a
            /// configured one with the same property code. Each rule runs on the survivors of the
            /// previous ones, and if any rule removes a member the tree is rebuilt and true is
            /// returned.
            /// </summary>
            private bool applyPropertyFilters()
            {
                if (_queryHierarchy == null)
                {
                    return false;
                }

                if (_queryHierarchy.isMemberPropertyHierarchy())
                {
                    return false;
                }

                Dictionary<string, PropertyFilterRule> dictFilters = new Dictionary<string, PropertyFilterRule>();

                if (_queryHierarchy.createPFRsFromSlicedMPVs
                    && _opi != null)
                {
                    Query q = _opi.getQuery();
                    if (q != null)
                    {
                        Dictionary<PropertyDetails, Member> dictSlicedMPVsById = q.getSlicedMemberPropertyValues(_queryHierarchy.getDimTypeId(q));
                        if (dictSlicedMPVsById != null)
                        {
                            dictFilters = dictSlicedMPVsById.ToDictionary(kvp => kvp.Key.code,
                                kvp => new PropertyFilterRule(kvp.Key, PropertyFilterRule.RuleType.Equals,
                                    new string[] { kvp.Value.Code }));
                        }
                    }
                }

                List<PropertyFilterRule> pfrs = dictFilters.Values.ToList();

                if (_queryHierarchy.enablePropertyFilters
                    && _queryHierarchy.propertyFilterRules != null
                    && _queryHierarchy.propertyFilterRules.Length > 0)
                {
                    foreach (PropertyFilterRule propertyFilterRule in _queryHierarchy.propertyFilterRules)
                    {
                        if (!dictFilters.ContainsKey(propertyFilterRule.propertyCode))
                        {
                            pfrs.Add(propertyFilterRule);
                        }
                    }
                }

                if (pfrs.Count <= 0)
                {
                    return false;
                }

                // Property details are keyed by code and type joined with an underscore, matching
                // the key built from each rule. Code and type must be unique, because
                // Dictionary.Add throws on a repeated key.
                var svpds = metaDataHierarchy.getMemberProperties();
                if (svpds == null || svpds.Length == 0)
                {
                    return false;
                }

                Dictionary<string, PropertyDetails> dictPDs = new Dictionary<string, PropertyDetails>();
                foreach (PropertyDetails pd in svpds)
                {
                    dictPDs.Add(pd.code + "_" + pd.type, pd);
                }

                bool propertyFilteringApplied = false;
                Dictionary<int, bool> dictMidKeepList = new Dictionary<int, bool>();
                Dictionary<int, Dictionary<int, bool>> dictLocalMidsByCMid = new Dictionary<int, Dictionary<int, bool>>();

                int idSkipCnt = 0;
                bool[] skip = null;

                int[] mids = null;
                int[] midsStrip = null;

                int[] midAncestors = null;
                bool[] mids2Skip = null;
                foreach (PropertyFilterRule pfr in pfrs)
                {
                    if (pfr.hidden && !_queryHierarchy.evaluateHidden)
                    {
                        continue;
                    }

                    PropertyDetails pd1;
                    if (dictPDs.TryGetValue(pfr.propertyCode + "_" + ((int)pfr.propertyTypeEnum),
                        out pd1))
                    {
                        // Members are collected lazily, on the first rule whose property exists,
                        // so nothing is fetched when no rule applies. A null or empty member list
                        // stops filtering.
                        if (mids == null)
                        {
                            Member[] mbrs = getMembers(true, false);
                            if (mbrs == null)
                            {
                                break;
                            }
                            if (mbrs.Length == 0)
                            {
                                break;
                            }

                            midAncestors = new int[mbrs.Length];
                            mids2Skip = new bool[mbrs.Length];

                            List<int> mRemoteL = new List<int>(mbrs.Length);
                            List<bool> skipIDsL = new List<bool>(mbrs.Length);
                            for (int i = 0; i < mbrs.Length; i++)
                            {
                                int memberId = mbrs[i].Id;
                                midAncestors[i] = memberId;

                                // Client calculated members have no property values of their own.
                                // They are set aside with the ids of their siblings and later
                                // survive when any sibling survives. All other ids go into mids,
                                // with skip flags kept at the same positions.
                                if (mbrs[i].isClientCalculatedMember())
                                {
                                    Dictionary<int, bool> clikeSiblingIds;
                                    Member[] clikeSiblings = getSiblings(mbrs[i], false);
                                    if (clikeSiblings != null && clikeSiblings.Length > 0)
                                    {
                                        clikeSiblingIds = new Dictionary<int, bool>(clikeSiblings.Length);
                                        for (int j = 0; j < clikeSiblings.Length; j++)
                                        {
                                            clikeSiblingIds.Add(clikeSiblings[j].Id, true);
                                        }
                                    }
                                    else
                                    {
                                        clikeSiblingIds = new Dictionary<int, bool>();
                                    }
                                    dictLocalMidsByCMid.Add(memberId, clikeSiblingIds);
                                    mids2Skip[i] = true;
                                }
                                else
                                {
                                    mRemoteL.Add(memberId);
                                    skipIDsL.Add(false);
                                    mids2Skip[i] = false;
                                }
                            }
                            mids = mRemoteL.ToArray();
                            skip = skipIDsL.ToArray();
                        }

                        // Every id has already been removed, so later rules have nothing to
                        // filter.
                        if (idSkipCnt == mids.Length)
                        {
                            break;
                        }

                        // Remaining ids in their original order. Example: mids [10, 20, 30, 40]
                        // with skip [false, true, false, true] and idSkipCnt 2 give midsStrip [10,
                        // 30].
                        midsStrip = new int[mids.Length - idSkipCnt];
                        if (idSkipCnt == 0)
                        {
                            mids.CopyTo(midsStrip, 0);
                        }
                        else
                        {
                            int sLooper = 0;
                            for (int i = 0; i < mids.Length; i++)
                            {
                                if (sLooper == midsStrip.Length)
                                {
                                    break;
                                }
                                if (!skip[i])
                                {
                                    midsStrip[sLooper++] = mids[i];
                                }
                            }
                        }

                        int[] midsAfterPropertyFilter = QueryHierarchy.DisplayHierarchy.executePropertyFilter(pd1, pfr,
                            midsStrip, metaDataHierarchy);
                        // A null result (a rule without values, no ids, or no property data)
                        // leaves the ids as they were.
                        if (midsAfterPropertyFilter != null)
                        {
                            // Determine count of ids taken by PFR
                            int idsTakenCnt = midsStrip.Length - midsAfterPropertyFilter.Length;
                            if (idsTakenCnt == 0)
                            {
                                continue;
                            }

                            idSkipCnt += idsTakenCnt;
                            propertyFilteringApplied = true;

                            if (idSkipCnt == mids.Length)
                            {
                                // Everything was filtered out, so the keep list is emptied and
                                // every id skipped; no calculated member or ancestor survives.
                                dictMidKeepList.Clear();
                                for (int idx = 0; idx < skip.Length; idx++)
                                {
                                    skip[idx] = true;
                                }
                                break;
                            }

                            // Next pfr needs to know which ids will "survive" the current pfr
                            dictMidKeepList = new Dictionary<int, bool>(midsAfterPropertyFilter.Length);
                            // The keep list is replaced, not merged: each rule saw only the
                            // previous survivors, so its result is the complete set of surviving
                            // ids.
                            for (int looper = 0; looper < midsAfterPropertyFilter.Length; looper++)
                            {
                                dictMidKeepList[midsAfterPropertyFilter[looper]] = true;
                            }                            
                            int setToTakenCount = 0;
                            // Marks exactly idsTakenCnt more ids as skipped, namely the unskipped
                            // ones missing from the new keep list.
                            for (int l = 0; l < mids.Length; l++)
                            {
                                if (setToTakenCount == idsTakenCnt)
                                {
                                    break;
                                }
                                if (skip[l])
                                {
                                    continue;
                                }
                                if (dictMidKeepList.ContainsKey(mids[l]))
                                {
                                    continue;
                                }
                                skip[l] = true;
                                setToTakenCount++;
                            }
                        }
                    }
                }

                if (propertyFilteringApplied)
                {
                    Dictionary<Member, bool> tossD = new Dictionary<Member, bool>();
                    List<Member> keepAL = new List<Member>();
                    List<Member> keepParentsAL = new List<Member>();

                    int remoteIdx = -1;
                    // Walks all members in their original order. remoteIdx steps through mids and
                    // skip only for non-calculated members, which keeps the two sequences aligned.
                    for (int i = 0; i < midAncestors.Length; i++)
                    {
                        Member mbrZ;
                        Member parent;
                        if (mids2Skip[i])
                        {
                            bool resol = false;
                            Dictionary<int, bool> clikeSiblingsD;
                            if (dictLocalMidsByCMid.TryGetValue(midAncestors[i], out clikeSiblingsD))
                            {
                                foreach (int clikeSiblingId in clikeSiblingsD.Keys)
                                {
                                    if (dictMidKeepList.ContainsKey(clikeSiblingId))
                                    {
                                        resol = true;
                                        break;
                                    }
                                }
                            }
                            if (!resol)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            remoteIdx++;
                            if (skip[remoteIdx])
                            {
                                continue;
                            }
                        }
                        mbrZ = this.getMember(midAncestors[i]);
                        if (mbrZ != null)
                        {
                            keepAL.Add(mbrZ);

                            // A kept member hangs under its nearest ancestor that survived
                            // filtering, or at the top level when none did.
                            parent = this.getParent(mbrZ);
                            while (parent != null)
                            {
                                if (dictMidKeepList.ContainsKey(parent.Id))
                                {
                                    break;
                                }
                                parent = this.getParent(parent);
                            }
                            keepParentsAL.Add(parent);
                        }
                    }
                    if (nothingToShow(keepAL))
                    {
                        this._hasMembersToDisplay = false;
                    }

                    // Rebuilds with the filtered parent links; a tree left without real members
                    // has already been flagged as having nothing to display.
                    this.rebuildHierarchy(false, tossD, keepAL, keepParentsAL);
                }

                return propertyFilteringApplied;
            }

            /// <summary>
            /// Moves members to given positions among their parent's children. Each rule names a
            /// member, its parent (RootCode for the top level) and a target ordinal, and it is
            /// applied only when the member sits under that parent in the current tree. Rules run
            /// in array order, each on the result of the previous one.
            /// </summary>
            private bool reorderMembers()
            {
                if (_queryHierarchy == null)
                {
                    return false;
                }

                if (_queryHierarchy.displayMemberReorderRules == null
                    || _queryHierarchy.displayMemberReorderRules.Length == 0)
                {
                    return false;
                }

                bool rearrangedSomething = false;

                foreach (DisplayMemberReorderRule dmrr in _queryHierarchy.displayMemberReorderRules)
                {
                    if (dmrr.displayParentMemberCode != null)
                    {
                        Member kid = this.getMember(dmrr.displayMemberCode);
                        if (kid != null)
                        {
                            int pid;
                            if (dmrr.displayParentMemberCode.CompareTo(RootCode) == 0)
                            {
                                pid = 0;
                            }
                            else
                            {
                                Member parent = this.getMember(dmrr.displayParentMemberCode);
                                if (parent == null)
                                {
                                    continue;
                                }
                                pid = parent.Id;
                            }
                            if (this.getParent(kid.Id) == pid)
                            {

                                List<int> mids = this.getChildren(pid);
                                int idx = mids.IndexOf(kid.Id);
                                if (idx != -1)
                                {
                                    // Example: with children [a, b, c, d] and d moved to ordinal
                                    // 1, removing d leaves [a, b, c] and inserting gives [a, d, b,
                                    // c]. An ordinal at or beyond the end of the shortened list
                                    // appends.
                                    if (idx != dmrr.displayMemberChildOrdinal)
                                    {

                                        // Remove the kid from its old spot
                                        mids.RemoveAt(idx);
                                        // Add it in to new spot
                                        int newIdx = dmrr.displayMemberChildOrdinal;
                                        if (newIdx >= mids.Count)
                                        {
                                            mids.Add(kid.Id);
                                        }
                                        else
                                        {
                                            mids.Insert(newIdx, kid.Id);
                                        }

                                        this.setChildren(pid, mids);

                                        rearrangedSomething = true;
                                    }
                                }
                            }
                        }
                    }
                }

                return rearrangedSomething;
            }

            public override bool hasChildren(Member m)
            {
                return base.hasChildren(m);
            }

            /// <summary>
            /// Logs a debug message, then answers with the metadata hierarchy's read default when
            /// there is one, otherwise with the base's.
            /// </summary>
            public override Member getReadDefault()
            {
                Global.DebugMessage("--> QueryHierarchy.DisplayHierarchy::getReadDefault method called, most likely mistakenly!",
                    Global.DebugMessageLevel.Info);

                if (metaDataHierarchy != null)
                {
                    return metaDataHierarchy.getReadDefault();
                }

                return base.getReadDefault();
            }

            /// <summary>
            /// Same pattern for the write default.
            /// </summary>
            public override Member getWriteDefault()
            {
                Global.DebugMessage("--> QueryHierarchy.DisplayHierarchy::getWriteDefault method called, most likely mistakenly!",
                    Global.DebugMessageLevel.Info);

                if (metaDataHierarchy != null)
                {
                    return metaDataHierarchy.getWriteDefault();
                }

                return base.getWriteDefault();
            }

            /// <summary>
            /// Looks up the property values of the given ids and returns, in input order, those
            /// whose value passes the rule; an id with no value is tested with null. Null means the
            /// filter could not run because the details, rule, values, ids or property data were
            /// missing.
            /// </summary>
            internal static int[] executePropertyFilter(PropertyDetails pd, PropertyFilterRule pfr, int[] mids, Hierarchy hierarchy)
            {
                if (pd == null)
                {
                    return null;
                }

                if (pfr == null)
                {
                    return null;
                }
                if (pfr.values == null || pfr.values.Length == 0)
                {
                    return null;
                }

                if (mids == null || mids.Length == 0)
                {
                    return null;
                }

                Dictionary<int, string> dictDataByMemberId = hierarchy.getMemberPropertyValues(pd, mids, false);
                if (dictDataByMemberId == null)
                {
                    return null;
                }

                List<int> mids2 = new List<int>(mids.Length);
                foreach (int mid in mids)
                {
                    string data;
                    if (!dictDataByMemberId.TryGetValue(mid, out data))
                    {
                        data = null;
                    }

                    if (pfr.evaluate(data))
                    {
                        mids2.Add(mid);
                    }
                }

                return mids2.ToArray();
            }
        }

        /// <summary>
        /// Resets each query member's own state; a null or empty array is left alone.
        /// </summary>
        private void resetMembers(QueryMember[] members)
        {
            if (members == null || members.Length == 0)
            {
                return;
            }

            foreach(QueryMember member in members)
            {
                member.reset();
            }
        }

        /// <summary>
        /// Method to reset display family upon a change. Currently only
        /// used by "vcFilter", and setting of a reference to this from
        /// within a QC (which can only happen for server hierarchies).
        ///
        /// Note that this behavior can and will break some serialization
        /// scenarios. Those will most likely revolve around setting 
        /// this._displayHierarchy to null.
        /// </summary>
        public void reset()
        {
            // Clears the dimension type cache so the next getDimTypeId asks the cube again, drops
            // every cached tree, and resets the member objects of all three arrays. The version is
            // not changed.
            _cubeIdDimTypeIdRequest = 0;
            _dimTypeId = int.MaxValue;
            this._displayHierarchy = null;
            this._displayHierarchiesPre = null;
            this._displayHierarchiesPost = null;

            this.resetMembers(this._members);
            this.resetMembers(this._membersPeriodPost);
            this.resetMembers(this._membersPeriodPre);
        }

        public bool isReversed()
        {
            return this._isReversed;
        }

        /// <summary>
        /// Flat list of all relevant "row display members".
        /// </summary>
        /// <param name="cube"></param>
        /// <returns></returns>
        public Member[] getDisplayMembers(Cube cube, out int[] blocks, OverrideProviderInterface opi, bool topLevelOnly = false)
        {
            // Flattens the navigable members of all blocks (top level only when topLevelOnly is
            // set). blocks receives each member's group index, which is its position in the
            // getNavigableMembers result rather than its block number. Example: groups of 2 and 3
            // members give blocks [0, 0, 1, 1, 1].
            createDisplayHierarchies(cube, opi);
            Member[][] members;
            if (topLevelOnly)
            {
                members = this.getNavigableMembers(cube, false, opi);
            }
            else
            {
                members = this.getNavigableMembers(cube, opi);
            }

            // Falls back to the first display hierarchy when there is no main block; with none at
            // all, both outputs are null.
            DisplayHierarchy dh = this._displayHierarchy;
            if (dh == null)
            {
                dh = getDisplayHierarchies(cube, opi).FirstOrDefault();
            }
            if (dh == null)
            {
                // No display hierarchy it seems.
                blocks = null;
                return null;
            }

            // With no navigable members, or when every main-block rule hides its member, the
            // top-level members of that display hierarchy are returned as a single group.
            if (members == null || members.Length == 0)
            {
                members = new Member[][] { dh.getMembers(false, false) };
            }

            if (allHidden(cube, opi))
            {
                members = new Member[][] { dh.getMembers(false, false) };
            }

            if (members == null || members.Length == 0)
            {
                blocks = null;
                return null;
            }

            ArrayList mAL = new ArrayList();
            ArrayList bAL = new ArrayList();

            // Each group's members are appended in order, together with a matching run of the
            // group's index.
            for (int i = 0; i < members.GetLength(0); i++)
            {
                mAL.AddRange(members[i]);
                int[] mbrBlocks = new int[members[i].Length];
                for (int j = 0; j < members[i].Length; j++)
                {
                    mbrBlocks[j] = i;
                }
                bAL.AddRange(mbrBlocks);
            }

            blocks = (int[])bAL.ToArray(typeof(int));

            return (Member[])mAL.ToArray(typeof(Member));
        }

        public DisplayHierarchy[] getPreBlockDisplayHierarchies(Cube cube, OverrideProviderInterface opi)
        {
            if (!hasPreBlocks())
            {
                return null;
            }

            createDisplayHierarchies(cube, opi);
            return this._displayHierarchiesPre;
        }

        public DisplayHierarchy getMainBlockDisplayHierarchy(Cube cube, OverrideProviderInterface opi)
        {
            if (!hasMainBlock())
            {
                return null;
            }

            createDisplayHierarchies(cube, opi);
            return this._displayHierarchy;
        }

        public DisplayHierarchy[] getPostBlockDisplayHierarchies(Cube cube, OverrideProviderInterface opi)
        {
            if (!hasPostBlocks())
            {
                return null;
            }

            createDisplayHierarchies(cube, opi);
            return this._displayHierarchiesPost;
        }

        /// <summary>
        /// Pre blocks always come first, so they start at 0.
        /// </summary>
        public int getPreBlocksIndex()
        {
            if (!hasPreBlocks())
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The main block follows the pre blocks: with 2 pre blocks it is block 2.
        /// </summary>
        public int getMainBlockIndex()
        {
            if (!hasMainBlock())
            {
                return -1;
            }

            if (hasPreBlocks())
            {
                return membersPeriodPre.Length;
            }

            return 0;
        }

        /// <summary>
        /// Post blocks follow the main block, or come directly after the pre blocks when there is
        /// no main block. Example: 2 pre blocks and a main block give 3; 2 pre blocks alone give 2.
        /// </summary>
        public int getPostBlocksIndex()
        {
            if (!hasPostBlocks())
            {
                return -1;
            }

            if (hasMainBlock())
            {
                return getMainBlockIndex() + 1;
            }

            if (hasPreBlocks())
            {
                return membersPeriodPre.Length;
            }

            return 0;
        }

        /// <summary>
        /// Data strings are read only from the main block's tree.
        /// </summary>
        public string getMemberData(int memberId, Cube cube, OverrideProviderInterface opi)
        {
            DisplayHierarchy dh = getMainBlockDisplayHierarchy(cube, opi);
            if (dh == null)
            {
                return null;
            }

            return dh.getMemberData(memberId);
        }

        /// <summary>
        /// Returns all built trees in block order: pre, main, post.
        /// </summary>
        public DisplayHierarchy[] getDisplayHierarchies(Cube cube, OverrideProviderInterface opi)
        {
            createDisplayHierarchies(cube, opi);
            ArrayList l = new ArrayList();
            if (_displayHierarchiesPre != null && _displayHierarchiesPre.Length > 0)
            {
                l.AddRange(_displayHierarchiesPre);
            }
            if (_displayHierarchy != null)
            {
                l.Add(_displayHierarchy);
            }
            if (_displayHierarchiesPost != null && _displayHierarchiesPost.Length > 0)
            {
                l.AddRange(_displayHierarchiesPost);
            }
            return (DisplayHierarchy[])l.ToArray(typeof(DisplayHierarchy));
        }

        /// <summary>
        /// Prefers the main block's metadata hierarchy, then the first pre block, then the first
        /// post block that has one; null if none does.
        /// </summary>
        public Hierarchy getMetaDataHierarchy(Cube cube, OverrideProviderInterface opi)
        {
            createDisplayHierarchies(cube, opi);

            if (_displayHierarchy != null
                && _displayHierarchy.metaDataHierarchy != null)
            {
                return _displayHierarchy.metaDataHierarchy;
            }

            if (_displayHierarchiesPre != null && _displayHierarchiesPre.Length > 0)
            {
                foreach(DisplayHierarchy dh in _displayHierarchiesPre)
                {
                    if (dh.metaDataHierarchy != null)
                    {
                        return dh.metaDataHierarchy;
                    }
                }
            }

            if (_displayHierarchiesPost != null && _displayHierarchiesPost.Length > 0)
            {
                foreach (DisplayHierarchy dh in _displayHierarchiesPost)
                {
                    if (dh.metaDataHierarchy != null)
                    {
                        return dh.metaDataHierarchy;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds to tnc a tree of only the members that have a main-block rule, walking the whole
        /// metadata hierarchy. A ruled member is nested under its nearest ruled ancestor, or added
        /// at the top.
        /// </summary>
        public void getMainBlockMembersWithRulesAsTree(Cube cube, TreeNodeCollection tnc, OverrideProviderInterface opi)
        {
            if (tnc == null)
            {
                return;
            }

            createDisplayHierarchies(cube, opi);
            if (this._displayHierarchy == null)
            {
                return;
            }
            Hierarchy h = this._displayHierarchy.metaDataHierarchy;
            if (h == null)
            {
                return;
            }

            foreach (Member m in h.getMembers(false, false))
            {
                getMainBlockMembersWithRulesAsTree(h, m, tnc, null);
            }
        }

        private void getMainBlockMembersWithRulesAsTree(Hierarchy h, Member m, TreeNodeCollection tnc,
            QueryMemberTreeNode parent)
        {
            // Unruled members create no node, but their descendants are still visited, with the
            // nearest ruled node passed on as parent.
            QueryMember qm = getQueryMember(h, m, this.members);
            QueryMemberTreeNode qmtn = parent;
            if (qm != null)
            {
                QueryMemberTreeNode mtn = new QueryMemberTreeNode(qm, m, null, 0);
                if (mtn != null)
                {
                    if (parent != null)
                    {
                        parent.Nodes.Add(mtn);
                    }
                    else
                    {
                        tnc.Add(mtn);
                    }

                    qmtn = mtn;
                }
            }

            foreach (Member mm in h.getMembers(m, false, false))
            {
                getMainBlockMembersWithRulesAsTree(h, mm, tnc, qmtn);
            }
        }

        /// <summary>
        /// A base _idDeprecated of -1 is the marker that convertFrequency requires.
        /// </summary>
        public bool isClientFrequency()
        {
            if (_idDeprecated == -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Binds a client frequency hierarchy to the cube's frequency hierarchy. It takes that
        /// hierarchy's dimension type code, converts each member, and stores its dimension type id
        /// in _idDeprecated so a later convertIdToCode can find it. It must run while _idDeprecated
        /// is still -1; after that it logs an error and returns null.
        /// </summary>
        public Hierarchy convertFrequency(Cube c)
        {
            if (c == null)
            {
                return null;
            }

            Hierarchy h = c.getFrequencyHierarchy();
            if (h == null)
            {
                return null;
            }

            if (_idDeprecated != -1)
            {
                Global.DebugMessage(("ERROR: Frequency conversion for QH called *after* ID to code conversion."),
                    Global.DebugMessageLevel.Error);
                return null;
            }

            code = h.dimensionTypeCode;

            if (members != null && members.Length > 0)
            {
                foreach (QueryMember qm in members)
                {
                    qm.convertFrequency(h);
                }
            }

            _idDeprecated = h.dimensionTypeId;

            return h;
        }

        /// <summary>
        /// Resolves the hierarchy from the stored dimension type id, takes its code, converts each
        /// member, and then sets _idDeprecated to 0. Null when the cube or hierarchy is missing.
        /// </summary>
        public Hierarchy convertIdToCode(Cube c)
        {
            if (c == null)
            {
                return null;
            }
            Hierarchy h = c.getHierarchyByDimensionType(_idDeprecated);
            if (h == null)
            {
                return null;
            }
            code = h.dimensionTypeCode;

            if (members != null && members.Length > 0)
            {
                foreach (QueryMember qm in members)
                {
                    qm.convertIdToCode(h);
                }
            }

            _idDeprecated = 0;
            return h;
        }

        /// <summary>
        /// Finds the nearest displayed member at or above mid and caches answers in
        /// dictDisplayedParentMemberIdByMemberId. Example: if 5's parent 4 is not displayed and 4's
        /// parent 2 is, then 5 and 4 are both cached as 2 and 2 is returned. 0 means no displayed
        /// ancestor, and it is cached as well.
        /// </summary>
        public int getNavigableDisplayedAncestor(Query query, int mid, Dictionary<int, bool> dictDisplayedByMemberId,
            Dictionary<int, int> dictDisplayedParentMemberIdByMemberId)
        {
            if (dictDisplayedByMemberId == null
                || dictDisplayedParentMemberIdByMemberId == null)
            {
                return 0;
            }
            if (dictDisplayedByMemberId.ContainsKey(mid))
            {
                return mid;
            }
            int ndpmid;
            if (dictDisplayedParentMemberIdByMemberId.TryGetValue(mid, out ndpmid))
            {
                return ndpmid;
            }
            if (query == null || query.cube == null)
            {
                return 0;
            }
            Hierarchy h = getMetaDataHierarchy(query.cube, query);
            if (h == null)
            {
                return 0;
            }
            Member member = h.getMember(mid);
            if (member == null)
            {
                return 0;
            }
            int currentParentMemberId = h.getParent(member.Id);
            // getParent here signals -1 for 'no parent known' and 0 for the top of the tree;
            // either one ends the search with 0.
            if (currentParentMemberId == -1)
            {
                return 0;
            }
            int foundAncestor = 0;
            List<int> midsToResolve = new List<int>();
            midsToResolve.Add(mid);
            while (currentParentMemberId != 0)
            {
                // A cached answer for a parent also answers every member walked so far.
                if (dictDisplayedParentMemberIdByMemberId.TryGetValue(currentParentMemberId,
                    out foundAncestor))
                {
                    break;
                }
                else
                {
                    if (!dictDisplayedByMemberId.ContainsKey(currentParentMemberId))
                    {
                        midsToResolve.Add(currentParentMemberId);
                        currentParentMemberId = h.getParent(currentParentMemberId);
                        if (currentParentMemberId != -1)
                            continue;
                        break;
                    }
                    else
                    {
                        foundAncestor = currentParentMemberId;
                        break;
                    }
                }
            }

            foreach (int mtr in midsToResolve)
            {
                dictDisplayedParentMemberIdByMemberId[mtr] = foundAncestor;
            }

            return foundAncestor;
        }

        /// <summary>
        /// Presupposes 2017-01-01 and 2018-12-31. Doesn't accept 2018-01-01 and
        /// 2017-12-31.
        /// </summary>
        /// <param name="member"></param>
        /// <param name="cube"></param>
        /// <param name="opi"></param>
        /// <returns></returns>
        public int getTimeMemberOffset(Member member, Cube cube, OverrideProviderInterface opi)
        {
            // Returns the position of member relative to the read-default member among the
            // default's same-level members, for example -2 when the member is two places before
            // the default. int.MinValue means not applicable: missing arguments, a non-time
            // hierarchy, only a main block, or a member not on the default's level.
            if (member == null || cube == null || opi == null)
            {
                return int.MinValue;
            }
            Hierarchy h = cube.getHierarchyByDimensionType(getDimTypeId(cube));
            if (h == null)
            {
                return int.MinValue;
            }
            if (h.dimensionTypeRole != Constants.DimTypeRole_Time)
            {
                return int.MinValue;
            }
            if (hasOnlyMainBlock())
            {
                return int.MinValue;
            }

            Member defm = opi.getReadDefaultMember(h.dimensionTypeId);
            if (defm == null)
            {
                return int.MinValue;
            }
            Member[] defsibs = h.getMembersOfSameLevel(defm);
            if (defsibs == null || defsibs.Length == 0)
            {
                return int.MinValue;
            }

            int midx = int.MinValue;
            int didx = int.MinValue;

            for (int i = 0; i < defsibs.Length; i++)
            {
                if (defsibs[i].Id == member.Id)
                {
                    midx = i;
                }
                if (defsibs[i].Id == defm.Id)
                {
                    didx = i;
                }

                if (midx != int.MinValue && didx != int.MinValue)
                {
                    break;
                }
            }

            if (midx == int.MinValue || didx == int.MinValue)
            {
                return int.MinValue;
            }

            return midx - didx;
        }

        /// <summary>
        /// The result is parallel to offsets; an entry is null where no member exists at that
        /// offset.
        /// </summary>
        public Member[] getTimeMembers(int[] offsets, Cube cube, OverrideProviderInterface opi)
        {
            if (offsets == null || offsets.Length == 0)
            {
                return null;
            }
            Member[] mbrs = new Member[offsets.Length];
            for (int i = 0; i < offsets.Length; i++)
            {
                mbrs[i] = getTimeMember(offsets[i], cube, opi);
            }
            return mbrs;
        }
        /// <summary>
        /// Resolves a single offset as a zero-width period range. Out-of-level offsets are dropped,
        /// not clamped: with 12 members and the default at index 10, offset 3 points at 13 and
        /// yields null, while offset 0 yields the default itself.
        /// </summary>
        public Member getTimeMember(int offset, Cube cube, OverrideProviderInterface opi)
        {
            if (cube == null || opi == null)
            {
                return null;
            }
            Hierarchy h = cube.getHierarchyByDimensionType(getDimTypeId(cube));
            if (h == null)
            {
                return null;
            }
            if (h.dimensionTypeRole != Constants.DimTypeRole_Time)
            {
                return null;
            }

            QueryPeriodMember pm = new QueryPeriodMember();
            pm.rangeStart = offset;
            pm.rangeEnd = offset;

            Member[] mbrs = membersFromQueryPeriodMembers(new QueryMember[] { pm }, h, opi, true);
            if (mbrs == null || mbrs.Length == 0)
            {
                return null;
            }
            return mbrs[0];
        }

        /// <summary>
        /// Only the first pre period member is checked; an editableRangeStart other than
        /// int.MinValue makes the rule editable.
        /// </summary>
        public bool isFloatingTimeRuleEditable()
        {
            if (membersPeriodPre != null && membersPeriodPre.Length > 0)
            {
                if (membersPeriodPre[0].editableRangeStart != int.MinValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the rule arrays element by element through their own Clone, shares the chunk and
        /// override hierarchy, and leaves the cached trees null so they are rebuilt. An empty
        /// source array becomes null in the copy. Fields not assigned here, such as the version,
        /// memberFormatting, evaluateHidden, showAllMember, createPFRsFromSlicedMPVs and
        /// ignoreUserReadableMbrIds, start at their defaults before the copy is passed to the base
        /// Clone(qh).
        /// </summary>
        public object Clone()
        {
            QueryHierarchy qh = new QueryHierarchy();

            qh.clientHierarchy = _clientHierarchy;
            qh._cubeIdDimTypeIdRequest = _cubeIdDimTypeIdRequest;
            qh._dimTypeId = _dimTypeId;
            qh._displayHierarchiesPost = null;
            qh._displayHierarchiesPre = null;
            qh._displayHierarchy = null;
            if (_displayMemberReorderRules != null
                && _displayMemberReorderRules.Length > 0)
            {
                DisplayMemberReorderRule[] dmrrs = new DisplayMemberReorderRule[_displayMemberReorderRules.Length];
                for (int i = 0; i < _displayMemberReorderRules.Length; i++)
                {
                    dmrrs[i] = (DisplayMemberReorderRule)_displayMemberReorderRules[i].Clone();
                }
                qh._displayMemberReorderRules = dmrrs;
            }
            qh._displayMode = _displayMode;
            qh._enablePropertyFilters = _enablePropertyFilters;
            // Assigned directly, so normalisation is not rerun; _isReversed is copied alongside
            // it.
            qh._expandCollapseDirection = _expandCollapseDirection;
            qh.hierarchyOverride = hierarchyOverride;
            qh._idDeprecated = _idDeprecated;
            qh._isReversed = _isReversed;
            if (_members != null && _members.Length > 0)
            {
                QueryMember[] qms = new QueryMember[_members.Length];
                for (int i = 0; i < _members.Length; i++)
                {
                    qms[i] = (QueryMember)_members[i].Clone();
                }
                qh._members = qms;
            }
            if (_membersPeriodPost != null && _membersPeriodPost.Length > 0)
            {
                QueryPeriodMember[] qpms = new QueryPeriodMember[_membersPeriodPost.Length];
                for (int i = 0; i < _membersPeriodPost.Length; i++)
                {
                    qpms[i] = (QueryPeriodMember)_membersPeriodPost[i].Clone();
                }
                qh._membersPeriodPost = qpms;
            }
            if (_membersPeriodPre != null && _membersPeriodPre.Length > 0)
            {
                QueryPeriodMember[] qpms = new QueryPeriodMember[_membersPeriodPre.Length];
                for (int i = 0; i < _membersPeriodPre.Length; i++)
                {
                    qpms[i] = (QueryPeriodMember)_membersPeriodPre[i].Clone();
                }
                qh._membersPeriodPre = qpms;
            }
            if (_propertyFilterRules != null
                && _propertyFilterRules.Length > 0)
            {
                PropertyFilterRule[] pfrs = new PropertyFilterRule[_propertyFilterRules.Length];
                for (int i = 0; i < _propertyFilterRules.Length; i++)
                {
                    pfrs[i] = (PropertyFilterRule)_propertyFilterRules[i].Clone();
                }
                qh._propertyFilterRules = pfrs;
            }
            // Assigned to the field, which bypasses the queryChunk setter and its reset.
            qh._QC = _QC;
            qh._vcFilter = _vcFilter;

            Clone(qh);

            return qh;
        }

        /// <summary>
        /// Drops filter rules whose member-property hierarchy, found by the code derived from this
        /// dimension type code and the rule's property code, is missing from the cube, and logs
        /// each one. Assigning the result always clears the cached trees and bumps the version.
        /// reset runs, and true comes back, only when a rule was removed while filtering is
        /// enabled.
        /// </summary>
        public bool handleMissingMemberProperties(Cube cube)
        {
            if (cube == null)
            {
                return false;
            }
            if (propertyFilterRules == null || propertyFilterRules.Length == 0)
            {
                return false;
            }
            int oldPFRLength = propertyFilterRules.Length;
            List<PropertyFilterRule> l = new List<PropertyFilterRule>(oldPFRLength);
            foreach (PropertyFilterRule pfr in propertyFilterRules)
            {
                if (cube.getHierarchyByDimensionType(MemberPropertyHierarchy.getDimensionTypeCode(dimensionTypeCode,
                    pfr.propertyCode)) != null)
                {
                    l.Add(pfr);
                }
                else
                {
                    Global.DebugMessage("Removed property filter rule for missing property " + pfr.propertyCode
                        + " from dimension type " + dimensionTypeCode + ".",
                        Global.DebugMessageLevel.Warn);
                }
            }
            propertyFilterRules = l.ToArray();
            if (propertyFilterRules.Length == oldPFRLength)
            {
                return false;
            }
            if (!enablePropertyFilters)
            {
                return false;
            }
            Global.DebugMessage("Resetting QueryHierarchy due to removed property filter rule(s) while property filtering was enabled.",
                Global.DebugMessageLevel.Warn);
            this.reset();
            return true;
        }
    }
}
