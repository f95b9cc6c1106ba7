using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// A Table is the  in-memory representation of an Excel spreadsheet. It contains a list of cell
    /// and style elements that define the spreadsheet. It can generate Excel XML from those cells and
    /// styles, and it can generate a list of cells and styles from any Epm Sml XML. It also contains
    /// the drill actions and information required to generate a query and retrieve values from the
    /// server for a spreadsheet.
    /// </summary>
    public partial class Table : View, ClientCalculatedMemberInterface, Model.SortInterface, Model.FilterInterface, TableInformationInterface
    {
        private static bool _prequeryFiltering = true;
        private static bool _prequeryVisibilityRuleFiltering = true;

        // Set this flag to true to default to using the getVisibleMembers API when subsetting axes. Ultimately it should be just a direct
        // part of the workflow, but due to time constraints and risk, it is at this moment a flag/conditionally applied.
        private static bool _subsetAxesByVisibleMembersAPI = true;

        public enum TableActionType { standardupdate, slicerchange, TableAction_None };

        public static Dictionary<String, String> refreshedLinkedTables = new Dictionary<string, string>();

        public enum FilterLocations
        {
            Rows,
            Columns,
            RowsAndColumns,
            None
        }

        public enum FilterValues
        {
            NaN,
            Zeros,
            NaNAndZeros,
            None,
            Default
        }

        public enum CreditsDebitsDisplay
        {
            Default,
            Positive,
            Negative
        }

        private enum GraphConnection
        {
            NotConnected,
            Identity,
            ConnectedAdjacent,
            ConnectedNotAdjacent
        }


        /// <summary>
        /// Holds one flag per row and one per column, marking which body rows and columns are
        /// filtered by protection.
        /// </summary>
        private class TableAxesFilterResult
        {
            public bool[] rowIsFilteredProtectionMap { get; private set; }
            public bool[] columnIsFilteredProtectionMap { get; private set; }

            public TableAxesFilterResult(bool[] rowIsFilteredProtectionMap, bool[] columnIsFilteredProtectionMap)
            {
                this.rowIsFilteredProtectionMap = rowIsFilteredProtectionMap;
                this.columnIsFilteredProtectionMap = columnIsFilteredProtectionMap;
            }
        }

        /// <summary>
        /// TableQueryVersion computes and caches the query version of the table container member variable.
        /// The query version is a number used internally to determine whether a query is new or already
        /// exists in the query library.  When the interop layer detects a query that already exists,
        /// it will reuse the old query instead of sending a new query to the server.
        /// </summary>
        public class TableQueryVersion : IVersion
        {
            public Table table;
            [XmlIgnore]
            public Int32 currentVersion { get { return getCurrentVersion(); } }

            public TableQueryVersion(Table table)
            {
                this.table = table;
            }

            /// <summary>
            /// Explicitly computes and returns the query version.
            /// </summary>
            /// <returns></returns>
            private Int32  getCurrentVersion()
            {
                Boolean newVersion = false;
                Model.Query query = table.getQuery();
                // A missing query, missing metadata version, or metadata tied to a different query
                // forces a new version, so a stale query is never reused.
                if ((table._queryMetadataVersion == null) || (query == null) || (table._queryMetadataVersion.obj.query != query))
                {
                    Global.DebugMessage("Either the Table's Query or the QueryMetadataVersion is missing, or they don't match.  This should not happen!", Global.DebugMessageLevel.Warn);
                    newVersion = true;
                }
                else if (table._queryMetadataVersion.update())
                {
                    newVersion = true;
                }
                if (newVersion)
                {
                    // newQueryVersion updates _queryVersion, which is then returned; when nothing
                    // changed the cached number is returned unchanged.
                    table.newQueryVersion();
                }
                return table._queryVersion;
            }
        }

        /// <summary>
        /// RefreshBundle class holds information that is pertinent to the process of doing a table refresh.
        /// </summary>
        private class RefreshBundle
        {
            public int rows;             // number of rows in the table body.
            public int columns;          // number of columns in the table body.
            public bool ignoreRowFilter;
            public bool ignoreColumnFilter;
            public Chunk dataChunk;
            /// <summary>
            /// Indexed by table body row position, so its length is expected to equal rows.
            /// </summary>
            public bool[] frowsA;        // filtered rows array maps table body rows into frowsA index.
            public bool[] fcolsA;        // filtered columns array maps table body columns into fcolsA index.
        }

        public class MemberStyleBundle
        {
            public string styleName;
            public Member[] members;  //list of members which will share this style
        }

        // Used to sort things such that we can add calculated members in the right order.
        public class CalculatedMemberBundle
        {
            public CalculatedMember cm;
            public int hidx;
            public int[] midxs;
            public int[] fmidxs;
            public QueryChunk qc;
            public int priority;
        }

        /// <summary>
        /// Returns the members whose protection-map cell has any bit of the bitmask set, one query
        /// cell per member on the row axis against a single fixed crossing on the columns. Returns
        /// null, not an empty array, when members, fixedDimensionTypeIds or fixedMembers is null or
        /// empty.
        /// </summary>
        private Member[] getMembersContainingBitmask(int bitmask, int dimensionTypeId, Member[] members, int[] fixedDimensionTypeIds, Member[] fixedMembers, bool useOnlyInputDimensions = false)
        {
            if (members.isNullOrEmpty() || fixedDimensionTypeIds.isNullOrEmpty() || fixedMembers.isNullOrEmpty()) return null;

            SliceDescriptor sliceDescriptor = getSliceDescriptor(null);
            Cube cube = getQuery().cube;

            // With only input dimensions, the defaults and slicers are dropped entirely, so the
            // protection query sees just the row and column axes built below.
            if (useOnlyInputDimensions)
            {
                // Remove any non-essential dimensions (i.e. ones not in the user's original input dimensions) from the slice descriptor
                sliceDescriptor.readDefaults = null;
                sliceDescriptor.writeDefaults = null;
                sliceDescriptor.slicers = null;
            }
            else
            {
                // Refactor the slicers: take anything that isn't in the input dimensions and make it slicers.
                List<int> inputDimensionTypes = new List<int>();
                inputDimensionTypes.Add(dimensionTypeId);
                inputDimensionTypes.AddRange(fixedDimensionTypeIds);
                int[] inputDimensionTypeIds = inputDimensionTypes.ToArray();
                purgeDimensionTypeIdFromAxis(sliceDescriptor.readDefaults, inputDimensionTypeIds);
                purgeDimensionTypeIdFromAxis(sliceDescriptor.writeDefaults, inputDimensionTypeIds);
                purgeDimensionTypeIdFromAxis(sliceDescriptor.slicers, inputDimensionTypeIds);

                List<int> rowsColumnsPurge = new List<int>();
                // Non-filter hierarchies outside the input dimensions are collected so they can be
                // moved off the row and column bands into the slicers instead of being lost.
                foreach (Hierarchy h in cube.hierarchies)
                {
                    if (!h.isFilter() && !inputDimensionTypes.Contains(h.dimensionTypeId))
                    {
                        rowsColumnsPurge.Add(h.dimensionTypeId);
                    }
                }

                // purge the row band
                int[] hierarchiesPurged;
                string[] membersPurged;
                purgeDimensionTypeIdFromAxis(sliceDescriptor.rows, rowsColumnsPurge.ToArray(), out hierarchiesPurged, out membersPurged);
                // Each purged row hierarchy keeps its member by becoming a one-member slicer, so
                // the context of the query is kept.
                sliceDescriptor.slicers = addDimensionTypeIdsToOneMemberAxis(sliceDescriptor.slicers, hierarchiesPurged, membersPurged);

                // purge the column band
                purgeDimensionTypeIdFromAxis(sliceDescriptor.columns, rowsColumnsPurge.ToArray(), out hierarchiesPurged, out membersPurged);
                sliceDescriptor.slicers = addDimensionTypeIdsToOneMemberAxis(sliceDescriptor.slicers, hierarchiesPurged, membersPurged);
            }

            // The rows are replaced by one axis on dimensionTypeId holding every requested member,
            // so row i of the result matches members[i].
            AxisDescriptor rows = new AxisDescriptor();
            rows.dimTypeIds = new int[] { dimensionTypeId };
            rows.compressedMemberIds = new string[] { members.Select(member => member.Id).ToArray().compress(1, false, null) };
            sliceDescriptor.rows = rows;

            // The columns form a single crossing: one compressed id per fixed member, each on its
            // matching fixed dimension type, so fixedMembers and fixedDimensionTypeIds are
            // expected to line up by index.
            AxisDescriptor columns = new AxisDescriptor();
            columns.dimTypeIds = fixedDimensionTypeIds;
            int nMembers = fixedMembers.Length;
            columns.compressedMemberIds = new string[nMembers];
            for (int i = 0; i < nMembers; i++)
            {
                columns.compressedMemberIds[i] = (new int[] { fixedMembers[i].Id }).compress(0, false, null);
            }
            sliceDescriptor.columns = columns;

            DataProtectionInfo protectionInformation = getProtectionInformation(bitmask);
            ProtectionMap protectionMap = getProtectionMap(sliceDescriptor, protectionInformation, null, false);

            List<Member> bitmaskMembers = new List<Member>(members.Length);
            // Only column 0 is read because the column axis holds exactly one crossing; the loop
            // relies on the column having one entry per member in the same order.
            int[] column = protectionMap.getColumn(0);
            for (int i = 0; i < column.Length; i++)
            {
                // A member counts if any bit of the bitmask is on, not all of them.
                if (CommonUtils.anyOn(column[i], bitmask))
                {
                    bitmaskMembers.Add(members[i]);
                }
            }

            return bitmaskMembers.ToArray();
        }

        /// <summary>
        /// Describes which members a slicer may show under visibility rules, as flag sets that may
        /// be combined.
        /// </summary>
        class SlicerStateBasedOnVisibilityRules {
            [Flags]
            public enum MemberScope
            {
                None = 0
              , Fixed = 0x1
              , Floating = 0x2
              , Any = Fixed | Floating
            };
            [Flags]
            public enum Relationship
            {
                None = 0
              , Direct = 0x1
              , Indirect = 0x2 // Indirect includes MDX visibility rules and visibility rules by association
              , Unrelated = 0x4
              , Any = Direct | Indirect | Unrelated
            };
            public MemberScope memberScope { get; private set; }
            public Relationship relationship { get; private set; }

            public SlicerStateBasedOnVisibilityRules(MemberScope memberScope, Relationship relationship)
            {
                this.memberScope = memberScope;
                this.relationship = relationship;
            }
        }
    }
}
