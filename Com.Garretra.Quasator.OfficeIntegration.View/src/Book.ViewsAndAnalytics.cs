/*
 * Extends Book with the operations that manage its views, queries, comments, analytics records and
 * write-back synchronization, plus nested holders that carry hierarchy, cube and property data for
 * offline use. Views and queries live in arrays that are rebuilt through a temporary list on each
 * add or remove. After a view is added or removed, the book refreshes itself. Write-back
 * synchronization turns writingToServerAllowed on for the length of the sync and builds a fresh
 * write-back context before it starts. Each analytics record is tied to a table by name, and
 * cleanupAnalytics drops any record whose table no longer exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using System.Resources;
using DimHierDetails = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.DimHierDetails;
using VCubeResponse = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.VCubeResponse;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Book : FormElement, CubeProviderInterface, ConversionInterface, OfflineInterface, WriteBackProviderWriteConsumerInterface, FormProviderInterface
    {
        /// <summary>
        /// Selects how table tokens are applied. addView passes DP_UpdateTokens so that every
        /// table's tokens are updated after a new view joins the book.
        /// </summary>
        public enum DPTokenAction
        {
            DP_SetTokens,
            DP_UpdateTokens
        }
        public enum DPTokenDelta
        {
            DP_DeltaUpdate,
            DP_ForceUpdate
        }
        public enum PerfTimerName
        {
            Total, QueryCoord, TableWriteable, Protected, FloatProtected, 
            Supplemented, CellValueType, QueryWriteable, CrossingStuff, VerifyUpdateNum, 
            Allocation, ConsumerObject, ConsumerInfo, Write, Transient
        }
        /// <summary>
        /// Collects one dimension's members and converts a Hierarchy into DimHierDetails for
        /// offline use. Call convertHierarchyInfo before convertParentChildInfo, because the second
        /// writes into the DHDS object that the first creates.
        /// </summary>
        public class OfflineDimMemberInfo
        {
            private List<int> _members;
            /// <summary>
            /// Maps a member id to a list of ints. It starts empty and nothing in this class fills
            /// it.
            /// </summary>
            private Dictionary<int, List<int>> _memIdOrdDict;
            private int[] _leafMembers;
            private int _defaultWriteMemberId;
            private DimHierDetails _dhds;
            private int _dimTypeId;
            public List<int> Members
            {
                get { return _members; }
                set { _members = value; }
            }
            public Dictionary<int, List<int>> memIdOrdDict
            {
                get { return _memIdOrdDict; }
                set { _memIdOrdDict = value; }
            }
            public int[] LeafMembers
            {
                get { return _leafMembers; }
                set { _leafMembers = value; }
            }
            public int DefaultWriteMemberId
            {
                get { return _defaultWriteMemberId; }
                set { _defaultWriteMemberId = value; }
            }
            public DimHierDetails DHDS
            {
                get { return _dhds; }
                set { _dhds = value; }
            }
            public int DimTypeId
            {
                get { return _dimTypeId; }
                set { _dimTypeId = value; }
            }
            public OfflineDimMemberInfo(int dimTypeId)
            {
                Members = new List<int>();
                _memIdOrdDict = new Dictionary<int, List<int>>();
                DimTypeId = dimTypeId;
            }
            /// <summary>
            /// Fills the per-member arrays of DHDS from Members, using the same index for every
            /// array, so mbrIds[i], parentMbrIds[i] and isLeaf[i] all describe Members[i]. It also
            /// sets the leaf list and the default write member from the hierarchy.
            /// </summary>
            public void convertParentChildInfo(Hierarchy hi)
            {
                string[] mbrCodes = new string[Members.Count];
                string[] mbrDescs = new string[Members.Count];
                int[] mbrIds = new int[Members.Count];
                string[] mbrNames = new string[Members.Count];
                int[] parentMbrIds = new int[Members.Count];
                int[] childOrdinals = new int[Members.Count];
                bool[] isLeaf = new bool[Members.Count];
                int[] userReadableMemberIds = hi.getUserReadableMemberIdsForAPI();

                ArrayList debitMemIds = new ArrayList();
                ArrayList statAcctMemIds = new ArrayList();
                
                int ctr = 0;
                foreach (int memId in Members)
                {
                    Member m = hi.getMember(memId);
                    mbrCodes[ctr] = m.Code;
                    mbrDescs[ctr] = m.Description;

                    
                    // A negative id marks a virtual member. Its id is stored as positive (for
                    // example -42 becomes 42), and if its code ends with the virtual-child suffix,
                    // that suffix is cut off. Hierarchy lookups below still use the raw, possibly
                    // negative id.
                    if (m.Id < 0)
                    {
                        mbrIds[ctr] = m.Id * -1;

                        if (m.Code.EndsWith(Constants.VirtualChild_Suffix))
                        {
                            int si = m.Code.LastIndexOf(Constants.VirtualChild_Suffix);
                            string mbrCodeTrimmed = m.Code.Substring(0, si);
                            mbrCodes[ctr] = mbrCodeTrimmed;
                        }
                    }
                    else
                    {
                        mbrIds[ctr] = m.Id;
                    }
                    mbrNames[ctr] = m.Name;
                    // Parent
                    int parentMemId = hi.getParent(m.Id);
                    List<int> children = hi.getChildren(m.Id);
                    List<int> siblings = hi.getChildren(parentMemId);
                    // The ordinal is the member's position among its parent's children. It is 0
                    // when the parent has no children list and -1 when the member is missing from
                    // that list.
                    childOrdinals[ctr] = siblings == null ? 0 : siblings.IndexOf(m.Id);
                    parentMbrIds[ctr] = parentMemId;
                    // For top memebrs, children is null and for leaf members children.count will be zero.
                    isLeaf[ctr] = (children == null || (!(children.Count > 0)));
                    // Debit and statistical account ids are collected with the raw m.Id, so
                    // virtual members keep their negative ids in these arrays.
                    if (m is AccountMember)
                    {
                        AccountMember am = (AccountMember)m;
                        if (am.balanceType.Equals(Query.balanceType.Debit))
                        {
                            debitMemIds.Add(m.Id);
                        }
                        if (am.statisticalBalance == true)
                        {
                            statAcctMemIds.Add(m.Id);
                        }
                    }
                    ctr++;
                }
                DHDS.mbrCodes = mbrCodes;
                DHDS.mbrDescs = mbrDescs;
                DHDS.mbrIds = mbrIds;
                DHDS.mbrNames = mbrNames;
                DHDS.parentMbrIds = parentMbrIds;
                DHDS.childOrdinals = childOrdinals;
                DHDS.userReadableMbrIds = userReadableMemberIds;
                DHDS.isLeaf = isLeaf;
                DHDS.debits = new int[debitMemIds.Count];
                debitMemIds.CopyTo(DHDS.debits);
                DHDS.statAcctMbrIds = new int[statAcctMemIds.Count];
                statAcctMemIds.CopyTo(DHDS.statAcctMbrIds);

                LeafMembers = hi.leafMembers;
                DefaultWriteMemberId = hi.getWriteDefaultMemberID();
            }
            /// <summary>
            /// Replaces DHDS with a new object that holds the dimension, dimension-type and
            /// hierarchy descriptors. When the hierarchy has a read-default Member, its code,
            /// description, id and name are copied. Otherwise only the default member id is set,
            /// from getReadDefaultMemberID.
            /// </summary>
            public void convertHierarchyInfo(Hierarchy hi)
            {
                DHDS = new DimHierDetails();
                DHDS.asof = hi.asof;
                DHDS.dimCode = hi.dimensionDTO.code;
                DHDS.dimDesc = hi.dimensionDTO.description;
                DHDS.dimId = hi.dimensionDTO.ID;
                DHDS.dimName = hi.dimensionDTO.name;
                DHDS.dimTypeCode = hi.dimensionTypeCode;
                DHDS.dimTypeDesc = hi.dimensionTypeDescription;
                DHDS.dimTypeId = hi.dimensionTypeId;
                DHDS.dimTypeName = hi.dimensionTypeName;
                DHDS.dimTypeRole = hi.dimensionTypeRole;
                DHDS.hidden = false;
                DHDS.hierCode = hi.Code;
                DHDS.hierDesc = hi.Description;
                DHDS.hierId = hi.Id;
                DHDS.hierName = hi.Name;
                Member def = hi.getReadDefault();
                if (def != null)
                {
                    DHDS.dfltMbrCode = def.Code;
                    DHDS.dfltMbrDesc = def.Description;
                    DHDS.dfltMbrId = def.Id;
                    DHDS.dfltMbrName = def.Name;
                }
                else
                {
                    DHDS.dfltMbrId = hi.getReadDefaultMemberID();
                }
            }
        }
        /// <summary>
        /// Holds a cube and its per-dimension data for offline use. The constructor starts both
        /// collections empty, so callers can add to them without null checks.
        /// </summary>
        public class OfflineCubeMetaInfo
        {
            private ArrayList _dimMemAL;
            private Cube _cubeObj;
            private Dictionary<string, KeyValuePair<string[], List<object>>> _compressedParticipatingRuleDimTypeIds;
            public ArrayList DimMemAL
            {
                get { return _dimMemAL; }
                set { _dimMemAL = value; }
            }
            public Cube CubeObj
            {
                get { return _cubeObj; }
                set { _cubeObj = value; }
            }
            public Dictionary<string, KeyValuePair<string[], List<object>>> compressedParticipatingRuleDimTypeIds
            {
                get { return _compressedParticipatingRuleDimTypeIds; }
                set { _compressedParticipatingRuleDimTypeIds = value; }
            }
            public OfflineCubeMetaInfo(Cube cubeObj)
            {
                CubeObj = cubeObj;
                DimMemAL = new ArrayList();
                _compressedParticipatingRuleDimTypeIds = new Dictionary<string, KeyValuePair<string[], List<object>>>();
            }
        }
        /// <summary>
        /// Holds fixed property values for one dimension type, hierarchy and property at an as-of
        /// time. The arrays are stored as given, not copied.
        /// </summary>
        public class OfflinePropertyValueInfo
        {
            private int _dimTypeId;
            private int _hierarchyId;
            private int _propId;
            private long _asof;
            private string[] _values;
            private int[] _indicies;
            private int[] _memIds;
            public OfflinePropertyValueInfo(int dimTypeId, int hierarchyId, int propId, long asOf, string[] values, int[] indicies, int[] memIds)
            {
                _dimTypeId = dimTypeId;
                _hierarchyId = hierarchyId;
                _propId = propId;
                _asof = asOf;
                _values = values;
                _indicies = indicies;
                _memIds = memIds;
            }
            
            public int getDimTypeId()
            {
                return _dimTypeId;
            }
            public int getHierarchyId()
            {
                return _hierarchyId;
            }
            public int getPropertyId()
            {
                return _propId;
            }
            public long getAsOf()
            {
                return _asof;
            }
            public string[] getPropertyValues()
            {
                return _values;
            }
            public int[] getIndicies()
            {
                return _indicies;
            }
            public int[] getMemIds()
            {
                return _memIds;
            }
            /// <summary>
            /// Matches on dimension type, hierarchy and property only. The as-of time is not
            /// compared.
            /// </summary>
            public Boolean matchFound(int dimTypeid, int hierarchyId, int propId)
            {
                return dimTypeid == _dimTypeId && hierarchyId == _hierarchyId && propId == _propId;
            }
        }

        //// CubeProvider
        public Table getTableFromUsername(string userName)
        {
            foreach (View v in this.views)
            {
                // Compares user names case-insensitively through ToUpper. Tables with a null
                // userName are skipped, and the first match in view order wins.
                if (v is Table && ((Table)v).userName != null && ((Table)v).userName.ToUpper().CompareTo(userName.ToUpper()) == 0)
                {
                    return (Table)v;
                }
            }
            return null;
        }
        /// <summary>
        /// Appends the query by copying into a new array. A null or empty queries array starts a
        /// new one holding only q.
        /// </summary>
        public void addQuery(Query q)
        {
            List<Query> alQueries = new List<Query>();
            if (queries != null && queries.Length > 0)
            {
                alQueries.AddRange(queries);
            }
            alQueries.Add(q);
            queries = alQueries.ToArray();
        }
        /// <summary>
        /// The order matters: the view is appended first, then every table's tokens are updated,
        /// the view-event listener is told, the view is marked for refresh, table-specific setup
        /// runs, and the book refreshes last.
        /// </summary>
        public void addView(View v)
        {
            ArrayList al;
            if (views != null && views.Length > 0)
            {
                al = new ArrayList(views);
            }
            else
            {
                al = new ArrayList();
            }
            al.Add(v);
            views = (View[])al.ToArray(typeof(View));
            setAllTableTokens(DPTokenAction.DP_UpdateTokens);
            vei.onCreate(v);
            v.viewNeedsRefresh(false, false, false, false);
            if (v is Table)
            { 
                Table vTable = (Table)v;
                vTable.calculatedMembersUpdated();
                // The report id is passed to the table's comment manager only when it is greater
                // than Constants.NullForm.
                if (this.reportID > Constants.NullForm)
                {
                    vTable.cellCommentManager.setReportID(this.reportID);
                }
            }
            refresh();
        }
        /// <summary>
        /// Returns without action for a null view or an empty view list. isDeleting stays true
        /// while the view is unregistered and is cleared before the final refresh.
        /// </summary>
        public void removeView(View v)
        {
            if (v == null)
            {
                return;
            }
            if (views == null || views.Length == 0)
            {
                return;
            }
            v.isDeleting = true;
            ArrayList al = new ArrayList(views);
            al.Remove(v);
            views = (View[])al.ToArray(typeof(View));
            vei.onDestroy(v);
            if (v is Table)
            {
                Table vTable = (Table)v;
                Query vQuery = null;
                // For a table, the first query whose name matches the table's queryId, ignoring
                // case, is dropped together with the view.
                foreach (Query oQry in queries)
                {
                    if (oQry.name.ToUpper().CompareTo(vTable.queryId.ToUpper()) == 0)
                    {
                        vQuery = oQry;
                        break;
                    }
                }
                if (vQuery != null)
                {
                    ArrayList alQueries = new ArrayList(queries);
                    alQueries.Remove(vQuery);
                    queries = (Query[])alQueries.ToArray(typeof(Query));
                }
            }
            refreshManager.removeView(v.name);

            v.isDeleting = false;
            refresh();
        }
        public VCubeResponse[] getAllVCubeResponses(out int[] cubeIDs)
        {
            // An out parameter must be assigned, so cubeIDs starts as null before the data call
            // sets it. A null or empty response array is returned as null, while cubeIDs keeps
            // whatever the call set.
            cubeIDs = null;
            VCubeResponse[] vcrs = _du.getVCubeResponses(out cubeIDs);
            if (vcrs == null || vcrs.Length < 1)
            {
                return null;
            }
            return vcrs;

        }
        public VCubeResponse[] getVCubeResponses(List<int> vcubeIds)
        {
            VCubeResponse[] vcrs = _du.getVCubeResponses(vcubeIds);
            if (vcrs == null || vcrs.Length == 0)
            {
                return null;
            }
            return vcrs;
        }
        /// <summary>
        /// Does nothing unless wasDirty is true. In that case it drops the cached comments for the
        /// query cube's id and then re-adds each thread by its crossing, so the cache then reflects
        /// only commentThreadsAr.
        /// </summary>
        public void updateComments(Table table, bool wasDirty, CommentThread[] commentThreadsAr)
        {
            if (wasDirty)  // rebuild hash from Commentsresponse
            {
                int factSetId = table.getQuery().cube.Id;
                if (_factsetId_IdCrossingStringtoCommentDict.ContainsKey(factSetId))
                {
                    _factsetId_IdCrossingStringtoCommentDict.Remove(factSetId);
                }
                foreach (CommentThread thr in commentThreadsAr)
                {
                    int commentId = thr.comment.commentID;
                    Crossing crossing = thr.crossing;
                    setCommentForCrossing(factSetId, crossing, thr);
                }
            }
        }
        /// <summary>
        /// Replaces the comment cache with a new empty dictionary instead of clearing the old one.
        /// </summary>
        public void deleteAllComments()
        {
            _factsetId_IdCrossingStringtoCommentDict =
                new Dictionary<int, Dictionary<string, List<CommentThread>>>();
        }
        /// <summary>
        /// Returns false when the book is offline, without asking the provider. Otherwise the
        /// provider receives whether a supplemental transaction or write-back on refresh is active,
        /// plus the current writingToServerAllowed flag.
        /// </summary>
        public bool providerAvailable(WriteBackProviderInterface wbpi)
        {
            if (offline)
            {
                return false;
            }
            return wbpi.providerAvailable((supplementalTransaction || writebackOnRefresh), writingToServerAllowed);
        }
        /// <summary>
        /// Returns null when there is no server provider or no target provider. The target member
        /// and the excluded members are both resolved for the target dimension and that dimension's
        /// target hierarchy.
        /// </summary>
        public BookWriteBackContext generateBookWriteBackContext()
        {
            if (this.serverProvider == null)
            {
                return null;
            }
            if (serverProvider.getTPI() == null)
            {
                return null;
            }
            TargetProviderInterface tpi = serverProvider.getTPI();
            string budgetMode = CommonUtils.getAppTypeString(tpi.getBudgetMode());
            return (new BookWriteBackContext(entityToken, budgetMode, tpi.getFormId(),
                tpi.getTargetDimension(), tpi.getTargetMember(tpi.getTargetDimension(),
                tpi.getTargetHierarchy(tpi.getTargetDimension())), tpi.getWritebackCurrency(),
                tpi.getExcludedMembers(tpi.getTargetDimension(), tpi.getTargetHierarchy(tpi.getTargetDimension()))));
        }

        /// <summary>
        /// Returns true with an empty finalStr when no committed work is waiting. Otherwise it
        /// syncs and reports false if any failure key is not Succeeded or if an exception occurs.
        /// Write access is reset in finally, so a thrown sync also leaves the book unable to write.
        /// </summary>
        public bool synchronizeCommittedTransactions(int wbdsToBeSynced, WriteBackResponseHandler wbrh, out string finalStr, out bool exceptionOccured)
        {
            exceptionOccured = false;
            finalStr = "";
            bool success = true;
            WriteBackManager wbm = writeBackManager;
            if (wbm.anyCommittedWorkToBeSynced(wbdsToBeSynced) == true)
            {
                this.writingToServerAllowed = true;
                try
                {
                    this.writeBackContext = generateBookWriteBackContext();
                    wbm.efficientSynchronizeCommittedTransactions(wbdsToBeSynced, (WriteBackProviderWriteConsumerInterface)this, wbrh);
                    // Only the first non-success key, in dictionary enumeration order, becomes
                    // finalStr.
                    foreach (CommonUtils.WriteBackReturn wbr in wbrh.failureDict.Keys)
                    {
                        if (wbr != CommonUtils.WriteBackReturn.Succeeded)
                        {
                            finalStr = CommonUtils.getWriteBackFailureString(wbr);
                            success = false;
                            break;
                        }
                    }
                }
                catch(Exception ex)
                {
                    Global.TraceException(ex);
                    exceptionOccured = true;
                    success = false;
                }
                finally
                {
                    // Reset at finally , needs to be read betwwen DSActions on a view ...
                    this.writingToServerAllowed = false;
                }
            }
            return success;
        }
        /// <summary>
        /// Returns false when there is no server provider, when there is no FM Excel service, or
        /// when the license check call throws.
        /// </summary>
        private Boolean chkForecastAvailable()
        {
            if (this.serverProvider == null)
            {
                return false;
            }
            FMExcelServiceInterface fmService = serverProvider.getFMExcelService();
            if (fmService == null)
            {
                return false;
            }
            ForecastResponse fsr = null;
            try
            {
                checkHPFLicenseRequest checkHPFLicenseReq = new checkHPFLicenseRequest();
                checkHPFLicenseResponse checkHPFLicenseResp = new checkHPFLicenseResponse();
                checkHPFLicenseResp.forecastResponse.resultCode = Constants.FORECASTRESPONSE_SUCCESS;
                fmService.checkHPFLicense(checkHPFLicenseReq);
            }
            catch
            {
                return false;
            }
            if (fsr.resultCode == Constants.FORECASTRESPONSE_SUCCESS)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matches table names exactly, including case, and returns the first match. It returns
        /// null when no records exist or none match.
        /// </summary>
        public Analytics getAnalytics(string tableName)
        {
            if (_analytics == null || _analytics.Length < 1)
            {
                return null;
            }
            foreach (Analytics f in _analytics)
            {
                if (f.tableName == tableName)
                {
                    return f;
                }
            }
            return null;
        }
        /// <summary>
        /// Replaces any record with the same table name and puts the new one at the end. For
        /// example, [B, A] plus a new B gives [A, B'].
        /// </summary>
        public void addAnalytics(Analytics newAnalytic){
            List<Analytics> curList;
            if (_analytics == null)
            {
                curList = new List<Analytics>();
            }
            else
            {
                curList = _analytics.ToList();
            }
            List<Analytics> newList = new List<Analytics>();
            foreach (Analytics f in curList)
            {
                if (f.tableName != newAnalytic.tableName)
                {
                    newList.Add(f);
                }
            }
            newList.Add(newAnalytic);
            _analytics = newList.ToArray();
        }
        /// <summary>
        /// Keeps only the records whose table name matches a Table view's name, ordered by view
        /// order. With no views, the array becomes null.
        /// </summary>
        public void cleanupAnalytics()
        {
            if (_analytics == null)
            {
                return;
            }
            if (views == null || views.Length < 1)
            {
                _analytics = null;
                return;
            }
            List<Analytics> curAlls = _analytics.ToList();
            List<Analytics> newAlls = new List<Analytics>();
            foreach (View v in views)
            {
                if( v is Table)
                {
                    foreach (Analytics f in curAlls)
                    {
                        if (f.tableName == ((Table)v).name)
                        {
                            newAlls.Add(f);
                        }
                    }
                }
            }
            _analytics = newAlls.ToArray();
        }
    }
}
