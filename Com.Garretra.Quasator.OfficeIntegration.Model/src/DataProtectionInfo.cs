/*
 * Holds one set of data protection parameters (cube, form set, form, table, time window, hierarchy
 * rules, reconcile rules) and turns them into the query objects of two service layers. The object
 * is filled once by a constructor and read only through getters. convertToDPQ and convertToODCSDPQ
 * walk the same fields in the same order to build an FMExcelService or an ODCS
 * DataProtectionQuery, putting empty arrays wherever a value is missing. equals decides whether
 * two instances describe the same protection, with stringArrayMatch and mshrMatch comparing most
 * collections without regard to order. The display methods convert first and then write a one-line
 * dump to the debug log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// There are no setters, so after construction only the objects behind the stored references
	/// can change, never which objects are held.
	/// </summary>
	public class DataProtectionInfo
	{
		MemberSelectionHierarchyRule[] _hierarchyRules;
		MemberSelectionHierarchyRule _formsetAnalysisRule;
		string _tableName;
		bool _readOnlyTable;
		int _cubeId;
		bool _anyRollUpsWritable;
		int _formSetId;
		int _formId;
		bool _floatTimeOn;
		int _floatTimeStart;
		int _floatTimeEnd;
		/// <summary>
		/// equals treats null and the empty string alike here. Both converters pass it on as
		/// filterMemberCombinationRules.
		/// </summary>
		string _filterMemberCombination;
		int _bitMask;
		int _appType;
		/// <summary>
		/// Keyed so that enumerating Values always runs in ascending key order. Each value pair
		/// supplies one reconcile dimension type id (Key) and one hierarchy max level (Value), and
		/// the converters and equals depend on that order.
		/// </summary>
		SortedDictionary<int, KeyValuePair<int, int>> _reconcileRulesSD;
		/// <summary>
		/// Sent to the services as dimTypeIdsAllowNonLeafMemberInRange. equals compares it without
		/// regard to order.
		/// </summary>
		List<int> _dimTypeIdsOffTable;

		/// <summary>
		/// Every getter returns the stored reference itself, so a caller that changes an array or
		/// list returned here changes this object's state as well.
		/// </summary>
		public MemberSelectionHierarchyRule[] hierarchyRules { get { return this._hierarchyRules; } }
		public MemberSelectionHierarchyRule formsetAnalysisRule { get { return this._formsetAnalysisRule; } }
		public string tableName { get { return _tableName; } }
		public bool readOnlyTable { get { return _readOnlyTable; } }
		public int cubeId { get { return _cubeId; } }
		public bool anyRollUpsWritable { get { return _anyRollUpsWritable; } }
		public int formSetId { get { return _formSetId; } }
		public int formId { get { return _formId; } }
		public bool floatTimeOn { get { return _floatTimeOn; } }
		public int floatTimeStart { get { return _floatTimeStart; } }
		public int floatTimeEnd { get { return _floatTimeEnd; } }
		public string filterMemberCombination { get { return this._filterMemberCombination; } }
		public int bitMask { get { return this._bitMask; } }
		public int appType { get { return this._appType; } }
		public SortedDictionary<int, KeyValuePair<int, int>> reconcileRulesSD { get { return this._reconcileRulesSD; } }
		public List<int> dimTypeIdsOffTable { get { return this._dimTypeIdsOffTable; } }

		/// <summary>
		/// Stores every argument as given, with no validation or copying. Any rule, array or
		/// collection may be null, which the converters and equals accept. The parameter
		/// filterMemberCombinationString fills the filterMemberCombination property.
		/// </summary>
		public DataProtectionInfo(MemberSelectionHierarchyRule[] hierarchyRules, MemberSelectionHierarchyRule formsetAnalysisRule, SortedDictionary<int,KeyValuePair<int,int>> reconcileRulesSD, List<int> dimTypeIdsOffTable, string tableName, bool readOnlyTable, int cubeId, bool anyRollUpsWritable, int formSetid, int formId, int appType, bool floatTimeOn, int floatTimeStart, int floatTimeEnd, string filterMemberCombinationString, int bitMask)
		{
			this._hierarchyRules = hierarchyRules;
			this._formsetAnalysisRule = formsetAnalysisRule;
			this._reconcileRulesSD = reconcileRulesSD;
			this._dimTypeIdsOffTable = dimTypeIdsOffTable;
			this._tableName = tableName;
			this._readOnlyTable = readOnlyTable;
			this._cubeId = cubeId;
			this._anyRollUpsWritable = anyRollUpsWritable;
			this._formSetId = formSetid;
			this._formId = formId;
			this._appType = appType;
			this._floatTimeOn = floatTimeOn;
			this._floatTimeStart = floatTimeStart;
			this._floatTimeEnd = floatTimeEnd;
			this._filterMemberCombination = filterMemberCombinationString;
			this._bitMask = bitMask;
		}

		/// <summary>
		/// Sets only the ids, app type and bit mask. Rules, collections and tableName stay null,
		/// and the flags and offsets stay false or zero. The converters handle the null rules and
		/// collections, and equals handles the null tableName.
		/// </summary>
		public DataProtectionInfo(int cubeId, int formSetid, int formId, int appType, int bitmask)
		{
			this._cubeId = cubeId;
			this._formSetId = formSetid;
			this._formId = formId;
			this._appType = appType;
			this._bitMask = bitmask;
		}

		/// <summary>
		/// Builds a new FMExcelService query from this object. Missing or empty hierarchy rules,
		/// member arrays and reconcile data become zero-length arrays, so the result's
		/// hierarchyRules, reconcileDimTypeId and reconcileHierarchyMaxLevel are never null.
		/// displayFMDPQ relies on that for hierarchyRules.
		/// </summary>
		public FMExcelService.DataProtectionQuery convertToDPQ()
		{
			FMExcelService.DataProtectionQuery dpq = new FMExcelService.DataProtectionQuery();

			// This 0 is replaced by this.bitMask further down, so the query returned always
			// carries the stored mask.
			dpq.bitMask = 0;
			dpq.floatingTimeEndOffset = this.floatTimeEnd;
			dpq.floatingTimeOn = this.floatTimeOn;
			dpq.floatingTimeStartOffset = this.floatTimeStart;
			dpq.formId = this.formId;
			dpq.formSetId = this.formSetId;
			dpq.appType = this.appType;
			// The default stays in place when there are no rules, so consumers get a zero-length
			// array rather than null.
			dpq.hierarchyRules = new FMExcelService.MemberSelectionHierarchyRule[0];
			if (this.hierarchyRules != null && this.hierarchyRules.Length > 0)
			{
				dpq.hierarchyRules = new FMExcelService.MemberSelectionHierarchyRule[this.hierarchyRules.Length];
				// Keeps the output position in step with the foreach, so output rule n is built
				// from input rule n.
				int indexMSHR = 0;
				foreach (MemberSelectionHierarchyRule msrRule in this.hierarchyRules)
				{
					FMExcelService.MemberSelectionHierarchyRule mshrRule = new FMExcelService.MemberSelectionHierarchyRule();
					mshrRule.dimensionTypeID = msrRule.dimensionTypeID;
					mshrRule.includeVCs = msrRule.includeVCs;
					// Member ids are copied element by element into a new array, so the query does
					// not share this object's array. Null and empty both become length 0.
					if (msrRule.memberIds == null || msrRule.memberIds.Length == 0)
					{
						mshrRule.memberIds = new int[0];
					}
					else
					{
						mshrRule.memberIds = new int[msrRule.memberIds.Length];
						for (int i = 0; i < msrRule.memberIds.Length; i++)
						{
							mshrRule.memberIds[i] = msrRule.memberIds[i];
						}
					}

					if (msrRule.memberSelectionRuleTypes == null || msrRule.memberSelectionRuleTypes.Length == 0)
					{
						mshrRule.memberSelectionRuleTypes = new int[0];
					}
					else
					{
						mshrRule.memberSelectionRuleTypes = new int[msrRule.memberSelectionRuleTypes.Length];
						for (int i = 0; i < msrRule.memberSelectionRuleTypes.Length; i++)
						{
							mshrRule.memberSelectionRuleTypes[i] = msrRule.memberSelectionRuleTypes[i];
						}
					}

					// Each PropertyFilterRule becomes a MemberPropertyFilterRule, with rule
					// renamed to operatorType. The values array is assigned, not copied, so it is
					// shared with this object.
					if (msrRule.propertyFilterRules == null || msrRule.propertyFilterRules.Length == 0)
					{
						mshrRule.memberPropertyFilterRules = new FMExcelService.MemberPropertyFilterRule[0];
					}
					else
					{
						mshrRule.memberPropertyFilterRules = new FMExcelService.MemberPropertyFilterRule[msrRule.propertyFilterRules.Length];
						for (int i = 0; i < msrRule.propertyFilterRules.Length; i++)
						{
							FMExcelService.MemberPropertyFilterRule mpfr = new FMExcelService.MemberPropertyFilterRule();
							mpfr.operatorType = msrRule.propertyFilterRules[i].rule;
							mpfr.propertyCode = msrRule.propertyFilterRules[i].propertyCode;
							mpfr.values = msrRule.propertyFilterRules[i].values;
							mshrRule.memberPropertyFilterRules[i] = mpfr;
						}
					}
					// Protected member ids are never sent from here. Every converted rule carries
					// an empty array.
					mshrRule.protectedMemberIds = new int[0];

					dpq.hierarchyRules[indexMSHR] = mshrRule;
					indexMSHR++;
				}
			}
			// The analysis rule stays null in the query when this object has none. Unlike
			// hierarchyRules, it is not replaced by an empty default.
			dpq.analysisHierarchyRulesOnFormSet = null;
			if (this.formsetAnalysisRule != null)
			{
				dpq.analysisHierarchyRulesOnFormSet = new FMExcelService.MemberSelectionHierarchyRule();
				dpq.analysisHierarchyRulesOnFormSet.dimensionTypeID = this.formsetAnalysisRule.dimensionTypeID;
				dpq.analysisHierarchyRulesOnFormSet.includeVCs = this.formsetAnalysisRule.includeVCs;
				// memberIds here, and memberSelectionRuleTypes below, are assigned directly rather
				// than copied, so the arrays are shared and a null stays null.
				dpq.analysisHierarchyRulesOnFormSet.memberIds = this.formsetAnalysisRule.memberIds;
				if (this.formsetAnalysisRule.propertyFilterRules == null || this.formsetAnalysisRule.propertyFilterRules.Length == 0)
				{
					dpq.analysisHierarchyRulesOnFormSet.memberPropertyFilterRules = new FMExcelService.MemberPropertyFilterRule[0];
				}
				else
				{
					dpq.analysisHierarchyRulesOnFormSet.memberPropertyFilterRules = new FMExcelService.MemberPropertyFilterRule[this.formsetAnalysisRule.propertyFilterRules.Length];
					for (int i = 0; i < this.formsetAnalysisRule.propertyFilterRules.Length; i++)
					{
						PropertyFilterRule pfr = this.formsetAnalysisRule.propertyFilterRules[i];
						FMExcelService.MemberPropertyFilterRule mpfr = new FMExcelService.MemberPropertyFilterRule();
						mpfr.operatorType = pfr.rule;
						mpfr.propertyCode = pfr.propertyCode;
						mpfr.values = pfr.values;
						dpq.analysisHierarchyRulesOnFormSet.memberPropertyFilterRules[i] = mpfr;
					}
				}
				dpq.analysisHierarchyRulesOnFormSet.memberSelectionRuleTypes = this.formsetAnalysisRule.memberSelectionRuleTypes;
				dpq.analysisHierarchyRulesOnFormSet.protectedMemberIds = new int[0];
			}
			// The table name travels as tableId and the cube id as vcubeId.
			dpq.tableId = this.tableName;
			dpq.readOnlyTable = this.readOnlyTable;
			dpq.vcubeId = this.cubeId;
			dpq.rollupsWriteable = this.anyRollUpsWritable;
			dpq.filterMemberCombinationRules = this.filterMemberCombination;
			dpq.bitMask = this.bitMask;
			// The list is copied into the array only when it has items. Otherwise the query's
			// field keeps whatever the new query object starts with.
			if (this.dimTypeIdsOffTable != null)
			{
				if (this.dimTypeIdsOffTable.Count > 0)
				{
					dpq.dimTypeIdsAllowNonLeafMemberInRange = new int[this.dimTypeIdsOffTable.Count];
					int i = 0;
					foreach (int refMax in this.dimTypeIdsOffTable)
					{
						dpq.dimTypeIdsAllowNonLeafMemberInRange[i] = refMax;
						i++;
					}
				}
			}
			// Zero-length defaults, kept when there are no reconcile rules.
			dpq.reconcileDimTypeId = new int[0];
			dpq.reconcileHierarchyMaxLevel = new int[0];
			if (this.reconcileRulesSD != null)
			{
				//we need a gaurantee that the order of dimTypeIds would match between the dpq
				//struct and CL. So, we need to grab the individual KeyValuePairs in increasing
				//order by keyed dimTypeId's.
				if (this.reconcileRulesSD.Count > 0)
				{
					dpq.reconcileDimTypeId = new int[this.reconcileRulesSD.Count];
					dpq.reconcileHierarchyMaxLevel = new int[this.reconcileRulesSD.Count];
					int i = 0;
					// Values come out in ascending key order. For example, entries added as key 7
					// → (7,1) and then key 3 → (3,5) give reconcileDimTypeId [3,7] and
					// reconcileHierarchyMaxLevel [5,1], so position i in both arrays belongs to
					// the same rule.
					foreach (KeyValuePair<int, int> kvp in this.reconcileRulesSD.Values)
					{
						dpq.reconcileDimTypeId[i] = kvp.Key;
						dpq.reconcileHierarchyMaxLevel[i] = kvp.Value;
						i++;
					}
				}
			}
			return dpq;
		}

		/// <summary>
		/// Performs the same mapping as convertToDPQ, step for step, but fills the ODCS types, so
		/// the two queries carry the same content. A change to one mapping needs the same change in
		/// the other to keep them alike. displayODCSDPQ relies on hierarchyRules being non-null
		/// here too.
		/// </summary>
		public Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DataProtectionQuery convertToODCSDPQ()
		{
			Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DataProtectionQuery dpq = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DataProtectionQuery();

			dpq.bitMask = 0;
			dpq.floatingTimeEndOffset = this.floatTimeEnd;
			dpq.floatingTimeOn = this.floatTimeOn;
			dpq.floatingTimeStartOffset = this.floatTimeStart;
			dpq.formId = this.formId;
			dpq.formSetId = this.formSetId;
			dpq.appType = this.appType;
			dpq.hierarchyRules = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberSelectionHierarchyRule[0];
			if (this.hierarchyRules != null && this.hierarchyRules.Length > 0)
			{
				dpq.hierarchyRules = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberSelectionHierarchyRule[this.hierarchyRules.Length];
				int indexMSHR = 0;
				foreach (MemberSelectionHierarchyRule msrRule in this.hierarchyRules)
				{
					Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberSelectionHierarchyRule mshrRule = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberSelectionHierarchyRule();
					mshrRule.dimensionTypeID = msrRule.dimensionTypeID;
					mshrRule.includeVCs = msrRule.includeVCs;
					if (msrRule.memberIds == null || msrRule.memberIds.Length == 0)
					{
						mshrRule.memberIds = new int[0];
					}
					else
					{
						mshrRule.memberIds = new int[msrRule.memberIds.Length];
						for (int i = 0; i < msrRule.memberIds.Length; i++)
						{
							mshrRule.memberIds[i] = msrRule.memberIds[i];
						}
					}

					if (msrRule.memberSelectionRuleTypes == null || msrRule.memberSelectionRuleTypes.Length == 0)
					{
						mshrRule.memberSelectionRuleTypes = new int[0];
					}
					else
					{
						mshrRule.memberSelectionRuleTypes = new int[msrRule.memberSelectionRuleTypes.Length];
						for (int i = 0; i < msrRule.memberSelectionRuleTypes.Length; i++)
						{
							mshrRule.memberSelectionRuleTypes[i] = msrRule.memberSelectionRuleTypes[i];
						}
					}

					if (msrRule.propertyFilterRules == null || msrRule.propertyFilterRules.Length == 0)
					{
						mshrRule.memberPropertyFilterRules = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule[0];
					}
					else
					{
						mshrRule.memberPropertyFilterRules = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule[msrRule.propertyFilterRules.Length];
						for (int i = 0; i < msrRule.propertyFilterRules.Length; i++)
						{
							Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule mpfr = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule();
							mpfr.operatorType = msrRule.propertyFilterRules[i].rule;
							mpfr.propertyCode = msrRule.propertyFilterRules[i].propertyCode;
							mpfr.values = msrRule.propertyFilterRules[i].values;
							mshrRule.memberPropertyFilterRules[i] = mpfr;
						}
					}
					mshrRule.protectedMemberIds = new int[0];

					dpq.hierarchyRules[indexMSHR] = mshrRule;
					indexMSHR++;
				}
			}
			dpq.analysisHierarchyRulesOnFormSet = null;
			if (this.formsetAnalysisRule != null)
			{
				dpq.analysisHierarchyRulesOnFormSet = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberSelectionHierarchyRule();
				dpq.analysisHierarchyRulesOnFormSet.dimensionTypeID = this.formsetAnalysisRule.dimensionTypeID;
				dpq.analysisHierarchyRulesOnFormSet.includeVCs = this.formsetAnalysisRule.includeVCs;
				dpq.analysisHierarchyRulesOnFormSet.memberIds = this.formsetAnalysisRule.memberIds;
				if (this.formsetAnalysisRule.propertyFilterRules == null || this.formsetAnalysisRule.propertyFilterRules.Length == 0)
				{
					dpq.analysisHierarchyRulesOnFormSet.memberPropertyFilterRules = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule[0];
				}
				else
				{
					dpq.analysisHierarchyRulesOnFormSet.memberPropertyFilterRules = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule[this.formsetAnalysisRule.propertyFilterRules.Length];
					for (int i = 0; i < this.formsetAnalysisRule.propertyFilterRules.Length; i++)
					{
						PropertyFilterRule pfr = this.formsetAnalysisRule.propertyFilterRules[i];
						Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule mpfr = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.MemberPropertyFilterRule();
						mpfr.operatorType = pfr.rule;
						mpfr.propertyCode = pfr.propertyCode;
						mpfr.values = pfr.values;
						dpq.analysisHierarchyRulesOnFormSet.memberPropertyFilterRules[i] = mpfr;
					}
				}
				dpq.analysisHierarchyRulesOnFormSet.memberSelectionRuleTypes = this.formsetAnalysisRule.memberSelectionRuleTypes;
				dpq.analysisHierarchyRulesOnFormSet.protectedMemberIds = new int[0];
			}
			dpq.tableId = this.tableName;
			dpq.readOnlyTable = this.readOnlyTable;
			// The cube id goes through a VCubeDTO: ID is set to this.cubeId and then read back
			// into dpq.vcubeId.
			Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDTO cubeId = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeDTO();
			cubeId.ID = this.cubeId;
			dpq.vcubeId = cubeId.ID;
			dpq.rollupsWriteable = this.anyRollUpsWritable;
			dpq.filterMemberCombinationRules = this.filterMemberCombination;
			dpq.bitMask = this.bitMask;
			if (this.dimTypeIdsOffTable != null)
			{
				if (this.dimTypeIdsOffTable.Count > 0)
				{
					dpq.dimTypeIdsAllowNonLeafMemberInRange = new int[this.dimTypeIdsOffTable.Count];
					int i = 0;
					foreach (int refMax in this.dimTypeIdsOffTable)
					{
						dpq.dimTypeIdsAllowNonLeafMemberInRange[i] = refMax;
						i++;
					}
				}
			}
			// Same zero-length defaults and ascending-key fill as in convertToDPQ.
			dpq.reconcileDimTypeId = new int[0];
			dpq.reconcileHierarchyMaxLevel = new int[0];
			if (this.reconcileRulesSD != null)
			{
				//we need a gaurantee that the order of dimTypeIds would match between the dpq
				//struct and CL. So, we need to grab the individual KeyValuePairs in increasing
				//order by keyed dimTypeId's.
				if (this.reconcileRulesSD.Count > 0)
				{
					dpq.reconcileDimTypeId = new int[this.reconcileRulesSD.Count];
					dpq.reconcileHierarchyMaxLevel = new int[this.reconcileRulesSD.Count];
					int i = 0;
					foreach (KeyValuePair<int, int> kvp in this.reconcileRulesSD.Values)
					{
						dpq.reconcileDimTypeId[i] = kvp.Key;
						dpq.reconcileHierarchyMaxLevel[i] = kvp.Value;
						i++;
					}
				}
			}
			return dpq;
		}

		/// <summary>
		/// Compares two string arrays as unordered collections. A null array and an empty array
		/// count as equal, and otherwise the lengths must agree and each string of thisStrArray
		/// must occur in oldStrArray.
		/// </summary>
		private bool stringArrayMatch(string[] thisStrArray, string[] oldStrArray)
		{
			//return true when:
			//they are both null, or they are both empty, or
			//if they have the same population of string elements
			if ((thisStrArray == null || thisStrArray.Length == 0) && (oldStrArray == null || oldStrArray.Length == 0)) return true;

			//return false when:
			//one is null, and the other is not null, or,
			//they are both non-null, but sizes are different, or both are different
			if ((thisStrArray == null && oldStrArray != null) || (oldStrArray == null && thisStrArray != null)) return false;
			// Both arrays are non-null and non-empty here, because the checks above return for
			// every null or empty case.
			if (thisStrArray.Length != oldStrArray.Length) return false;
			// Membership is checked in one direction only, with equal lengths. For example,
			// ["a","b"] against ["b","a"] returns true. ["a","a"] against ["a","b"] also returns
			// true, because each "a" finds a partner.
			foreach (string tsa in thisStrArray)
			{
				bool isFound = false;
				foreach (string osa in oldStrArray)
				{
					// string.CompareTo uses culture-sensitive comparison rather than ordinal. A
					// null in oldStrArray never matches a non-null string.
					if (tsa.CompareTo(osa) == 0)
					{
						isFound = true;
						break;
					}
				}
				if (isFound == false) return false;
			}
			return true;
		}
		/// <summary>
		/// Compares two rules that the caller has already paired by dimensionTypeID. They match
		/// when includeVCs agrees, the member id to rule type pairs agree in any order, and the
		/// property filter rules agree in any order.
		/// </summary>
		private bool mshrMatch(
			MemberSelectionHierarchyRule thisMSHR, 
			MemberSelectionHierarchyRule oldMSHR)
		{
			//we have already made sure that we're talking about the same dim type in the calling function



			if (thisMSHR.includeVCs != oldMSHR.includeVCs)
				return false;

			// The member comparison runs only when all four arrays exist. memberIds[i] and
			// memberSelectionRuleTypes[i] are treated as one pair, so all four lengths must be
			// equal.
			if (thisMSHR.memberIds != null && oldMSHR.memberIds != null && thisMSHR.memberSelectionRuleTypes != null && oldMSHR.memberSelectionRuleTypes != null)
			{
				int cnt = thisMSHR.memberIds.Length;
				if (oldMSHR.memberIds.Length != cnt ||
					thisMSHR.memberSelectionRuleTypes.Length != cnt ||
					oldMSHR.memberSelectionRuleTypes.Length != cnt)
					return false;

				//order of MemberIds and memberSelectionRuleTypes doesn't matter. So,
				//build two Dictionaries to verify that the same members and corresponding
				//member selection rules exist in each.
				/*Key:memberId; Value:memberSelectionRuleType*/
				Dictionary<int, int> thisMSHRMap = new Dictionary<int, int>(cnt);
				Dictionary<int, int> otherMSHRMap = new Dictionary<int, int>(cnt);
				// Both maps are filled in the same pass. A repeated member id on either side ends
				// the comparison with false rather than throwing from Dictionary.Add.
				for (int i = 0; i < cnt; i++)
				{
					if (thisMSHRMap.ContainsKey(thisMSHR.memberIds[i]))
					{
						//base rules should not contain duplicate member id's
						return false;
					}
					thisMSHRMap.Add(thisMSHR.memberIds[i], thisMSHR.memberSelectionRuleTypes[i]);
					if (otherMSHRMap.ContainsKey(oldMSHR.memberIds[i]))
					{
						//base rules should not contain duplicate member id's
						return false;
					}
					otherMSHRMap.Add(oldMSHR.memberIds[i], oldMSHR.memberSelectionRuleTypes[i]);
				}
				// Both maps hold exactly cnt distinct keys, so a one-way lookup proves both sides
				// hold the same pairs. For example, ids [5,9] with types [1,2] match ids [9,5]
				// with types [2,1], but not ids [9,5] with types [1,2].
				foreach (KeyValuePair<int, int> kvp in thisMSHRMap)
				{
					int otherValue;
					if (!otherMSHRMap.TryGetValue(kvp.Key, out otherValue))
					{
						return false;
					}
					if (kvp.Value != otherValue)
					{
						return false;
					}
				}
			}
			else if (
				(thisMSHR.memberIds == null && oldMSHR.memberIds != null) ||
				(thisMSHR.memberIds != null && oldMSHR.memberIds == null) ||
				(thisMSHR.memberSelectionRuleTypes == null && oldMSHR.memberSelectionRuleTypes != null) ||
				(thisMSHR.memberSelectionRuleTypes != null && oldMSHR.memberSelectionRuleTypes == null)
				)
			{
				// This is reached when only one side of a pair is null. When both memberIds are
				// null, or both rule type arrays are null, the member comparison is skipped
				// entirely and the method goes on to the property filters.
				return false;
			}



			//return true when:
			//both rules are null, or they are both empty, or
			//if they have the same population of PropertyFilterRules elements
			if ((thisMSHR.propertyFilterRules == null || thisMSHR.propertyFilterRules.Length == 0) 
				&& (oldMSHR.propertyFilterRules == null || oldMSHR.propertyFilterRules.Length == 0))
				return true;

			//return false when:
			//one is null, and the other is not null, or,
			//they are both non-null, but sizes are different, or both are different
			if ((thisMSHR.propertyFilterRules == null && oldMSHR.propertyFilterRules != null) 
				|| (oldMSHR.propertyFilterRules == null && thisMSHR.propertyFilterRules != null))
				return false;
			// Both filter arrays are non-null and non-empty at this point.
			if (thisMSHR.propertyFilterRules.Length != oldMSHR.propertyFilterRules.Length)
				return false;


			// Each filter on this side needs an old filter with the same rule, the same property
			// code and an unordered match of values. As in stringArrayMatch, the search runs one
			// way only, under equal lengths.
			foreach (PropertyFilterRule tpfr in thisMSHR.propertyFilterRules)
			{
				bool isFound = false;
				foreach (PropertyFilterRule opfr in oldMSHR.propertyFilterRules)
				{
					if ((tpfr.rule.CompareTo(opfr.rule) == 0) // must have the same rule. So need to compare rule  
						&& (tpfr.propertyCode.CompareTo(opfr.propertyCode) == 0) // same prop code
						&& stringArrayMatch(tpfr.values, opfr.values)) // same populated prop value array
					{
						isFound = true;
						break;
					}
				}
				if (isFound == false)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Determines if the DataProtectionInfo matches another DataProtecionInfo.
		/// </summary>
		/// <param name="oldDPI">DataProtectionInfo to compare with</param>
		/// <returns>true if the objects match</returns>
		public bool equals(DataProtectionInfo oldDPI)
		{
			// A null argument never matches. formSetId, appType, readOnlyTable and
			// formsetAnalysisRule are not compared anywhere below, so two objects that differ only
			// in those fields count as equal.
			if (oldDPI == null)
				return false;

			//if one of the two has one populated, and the other does not, they're not equal.
			if (
				(string.IsNullOrEmpty(this.filterMemberCombination) && !string.IsNullOrEmpty(oldDPI.filterMemberCombination)) ||
				(string.IsNullOrEmpty(oldDPI.filterMemberCombination) && !string.IsNullOrEmpty(this.filterMemberCombination))
				)
			{
				return false;
			}

			//if both are populated and not identical, they're not equal
			if (!string.IsNullOrEmpty(this.filterMemberCombination))
			{
				// Both are non-empty here, so the culture-sensitive CompareTo decides.
				if (!string.IsNullOrEmpty(oldDPI.filterMemberCombination))
				{
					if (this.filterMemberCombination.CompareTo(oldDPI.filterMemberCombination) != 0)
						return false;
				}
			}

			// Scalar fields are checked first, because they are cheap and reject most differing
			// objects before the collection comparisons run.
			if (this.bitMask != oldDPI.bitMask) return false;
			if (this.anyRollUpsWritable != oldDPI.anyRollUpsWritable) return false;
			if (this.cubeId != oldDPI.cubeId) return false;
			// string.Compare accepts nulls: two null table names are equal, while null against any
			// string is not.
			if (string.Compare(this.tableName, oldDPI.tableName) != 0) return false;
			if (this.formId != oldDPI.formId) return false;
			if (this.floatTimeOn != oldDPI.floatTimeOn) return false;
			// The offsets matter only while floating time is on. Two objects with floatTimeOn
			// false and different offsets still match.
			if (this.floatTimeOn)
			{
				if (this.floatTimeStart != oldDPI.floatTimeStart) return false;
				if (this.floatTimeEnd != oldDPI.floatTimeEnd) return false;
			}

			// if one of the two has these dim type ids, and the other doesn't, they are different.
			if ((this.dimTypeIdsOffTable == null && oldDPI.dimTypeIdsOffTable != null && oldDPI.dimTypeIdsOffTable.Count > 0) ||
				(oldDPI.dimTypeIdsOffTable == null && this.dimTypeIdsOffTable != null && this.dimTypeIdsOffTable.Count > 0))
			{
				// This is reached when one list is null and the other has items. A null list
				// against an empty list passes on.
				return false;
			}
			if (this.dimTypeIdsOffTable != null && oldDPI.dimTypeIdsOffTable != null)
			{
				if (dimTypeIdsOffTable.Count != oldDPI.dimTypeIdsOffTable.Count) return false;
				// The counts are equal, so checking containment in both directions at each index
				// compares the lists as sets. For example, [4,2] matches [2,4], while [4,2] does
				// not match [4,5].
				for (int j = 0; j < dimTypeIdsOffTable.Count; j++)
				{
					if (!oldDPI.dimTypeIdsOffTable.Contains(dimTypeIdsOffTable[j])) return false;
					if (!dimTypeIdsOffTable.Contains(oldDPI.dimTypeIdsOffTable[j])) return false;
				}
			}

			//go on to the reconcile rules when:
			//both rules are null, or they are both empty, or
			//if they have the same population of MemberSelectionHierarchyRule elements
			if ((this.hierarchyRules == null || this.hierarchyRules.Length == 0) 
				&& (oldDPI.hierarchyRules == null || oldDPI.hierarchyRules.Length == 0))
			{
				// neither side has hierarchy rules
			}

			//return false when:
			//one is null, and the other is not null, or,
			//they are both non-null, but sizes are different, or both are different
			else if ((this.hierarchyRules == null && oldDPI.hierarchyRules != null) 
				|| (oldDPI.hierarchyRules == null && this.hierarchyRules != null))
				return false;
			else if (this.hierarchyRules.Length != oldDPI.hierarchyRules.Length)
				return false;

			//if the hierarchyRules array match element for element, regardless of order
			else foreach (MemberSelectionHierarchyRule tmshr in this.hierarchyRules)
			{
				// The foreach is the last else of the chain above, so it runs only when both
				// arrays are non-null and have the same nonzero length. When both are null or
				// empty, the chain's first empty branch skips it and control goes straight to the
				// reconcile rules.
				bool isFound = false;
				foreach (MemberSelectionHierarchyRule omshr in oldDPI.hierarchyRules)
				{
					// must have the same dim type. So need to compare only those with the same dim type. 
					// As dim types are unique, there is no issue of false positives here, aside from CI violations in data and such.
					if (tmshr.dimensionTypeID == omshr.dimensionTypeID)
					{
						// The first old rule with the same dimension type decides the result. If
						// mshrMatch fails, the method returns false at once without looking for
						// another rule of that type.
						if (this.mshrMatch(tmshr, omshr) == false)
							return false;
						isFound = true;
						break;
					}
				}
				if (isFound == false)
					return false;
			}

            // No reconcile rules on either side, with null and empty counting alike, is the only
            // early true. Every earlier check has already passed at this point.
            if ((this.reconcileRulesSD == null || this.reconcileRulesSD.Count <= 0) && 
                (oldDPI.reconcileRulesSD == null || oldDPI.reconcileRulesSD.Count <= 0)) {
                return true;
            }
            // One side is null and the other has entries, since the both-empty case returned
            // above.
            if ((this.reconcileRulesSD == null && oldDPI.reconcileRulesSD != null) 
                || (oldDPI.reconcileRulesSD == null && this.reconcileRulesSD != null)) {
                return false;
            }
            // Both dictionaries are non-null from here, so equal counts let the loop below index
            // both lists up to Count.
            if (this.reconcileRulesSD.Count != oldDPI.reconcileRulesSD.Count) {
                return false;
            }

			//reconcileRulesSD is a SortedDictionary that is constructed in DataProtectionInfoMapper.
			//It thus has gauranteed order that should be replicated between two similar reconcileRulesSD inputs.
			int i = 0;
			// The values of both dictionaries are copied in ascending key order and compared
			// position by position.
			List<KeyValuePair<int, int>> thisReconcileRules = new List<KeyValuePair<int, int>>(this.reconcileRulesSD.Values);
			List<KeyValuePair<int, int>> oldReconcileRules = new List<KeyValuePair<int, int>>(oldDPI.reconcileRulesSD.Values);
			while (i < this.reconcileRulesSD.Count)
			{
				// What is compared is the stored pair, not the dictionary key. For example,
				// {3:(3,5), 7:(7,1)} matches another dictionary with the same pairs under the same
				// key order, and fails on the first position whose pair Key or Value differs.
				if (thisReconcileRules[i].Key != oldReconcileRules[i].Key)
				{
					return false;
				}
				if (thisReconcileRules[i].Value != oldReconcileRules[i].Value)
				{
					return false;
				}

				i++;
			}

			//if we've reached here, they're identical
			return true;
		}

        /// <summary>
        /// Writes every field of an ODCS query into one StringBuilder line and sends it to
        /// Global.DebugMessage at Info level. Lists are bracketed, list items are separated by ",
        /// ", and top-level fields are separated by ";".
        /// </summary>
        public static void displayODCSDPQ(Server.ODCS.DataProtectionQuery dpq) {
            StringBuilder sb = new StringBuilder();
            sb
                .Append("DataProtectionQueries=[")
                .Append("filterMemberCombinationRules=" + (String.IsNullOrEmpty(dpq.filterMemberCombinationRules) ? String.Empty : dpq.filterMemberCombinationRules) + ";")
                .Append("formSetId=" + dpq.formSetId + ";")
                .Append("formId=" + dpq.formId + ";")
                .Append("vCubeId=" + dpq.vcubeId + ";")
                .Append("appType=" + dpq.appType + ";")
                .Append("tableId=" + dpq.tableId + ";")
                .Append("isFloatingTimeOn=" + dpq.floatingTimeOn.ToString() + ";")
                .Append("floatingTimeStartOffset=" + dpq.floatingTimeStartOffset + ";")
                .Append("floatingTimeEndOffset=" + dpq.floatingTimeEndOffset + ";")
                .Append("isRollupsWriteable=" + dpq.rollupsWriteable.ToString() + ";");

            sb.Append("hierarchyRules=[");
            int dpqCount = 0;
            // dpq.hierarchyRules is enumerated without a null check, so it must be non-null. The
            // converters in this class always set at least a zero-length array.
            foreach (Server.ODCS.MemberSelectionHierarchyRule mshrRule in dpq.hierarchyRules) {
                // No separator is written between dimTypeId and includeVCs, so a rule prints as,
                // for example, "dimTypeId=3includeVCs=True".
                sb.Append("dimTypeId=" + mshrRule.dimensionTypeID);
                sb.Append("includeVCs=" + mshrRule.includeVCs.ToString());
                sb.Append("msrMbrIds=[");
                if (mshrRule.memberIds != null && mshrRule.memberIds.Length > 0) {
                    int i = 0;
                    foreach (int mbrId in mshrRule.memberIds) {
                        sb.Append(mbrId);
                        i++;
                        // The counter writes ", " after every item except the last. For example,
                        // ids [4,8] print as "4, 8".
                        if (i < mshrRule.memberIds.Length) {
                            sb.Append(", ");
                        }
                    }
                }
                sb.Append("];");

                sb.Append("msrTypes=[");
                if (mshrRule.memberSelectionRuleTypes != null && mshrRule.memberSelectionRuleTypes.Length > 0) {
                    int i = 0;
                    foreach (int msrType in mshrRule.memberSelectionRuleTypes) {
                        sb.Append(msrType);
                        i++;
                        if (i < mshrRule.memberSelectionRuleTypes.Length) {
                            sb.Append(", ");
                        }
                    }
                }
                sb.Append("];");

                // For each filter, operator type, property code and values follow one another
                // without separators. Null or empty strings print as nothing.
                sb.Append("member property filter rules=[");
                if (mshrRule.memberPropertyFilterRules != null && mshrRule.memberPropertyFilterRules.Length > 0) {
                    int i = 0;
                    foreach (Server.ODCS.MemberPropertyFilterRule mpfRule in mshrRule.memberPropertyFilterRules) {
                        sb.Append("operator type=" + (String.IsNullOrEmpty(mpfRule.operatorType) ? String.Empty : mpfRule.operatorType));
                        sb.Append("property code=" + (String.IsNullOrEmpty(mpfRule.propertyCode) ? String.Empty : mpfRule.propertyCode));
                        sb.Append("values=[");
                        if (mpfRule.values != null && mpfRule.values.Length > 0) {
                            int j = 0;
                            foreach (string mpfvalue in mpfRule.values) {
                                sb.Append(mpfvalue);
                                j++;
                                if (j < mpfRule.values.Length) {
                                    sb.Append(", ");
                                }
                            }
                        }
                        sb.Append("];");
                        i++;
                        if (i < mshrRule.memberPropertyFilterRules.Length) {
                            sb.Append(", ");
                        }
                    }
                }
                sb.Append("]");
                dpqCount++;
                // The separator between hierarchy rules uses the same count-against-length rule as
                // the inner lists.
                if (dpqCount < dpq.hierarchyRules.Length) {
                    sb.Append(", ");
                }
            }
            sb.Append("];");

            sb.Append("dimTypeIdsAllowNonLeafMemberInRange=[");
            if (dpq.dimTypeIdsAllowNonLeafMemberInRange != null && dpq.dimTypeIdsAllowNonLeafMemberInRange.Length > 0) {
                int i = 0;
                foreach (int dimtypeid in dpq.dimTypeIdsAllowNonLeafMemberInRange) {
                    sb.Append(dimtypeid);
                    i++;
                    if (i < dpq.dimTypeIdsAllowNonLeafMemberInRange.Length) {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("];");

            sb.Append("reconcileDimTypeId=[");
            if (dpq.reconcileDimTypeId != null && dpq.reconcileDimTypeId.Length > 0) {
                int i = 0;
                foreach (int dimtypeid in dpq.reconcileDimTypeId) {
                    sb.Append(dimtypeid);
                    i++;
                    if (i < dpq.reconcileDimTypeId.Length) {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("];");

            // The last list ends with "]" instead of "];", and the outer bracket closes the whole
            // dump.
            sb.Append("reconcileHierarchyMaxLevel=[");
            if (dpq.reconcileHierarchyMaxLevel != null && dpq.reconcileHierarchyMaxLevel.Length > 0) {
                int i = 0;
                foreach (int hlevel in dpq.reconcileHierarchyMaxLevel) {
                    sb.Append(hlevel);
                    i++;
                    if (i < dpq.reconcileHierarchyMaxLevel.Length) {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("]");

            sb.Append("]");
            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
        }

        /// <summary>
        /// Produces the same text layout as displayODCSDPQ, but for the FMExcelService query types.
        /// It has the same precondition that hierarchyRules is non-null.
        /// </summary>
        public static void displayFMDPQ(FMExcelService.DataProtectionQuery dpq) {
            StringBuilder sb = new StringBuilder();
            sb
                .Append("DataProtectionQueries=[")
                .Append("filterMemberCombinationRules=" + (String.IsNullOrEmpty(dpq.filterMemberCombinationRules) ? String.Empty : dpq.filterMemberCombinationRules) + ";")
                .Append("formSetId=" + dpq.formSetId + ";")
                .Append("formId=" + dpq.formId + ";")
                .Append("vCubeId=" + dpq.vcubeId + ";")
                .Append("appType=" + dpq.appType + ";")
                .Append("tableId=" + dpq.tableId + ";")
                .Append("isFloatingTimeOn=" + dpq.floatingTimeOn.ToString() + ";")
                .Append("floatingTimeStartOffset=" + dpq.floatingTimeStartOffset + ";")
                .Append("floatingTimeEndOffset=" + dpq.floatingTimeEndOffset + ";")
                .Append("isRollupsWriteable=" + dpq.rollupsWriteable.ToString() + ";");

            sb.Append("hierarchyRules=[");
            int dpqCount = 0;
            foreach (FMExcelService.MemberSelectionHierarchyRule mshrRule in dpq.hierarchyRules) {
                sb.Append("dimTypeId=" + mshrRule.dimensionTypeID);
                sb.Append("includeVCs=" + mshrRule.includeVCs.ToString());
                sb.Append("msrMbrIds=[");
                if (mshrRule.memberIds != null && mshrRule.memberIds.Length > 0) {
                    int i = 0;
                    foreach (int mbrId in mshrRule.memberIds) {
                        sb.Append(mbrId);
                        i++;
                        if (i < mshrRule.memberIds.Length) {
                            sb.Append(", ");
                        }
                    }
                }
                sb.Append("];");

                sb.Append("msrTypes=[");
                if (mshrRule.memberSelectionRuleTypes != null && mshrRule.memberSelectionRuleTypes.Length > 0) {
                    int i = 0;
                    foreach (int msrType in mshrRule.memberSelectionRuleTypes) {
                        sb.Append(msrType);
                        i++;
                        if (i < mshrRule.memberSelectionRuleTypes.Length) {
                            sb.Append(", ");
                        }
                    }
                }
                sb.Append("];");

                sb.Append("member property filter rules=[");
                if (mshrRule.memberPropertyFilterRules != null && mshrRule.memberPropertyFilterRules.Length > 0) {
                    int i = 0;
                    foreach (FMExcelService.MemberPropertyFilterRule mpfRule in mshrRule.memberPropertyFilterRules) {
                        sb.Append("operator type=" + (String.IsNullOrEmpty(mpfRule.operatorType) ? String.Empty : mpfRule.operatorType));
                        sb.Append("property code=" + (String.IsNullOrEmpty(mpfRule.propertyCode) ? String.Empty : mpfRule.propertyCode));
                        sb.Append("values=[");
                        if (mpfRule.values != null && mpfRule.values.Length > 0) {
                            int j = 0;
                            foreach (string mpfvalue in mpfRule.values) {
                                sb.Append(mpfvalue);
                                j++;
                                if (j < mpfRule.values.Length) {
                                    sb.Append(", ");
                                }
                            }
                        }
                        sb.Append("];");
                        i++;
                        if (i < mshrRule.memberPropertyFilterRules.Length) {
                            sb.Append(", ");
                        }
                    }
                }
                sb.Append("]");
                dpqCount++;
                if (dpqCount < dpq.hierarchyRules.Length) {
                    sb.Append(", ");
                }
            }
            sb.Append("];");

            sb.Append("dimTypeIdsAllowNonLeafMemberInRange=[");
            if (dpq.dimTypeIdsAllowNonLeafMemberInRange != null && dpq.dimTypeIdsAllowNonLeafMemberInRange.Length > 0) {
                int i = 0;
                foreach (int dimtypeid in dpq.dimTypeIdsAllowNonLeafMemberInRange) {
                    sb.Append(dimtypeid);
                    i++;
                    if (i < dpq.dimTypeIdsAllowNonLeafMemberInRange.Length) {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("];");

            sb.Append("reconcileDimTypeId=[");
            if (dpq.reconcileDimTypeId != null && dpq.reconcileDimTypeId.Length > 0) {
                int i = 0;
                foreach (int dimtypeid in dpq.reconcileDimTypeId) {
                    sb.Append(dimtypeid);
                    i++;
                    if (i < dpq.reconcileDimTypeId.Length) {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("];");

            sb.Append("reconcileHierarchyMaxLevel=[");
            if (dpq.reconcileHierarchyMaxLevel != null && dpq.reconcileHierarchyMaxLevel.Length > 0) {
                int i = 0;
                foreach (int hlevel in dpq.reconcileHierarchyMaxLevel) {
                    sb.Append(hlevel);
                    i++;
                    if (i < dpq.reconcileHierarchyMaxLevel.Length) {
                        sb.Append(", ");
                    }
                }
            }
            sb.Append("]");

            sb.Append("]");
            Global.DebugMessage(sb.ToString(), Global.DebugMessageLevel.Info);
        }

        /// <summary>
        /// Converts this object to the chosen query type and logs it. The ODCS form is used unless
        /// false is passed. Each call builds a fresh query, so the output shows the current state
        /// of the referenced rules and collections.
        /// </summary>
        public void displayProtectionInformation(bool displayAsODCS = true) {
            if (displayAsODCS) {
                displayODCSDPQ(this.convertToODCSDPQ());
            }
            else {
                displayFMDPQ(this.convertToDPQ());
            }
        }

		/*######### THIS IS A DEBUGGING FUNCTION, SHOULD NOT BE CALLED BY APP ##########*/
		public static bool testCompare()
		{
			// Builds one hierarchy rule per side, with 100000 members each, to time a single
			// equals call on large member arrays.
			int dimSizeLimit = 1;
			int memPopLimit = 100000;

			//synthetize the base rules
			MemberSelectionHierarchyRule[] thisMSHR = new MemberSelectionHierarchyRule[dimSizeLimit];
			for (int i = 0; i < dimSizeLimit; i++)
			{
				MemberSelectionHierarchyRule mshr = new MemberSelectionHierarchyRule();
				mshr.dimensionTypeID = i;
				mshr.includeVCs = true;
				// The two sides take their member ids from CommonUtils.getPopulatedArray with
				// different last arguments. Whether the ids end up matching depends on that
				// method, so the result of equals depends on it as well.
				mshr.memberIds = CommonUtils.getPopulatedArray(memPopLimit, true, 27);
				// Every rule type stays 0, so only the member ids and their counts can make the
				// two maps differ.
				mshr.memberSelectionRuleTypes = new int[memPopLimit];
				mshr.propertyFilterRules = null; // simulating absence of property filter rules
				thisMSHR[i] = mshr;
			}
			MemberSelectionHierarchyRule[] otherMSHR = new MemberSelectionHierarchyRule[dimSizeLimit];
			for (int i = 0; i < dimSizeLimit; i++)
			{
				MemberSelectionHierarchyRule mshr = new MemberSelectionHierarchyRule();
				mshr.dimensionTypeID = i;
				mshr.includeVCs = true;
				mshr.memberIds = CommonUtils.getPopulatedArray(memPopLimit, true, 31);
				mshr.memberSelectionRuleTypes = new int[memPopLimit];
				mshr.propertyFilterRules = null; // simulating absence of property filter rules
				otherMSHR[i] = mshr;
			}

			//synthesize the data protection info objects
			DataProtectionInfo thisDPI = new DataProtectionInfo(thisMSHR, null, null, null, "table", true, 0, true, 0, 0, 0, true, 0, 1, null, 0);
			DataProtectionInfo otherDPI = new DataProtectionInfo(otherMSHR, null, null, null, "table", true, 0, true, 0, 0, 0, true, 0, 1, null, 0);

			Global.DebugMessage("About to do DPI compare on " + memPopLimit + ".", Global.DebugMessageLevel.Info);
			var stopwatch = new Stopwatch();
			stopwatch.Start();
			// The stopwatch brackets only the equals call, so the time logged covers the
			// comparison and none of the setup.
			bool compare = thisDPI.equals(otherDPI);
			stopwatch.Stop();
			Global.DebugMessage("Compare was " + compare + " and took " + stopwatch.ElapsedMilliseconds + "ms.", Global.DebugMessageLevel.Info);

			return compare;
		}
	}
}
