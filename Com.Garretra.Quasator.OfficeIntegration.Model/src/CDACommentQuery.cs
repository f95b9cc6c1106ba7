/*
 * Collects comment lookups for cube cells, batches them per cube, fetches the comments with one
 * service call per cube and later formats each lookup's comment threads as a string. Each
 * addCDAQuery call validates the parameters, turns the dimension and member pairs into a Crossing,
 * appends it to the cube's CommentQuery and stores the resulting CommentCrossingRequest in _ht
 * under the key from createKey. execute then runs every CommentQuery, which fills
 * crossingResponses in the same order as crossingRequests. getCDAQuery only returns a value after
 * execute, because it reads the response at the request's resultIdx. reset starts a fresh list of
 * CommentQuery objects.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Resources;
    using System.Text;
    using FMExcelService;

    public class CDACommentQuery : CDABaseQuery
    {
        /// <summary>
        /// Number of items per tuple
        /// </summary>
        const int _numItemsPerTuple = 2;
        private ResourceManager _rmT;
        /// <summary>
        /// Holds one CommentQuery per cube, found by cube Id in CommentQuery.fetch, and execute
        /// walks them in list order.
        /// </summary>
        private List<CommentQuery> _commentQueries = new List<CommentQuery>();
        /// <summary>
        /// Passed to each CommentQuery.execute, where a positive value replaces the document id
        /// sent to the server.
        /// </summary>
        private int _reportID;

        public CDACommentQuery(ServerProviderInterface serverProvider, CubeProviderInterface cubeProvider, Hashtable htCDA, int reportID)
            : base(serverProvider, cubeProvider, htCDA)
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate", GetType().Assembly);
            _reportID = reportID;
        }

        public override void reset()
        {
            base.reset();
            _commentQueries = new List<CommentQuery>();
        }

        public override bool addCDAQuery(string[] parms, bool detectMissingMembers, out CDABaseQuery.MissingMembersInformation missingMembersInformation)
        {
            missingMembersInformation = null;
            // Six entries is the minimum: the cube name, two integer options, a string option and
            // one dimension/member pair, e.g. {"S","1","2","x","ACC","A100"}.
            if ((parms == null) || (parms.Length < 6))
            {
                return false;
            }
            //Returns right away if no cube is found
            Cube cube = getCube(parms[0]);
            if (cube == null)
            {
                return false;
            }

            int length = parms.Length - 4;
            if (length < 2)
            {
                return false;
            }
            // An odd pair count means a dimension code has no member code, so the query is
            // rejected; e.g. 7 entries leave 3 items.
            if (length % _numItemsPerTuple != 0)
            {
                return false;
            }

            // The base check runs only after the cube and the pair count have passed.
            if (!base.addCDAQuery(parms, detectMissingMembers, out missingMembersInformation))
            {
                return false;
            }

            if (_commentQueries == null)
            {
                _commentQueries = new List<CommentQuery>();
            }
            // The cube's CommentQuery is created and registered before the tuples are checked, so
            // a rejected query can leave a CommentQuery with no crossings; its execute returns at
            // once in that case.
            CDACommentQuery.CommentQuery cq = CommentQuery.fetch(cube, _commentQueries, _htCDA);
            if (cq == null)
            {
                return false;
            }
           
            // createTupleHMs returns null when a hierarchy or member is not found, and then no
            // crossing is built or registered.
            TupleHM[] tupleHMs = createTupleHMs(parms, cube);
            if (tupleHMs == null)
            {
                return false;
            }
            Crossing crossing = new Crossing(tupleHMs, cube);

            // resultIdx is fixed here as the crossing's position in the cube's list. A later query
            // with the same key replaces this entry in _ht, but the earlier crossing stays in the
            // list and is still sent.
            CommentCrossingRequest ccr = cq.addCrossingRequest(crossing);
            string key = createKey(parms);
            _ht[key] = ccr;
            return true;

        }

        /// <summary>
        /// Maps each upper-cased dimension code to its hierarchy; when two hierarchies share a
        /// code, the first one in cube.hierarchies is kept.
        /// </summary>
        static private Dictionary<string, Hierarchy> getCDACommentHierarchiesByDimensionCodeUpper(Cube cube)
        {
            if (cube == null)
            {
                return null;
            }
            if ((cube.hierarchies == null) || cube.hierarchies.Length == 0)
            {
                return null;
            }

            Dictionary<string, Hierarchy> dict = new Dictionary<string, Hierarchy>(cube.hierarchies.Length);

            foreach (Hierarchy hierarchy in cube.hierarchies)
            {
                string key = hierarchy.dimensionDTO.code.ToUpper();
                if (!dict.ContainsKey(key))
                {
                    dict.Add(key, hierarchy);
                }
            }

            return dict;
        }
        
        /// <summary>
        /// Returns a copy of parms with a pair added for each server hierarchy the caller did not
        /// name, using that hierarchy's read-default member; returns null for a missing cube or a
        /// bad pair count.
        /// </summary>
        public static string[] completeParms(string[] parms, Cube cube)
        {
            if (cube == null)
            {
                return null;
            }
            int length = parms.Length - 4;
            if (length < 2)
            {
                return null;
            }
            if (length % 2 != 0)
            {
                return null;
            }

            int hierarchyCount = length / 2;
            string[] parmsInParentheses = new string[length];
            for (int i = 0; i < length; i++)
            {
                parmsInParentheses[i] = parms[i + 4];
            }

            string[] ArrNum = new string[hierarchyCount];
            int j = 0;
            for (int i = 0; i < length; i += 2)
            {
                ArrNum[j++] = parmsInParentheses[i];
            }
            Dictionary<string, Hierarchy> dict = getCDACommentHierarchiesByDimensionCodeUpper(cube);
            // Removing every named dimension leaves in dict only the dimensions the parameters do
            // not mention; names that match no code are ignored.
            for (int i = 0; i < hierarchyCount; i++)
            {
                Hierarchy hierarchy;
                if (dict.TryGetValue(ArrNum[i].ToUpper(), out hierarchy))
                {
                    dict.Remove(ArrNum[i].ToUpper());
                }
            }
            List<string> newParms = new List<string>(parms);
            if (dict != null && dict.Count > 0)
            {
                foreach (KeyValuePair<string, Hierarchy> entry in dict)
                {
                    Hierarchy hierarchy = entry.Value;
                    // break ends the whole loop, so hierarchies reached after the first
                    // member-property hierarchy get no default pair.
                    if (hierarchy.isMemberProperty())
                    {
                        break;
                    }
                    if (hierarchy.isServer())
                    {
                        // The key is the upper-cased dimension code, so the added pair uses that
                        // form; it goes after the caller's own pairs.
                        string hierarchyCode = entry.Key;
                        string memberDefaultCode = cube.getHierarchyByDimensionCode(hierarchyCode).getReadDefault().Code;
                        newParms.Add(hierarchyCode);
                        newParms.Add(memberDefaultCode);
                    }
                }
            }
            return newParms.ToArray();
        }

        public override void execute()
        {
            try
            {
                // An exception from one cube's execute is rethrown and ends this loop, so the
                // cubes after it get no responses and their lookups return the error value.
                if (_commentQueries != null)
                    foreach (CommentQuery cq in _commentQueries)
                        cq.execute(serverProvider, _reportID);
            }
            catch (Exception ex)
            {
                //custom exception handling
                Global.TraceException(ex, Constants.CDADesc_Error_ExecuteFailed, Global.DebugMessageLevel.Error);
            }
        }

        public override object getCDAQuery(string[] parms)
        {
            return (getObject(parms));
        }

        /// <summary>
        /// To create the key for the comment string
        /// </summary>
        protected override string createKey(string[] parms)
        {
            int length = parms.Length - 4;
            int hierarchyCount = length / 2;
            string schemaName = parms[0];
            Cube cube = getCube(schemaName);
            // Keeps the cube name and the pairs but drops parms[1] to parms[3], so lookups that
            // differ only in formatting options share one request; e.g.
            // {"S","1","2","x","ACC","A100"} gives {"S","ACC","A100"}.
            string[] cdaParms = new string[parms.Length - 3];
            cdaParms[0] = parms[0];
            for (int i = 0; i < cdaParms.Length - 1; i++)
            {
                cdaParms[i + 1] = parms[i + 4];
            }


            if (CDABaseQuery.ptCreateKey != null)
            {
                CDABaseQuery.ptCreateKey.start();
            }

            //Calculate maximum string length assuming there are no nulls
            int maxLen = cdaParms.Length;
            int strLen = 0;
            int sepLen = Constants.Key_Separator.Length;
            for (int i = 0; i < maxLen; i++)
            {
                if (cdaParms[i] != null)
                    strLen += cdaParms[i].Length + sepLen;
                else
                    strLen += sepLen;
            }
            // strLen is only the builder's starting capacity; a null entry adds nothing but its
            // separator.
            strLen = strLen - sepLen;

            StringBuilder sb = new StringBuilder(strLen);
            for (int i = 0; i < maxLen; i++)
            {
                if (cdaParms[i] != null)
                    sb.Append(cdaParms[i]);
                if (i != maxLen - 1)
                {
                    sb.Append(Constants.Key_Separator);
                }
            }

            string result = sb.ToString();


            if (CDABaseQuery.ptCreateKey != null)
            {
                CDABaseQuery.ptCreateKey.end();
            }
            // Upper-casing makes parameters that differ only in letter case map to the same stored
            // request.
            return result.ToUpper();
        }

        protected override object getObject(string[] parms)
        {
            if (_ht == null)
            {
                return null;
            }

            string key = createKey(parms);
            
            if (!_ht.ContainsKey(key))
            {
                Global.DebugMessage(String.Format(Constants.CDA_Error_NoKeyFound, key), Global.DebugMessageLevel.Info);
                return null;
            }

            CommentCrossingRequest ccr = (CommentCrossingRequest)_ht[key];
            // resultIdx is out of range when execute has not run or when the cube's server call
            // failed, because crossingResponses is then null or shorter than the request list.
            if (ccr == null || ccr.commentQuery == null || ccr.commentQuery.crossingResponses == null || ccr.resultIdx >= ccr.commentQuery.crossingResponses.Count)
            {
                Global.DebugMessage("CDAComment Error: Request out of bounds for the Response index", Global.DebugMessageLevel.Info);
                return Constants.CDAComment_Error_ReturnValue;
            }
            // parms[1] and parms[2] must be integer text, since Int32.Parse throws otherwise; the
            // threads, both integers and parms[3] decide the output string.
            CDACommentThread commentThread = new CDACommentThread(ccr.commentQuery.crossingResponses[ccr.resultIdx].commentThreads, Int32.Parse(parms[1]), Int32.Parse(parms[2]), parms[3]);

            return commentThread.getOutputString();            
        }

        private TupleHM[] createTupleHMs(String[] parms, Cube cube)
        {
            
            List<TupleHM> tupleHMs = new List<TupleHM>();
            string memberCode;
            Hierarchy hierarchy;
            // Walks the pairs two at a time from parms[4] and gives up on the first dimension or
            // member it cannot find, so a partial tuple list is never returned.
            for (int i = 4; i < parms.Length; i += _numItemsPerTuple)
            {
                hierarchy = cube.getHierarchyByDimensionCode(parms[i]);
                if (hierarchy == null)
                {
                    Global.DebugMessage(String.Format("CDAComment failed. {0} hierarchy not found.", parms[i]), Global.DebugMessageLevel.Info);
                    return null;
                }
                memberCode = parms[i + 1];
                Member member = hierarchy.getMember(memberCode);
                if (member == null)
                {
                    Global.DebugMessage(String.Format("CDAComment failed. {0} member not found.", memberCode), Global.DebugMessageLevel.Info);
                    return null;
                }

                tupleHMs.Add(new TupleHM(member, hierarchy, ""));
            }

            return tupleHMs.ToArray();
        }

        public class CommentCrossingRequest
        {
            public Crossing crossing;
            public CommentQuery commentQuery;
            public int resultIdx;

            public CommentCrossingRequest(Crossing xing, CommentQuery cq)
            {
                crossing = xing;
                commentQuery = cq;
                // Taken before addCrossingRequest appends this object, so resultIdx equals its own
                // position in crossingRequests, which is also its position in crossingResponses
                // after execute.
                resultIdx = cq.crossingRequests.Count;
            }
        }

        public class CommentCrossingResponse
        {
            public List<CommentThread> commentThreads;
            public CommentCrossingResponse()
            {
                commentThreads = new List<CommentThread>();
            }
        }

        public class CommentQuery
        {
            private Hashtable _htCDA;

            public CommentQuery(Hashtable htCDA)
            {
                _htCDA = htCDA;
            }

            public Cube cube;
            public List<CommentCrossingRequest> crossingRequests;
            public List<CommentCrossingResponse> crossingResponses;

            public CommentCrossingRequest addCrossingRequest(Crossing crossing)
            {
                if (crossingRequests == null)
                {
                    crossingRequests = new List<CommentCrossingRequest>();
                }
                CommentCrossingRequest ccr = new CommentCrossingRequest(crossing, this);
                crossingRequests.Add(ccr);
                return ccr;
            }

            /// <summary>
            /// Expects one response per crossing request, in request order, so each request's
            /// resultIdx points at its own response.
            /// </summary>
            void setCrossingResponses(CommentCrossingResponse[] cmtResponses)
            {
                crossingResponses = new List<CommentCrossingResponse>(cmtResponses);
            }

            /// <summary>
            /// Looks for an existing query by cube Id and otherwise creates one and appends it, so
            /// each cube gets at most one CommentQuery in the list.
            /// </summary>
            static public CommentQuery fetch(Cube c, List<CommentQuery> commentQueries, Hashtable htCDA)
            {
                
                CommentQuery cq = null;
                if (commentQueries != null && commentQueries.Count > 0)
                {
                    foreach (CommentQuery commentQuery in commentQueries)
                    {                        
                        cq = commentQuery;
                        if (cq.cube.Id == c.Id)
                        {
                            return cq;
                        }
                    }
                }

                cq = new CommentQuery(htCDA);
                cq.cube = c;
                if (commentQueries != null)
                {
                    commentQueries.Add(cq);
                }
                return cq;
            }

            public void execute(ServerProviderInterface spi, int reportID)
            {
                try
                {

                    if (crossingRequests == null || crossingRequests.Count < 1)
                        return;
                    if (spi == null)
                    {
                        return;
                    }

                    // fetch req from Excel PMP prior to server call
                    TargetProviderInterface tpi = spi.getTPI();
                    int documentID = 0;
                    int documentType = Constants.FM_REPORT_TYPE;
                    int formId = -1;
                    bool isFormSet = false;
                    int appType = 0;
                    if (tpi != null)
                    {
                        if (documentID == 0)
                        {
                            documentID = tpi.getFormSetId();
                        }

                        // A form-set id above zero marks the document as a form set; this later
                        // picks FM_FORMSET_TYPE over FM_REPORT_TYPE.
                        if (tpi.getFormSetId() > 0)
                        {
                            isFormSet = true;
                        }
                        formId = tpi.getFormId();
                        appType = CommonUtils.getAppType(tpi.getBudgetMode());
                    }
                    else
                    {
                        // Without a target provider, the override info supplies the form set, form
                        // and budget mode; if both are absent the ids stay 0 and -1.
                        TargetProviderOverrideInfo tpoi = spi.getTPOverrideInfo();

                        if (tpoi != null)
                        {
                            documentID = tpoi.formsetId;
                            if (documentID > 0)
                            {
                                isFormSet = true;
                            }
                            formId = tpoi.formId;
                            appType = CommonUtils.getAppType(tpoi.budgetMode);
                        }
                    }

                    int cellVisibility = Constants.CELL_VISIBILITY_NON_TABLE;
                    // Built before the reportID override, so data protection uses the form-set id
                    // while the request's documentId may use reportID.
                    DataProtectionInfo dataProtectionInfo = new DataProtectionInfo(cube.Id, documentID, formId, appType, cellVisibility);
                    
                    if(reportID > 0)
                    {
                        documentID = reportID;
                    }
                    if (isFormSet)
                    {
                        documentType = Constants.FM_FORMSET_TYPE;
                    }
                    else if(!isFormSet)
                    {
                        documentType = Constants.FM_REPORT_TYPE;
                    }
                    List<Crossing> cxList = new List<Crossing>();
                    foreach (CommentCrossingRequest ccr in crossingRequests)
                    {
                        cxList.Add(ccr.crossing);
                    }
                    if (cxList == null || cxList.Count < 1)
                    {
                        return;
                    }
                    // All crossings of this cube go to the server in one request through a single
                    // axis descriptor; if none can be built, no responses are set.
                    AxisDescriptor axisDescriptor = CommonUtils.getAxisDescriptor(cxList, cube);
                    if (axisDescriptor == null)
                    {
                        return;
                    }

                    Global.DebugMessage("CDACommentQuery:execute [crossing count:" + cxList.Count + "][formSetID:" + documentID + "][formSetType" + documentType, Global.DebugMessageLevel.Info);
                    CellCommentCrossingsQueryResultDTO cellCommentCrossingsQueryResultDTO = null;
                    try
                    {
                        getCellCommentsByCrossingDPQRequest request = new getCellCommentsByCrossingDPQRequest();
                        request.vcubeId = cube.Id;
                        request.axisDescriptor = axisDescriptor;
                        request.documentId = documentID;
                        request.documentType = documentType;
                        request.dataProtectionQuery = dataProtectionInfo.convertToDPQ();
                        // A failed service call is traced here and not rethrown; execute then
                        // returns early and this cube's lookups get the error value.
                        cellCommentCrossingsQueryResultDTO = spi.getFMExcelService().getCellCommentsByCrossingDPQ(request).cellComments;
                    }
                    catch (Exception ex)
                    {
                        Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                    }

                    if (cellCommentCrossingsQueryResultDTO == null)
                    {
                        Global.DebugMessage("CDACommentQuery:execute CellCommentCrossingsQueryResultDTO is null", Global.DebugMessageLevel.Info);
                        return;
                    }

                    #region NewCode
                    CommentCrossingResponse[] ccrs = new CommentCrossingResponse[crossingRequests.Count];
                    CommentThread commentThread = null;
                    // The code expects the correlation indices in ascending order, with one entry
                    // per returned comment DTO, each giving the crossing that DTO belongs to.
                    int[] crossingCorrelationIndices = cellCommentCrossingsQueryResultDTO.crossingCorrelationIndices;
                    int j = 0;
                
                    for(int i = 0; i < crossingRequests.Count; i++)
                    {
                        // Example: indices {0,0,2} for three crossings give crossing 0 two
                        // threads, crossing 1 one empty thread and crossing 2 one thread.
                        if(j >= crossingCorrelationIndices.Length || crossingCorrelationIndices[j] != i)
                        {
                            ccrs[i] = new CommentCrossingResponse();
                            // A crossing with no comments gets one empty CommentThread instead of
                            // an empty list.
                            ccrs[i].commentThreads.Add(new CommentThread());
                            continue;
                        }

                        ccrs[i] = new CommentCrossingResponse();
                        while(j < crossingCorrelationIndices.Length && crossingCorrelationIndices[j] == i)
                        {
                            commentThread = CDA.toCommentThread(cellCommentCrossingsQueryResultDTO.cellCommentsDTOs[j], cube);
                            ccrs[i].commentThreads.Add(commentThread);   
                            j++;
                        }
                    }
                    setCrossingResponses(ccrs);
                }
                #endregion
                catch (Exception ex)
                {
                    Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
                    // The rethrow sends the failure to the outer execute, which traces it and
                    // stops processing the remaining cubes.
                    throw ex; //Important - Catch block rethrows the exception.
                }
            }
        }
    }

    /// <summary>
    /// Pairs a list of cell comment DTOs with the comment crossing request they belong to.
    /// </summary>
    public class CommentDTOsWithRequest
    {
        public List<CellCommentsDTO> ccDTOList;
        public CDACommentQuery.CommentCrossingRequest ccReq;
        public CommentDTOsWithRequest(List<CellCommentsDTO> ccDTOL, CDACommentQuery.CommentCrossingRequest ccr)
        {
            ccDTOList = ccDTOL;
            ccReq = ccr;
        }
    }


}
