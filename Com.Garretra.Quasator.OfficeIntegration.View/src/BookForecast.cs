/*
 * Describes a forecast request as a set of parts: global report settings, plus time, analysis,
 * driver, by and slicer parts that each name a dimension type and a member display mode. Every
 * part derives from BaseBookForecastType, which resolves the dimension type to a hierarchy of the
 * table's cube. Each part overrides isValid to check its member codes against that hierarchy, and
 * any exception becomes false. The by and slicer parts also bind their query hierarchy to the
 * table's query. The by part replaces its member list with the writeable members only, so
 * validating it changes its state.
 */
using System;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using DisplayMode = Com.Garretra.Quasator.OfficeIntegration.Model.MetaDataEntity.DisplayMode;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
		/// <summary>
		/// Plain container with public fields. The six-argument constructor stores the given
		/// objects and lists by reference, and the parameterless one leaves every field null.
		/// </summary>
		public class BookForecast
        {
            public BookForecastGlobal bfGlobal;
            public BookForecastAnalysis bfAnalysis;
            public BookForecastBusDriver bfBusDriver;
            public List<BookForecastBy> bfBys;
            public List<BookForecastSlicer> bfSlicers;
            public BookForecastTime bfTime;

            public BookForecast()
            { }

            public BookForecast(BookForecastGlobal bfglobal, BookForecastAnalysis bfanalysis, BookForecastBusDriver bfbd, List<BookForecastBy> bfbys, List<BookForecastSlicer> bfss, BookForecastTime bft)
            { 
				bfGlobal=bfglobal; 
				bfAnalysis=bfanalysis;
				bfBusDriver=bfbd;
				bfBys=bfbys;
				bfSlicers=bfss;
				bfTime=bft;
			}
        }

        public class BookForecastGlobal
        {
            bool _includeConfidenceValues;
            /// <summary>
            /// Defaults to true, and the two string settings default to empty rather than null. An
            /// instance made with the parameterless constructor therefore already has these values.
            /// </summary>
            bool _reuseModel = true;
            ReportFormatEnum _reportFormat;
            string _reportLocation = "";
            string _reportName = "";
            
            public BookForecastGlobal()
            { }

            public BookForecastGlobal(bool includeConfidenceValues, bool reuseModel, ReportFormatEnum reportFormat, string reportLocation, string reportName)
            {
                _includeConfidenceValues = includeConfidenceValues;
                _reuseModel = reuseModel;
                _reportFormat = reportFormat;
                _reportLocation = reportLocation;
                _reportName = reportName;
            }

            public bool IncludeConfidenceValues
            {
                get { return _includeConfidenceValues; }
                set { _includeConfidenceValues = value; }
            }

            public bool ReuseModel
            {
                get { return _reuseModel; }
                set { _reuseModel = value; }
            }

            public ReportFormatEnum ReportFormat
            {
                get { return _reportFormat; }
                set { _reportFormat = value; }
            }

            public string ReportLocation
            {
                get { return _reportLocation; }
                set { _reportLocation = value; }
            }

            public string ReportName
            {
                get { return _reportName; }
                set { _reportName = value; }
            }
        }
        /// <summary>
        /// Shared base of the forecast parts. _dimTypeCode selects the hierarchy of the table's
        /// cube that the part works on, and _memMode controls how member display strings are built.
        /// </summary>
        public class BaseBookForecastType
        {
            protected string _dimTypeCode;
            protected DisplayMode _memMode;

            public BaseBookForecastType()
            { }

            public BaseBookForecastType(string dimTypeCode, DisplayMode memMode)
            {
                _dimTypeCode = dimTypeCode;
                _memMode = memMode;
            }

            public string DimTypeCode
            {
                get { return _dimTypeCode; }
                set { _dimTypeCode = value; }
            }

            /// <summary>
            /// The base version reports a part as invalid; each subclass overrides it with its own
            /// checks.
            /// </summary>
            public virtual bool isValid(Table table, Query query)
            {
                return false;
            }

            public DisplayMode MemMode
            {
                get { return _memMode; }
                set { _memMode = value; }
            }

            /// <summary>
            /// Returns null for a null table, or when the cube has no hierarchy for this dimension
            /// type. Otherwise it returns the code of that hierarchy's dimension.
            /// </summary>
            public string getDimensionCode(Table table)
            {
                if (table == null)
                {
                    return null;
                }
                Hierarchy hierarchy = table.getCube().getHierarchyByDimensionType(this._dimTypeCode);
                if (hierarchy == null)
                {
                    return null;
                }
                return hierarchy.dimensionDTO.code;
            }

            /// <summary>
            /// Returns an empty string, not null, for a null table or a missing hierarchy. memCode
            /// must resolve to a member of the hierarchy, because the result of getMember is used
            /// directly to build the display string with this part's display mode.
            /// </summary>
            public string getMemberDisplayString(Table table, string memCode)
            {
                if (table == null)
                {
                    return "";
                }
                Hierarchy hierarchy = table.getCube().getHierarchyByDimensionType(this._dimTypeCode);
                if (hierarchy == null)
                {
                    return "";
                }
                return hierarchy.getMember(memCode).getDisplayString(this._memMode, false);
            }

            /// <summary>
            /// Returns null for a null table but an empty string for a missing hierarchy. The
            /// dimension label uses the table's own display mode, not _memMode.
            /// </summary>
            public string getDimensionString(Table table)
            {
                if (table == null)
                {
                    return null;
                }
                Hierarchy hierarchy = table.getCube().getHierarchyByDimensionType(this._dimTypeCode);
                if (hierarchy == null)
                {
                    return "";
                }
                return hierarchy.getDimensionDisplayString(table.dimDisplayModeEnum);
            }

            /// <summary>
            /// Looks up this part's hierarchy in the table's cube, then asks the query for its
            /// query hierarchy by that hierarchy's dimension type id. Returns null for a null table
            /// or a null query. The by and slicer parts call it inside try blocks, so an exception
            /// here makes them report invalid.
            /// </summary>
            public QueryHierarchy getTableQueryHierarchy(Table table, Query query)
            {
                if (table == null)
                {
                    return null;
                }
                Hierarchy hierarchy = table.getCube().getHierarchyByDimensionType(this._dimTypeCode);
                if (query == null)
                {
                    return null;
                }
                return query.getQueryHierarchy(hierarchy.dimensionTypeId);
            }
        }

        /// <summary>
        /// Time part: a historical start member, a start member and a final member of the time
        /// hierarchy, plus an interval count.
        /// </summary>
        public class BookForecastTime : BaseBookForecastType
        {
            private string _historicalStartMember;
            private string _startMember;
            private string _finalMember;
            private decimal _intervals;

            public BookForecastTime() { }

            public BookForecastTime(string dimTypeCode, DisplayMode memMode, string historicalStartMem, string startMember, string finalMember, decimal intervals)
                : base(dimTypeCode, memMode) 
            {
                _historicalStartMember = historicalStartMem;
                _startMember = startMember;
                _finalMember = finalMember;
                _intervals = intervals;
            }

            public string HistoricalStartMember
            {
                get { return _historicalStartMember; }
                set { _historicalStartMember = value; }
            }

            public string StartMember
            {
                get { return _startMember; }
                set { _startMember = value; }
            }

            public string FinalMember
            {
                get { return _finalMember; }
                set { _finalMember = value; }
            }

            public decimal Intervals
            {
                get { return _intervals; }
                set { _intervals = value; }
            }
            
            /// <summary>
            /// Checks in this order: table, time hierarchy, start member, interval count,
            /// historical start member, final member. The first failure returns false, and any
            /// exception also gives false. Only negative intervals are rejected, so 0 passes. For
            /// example, -1 fails at the interval check even when all three members exist.
            /// </summary>
            public override bool isValid(Table table, Query query)
            {
                try
                {
                    if (table == null)
                    {
                        return false;
                    }
                    Hierarchy timeHierarchy = table.getCube().getHierarchyByDimensionType(_dimTypeCode);
                    if (timeHierarchy == null)
                    {
                        return false;
                    }
                    //check start member
                    if (timeHierarchy.getMember(_startMember) == null)
                    {
                        return false;
                    }
                    //check interval
                    if (decimal.Compare(_intervals, decimal.Zero) < 0)
                    {
                        return false;
                    }
                    //check historical Start Member
                    if (timeHierarchy.getMember(_historicalStartMember) == null)
                    {
                        return false;
                    }
                    //check final member
                    if (timeHierarchy.getMember(_finalMember) == null)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Analysis part naming a historical member, a forecast member, upper and lower confidence
        /// members, and a confidence value.
        /// </summary>
        public class BookForecastAnalysis : BaseBookForecastType
        {
            private string _historicalMember;
            private string _forecastMember;
            private string _upperConfidenceMember;
            private string _lowerConfidenceMember;
            private decimal _confidence;

            public BookForecastAnalysis()
            {
            }

            public BookForecastAnalysis(string dimTypeCode, DisplayMode memMode, string historicalMember, string forecastMember, string upperConfidenceMember, string lowerConfidenceMember, decimal confidence)
                : base(dimTypeCode, memMode)
            {
                _historicalMember = historicalMember;
                _forecastMember = forecastMember;
                _upperConfidenceMember = upperConfidenceMember;
                _lowerConfidenceMember = lowerConfidenceMember;
                _confidence = confidence;
            }

            public string HistoricalMember
            {
                get { return _historicalMember; }
                set { _historicalMember = value; }
            }

            public string ForecastMember
            {
                get { return _forecastMember; }
                set { _forecastMember = value; }
            }

            public string UpperConfidenceMember
            {
                get { return _upperConfidenceMember; }
                set { _upperConfidenceMember = value; }
            }

            public string LowerConfidenceMember
            {
                get { return _lowerConfidenceMember; }
                set { _lowerConfidenceMember = value; }
            }

            public decimal Confidence
            {
                get { return _confidence; }
                set { _confidence = value; }
            }

            /// <summary>
            /// Only the forecast and historical members must exist in the hierarchy; the confidence
            /// members and the confidence value are not checked here. Any exception gives false.
            /// </summary>
            public override bool isValid(Table table, Query query)
            {
                try
                {
                    if (table == null)
                    {
                        return false;
                    }
                    Hierarchy accountHierarchy = table.getCube().getHierarchyByDimensionType(_dimTypeCode);
                    if (accountHierarchy == null)
                    {
                        return false;
                    }
                    //check forecast Member
                    if (accountHierarchy.getMember(_forecastMember) == null)
                    {
                        return false;
                    }
                    //check historical Member
                    if (accountHierarchy.getMember(_historicalMember) == null)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Part holding a list of forecast members, a list of predictor members, and a data source
        /// string with a localized variant.
        /// </summary>
        public class BookForecastBusDriver: BaseBookForecastType
        {
            List<string> _forecastMembers;
            List<string> _predictorMembers;
            string _datasource;
            string _datasourceLocalized;

            public BookForecastBusDriver() { }

            public BookForecastBusDriver(string dimTypeCode, DisplayMode memMode, List<string> forecastMembers, List<string> predictorMembers, string datasource, string datasourceLocalized)
                : base(dimTypeCode, memMode)
            {
                _forecastMembers = forecastMembers;
                _predictorMembers = predictorMembers;
                _datasource = datasource;
                _datasourceLocalized = datasourceLocalized;
            }


            public List<string> ForecastMembers
            {
                get { return _forecastMembers; }
                set { _forecastMembers = value; }
            }

            public List<string> PredictorMembers
            {
                get { return _predictorMembers; }
                set { _predictorMembers = value; }
            }

            public string Datasource
            {
                get { return _datasource; }
                set { _datasource = value; }
            }

            public string DatasourceLocalized
            {
                get { return _datasourceLocalized; }
                set { _datasourceLocalized = value; }
            }

            /// <summary>
            /// Forecast members are required: a null or empty list returns false, and so does any
            /// code that getMember cannot find. Predictor members are optional, so a null or empty
            /// list passes, but each listed code must exist. For example, forecast F1 with null
            /// predictors is valid if F1 exists; an empty forecast list is invalid whatever the
            /// predictors are.
            /// </summary>
            public override bool isValid(Table table, Query query)
            {
                try
                {
                    if (table == null)
                    {
                        return false;
                    }
                    Hierarchy busDriverHierarchy = table.getCube().getHierarchyByDimensionType(_dimTypeCode);
                    if (busDriverHierarchy == null)
                    {
                        return false;
                    }

                    //check forecast Member(s)
                    if (_forecastMembers != null && _forecastMembers.Count > 0)
                    {
                        foreach (string forecastMember in _forecastMembers)
                        {
                            if (busDriverHierarchy.getMember(forecastMember) == null)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    //check predictor members
                    if (_predictorMembers != null && _predictorMembers.Count > 0)
                    {
                        foreach (string member in _predictorMembers)
                        {
                            if (busDriverHierarchy.getMember(member) == null)
                            {
                                return false;
                            }
                        }
                    }

                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        

        /// <summary>
        /// By part: a list of member codes plus a QueryHierarchy that validation binds to the
        /// table's query.
        /// </summary>
        public class BookForecastBy : BaseBookForecastType
        {
            public BookForecastBy() { }

            public BookForecastBy(string dimTypeCode, DisplayMode memMode, List<string> members, QueryHierarchy qh)
                : base(dimTypeCode, memMode) 
            { 
                _members = members;
                _queryHierarchy = qh;
            }

            List<string> _members;
            public List<string> Members
            {
                get { return _members; }
                set { _members = value; }
            }

            QueryHierarchy _queryHierarchy;
            public QueryHierarchy QHierarchy
            {
                get { return _queryHierarchy; }
                set { _queryHierarchy = value; }
            }

            /// <summary>
            /// Returns true only when all of these hold: the query hierarchy exists, it has
            /// members, it yields navigable members in the table's query, and at least one listed
            /// member survives updateMembers. It has side effects: it sets hierarchyOverride on
            /// _queryHierarchy and replaces _members with the filtered list. That list may be
            /// shorter or null, and later reads of Members see it.
            /// </summary>
            public override bool isValid(Table table, Query query)
            {
                try
                {
                    if (_queryHierarchy == null)
                    {
                        return false;
                    }
                    if (table == null)
                    {
                        return false;
                    }
                    QueryHierarchy tqh = getTableQueryHierarchy(table, query);
                    if (tqh == null)
                    {
                        return false;
                    }
                    // The override is set before the members check and before the basic query is
                    // built, so it stays set even when validation then fails.
                    _queryHierarchy.hierarchyOverride = tqh.getMainBlockDisplayHierarchy(table.getCube(), query);
                    if (_queryHierarchy.members == null)
                    {
                        return false;
                    }
                    Member[][] navMem = null;
                    // Builds a query around this hierarchy on the table's cube. The navigable
                    // members are read from that query, and only the first row of the result is
                    // inspected below.
                    Query basicQ = QueryHierarchy.attachBasicQuery(_queryHierarchy, table.getCube(), tqh.getMainBlockDisplayHierarchy(table.getCube(), query));
                    navMem = _queryHierarchy.getNavigableMembers(basicQ.cube, basicQ);
                    if (navMem == null || navMem.Length == 0 || navMem[0] == null || navMem[0].Length == 0)
                    {
                        // Logging has its own try block, so failing to find the hierarchy or to
                        // write the message still ends in a plain false.
                        try
                        {
                            Hierarchy byHierarchy = table.getCube().getHierarchyByDimensionType(this._dimTypeCode);
                            Global.DebugMessage("Processing By Var. No Navigable members available for hierarchy: " + byHierarchy.dimensionDTO.code, Global.DebugMessageLevel.Warn);
                        }
                        catch
                        {
                        }
                        return false;
                    }
                    updateMembers(table.getCube(), table, query);
                    if ((_members != null) && _members.Count > 0)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
                return false;
            }

            /// <summary>
            /// Fetches ids and display strings for all codes in one call, then keeps the codes that
            /// resolve to a member and filters them through updateMembersWriteable. Example: with
            /// codes A, B and C where B is unknown, members A and C remain. If A is a writable
            /// roll-up member and table.nonTimeRollUpWritable is false, _members ends as just C.
            /// </summary>
            private void updateMembers(Cube cube, Table table, Query query)
            {
                List<Member> goodMems = new List<Member>();
                Hierarchy hierarchy = cube.getHierarchyByDimensionType(_dimTypeCode);
                if (hierarchy == null)
                {
                    return;
                }
                // With no hierarchy or no members, the list is left untouched, and isValid then
                // returns false for a null or empty list.
                if (_members == null || _members.Count < 1)
                {
                    return;
                }
                hierarchy.fetchMemberIdsAndStrings(this._members.ToArray(), DisplayMode.OCTX);
                for (int j = 0; j < _members.Count; j++)
                {
                    Member newMem = hierarchy.getMember(this._members[j]);
                    if (newMem != null)
                    {
                        goodMems.Add(newMem);
                    }
                }
                // If no code resolved, goodMems is empty and updateMembersWriteable returns null,
                // which isValid treats as invalid.
                _members = updateMembersWriteable(goodMems.ToArray(), hierarchy, table, query);//get rid of non-writeable
            }

            /// <summary>
            /// Keeps plain Writeable members, keeps WritableRollUpMember members only when
            /// table.nonTimeRollUpWritable is true, and drops every other writeability. Returns
            /// null for a null or empty member array or a null query. Otherwise it returns a list,
            /// which is empty when nothing qualifies.
            /// </summary>
            public List<string> updateMembersWriteable(Member[] ms, Hierarchy hierarchy, Table table, Query query)
            {
                List<string> newMems = new List<string>();
                if (ms == null || ms.Length == 0)
                {
                    return null;
                }
                if (query == null)
                {
                    return null;
                }
                foreach (Member m in ms)
                {
                    Constants.MemberWriteability mw = query.getMemberWriteability(hierarchy, m,true);
                    if (mw == Constants.MemberWriteability.WritableRollUpMember)
                    {
                        if (table.nonTimeRollUpWritable)
                        {
                            newMems.Add(m.Code);
                        }
                    }
                    else if (mw == Constants.MemberWriteability.Writeable)
                    {
                        newMems.Add(m.Code);
                    }
                }
                return newMems;
            }
        }

        /// <summary>
        /// Slicer part: a member list and a QueryHierarchy, validated either against a table's
        /// query or directly against a query's default members.
        /// </summary>
        public class BookForecastSlicer : BaseBookForecastType
        {
            public BookForecastSlicer()
            {
            }

            public BookForecastSlicer(string dimTypeCode, DisplayMode memMode, List<string> members, QueryHierarchy qh)
                : base(dimTypeCode, memMode)
            {
                _members = members;
                _queryHierarchy = qh;
            }

            protected List<string> _members;
            public List<string> Members
            {
                get { return _members; }
                set { _members = value; }
            }

            protected QueryHierarchy _queryHierarchy;
            public QueryHierarchy QHierarchy
            {
                get { return _queryHierarchy; }
                set { _queryHierarchy = value; }
            }

            /// <summary>
            /// Unlike the by part, it only needs navigable members to exist; the member list is
            /// neither required nor filtered. It still sets hierarchyOverride on _queryHierarchy as
            /// a side effect, and any exception gives false.
            /// </summary>
            public override bool isValid(Table table, Query query)
            {
                try
                {
                    if (_queryHierarchy == null)
                    {
                        return false;
                    }
                    if (table == null)
                    {
                        return false;
                    }
                    QueryHierarchy tqh = getTableQueryHierarchy(table, query);
                    if (tqh == null)
                    {
                        return false;
                    }
                    _queryHierarchy.hierarchyOverride = tqh.getMainBlockDisplayHierarchy(table.getCube(), query);
                    if (_queryHierarchy.members == null)
                    {
                        return false;
                    }
                    Member[][] navMem = null;
                    Query basicQ = QueryHierarchy.attachBasicQuery(_queryHierarchy, table.getCube(), tqh.getMainBlockDisplayHierarchy(table.getCube(), query));
                    navMem = _queryHierarchy.getNavigableMembers(basicQ.cube, basicQ);
                    if (navMem == null || navMem.Length == 0 || navMem[0] == null || navMem[0].Length == 0)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Validates without a table. _members must hold exactly two codes: the first must
            /// equal the query's read default member for h's dimension type, and the second its
            /// write default member. Example: members M1, M2 with read default M1 and write default
            /// M2 pass; M2, M1 fail, as does a list of one or three codes. Any exception, such as
            /// from a null query or h, gives false.
            /// </summary>
            public bool isValidNonTable(Query query, Hierarchy h)
            {
                try
                {
                    if (_queryHierarchy == null)
                    {
                        return false;
                    }
                    if (_members == null || _members.Count != 2)
                    {
                        return false;
                    }
                    string readDefCode = query.getReadDefaultMember(h.dimensionTypeId).Code;
                    string writeDefCode = query.getWriteDefaultMember(h.dimensionTypeId).Code;
                    if (readDefCode.CompareTo(_members[0]) != 0)
                    {
                        return false;
                    }
                    if (writeDefCode.CompareTo(_members[1]) != 0)
                    {
                        return false;
                    }
                    
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

}
