using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// The cube query helpers shared by tables, CDA functions, offline data and write-back: running
    /// a cube query over single dimension axes (SDAs), and moving between flat result indices,
    /// per-axis positions, member ids and tuples. A result is laid out row-major over its axes:
    /// flat index = sum of (position on axis i) * multipliers[i].
    /// </summary>
    public static class BaseQuery
    {
        /// <summary>
        /// Puts the axes in the form the server takes: axes of hierarchies the server does not know
        /// (client hierarchies) are dropped, client-only members are taken out, and axes on the
        /// same hierarchy are merged into one (member order kept, duplicates dropped). Axes left
        /// without members are dropped. The given axes are not changed.
        /// </summary>
        public static SingleDimAxis[] mungeSingleDimAxes(ServerProviderInterface serverProvider, Cube cube, SingleDimAxis[] SDAs, OverrideProviderInterface opi)
        {
            if (SDAs == null)
            {
                return null;
            }
            List<SingleDimAxis> result = new List<SingleDimAxis>();
            Dictionary<string, List<int>> memberIdsByKey = new Dictionary<string, List<int>>();
            foreach (SingleDimAxis sda in SDAs)
            {
                if (sda == null)
                {
                    continue;
                }
                Hierarchy h = getHierarchy(cube, sda);
                if (h != null && !h.isServer())
                {
                    continue;
                }
                string key = sda.dimensionID + Constants.Key_Separator + sda.hierarchyID;
                List<int> memberIds;
                if (!memberIdsByKey.TryGetValue(key, out memberIds))
                {
                    memberIds = new List<int>();
                    memberIdsByKey.Add(key, memberIds);
                    SingleDimAxis munged = new SingleDimAxis();
                    munged.dimensionID = sda.dimensionID;
                    munged.hierarchyID = sda.hierarchyID;
                    int[] excluded = sda.getExcludedMemberIDs();
                    munged.setExcludedMemberIDs(excluded ?? new int[0], true);
                    result.Add(munged);
                }
                int[] ids = sda.getMemberIDs();
                if (ids == null)
                {
                    continue;
                }
                foreach (int id in ids)
                {
                    if (memberIds.Contains(id))
                    {
                        continue;
                    }
                    Member m = (h == null) ? null : h.getMember(id);
                    if (m != null && !m.isServer())
                    {
                        continue;
                    }
                    memberIds.Add(id);
                }
            }
            List<SingleDimAxis> nonEmpty = new List<SingleDimAxis>(result.Count);
            foreach (SingleDimAxis munged in result)
            {
                List<int> memberIds = memberIdsByKey[munged.dimensionID + Constants.Key_Separator + munged.hierarchyID];
                if (memberIds.Count == 0)
                {
                    continue;
                }
                munged.setMemberIDs(memberIds.ToArray(), true);
                nonEmpty.Add(munged);
            }
            return nonEmpty.ToArray();
        }

        /// <summary>
        /// Runs a cube query over the (munged) axes and hands back the result in one form: the
        /// index strings decoded, cell types as knownCellTypes/knownCellTypesIndices, and for an
        /// uncompressed result one error code per cell. resultSDAs are the axes the result is laid
        /// out on. The two strings describe the query for diagnostics: as text, and in the
        /// servlet history form. Null when the query cannot be run or fails.
        /// </summary>
        public static QueryResult execute(ServerProviderInterface serverProvider, Cube cube, SingleDimAxis[] SDAs,
            out SingleDimAxis[] resultSDAs, out string diagnosticsString, out string diagnosticsODCSQueryHistoryString,
            OverrideProviderInterface opi, bool returnCellTypes, bool nonTimeWritableRollUps, bool timeWritableRollUps,
            SupplementalDataProviderInterface supplementalDataProviderInterface = null, bool excludeZeroValues = false)
        {
            resultSDAs = mungeSingleDimAxes(serverProvider, cube, SDAs, opi);
            diagnosticsString = dumpSDAs(cube, resultSDAs);
            diagnosticsODCSQueryHistoryString = dumpSDAsServlet(cube, resultSDAs);
            long startTicks = DateTime.Now.Ticks;
            QueryResult qr = run(serverProvider, cube, resultSDAs, opi, returnCellTypes, nonTimeWritableRollUps, timeWritableRollUps,
                supplementalDataProviderInterface, excludeZeroValues, ref diagnosticsString);
            long endTicks = DateTime.Now.Ticks;
            if (qr != null)
            {
                normalize(qr);
                diagnosticsString = diagnosticsString + Constants.CRLF + dumpORS(qr, false)
                    + Constants.CRLF + dumpTime(qr);
            }
            diagnosticsString = diagnosticsString + Constants.CRLF + dumpTime(startTicks, endTicks) + Constants.CRLF;
            return qr;
        }

        /// <summary>
        /// Runs a cube query over the axes as given and returns the whole grid: one value, one
        /// cell type and one error code per cell (the form offline data is saved from). The out
        /// strings carry the compressed ids of the cube's result and of its writeable fact set.
        /// </summary>
        public static QueryResult executeWithoutMunge(ServerProviderInterface serverProvider, Cube cube, SingleDimAxis[] SDAs,
            out string compressedResultIDs, out string compressedResultGroupIDs, OverrideProviderInterface opi,
            bool returnCellTypes, bool nonTimeWritableRollUps, bool timeWritableRollUps)
        {
            compressedResultIDs = "";
            compressedResultGroupIDs = "";
            if (cube != null)
            {
                int resultId = cube.getResultIdoUnTypedId();
                if (resultId >= 0)
                {
                    compressedResultIDs = CommonUtils.compressIntArrayToString(new int[] { resultId }, 0);
                }
                int factSetId = cube.writeableFactSetID;
                if (factSetId >= 0)
                {
                    compressedResultGroupIDs = CommonUtils.compressIntArrayToString(new int[] { factSetId }, 0);
                }
            }
            string diagnostics = null;
            QueryResult qr = run(serverProvider, cube, SDAs, opi, returnCellTypes, nonTimeWritableRollUps, timeWritableRollUps,
                null, false, ref diagnostics);
            if (qr == null)
            {
                return null;
            }
            normalize(qr);
            toDense(qr);
            return qr;
        }

        private static QueryResult run(ServerProviderInterface serverProvider, Cube cube, SingleDimAxis[] SDAs,
            OverrideProviderInterface opi, bool returnCellTypes, bool nonTimeWritableRollUps, bool timeWritableRollUps,
            SupplementalDataProviderInterface supplementalDataProviderInterface, bool excludeZeroValues, ref string diagnosticsString)
        {
            if (serverProvider == null || cube == null || SDAs == null)
            {
                return null;
            }
            try
            {
                ODCSWebServiceInterface odcs = serverProvider.getQuery(supplementalDataProviderInterface);
                if (odcs == null)
                {
                    return null;
                }
                int formId = -1;
                int formSetId = -1;
                TargetProviderInterface tpi = serverProvider.getTPI();
                if (tpi != null)
                {
                    formId = tpi.getFormId();
                    formSetId = tpi.getFormSetId();
                }
                bool logRequestSet;
                ExcelQueryOptions eqo = serverProvider.getExcelQueryOptions(out logRequestSet, returnCellTypes,
                    (opi == null) ? null : opi.getQueryCellTypeOverride(), null, 0, formId, formSetId, excludeZeroValues);
                eqo.returnCellTypesRollupFormulaInfo = nonTimeWritableRollUps;
                eqo.returnCellTypesTimeRollupFormulaInfo = timeWritableRollUps;

                executeCubeQueryRequest request = new executeCubeQueryRequest();
                request.vcubeId = cube.Id;
                request.axisList = SDAs;
                request.options = eqo;
                request.localeIdList = serverProvider.getLocaleids();
                executeCubeQueryResponse response = odcs.executeCubeQuery(request);
                return (response == null) ? null : response.queryResult;
            }
            catch (Exception ex)
            {
                string message = String.Format(Constants.Query_Error_ExecuteFailed, ex.Message);
                diagnosticsString = diagnosticsString + Constants.CRLF + message + Constants.CRLF;
                Global.DebugMessage(message, Global.DebugMessageLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Decodes, whatever the compressed flag says, the index strings into valuesIndices and
        /// knownCellTypesIndices. A missing string leaves its array as it is.
        /// </summary>
        public static void uncompress(QueryResult qr)
        {
            if (qr == null)
            {
                return;
            }
            if (!String.IsNullOrEmpty(qr.compressedValuesIndices))
            {
                qr.valuesIndices = CommonUtils.uncompressStringToIntArray(qr.compressedValuesIndices);
            }
            if (!String.IsNullOrEmpty(qr.compressedKnownCellTypesIndices))
            {
                qr.knownCellTypesIndices = CommonUtils.uncompressStringToIntArray(qr.compressedKnownCellTypesIndices);
            }
        }

        /// <summary>
        /// Decodes the index strings, gives a result with one cell type per cell (as the local
        /// services build it) the sparse knownCellTypes form ('U' cells left out), and widens
        /// per-NaN error codes of an uncompressed result to one code per cell.
        /// </summary>
        private static void normalize(QueryResult qr)
        {
            uncompress(qr);
            if (!qr.compressed && qr.values != null)
            {
                if (String.IsNullOrEmpty(qr.knownCellTypes) && qr.cellTypes != null && qr.cellTypes.Length == qr.values.Length)
                {
                    StringBuilder types = new StringBuilder();
                    List<int> indices = new List<int>();
                    for (int i = 0; i < qr.cellTypes.Length; i++)
                    {
                        char c = qr.cellTypes[i];
                        if (c != Constants.CELLTYPES_CHAR_UC_UNKNOWN && c != Constants.CELLTYPES_CHAR_LC_UNKNOWN)
                        {
                            types.Append(c);
                            indices.Add(i);
                        }
                    }
                    qr.knownCellTypes = types.ToString();
                    qr.knownCellTypesIndices = indices.ToArray();
                }
                qr.errorCodes = expandErrorCodes(qr.values, qr.errorCodes);
            }
        }

        /// <summary>
        /// Turns a result into the full grid: values, cellTypes and errorCodes with one entry per
        /// cell ('U' for cells without a known type, '\0' for cells without an error).
        /// </summary>
        private static void toDense(QueryResult qr)
        {
            int numCells = 1;
            if (qr.cardinalities != null)
            {
                foreach (int card in qr.cardinalities)
                {
                    numCells *= card;
                }
            }
            if (qr.compressed)
            {
                double[] values = new double[numCells];
                char[] errorCodes = new char[numCells];
                int errors = 0;
                if (qr.valuesIndices != null && qr.values != null)
                {
                    for (int i = 0; i < qr.valuesIndices.Length && i < qr.values.Length; i++)
                    {
                        int index = qr.valuesIndices[i];
                        values[index] = qr.values[i];
                        if (Double.IsNaN(qr.values[i]))
                        {
                            errorCodes[index] = (qr.errorCodes != null && errors < qr.errorCodes.Length) ? qr.errorCodes[errors] : '?';
                            errors++;
                        }
                    }
                }
                qr.values = values;
                qr.errorCodes = new string(errorCodes);
                qr.valuesIndices = null;
                qr.compressedValuesIndices = string.Empty;
                qr.compressed = false;
            }
            char[] cellTypes = new char[numCells];
            for (int i = 0; i < numCells; i++)
            {
                cellTypes[i] = Constants.CELLTYPES_CHAR_UC_UNKNOWN;
            }
            if (!String.IsNullOrEmpty(qr.knownCellTypes) && qr.knownCellTypesIndices != null)
            {
                for (int i = 0; i < qr.knownCellTypes.Length && i < qr.knownCellTypesIndices.Length; i++)
                {
                    cellTypes[qr.knownCellTypesIndices[i]] = qr.knownCellTypes[i];
                }
            }
            else if (qr.cellTypes != null && qr.cellTypes.Length == numCells)
            {
                cellTypes = qr.cellTypes.ToCharArray();
            }
            qr.cellTypes = new string(cellTypes);
        }

        /// <summary>
        /// Gives one error code per value: a NaN value takes the next code of errorCodes (which
        /// hold one code per NaN, in value order; '?' when they run out), any other value '\0'.
        /// Codes that already count one per value are returned as they are.
        /// </summary>
        public static string expandErrorCodes(double[] values, string errorCodes)
        {
            if (values == null)
            {
                return errorCodes ?? string.Empty;
            }
            if (errorCodes != null && errorCodes.Length == values.Length)
            {
                return errorCodes;
            }
            char[] expanded = new char[values.Length];
            int next = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (Double.IsNaN(values[i]))
                {
                    expanded[i] = (errorCodes != null && next < errorCodes.Length) ? errorCodes[next] : '?';
                    next++;
                }
                else
                {
                    expanded[i] = Constants.CELLERRORCODES_CHAR_BSNONE;
                }
            }
            return new string(expanded);
        }

        /// <summary>
        /// Lays a result computed over some of the axes (rawAxisList, each one of axisList) out over
        /// all of axisList: every cell takes the value of the raw cell at its positions on the raw
        /// axes, so the raw values repeat along the axes the raw result does not have. The result
        /// is uncompressed, with one error code and (when the raw result has them) one cell type
        /// per cell.
        /// </summary>
        public static QueryResult expandCube(QueryResult qr, SingleDimAxis[] rawAxisList, SingleDimAxis[] axisList)
        {
            if (qr == null || axisList == null)
            {
                return qr;
            }
            if (rawAxisList == null)
            {
                rawAxisList = new SingleDimAxis[0];
            }
            int[] cardinalities = getCardinalities(axisList);
            int numCells = 1;
            foreach (int card in cardinalities)
            {
                numCells *= card;
            }
            int[] multipliers = CommonUtils.getMultipliers(cardinalities);

            // Position of each raw axis among all axes.
            int[] rawPositions = new int[rawAxisList.Length];
            for (int r = 0; r < rawAxisList.Length; r++)
            {
                rawPositions[r] = -1;
                for (int a = 0; a < axisList.Length && rawPositions[r] < 0; a++)
                {
                    if (ReferenceEquals(axisList[a], rawAxisList[r]))
                    {
                        rawPositions[r] = a;
                    }
                }
                for (int a = 0; a < axisList.Length && rawPositions[r] < 0; a++)
                {
                    if (axisList[a].dimensionID == rawAxisList[r].dimensionID && axisList[a].hierarchyID == rawAxisList[r].hierarchyID)
                    {
                        rawPositions[r] = a;
                    }
                }
            }
            int[] rawMultipliers = qr.multipliers;
            if (rawMultipliers == null || rawMultipliers.Length != rawAxisList.Length)
            {
                rawMultipliers = CommonUtils.getMultipliers(getCardinalities(rawAxisList));
            }

            double[] rawValues = qr.values ?? new double[0];
            string rawErrorCodes = expandErrorCodes(rawValues, qr.errorCodes);
            bool hasCellTypes = qr.cellTypes != null && qr.cellTypes.Length == rawValues.Length && rawValues.Length > 0;

            QueryResult expanded = new QueryResult();
            expanded.cardinalities = cardinalities;
            expanded.multipliers = multipliers;
            expanded.compressed = false;
            expanded.executionTime = qr.executionTime;
            expanded.log = qr.log;
            expanded.compressedKnownCellTypesIndices = string.Empty;
            expanded.compressedValuesIndices = string.Empty;
            expanded.knownCellTypes = string.Empty;
            expanded.values = new double[numCells];
            char[] errorCodes = new char[numCells];
            char[] cellTypes = new char[hasCellTypes ? numCells : 0];
            int[] cubeIndices = new int[axisList.Length];
            for (int cell = 0; cell < numCells; cell++)
            {
                CommonUtils.getCubeIndices(cell, multipliers, cubeIndices);
                int rawIndex = 0;
                for (int r = 0; r < rawPositions.Length; r++)
                {
                    if (rawPositions[r] >= 0)
                    {
                        rawIndex += cubeIndices[rawPositions[r]] * rawMultipliers[r];
                    }
                }
                if (rawIndex < rawValues.Length)
                {
                    expanded.values[cell] = rawValues[rawIndex];
                    errorCodes[cell] = rawErrorCodes[rawIndex];
                    if (hasCellTypes)
                    {
                        cellTypes[cell] = qr.cellTypes[rawIndex];
                    }
                }
                else
                {
                    expanded.values[cell] = Double.NaN;
                    errorCodes[cell] = Constants.CELLERRORCODES_CHAR_NODATAAVAIL;
                    if (hasCellTypes)
                    {
                        cellTypes[cell] = Constants.CELLTYPES_CHAR_UC_UNKNOWN;
                    }
                }
            }
            expanded.errorCodes = new string(errorCodes);
            expanded.cellTypes = new string(cellTypes);
            return expanded;
        }

        /// <summary>
        /// Flat index, in a result laid out on SDAs, of the cell a crossing names, or -1 when the
        /// crossing is not on this grid (one of its members is not on the axis of its dimension).
        /// With checkThatDimsMatch, an axis whose dimension the crossing lacks also gives -1;
        /// otherwise such an axis counts at its first position. indexOfMap caches, per axis, the
        /// position of each member id; it is filled as axes are used.
        /// </summary>
        public static int getIndexWithSDAs(bool checkThatDimsMatch, Cube cube, QueryResult ors, SingleDimAxis[] SDAs, TupleHM[] crossing, Dictionary<SingleDimAxis, Dictionary<int, int>> indexOfMap)
        {
            if (SDAs == null || crossing == null)
            {
                return -1;
            }
            int[] multipliers = (ors != null && ors.multipliers != null && ors.multipliers.Length == SDAs.Length)
                ? ors.multipliers : CommonUtils.getMultipliers(getCardinalities(SDAs));
            int index = 0;
            for (int i = 0; i < SDAs.Length; i++)
            {
                SingleDimAxis sda = SDAs[i];
                TupleHM tuple = null;
                foreach (TupleHM t in crossing)
                {
                    if (t != null && t.hierarchy != null && t.hierarchy.dimensionDTO != null && t.hierarchy.dimensionDTO.ID == sda.dimensionID)
                    {
                        tuple = t;
                        break;
                    }
                }
                if (tuple == null || tuple.member == null)
                {
                    if (checkThatDimsMatch)
                    {
                        return -1;
                    }
                    continue;
                }
                int position = getPosition(sda, tuple.member.Id, indexOfMap);
                if (position < 0)
                {
                    return -1;
                }
                index += position * multipliers[i];
            }
            return index;
        }

        public static int getIndexWithSDAs(Cube cube, QueryResult ors, SingleDimAxis[] SDAs, TupleHM[] crossing, Dictionary<SingleDimAxis, Dictionary<int, int>> indexOfMap)
        {
            return getIndexWithSDAs(false, cube, ors, SDAs, crossing, indexOfMap);
        }

        /// <summary>
        /// Value of the cell a crossing names in a result laid out on SDAs. A crossing off the grid
        /// gives NaN with cell type 'I' (ignored); a cell without a known type gives 'U'.
        /// </summary>
        public static double getValue(Cube cube, QueryResult ors, SingleDimAxis[] SDAs, TupleHM[] crossing, out char cellType, OverrideProviderInterface opi, Dictionary<SingleDimAxis, Dictionary<int, int>> indexOfMap = null)
        {
            cellType = Constants.CELLTYPES_CHAR_UC_UNKNOWN;
            if (ors == null)
            {
                cellType = 'I';
                return Double.NaN;
            }
            if (indexOfMap == null)
            {
                indexOfMap = new Dictionary<SingleDimAxis, Dictionary<int, int>>();
            }
            int index = getIndexWithSDAs(true, cube, ors, SDAs, crossing, indexOfMap);
            if (index < 0)
            {
                cellType = 'I';
                return Double.NaN;
            }
            if (ors.knownCellTypesIndices != null && !String.IsNullOrEmpty(ors.knownCellTypes))
            {
                int k = Array.IndexOf(ors.knownCellTypesIndices, index);
                if (k >= 0 && k < ors.knownCellTypes.Length)
                {
                    cellType = ors.knownCellTypes[k];
                }
            }
            else if (ors.cellTypes != null && index < ors.cellTypes.Length)
            {
                cellType = ors.cellTypes[index];
            }
            if (ors.compressed)
            {
                int v = (ors.valuesIndices == null) ? -1 : Array.IndexOf(ors.valuesIndices, index);
                return (v >= 0 && ors.values != null && v < ors.values.Length) ? ors.values[v] : 0.0;
            }
            return (ors.values != null && index < ors.values.Length) ? ors.values[index] : 0.0;
        }

        /// <summary>
        /// Member id on each axis of the cell at flatIndex. The multipliers (or, when missing, those
        /// of the cardinalities) turn the flat index into positions.
        /// </summary>
        public static int[] getMemberIds(int flatIndex, int[] cardinalities, int[] multipliers, SingleDimAxis[] SDAs)
        {
            if (SDAs == null)
            {
                return new int[0];
            }
            if (multipliers == null || multipliers.Length != SDAs.Length)
            {
                multipliers = CommonUtils.getMultipliers(cardinalities ?? getCardinalities(SDAs));
            }
            int[] positions = CommonUtils.getCubeIndices(flatIndex, multipliers);
            int[] memberIds = new int[SDAs.Length];
            for (int i = 0; i < SDAs.Length; i++)
            {
                memberIds[i] = SDAs[i].getMemberIDs()[positions[i]];
            }
            return memberIds;
        }

        /// <summary>
        /// The tuples of the cell at flatIndex: per axis, the member at its position, with the
        /// cube hierarchy of the axis. Axes whose hierarchy or member the query's cube does not
        /// know are left out.
        /// </summary>
        public static TupleHM[] getTuples(int flatIndex, int[] cardinalities, int[] multipliers, SingleDimAxis[] SDAs, Query query)
        {
            int[] memberIds = getMemberIds(flatIndex, cardinalities, multipliers, SDAs);
            List<TupleHM> tuples = new List<TupleHM>(memberIds.Length);
            Cube cube = (query == null) ? null : query.cube;
            for (int i = 0; i < memberIds.Length; i++)
            {
                Hierarchy h = getHierarchy(cube, SDAs[i]);
                if (h == null)
                {
                    continue;
                }
                Member m = h.getMember(memberIds[i]);
                if (m == null)
                {
                    continue;
                }
                tuples.Add(new TupleHM(m, h));
            }
            return tuples.ToArray();
        }

        /// <summary>
        /// The crossing of the cell at flatIndex of a grid laid out on SDAs.
        /// </summary>
        public static Crossing getCrossing(int flatIndex, SingleDimAxis[] SDAs, Query query)
        {
            int[] cardinalities, multipliers;
            getCardinalitiesAndMultipliers(SDAs, out cardinalities, out multipliers);
            return new Crossing(getTuples(flatIndex, cardinalities, multipliers, SDAs, query), query);
        }

        /// <summary>
        /// Cardinalities (members per axis) and row-major multipliers of the grid laid out on SDAs.
        /// </summary>
        public static void getCardinalitiesAndMultipliers(SingleDimAxis[] SDAs, out int[] cardinalities, out int[] multipliers)
        {
            cardinalities = getCardinalities(SDAs);
            multipliers = CommonUtils.getMultipliers(cardinalities);
        }

        /// <summary>
        /// One flat index per row of tupleIndices (row = one cell, column = position on each
        /// axis).
        /// </summary>
        public static int[] getFlatIndices(int[,] tupleIndices, int[] cardinalities, int[] multipliers)
        {
            if (tupleIndices == null)
            {
                return new int[0];
            }
            if (multipliers == null)
            {
                multipliers = CommonUtils.getMultipliers(cardinalities);
            }
            int numTuples = tupleIndices.GetLength(0);
            int numAxes = Math.Min(tupleIndices.GetLength(1), multipliers.Length);
            int[] flatIndices = new int[numTuples];
            for (int t = 0; t < numTuples; t++)
            {
                int index = 0;
                for (int a = 0; a < numAxes; a++)
                {
                    index += tupleIndices[t, a] * multipliers[a];
                }
                flatIndices[t] = index;
            }
            return flatIndices;
        }

        /// <summary>
        /// Text of a result for the diagnostics: cardinalities, multipliers and the first values
        /// (with error codes, and with all is true also the cell types).
        /// </summary>
        public static string dumpORS(QueryResult qr, bool all)
        {
            if (qr == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(Constants.Query_Info_ORS_Cardinalities);
            sb.Append(join(qr.cardinalities, int.MaxValue));
            sb.Append(Constants.Query_Info_ORS_Multipliers);
            sb.Append(join(qr.multipliers, int.MaxValue));
            sb.Append(String.Format(Constants.Query_Info_ORS_Values, Constants.Query_Info_ORS_Values_Limit));
            if (qr.values != null)
            {
                int limit = Math.Min(qr.values.Length, Constants.Query_Info_ORS_Values_Limit);
                for (int i = 0; i < limit; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }
                    if (qr.compressed && qr.valuesIndices != null && i < qr.valuesIndices.Length)
                    {
                        sb.Append('[').Append(qr.valuesIndices[i].ToString(CultureInfo.InvariantCulture)).Append("]=");
                    }
                    sb.Append(qr.values[i].ToString(CultureInfo.InvariantCulture));
                }
            }
            if (!String.IsNullOrEmpty(qr.errorCodes))
            {
                sb.Append(Constants.CRLF).Append("\tError codes: ");
                sb.Append(qr.errorCodes.Length > Constants.Query_Info_ORS_Values_Limit ? qr.errorCodes.Substring(0, Constants.Query_Info_ORS_Values_Limit) : qr.errorCodes);
            }
            if (all)
            {
                string types = !String.IsNullOrEmpty(qr.knownCellTypes) ? qr.knownCellTypes : qr.cellTypes;
                if (!String.IsNullOrEmpty(types))
                {
                    sb.Append(Constants.CRLF).Append("\tCell types: ");
                    sb.Append(types.Length > Constants.Query_Info_ORS_Values_Limit ? types.Substring(0, Constants.Query_Info_ORS_Values_Limit) : types);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The time the server reports for the query (its executionTime, in milliseconds).
        /// </summary>
        public static string dumpTime(QueryResult qr)
        {
            if (qr == null)
            {
                return string.Empty;
            }
            double seconds = Convert.ToDouble(qr.executionTime) / 1000.0;
            return String.Format(CultureInfo.InvariantCulture, Constants.Query_Info_Time_Server, seconds);
        }

        /// <summary>
        /// The time taken between two DateTime tick counts, SOAP call included.
        /// </summary>
        public static string dumpTime(long startTicks, long endTicks)
        {
            double seconds = (double)(endTicks - startTicks) / TimeSpan.TicksPerSecond;
            return String.Format(CultureInfo.InvariantCulture, Constants.Query_Info_Time, seconds);
        }

        private static string dumpSDAs(Cube cube, SingleDimAxis[] SDAs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format(Constants.Query_Info_SDAs_Cube, (cube == null) ? "" : cube.Code));
            if (SDAs != null)
            {
                foreach (SingleDimAxis sda in SDAs)
                {
                    Hierarchy h = getHierarchy(cube, sda);
                    sb.Append(String.Format(Constants.Query_Info_SDAs_DHM,
                        (h == null) ? sda.dimensionID.ToString(CultureInfo.InvariantCulture) : h.dimensionTypeCode,
                        (h == null) ? sda.hierarchyID.ToString(CultureInfo.InvariantCulture) : h.Code,
                        Constants.Query_Info_ORS_Members_Limit));
                    sb.Append(joinMembers(h, sda.getMemberIDs(), false));
                    int[] excluded = sda.getExcludedMemberIDs();
                    if (excluded != null && excluded.Length > 0)
                    {
                        sb.Append(", ").Append(joinMembers(h, excluded, true));
                    }
                    sb.Append(Constants.CRLF);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The query in the servlet's history form: a header line for the cube, one line per axis
        /// (dimension, hierarchy, member codes) and the history note.
        /// </summary>
        private static string dumpSDAsServlet(Cube cube, SingleDimAxis[] SDAs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format(Constants.Query_Info_SDAs_Servlet_Cube, (cube == null) ? "" : cube.Code, (SDAs == null) ? 0 : SDAs.Length));
            sb.Append(Constants.CRLF);
            if (SDAs != null)
            {
                foreach (SingleDimAxis sda in SDAs)
                {
                    Hierarchy h = getHierarchy(cube, sda);
                    List<string> codes = new List<string>();
                    int[] ids = sda.getMemberIDs();
                    if (ids != null)
                    {
                        foreach (int id in ids)
                        {
                            Member m = (h == null) ? null : h.getMember(id);
                            codes.Add((m == null) ? id.ToString(CultureInfo.InvariantCulture) : m.Code);
                        }
                    }
                    string dimension = (h == null) ? sda.dimensionID.ToString(CultureInfo.InvariantCulture) : h.dimensionTypeCode;
                    if (h != null && h.dimensionTypeRole == Constants.DimTypeRole_Frequency)
                    {
                        dimension = String.Format(Constants.Query_Info_SDAs_Servlet_Frequency, dimension);
                    }
                    sb.Append(String.Format(Constants.Query_Info_SDAs_Servlet_DHM, dimension,
                        (h == null) ? sda.hierarchyID.ToString(CultureInfo.InvariantCulture) : h.Code, String.Join(" ", codes.ToArray())));
                    sb.Append(Constants.CRLF);
                }
            }
            sb.Append(Constants.Query_Info_SDAs_Servlet_History);
            return sb.ToString();
        }

        private static string joinMembers(Hierarchy h, int[] ids, bool excluded)
        {
            if (ids == null)
            {
                return string.Empty;
            }
            List<string> parts = new List<string>();
            int limit = Math.Min(ids.Length, Constants.Query_Info_ORS_Members_Limit);
            for (int i = 0; i < limit; i++)
            {
                Member m = (h == null) ? null : h.getMember(ids[i]);
                string text = (m == null) ? ids[i].ToString(CultureInfo.InvariantCulture) : m.Code;
                if (m != null && h.dimensionTypeRole == Constants.DimTypeRole_Frequency)
                {
                    text = String.Format(Constants.Query_Info_SDAs_Frequency, text);
                }
                parts.Add(excluded ? String.Format(Constants.Query_Info_SDAs_Excluded, text) : text);
            }
            return String.Join(", ", parts.ToArray());
        }

        private static string join(int[] numbers, int limit)
        {
            if (numbers == null)
            {
                return string.Empty;
            }
            List<string> parts = new List<string>();
            for (int i = 0; i < numbers.Length && i < limit; i++)
            {
                parts.Add(numbers[i].ToString(CultureInfo.InvariantCulture));
            }
            return String.Join(", ", parts.ToArray());
        }

        private static int[] getCardinalities(SingleDimAxis[] SDAs)
        {
            if (SDAs == null)
            {
                return new int[0];
            }
            int[] cardinalities = new int[SDAs.Length];
            for (int i = 0; i < SDAs.Length; i++)
            {
                int[] ids = SDAs[i].getMemberIDs();
                cardinalities[i] = (ids == null) ? 0 : ids.Length;
            }
            return cardinalities;
        }

        private static int getPosition(SingleDimAxis sda, int memberId, Dictionary<SingleDimAxis, Dictionary<int, int>> indexOfMap)
        {
            Dictionary<int, int> positions = null;
            if (indexOfMap == null || !indexOfMap.TryGetValue(sda, out positions))
            {
                int[] ids = sda.getMemberIDs() ?? new int[0];
                positions = new Dictionary<int, int>(ids.Length);
                for (int p = 0; p < ids.Length; p++)
                {
                    if (!positions.ContainsKey(ids[p]))
                    {
                        positions.Add(ids[p], p);
                    }
                }
                if (indexOfMap != null)
                {
                    indexOfMap[sda] = positions;
                }
            }
            int position;
            return positions.TryGetValue(memberId, out position) ? position : -1;
        }

        /// <summary>
        /// The cube hierarchy of an axis: matched on dimension and hierarchy id, else on the
        /// dimension alone.
        /// </summary>
        private static Hierarchy getHierarchy(Cube cube, SingleDimAxis sda)
        {
            if (cube == null || sda == null || cube.hierarchies == null)
            {
                return null;
            }
            Hierarchy byDimension = null;
            foreach (Hierarchy h in cube.hierarchies)
            {
                if (h == null || h.dimensionDTO == null || h.dimensionDTO.ID != sda.dimensionID)
                {
                    continue;
                }
                if (h.Id == sda.hierarchyID)
                {
                    return h;
                }
                if (byDimension == null)
                {
                    byDimension = h;
                }
            }
            return byDimension;
        }
    }
}
