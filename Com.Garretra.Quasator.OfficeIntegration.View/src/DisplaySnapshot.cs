/*
 * Records a table's row, column and, when present, slicer display states together with the query's
 * metadata version, so it can later put those states back and refresh the table. create checks the
 * table, and the private constructor records the state. canReactivate decides whether the recorded
 * version still counts as current, and reactivate restores the chunks through setDisplayState
 * before refreshing. A snapshot can be reactivated at most once.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

using System;
using System.Xml.Serialization;

/// <summary>
/// Java import Conversion for com.garretra.quasator.officeintegration.model.offline.utf_8_version package classes.
/// </summary>
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class DisplaySnapshot
    {
        /*======================= Static public methods ===========================*/
        public static DisplaySnapshot create(Table table)
        {
            // Returns null for a null table or for one whose getQuery() is null, so callers must
            // check the result before using it.
            if (!isValid(table))
            {
                return null;
            }
            return new DisplaySnapshot(table);
        }

        /*============================ Public methods =============================*/
        public Boolean canReactivate()
        {
            if (!_valid)
            {
                return false;
            }

            if (_versionQuery == null)
            {
                return false;
            }

            return _versionQuery.current;
        }

        public void reactivate()
        {
            if (!this.canReactivate())
            {
                return;
            }

            // Cleared before the chunks are touched, so a second reactivate call returns at the
            // check above, even when this one throws partway through.
            _valid = false;

            this.setDisplayState(_query.rowQueryChunk, _displayStateRow);
            this.setDisplayState(_query.columnQueryChunk, _displayStateColumn);
            // hasSlicers is read from the query at this moment, and the slicer chunk is restored
            // only when the query reports slicers.
            if (_query.hasSlicers)
            {
                this.setDisplayState(_query.slicerQueryChunk, _displayStateSlicer);
            }

            // The refresh runs only after all chunks hold their restored states.
            _table.refresh(true, false);
        }

        /*============================ Private methods ============================*/
        private void setDisplayState(QueryChunk qc, QueryChunkMember displayState)
        {
            // The chunk is reset first, then given the saved state, and then ensureTreeAndMap runs
            // with the query's cube and query. The saved object itself is handed to the chunk.
            qc.reset();
            qc.displayState = displayState;
            qc.ensureTreeAndMap(_query.cube, _query, null);
        }

        private static Boolean isValid(Table table)
        {
            if (table == null)
            {
                return false;
            }
            if (table.getQuery() == null)
            {
                return false;
            }
            return true;
        }

        private DisplaySnapshot(Table table)
        {
            _table = table;

            _query = table.getQuery();
            // Recorded with the argument false, and canReactivate later reads this object's
            // current flag.
            _versionQuery = _query.getMetadataVersion(false);

            _displayStateRow = _query.rowQueryChunk.displayState.deepCopyViaXML();
            _displayStateColumn = _query.columnQueryChunk.displayState.deepCopyViaXML();
            if (_query.hasSlicers)
            {
                _displayStateSlicer = _query.slicerQueryChunk.displayState.deepCopyViaXML();
            }

            // Only reactivate clears this flag again.
            _valid = true;
        }

        /*============================ Private attributes =========================*/
        private Table _table;
        private Query _query;
        private Version<Query.QueryMetadataVersion> _versionQuery;
        private QueryChunkMember _displayStateRow;
        private QueryChunkMember _displayStateColumn;
        private QueryChunkMember _displayStateSlicer;
        private Boolean _valid;
    }

}
