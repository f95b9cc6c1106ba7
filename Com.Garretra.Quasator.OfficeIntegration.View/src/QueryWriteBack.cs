using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.View.Book;
using static Com.Garretra.Quasator.OfficeIntegration.Model.CommonUtils;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using static Com.Garretra.Quasator.OfficeIntegration.Model.Query;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Checks one keyed-in table cell against the cube's writeback rules and converts its value to
    /// what gets written.
    /// </summary>
    public class QueryWriteBack : CrossingWriteBack
    {
        WriteBackResponseHandler _wbrh;
        Table _table;
        DataChunkCoordinate _dcoord;
        QueryCoordinate _qcoord;

        public QueryWriteBack(
            WriteBackProviderWriteConsumerInterface wbpci,
            WriteBackResponseHandler wbrh,
            Table table,
            DataChunkCoordinate dcoord,
            string cubeCode,
            Crossing keyedInCrossing,
            object keyedInValue)
            : base(wbpci, cubeCode, table.name, keyedInCrossing, keyedInValue)
        {
            _wbrh = wbrh;
            _table = table;
            _dcoord = dcoord;
        }

        override public void preprocessInputData()
        {
            _table.book.timerDict[PerfTimerName.QueryCoord].start();
            // Stays Invalid when no query coordinate can be found, so the later checks run against
            // Invalid rather than a stale coordinate.
            _qcoord = QueryCoordinate.Invalid;
            if (_dcoord.isValid())
            {
                _qcoord = _dcoord.toQueryCoordinate(_table);
            }
            else
            {
                // Without a valid data chunk coordinate, the first query coordinate of the
                // keyed-in crossing is used; any further matches are ignored.
                var ocoords = _table.getQueryCoordinates(keyedInCrossing, CrossingQueryMode.Queried, false, false, false);
                if (ocoords == null || ocoords.Length < 1)
                {
                    // This early return must stop the timer itself, because the end call below is
                    // skipped.
                    _table.book.timerDict[PerfTimerName.QueryCoord].end();
                    return;
                }
                _qcoord = ocoords[0];
            }
            _table.book.timerDict[PerfTimerName.QueryCoord].end();
        }

        override public void postprocessInputData(WriteBackConsumerInterface wbci, WriteBackData wbd)
        {
            _table.book.timerDict[PerfTimerName.Transient].start();
            if (wbd != null)
            {
                // Transient view data is only recorded when the write came through a valid data
                // chunk coordinate.
                if (_dcoord.isValid())
                {
                    //OCT-NOTE: Transient Data for SamplePlansGrid Write Back
                    var tcsc = new TransientWBViewData(_dcoord, _table.name);
                    _table.updateConsumerTransientData(wbd, tcsc);
                }
            }
            _table.book.timerDict[PerfTimerName.Transient].end();
        }

        //Anything that may not succeed in the subsequent writeback processing plan.

        WriteBackReturn crossingChecks()
        {
            // Each failing check ends its timer before returning, so every started timer is also
            // stopped.
            var q = _table.getQuery();

            _table.book.timerDict[PerfTimerName.TableWriteable].start();
            //If this table isn't writeable, fail.
            if (!_table.isWriteable(false)) { _table.book.timerDict[PerfTimerName.TableWriteable].end(); return WriteBackReturn.FailedReadOnly; }
            _table.book.timerDict[PerfTimerName.TableWriteable].end();

            _table.book.timerDict[PerfTimerName.Supplemented].start();
            //If the key-ed in crossing is supplemented, fail.
            if (_table.isSupplemented(keyedInCrossing)) { _table.book.timerDict[PerfTimerName.Supplemented].end(); return WriteBackReturn.FailedSupplemented; }
            _table.book.timerDict[PerfTimerName.Supplemented].end();

            _table.book.timerDict[PerfTimerName.CellValueType].start();
            //If the keyed-in value's type is incompatible with the key-ed in crossing, fail.
            var ts = keyedInCrossing.getTuples(q);
            // The tuples worked out here are reused by the writeability check below.
            if (!_table.validCellValueType(keyedInValue, ts)) { _table.book.timerDict[PerfTimerName.CellValueType].end(); return WriteBackReturn.FailedNewValueInvalid; }
            _table.book.timerDict[PerfTimerName.CellValueType].end();

            //If the key-ed in coordinate is not identifiable i.e. not disaggregatable along one or more NON-LIST populated dimensions, fail.
            if (_table.getCellWriteability(_qcoord, ts, false, true, true) == MemberWriteability.InvalidHierarchyValues)
                return WriteBackReturn.FailedReadOnly;

            return WriteBackReturn.Succeeded;
        }

        override public WriteBackReturn verifyInputData()
        {
            // The protection and float checks run before crossingChecks, so a protected cell
            // reports Protected even when it is also not writeable.
            var q = _table.getQuery();

            _table.book.timerDict[PerfTimerName.Protected].start();
            //If the key-ed in coordinate is protected, fail.
            if (_table.isProtectedCell(_qcoord) ||
                _table.isReadProtectedCell(_qcoord))
            { _table.book.timerDict[PerfTimerName.Protected].end(); return WriteBackReturn.FailedProtected; }
            _table.book.timerDict[PerfTimerName.Protected].end();

            _table.book.timerDict[PerfTimerName.FloatProtected].start();
            //If the key-ed in crossing intersects a Float-In coordinate, fail. OPERATION UNSUPPORTED.
            if (_table.isFloatProtected(_qcoord)) { _table.book.timerDict[PerfTimerName.FloatProtected].end(); return WriteBackReturn.FailedFloatProtected; }
            _table.book.timerDict[PerfTimerName.FloatProtected].end();

            //All the checks about the appropriateness of the keyedInCrossing.
            var wbr = crossingChecks();
            if (wbr != WriteBackReturn.Succeeded) return wbr;

            _table.book.timerDict[PerfTimerName.QueryWriteable].start();
            //If this query isn't writeable at the key-ed in coordinate, fail.
            if (!q.isWriteable(_qcoord, q.skipMemberWriteabilityCheckOnIsWriteable)) { _table.book.timerDict[PerfTimerName.QueryWriteable].end(); return WriteBackReturn.FailedReadOnly; }
            _table.book.timerDict[PerfTimerName.QueryWriteable].end();

            return WriteBackReturn.Succeeded;
        }

        override public WriteBackReturn getWriteCrossing(out TupleHM[] wt, out Crossing wx)
        {
            wt = null;
            wx = null;
            var q = _table.getQuery();

            _table.book.timerDict[PerfTimerName.CrossingStuff].start();
            //Now, everything else in the input data for Concordance Cross has been verified. Start thinking writeback related now.
            //Cross with the query's crossing. The query's crossing has to be in writeable mode for this cross to run through.

            wt = q.getCrossing(_qcoord, CrossingQueryMode.WriteComplete);
            wx = new Crossing(wt, q, true);

            // The writeback type depends on the write crossing and on whether automatic allocation
            // is on.
            _writeBackType = _table.getWritebackType(wt, _table.automaticAllocationEnabled());
            _table.book.timerDict[PerfTimerName.CrossingStuff].end();
            return WriteBackReturn.Succeeded;
        }

        override public WriteBackReturn verifyAndUpdateNumber()
        {
            //Get the original number
            double onumber = double.NaN;
            var q = _table.getQuery();
            // NaN here means the query result has no value at this coordinate.
            double n = q.previousResult.results(_qcoord);
            if (double.IsNaN(n)) return WriteBackReturn.FailedOldValueNANInvalid;

            //Check for No Data related values.
            if (keyedInValue == null)
            {
                // Clearing a cell (null) that already holds zero changes nothing; otherwise a
                // cleared cell is written as 0.
                if (n == 0.0) return WriteBackReturn.FailedZeroNoReplace;
                else onumber = 0.0;
            }
            else if (keyedInValue is decimal)
            {
                // Decimals are compared in decimal, so a value equal to the stored one is caught
                // before any double conversion.
                if (Convert.ToDecimal(n) == (decimal)keyedInValue)
                    return WriteBackReturn.FailedNoValueChange;
                else
                    onumber = Decimal.ToDouble((decimal)keyedInValue);
            }
            else
                onumber = (double)keyedInValue;

            //Check if the value was valid.
            if (double.IsNaN(onumber)) return WriteBackReturn.FailedNewValueNANInvalid;

            //Get the balance type for the key-ed in place. We'll convert the value accordingly.
            var bt = q.getCrossingBalanceType(_qcoord); 
            bool isStatisticalQuery = q.isStatisticalBalance(_qcoord);
            // The keyed-in value is in display units; it is converted by balance type and
            // statistical flag before being compared with the stored number.
            onumber = _table.getValueForWriteback(onumber, bt, isStatisticalQuery);


            // An unchanged value is still written for to-date frequencies, or when the table
            // allows same-value writeback for this handler and coordinate.
            if (
                (onumber == n)
                && 
                (!Query.isToDateFrequency(q, _qcoord) && !_table.sameValueOkForWriteback(_wbrh, _qcoord))
              )
                return WriteBackReturn.FailedNoValueChange;

            oldValue = n;
            newValue = onumber;
            return WriteBackReturn.Succeeded;
        }

        public override double getDisplayValueForAllocation(double allocatePool)
        {
            // Reverse of the writeback conversion: old value plus the allocation pool, turned back
            // into display units with the same balance type and flag.
            return _table.getValueForDisplay((double)oldValue + allocatePool, _table.getQuery().getCrossingBalanceType(_qcoord), _table.getQuery().isStatisticalBalance(_qcoord));
        }

    }
}
