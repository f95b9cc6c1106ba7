/*
 * Turns query results into what the table shows and answers questions about its cells.
 * renderCalculatedMembers gathers calculated members from the row, column and slicer query chunks,
 * merges them into one priority-ordered list and renders each member's per-cell formulas into the
 * data chunk, using the `_refreshBundle` left by a refresh. The applyTableStyles overloads wrap
 * formula text with sign-flip and scale terms chosen from the crossing's balance type.
 * cleanupIndentation rebases header indentation block by block, skipping filtered-out members.
 * getQuery finds the query in the book by name, caches it and wires this table into it as filterer
 * and information provider. The remaining methods map a view coordinate to its chunk to answer
 * balance-type, error-code, menu-verb, displayed-member and writability queries.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Xml.Serialization;
using ModelConstants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class Table : View, ClientCalculatedMemberInterface, SortInterface, FilterInterface, TableInformationInterface
    {
        /// <summary>
        /// Runs the base refresh handling first, then resets the set of dirty chunk types only when
        /// the refresh succeeded; a failed refresh is logged and leaves the list untouched.
        /// </summary>
        public override void postRefresh(bool refreshSuccessful)
        {
            // Called before this class's own handling so the base view finishes its post-refresh
            // work regardless of the outcome.
            base.postRefresh(refreshSuccessful);

            if (!refreshSuccessful)
                Global.DebugMessage("Table::postRefresh(): Table refresh was unsuccessful.", Global.DebugMessageLevel.Error);

            // Replacing the list with a new empty one, rather than clearing it, happens only on
            // success, so chunk types marked dirty before a failed refresh are still marked
            // afterwards.
            if (refreshSuccessful)
                _dirtyChunkTypes = new List<Chunk.ChunkType>();
        }

        /// <summary>
        /// Writes calculated-member results into the data chunk. It returns early unless there are
        /// render cells, calculated members, a query and a refresh bundle. Otherwise it collects
        /// one bundle list per axis, merges them by priority and fetches all formula templates in
        /// one call. It then asks for each member's per-cell formulas and renders them along the
        /// opposite axis, timing each phase.
        /// </summary>
        public void renderCalculatedMembers()
        {
            // NOTE: Chunk[,]s coordinates are backwards;
            //       chunk[0,2] is the size of the second chunk. (NOT the first).
            //       The "formulaNew" method is expecting QueryChunk coordinates; [row, column].
            //       The query chunk coordinates are: [column, row]

            // Makin' sure.
            if (_hasNoRenderCells)
                return;

            // Checked before getQuery so tables without calculated members never trigger the lazy
            // query lookup.
            if (!hasCalculatedMembers())
                return;

            Query query = getQuery();
            if (query == null)
                return;

            // The refresh bundle holds the dimensions and filter flags from the last refresh;
            // without it there is nothing to size the rendering against.
            if (_refreshBundle == null)
                return;

            // use data chunk dimensions
            int columns = _refreshBundle.columns;
            int rows = _refreshBundle.rows;
            Chunk chunk = _refreshBundle.dataChunk;
            // The row and column flag arrays and the two ignore flags are passed unchanged to both
            // the collectors and the renderers, so collection and rendering see the same set of
            // filtered positions.
            bool[] frowsA = _refreshBundle.frowsA;
            bool[] fcolsA = _refreshBundle.fcolsA;
            bool ignoreRowFilter = _refreshBundle.ignoreRowFilter;
            bool ignoreColumnFilter = _refreshBundle.ignoreColumnFilter;

            // Untyped merged list whose items are all CalculatedMemberBundle; the casts below rely
            // on that.
            System.Collections.ArrayList bundle = new System.Collections.ArrayList();

            // The per-axis bundle lists are fields, so they are emptied on each call to keep
            // members from an earlier render from being added a second time.
            _rowCalculatedMemberBundle.Clear();
            _columnCalculatedMemberBundle.Clear();
            _slicerCalculatedMemberBundle.Clear();

            // Get the Calculated Member Formulas.
            // NOTE: Calculated Members only reside in the row and column queries; so we'll skip all other
            //       query chunk kinds.
            getCalculatedMembersForAxis(_rowCalculatedMemberBundle, query.rowQueryChunk, rows, ignoreRowFilter, frowsA);
            // The column axis is sized by the column count and its own filter flags, mirroring the
            // row call above.
            getCalculatedMembersForAxis(_columnCalculatedMemberBundle, query.columnQueryChunk, columns, ignoreColumnFilter, fcolsA);
            // A slicer chunk is optional; when present it is treated as a single position with
            // filtering ignored, so no flag array is needed.
            if (query.slicerQueryChunk != null)
                getCalculatedMembersForAxis(_slicerCalculatedMemberBundle, query.slicerQueryChunk, 1, true, null);

            // Row bundles go in first, in the order they were collected; only column and slicer
            // bundles are placed by priority.
            if (_rowCalculatedMemberBundle != null && _rowCalculatedMemberBundle.Count > 0)
                bundle.AddRange(_rowCalculatedMemberBundle);
            // Each column bundle is inserted before the first entry whose priority is strictly
            // greater. Example: existing priorities [1, 3, 5] and a column bundle of priority 3
            // gives [1, 3, 3(column), 5], so on equal priority the bundle added earlier runs
            // first.
            if (_columnCalculatedMemberBundle != null && _columnCalculatedMemberBundle.Count > 0)
            {
                // Lower priority value = earlier execution in the chain; i.e. added at the top of the list
                // Higher priority value = later execution in the chain; i.e. added at the bottom of the list
                foreach (CalculatedMemberBundle cmb in _columnCalculatedMemberBundle)
                {
                    // -1 means no entry has a higher priority, so the bundle is appended at the
                    // end.
                    int iAddIndex = -1;
                    for (int i = 0; i < bundle.Count; i++)
                    {
                        if (((CalculatedMemberBundle)bundle[i]).priority > cmb.priority)
                        {
                            iAddIndex = i;
                            break;
                        }
                    }
                    if (iAddIndex != -1)
                        bundle.Insert(iAddIndex, cmb);
                    else
                        bundle.Add(cmb);
                }
            }
            // Slicer bundles use the same insertion rule and run after the column pass, so on
            // equal priority they follow both row and column bundles.
            if (_slicerCalculatedMemberBundle != null && _slicerCalculatedMemberBundle.Count > 0)
            {
                // Lower priority value = earlier execution in the chain; i.e. added at the top of the list
                // Higher priority value = later execution in the chain; i.e. added at the bottom of the list
                foreach (CalculatedMemberBundle cmb in _slicerCalculatedMemberBundle)
                {
                    int iAddIndex = -1;
                    for (int i = 0; i < bundle.Count; i++)
                    {
                        if (((CalculatedMemberBundle)bundle[i]).priority > cmb.priority)
                        {
                            iAddIndex = i;
                            break;
                        }
                    }
                    if (iAddIndex != -1)
                        bundle.Insert(iAddIndex, cmb);
                    else
                        bundle.Add(cmb);
                }
            }

            // ptTotal is local, while the other five timers are fields replaced on every call, so
            // their totals cover only this render; all six are displayed at the end.
            PerfTimer ptTotal = new PerfTimer("   {0}s in getCalculatedMemberFormulas.");
            ptResolveParms = new PerfTimer("      {0}s in resolving parameters.");
            ptRenderCMs1 = new PerfTimer("         {0}s in 1.");
            ptRenderCMs2 = new PerfTimer("         {0}s in 2.");
            ptRenderCMs3 = new PerfTimer("         {0}s in 3.");
            ptResolveParmsGetAddress = new PerfTimer("         {0}s in getAdress.");

            if (bundle.Count > 0)
            {
                // Members are collected in merged-bundle order so that cmFormulas[i] below lines
                // up with bundle[i].
                List<CalculatedMember> cms = new List<CalculatedMember>(bundle.Count);
                foreach (CalculatedMemberBundle cmb in bundle)
                    cms.Add(cmb.cm);

                // One batched call fetches every template with parameter resolution turned off;
                // the index alignment with `bundle` is what ties each template to its bundle.
                string[] cmFormulas = _cmi.getFormulaTemplates(cms.ToArray(), /* resolveParmsFlag */ false);

                for (int i = 0; i < bundle.Count; i++)
                {
                    CalculatedMemberBundle cmb = (CalculatedMemberBundle)bundle[i];

                    // Render the results.
                    ptTotal.start();
                    // ptTotal is started and stopped around each call, so its total adds up the
                    // time spent over all bundles.
                    string[,] cmResults = _cmri.getCalculatedMemberFormulas(cmFormulas[i], cmb.qc, cmb.hidx, cmb.midxs, frowsA, fcolsA, ignoreRowFilter, ignoreColumnFilter);
                    ptTotal.end();
                    // A null result or one with no rows is skipped, leaving the data chunk
                    // unchanged for that member.
                    if (cmResults != null && cmResults.GetLength(0) > 0)
                    {
                        // The axis is chosen by comparing chunk references. A row member fills
                        // across columns, so it gets the column count and column filter. Column
                        // and slicer members fill down rows, so they get the row count and row
                        // filter.
                        if (cmb.qc == query.rowQueryChunk)
                            renderCalculatedMember(cmb, cmResults, (DataChunk)chunk, columns, ignoreColumnFilter, fcolsA);
                        else if (cmb.qc == query.columnQueryChunk)
                            renderCalculatedMember(cmb, cmResults, (DataChunk)chunk, rows, ignoreRowFilter, frowsA);
                        else if (cmb.qc == query.slicerQueryChunk)
                            renderCalculatedMember(cmb, cmResults, (DataChunk)chunk, rows, ignoreRowFilter, frowsA);
                    }
                }
            }

            ptTotal.display(Global.DebugMessageLevel.Error, 100L);
            ptResolveParms.display(Global.DebugMessageLevel.Error, 100L);
            ptRenderCMs1.display(Global.DebugMessageLevel.Error, 100L);
            ptRenderCMs2.display(Global.DebugMessageLevel.Error, 100L);
            ptRenderCMs3.display(Global.DebugMessageLevel.Error, 100L);
            ptResolveParmsGetAddress.display(Global.DebugMessageLevel.Error, 100L);
        }

        /// <summary>
        /// Builds the wrapper around the formula text `s` for a crossing given as tuples, or
        /// returns an empty string (not `s`) when styles are off. In Static mode the flip term
        /// holds the literal -1 or +1 from flipDebits or flipCredits, and the scale term holds the
        /// current `scale` value. Otherwise both terms are calls to the table's debit, credit or
        /// scale method with this table's name quoted, so the sign and scale are looked up when the
        /// formula is evaluated.
        /// </summary>
        private String applyTableStyles(string s, TupleHM[] thms, Constants.ApplyTableStylesSetting applyTableStylesSetting)
        {
            if (applyTableStylesSetting == Constants.ApplyTableStylesSetting.None)
                return "";

            Query query = getQuery();

            // Only Debit and Credit produce a flip term; any other balance type leaves it empty.
            Query.balanceType cBT = query.getCrossingBalanceType(thms);
            // Statistical balances get no scale term, so they are never scaled.
            bool stat = query.isStatisticalBalance(thms);

            string flip = "";
            if (applyTableStylesSetting == Constants.ApplyTableStylesSetting.Static)
            {
                if (cBT == Query.balanceType.Debit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref, (flipDebits ? -1 : +1));
                else if (cBT == Query.balanceType.Credit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref, (flipCredits ? -1 : +1));
            }
            else
            {
                if (cBT == Query.balanceType.Debit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref
                        , string.Format(Constants.Generic_One_Quoted_Parm_Method_Signature, Constants.FMSConstantTableDebitPosMethodName, name));
                else if (cBT == Query.balanceType.Credit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref
                        , string.Format(Constants.Generic_One_Quoted_Parm_Method_Signature, Constants.FMSConstantTableCreditNegMethodName, name));
            }

            string scaleS = "";
            if (!stat)
            {
                if (applyTableStylesSetting == Constants.ApplyTableStylesSetting.Static)
                    scaleS = string.Format(Constants.CDAGet_Method_Scale_String, scale);
                else
                    scaleS = string.Format(Constants.CDAGet_Method_Scale_String
                        , string.Format(Constants.Generic_One_Quoted_Parm_Method_Signature, Constants.FMSConstantTableScaleMethodName, name));
            }

            return string.Format(Constants.CDAGet_Method_Flip_Parens, s, flip, scaleS);
        }

        /// <summary>
        /// Same construction as the tuple overload, but the crossing comes from a data chunk
        /// coordinate converted to a query coordinate first; changes to either overload need to be
        /// mirrored in the other.
        /// </summary>
        private String applyTableStyles(string s, DataChunkCoordinate dccoord, Constants.ApplyTableStylesSetting applyTableStylesSetting)
        {
            if (applyTableStylesSetting == Constants.ApplyTableStylesSetting.None)
                return "";

            QueryCoordinate qcoord = dccoord.toQueryCoordinate(this);
            Query query = getQuery();

            Query.balanceType cBT = query.getCrossingBalanceType(qcoord);
            bool stat = query.isStatisticalBalance(qcoord);

            string flip = "";
            if (applyTableStylesSetting == Constants.ApplyTableStylesSetting.Static)
            {
                if (cBT == Query.balanceType.Debit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref, (flipDebits ? -1 : +1));
                else if (cBT == Query.balanceType.Credit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref, (flipCredits ? -1 : +1));
            }
            else
            {
                if (cBT == Query.balanceType.Debit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref
                        , string.Format(Constants.Generic_One_Quoted_Parm_Method_Signature, Constants.FMSConstantTableDebitPosMethodName, name));
                else if (cBT == Query.balanceType.Credit)
                    flip = string.Format(Constants.CDAGet_Method_Flip_String_Cell_Ref
                        , string.Format(Constants.Generic_One_Quoted_Parm_Method_Signature, Constants.FMSConstantTableCreditNegMethodName, name));
            }

            string scaleS = "";
            if (!stat)
            {
                if (applyTableStylesSetting == Constants.ApplyTableStylesSetting.Static)
                    scaleS = string.Format(Constants.CDAGet_Method_Scale_String, scale);
                else
                    scaleS = string.Format(Constants.CDAGet_Method_Scale_String
                        , string.Format(Constants.Generic_One_Quoted_Parm_Method_Signature, Constants.FMSConstantTableScaleMethodName, name));
            }

            return string.Format(Constants.CDAGet_Method_Flip_Parens, s, flip, scaleS);
        }

        /// <summary>
        /// Rebases header indentation so that, in each block of members on each header level, the
        /// smallest visible indent becomes 0. `i` walks header cells, which exist only for visible
        /// members. `iMod` walks all query-chunk positions, hidden ones included, and indexes
        /// `fsA`, which must therefore cover every position when ignoreFilter is false. Column
        /// headers index `indent[level, position]`; row headers index `indent[position, level]`.
        /// </summary>
        private void cleanupIndentation(HeaderChunk ch, bool[] fsA, bool ignoreFilter)
        {
            if (ch.type == Chunk.ChunkType.ColumnHeader)
            {
                ///////////////
                // Columns
                Query query = getQuery();

                // One pass per header level; block sizes come from the column query chunk for that
                // level, starting at position 0.
                for (int x = 0; x < ch.height; x++)
                {
                    int iMinIndent = Int32.MaxValue;
                    int i = 0, iSkipped = 0, iMod = 0, iInBlock = 0, iSizeBlock = query.columnQueryChunk.getSizeLocalMembers(x, iMod);

                    while (i < ch.width)
                    { 
                        // A hidden position has no header cell, so only iMod and iInBlock advance;
                        // the cell cursor `i` stays put.
                        if (ignoreFilter || fsA[iMod]) {
                            if (ch.indent[x, i] < iMinIndent)
                                iMinIndent = ch.indent[x, i];

                            iSkipped++;
                            i++;
                        }
                        iInBlock++;
                        iMod++;

                        bool bFound = false;
                        // Reaching the end of the header always closes the current block, so the
                        // last block is rebased too.
                        if (i < ch.width)
                        {
                            // A block ends when it has taken as many positions as its local-member
                            // count; the next block's size is read at the new position.
                            if (iInBlock == iSizeBlock)
                            {
                                bFound = true;
                                iSizeBlock = query.columnQueryChunk.getSizeLocalMembers(x, iMod);
                            }
                            else if (query.columnQueryChunk.hierarchies[x].hasMultipleBlocks() && query.columnQueryChunk.isFirstLocalMember(x, iMod))
                            {
                                bFound = true;
                                // A block can also end early when the hierarchy has multiple
                                // blocks and a new first local member starts. The remaining size
                                // carries over: a block of 5 that breaks after 2 continues with
                                // size 3.
                                iSizeBlock = iSizeBlock - iInBlock;
                            }
                        }
                        else
                            bFound = true;

                        if (bFound)
                        {
                            // Example: visible indents [2, 3, 3] in one block give a minimum of 2
                            // and a delta of -2, so they become [0, 1, 1]. If every position in
                            // the block was hidden, iSkipped is 0 and nothing is shifted.
                            int iDelta = -(iMinIndent); 

                            // The iSkipped cells just before `i` are exactly the visible cells of
                            // this block.
                            for (; iSkipped > 0; iSkipped--)
                                ch.indent[x, i - iSkipped] += iDelta;

                            iMinIndent = Int32.MaxValue;
                            iInBlock = 0;
                            iSkipped = 0;
                        }
                    }
                }
            }
            else if (ch.type == Chunk.ChunkType.RowHeader)
            {
                ///////////////
                // Rows
                Query query = getQuery();

                // Row-header mirror of the column case: the levels are the header's columns, the
                // walk runs down its rows, and the row query chunk and row flags are used.
                for (int x = 0; x < ch.width; x++)
                {
                    int iMinIndent = Int32.MaxValue;
                    int i = 0, iSkipped = 0, iMod = 0, iInBlock = 0, iSizeBlock = query.rowQueryChunk.getSizeLocalMembers(x, iMod);

                    while (i < ch.height)
                    {
                        if (ignoreFilter || fsA[iMod])
                        {
                            if (ch.indent[i, x] < iMinIndent)
                                iMinIndent = ch.indent[i, x];

                            i++;
                            iSkipped++;
                        }
                        iInBlock++;
                        iMod++;

                        bool bFound = false;
                        if (i < ch.height)
                        {
                            if (iInBlock == iSizeBlock)
                            {
                                bFound = true;
                                iSizeBlock = query.rowQueryChunk.getSizeLocalMembers(x, iMod);
                            }
                            else if (query.rowQueryChunk.hierarchies[x].hasMultipleBlocks() && query.rowQueryChunk.isFirstLocalMember(x, iMod))
                            {
                                bFound = true;
                                iSizeBlock = iSizeBlock - iInBlock;
                            }
                        }
                        else
                            bFound = true;

                        if (bFound)
                        {
                            int iDelta = -(iMinIndent);

                            for (; iSkipped > 0; iSkipped--)
                                ch.indent[i - iSkipped, x] += iDelta;

                            iMinIndent = Int32.MaxValue;
                            iInBlock = 0;
                            iSkipped = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers this table as the filterer of the row and column query chunks only where none
        /// is set yet, so an existing filterer is never replaced; the slicer chunk is not touched.
        /// </summary>
        private void ensureFilterer()
        {
            if (_query == null)
                return;

            if (_query.rowQueryChunk != null && _query.rowQueryChunk.filterer == null)
                _query.rowQueryChunk.filterer = this;

            if (_query.columnQueryChunk != null && _query.columnQueryChunk.filterer == null)
                _query.columnQueryChunk.filterer = this;
        }

        /// <summary>
        /// Returns the cached query, first making sure its filterer is set. If nothing is cached,
        /// the first query in the book whose name matches queryId, ignoring case, is cached and
        /// bound to this table. A null book returns null without logging; no match logs an error
        /// and returns null.
        /// </summary>
        public Query getQuery()
        {
            if (_query != null)
            {
                // Needed to do for Table loading from disk; eg. selecting a workbook with tables in it;
                // not ensuring the filterer is set on those tables queryChunks. This call ensures that
                // the filterer is set.
                ensureFilterer();
                return _query;
            }
            // Without a book there are no queries to search.
            if (book is null)
                return null;
            // Names are compared after ToUpper, so "Sales" and "SALES" match; the first match
            // wins.
            foreach (Query q in book.queries)
                if (q.name.ToUpper().CompareTo(queryId.ToUpper()) == 0)
                {
                    // Binding makes this table the query's client calculated-member and
                    // table-information provider before the filterer is set.
                    _query = q;
                    _query.ccmi = this;
                    _query.tableInformationInterface = this;
                    ensureFilterer();

                    // The metadata version is captured when the query is first bound, before
                    // newQueryVersion runs.
                    _queryMetadataVersion = _query.getMetadataVersion(true);
                    newQueryVersion();

                    return q;
                }

            Global.DebugMessage("Table::getQuery() returned null!!!!!!!", Global.DebugMessageLevel.Error);
            return null;
        }

        /// <summary>
        /// Linear scan returning the first chunk whose inclusive row and column bounds contain the
        /// coordinate. Example: a chunk spanning rows 3–10 and columns 2–5 matches (10, 5). Null or
        /// empty `chunks`, or no match, returns null.
        /// </summary>
        public Chunk getChunk(ViewCoordinate vcoord)
        {
            if (chunks == null || chunks.Length == 0)
                return null;
            foreach (Chunk c in chunks)
                if (vcoord.row >= c.startRow && vcoord.row <= c.endRow &&
                    vcoord.column >= c.startColumn && vcoord.column <= c.endColumn)
                    return c;
            return null;
        }

        /// <summary>
        /// Expand is checked before Collapse, so when both are enabled Collapse replaces it and
        /// wins; when neither is enabled the result is null.
        /// </summary>
        public override Verb getDefaultVerb(StateProvider sp)
        {
            Verb v = null;

            // Expand
            if (sp.itemReturnState(ClientStateItem.MenuExpand) == ItemReturnState.Enabled)
            {
                v = new Verb();
                v.name = _rmT.GetString("FMSMenuItemRMBTableExpand");
                v.act = Expand;
                v.tag = Constants.Table_Verb_Expand_tag;
                v.id = Constants.Table_Verb_Expand_id;
                v.enabled = true;
            }

            // Collapse
            if (sp.itemReturnState(ClientStateItem.MenuCollapse) == ItemReturnState.Enabled)
            {
                v = new Verb();
                v.name = _rmT.GetString("FMSMenuItemRMBTableCollapse");
                v.act = Collapse;
                v.tag = Constants.Table_Verb_Collapse_tag;
                v.id = Constants.Table_Verb_Collapse_id;
                v.enabled = true;
            }

            return v;
        }

        /// <summary>
        /// Always builds the same six verbs in a fixed order, each enabled from the state provider.
        /// If none is enabled and menusAlwaysOn is false, the whole array is dropped and null
        /// returned. Supplemental tables always get null.
        /// </summary>
        public override Verb[] getVerbs(StateProvider sp, bool menusAlwaysOn)
        {
            // Canonical context menu options
            int verbCount = 0;
            Verb[] verbs = null;
            verbs = new Verb[6];
            int verbIndex = 0;

            // Drill Down
            verbs[verbIndex] = new Verb();
            verbs[verbIndex].name = _rmT.GetString("FMSMenuItemRMBTableDrillDown");
            verbs[verbIndex].act = DrillDown;
            verbs[verbIndex].tag = Constants.Table_Verb_DrillDown_tag;
            verbs[verbIndex].id = Constants.Table_Verb_DrillDown_id;
            verbs[verbIndex].enabled = sp.itemReturnState(ClientStateItem.MenuDrillDown) == ItemReturnState.Enabled;
            // verbCount stays 0 here, so `enabled` starts out equal to the Drill Down flag; each
            // later flag ORs in the next verb's state.
            bool enabled = (verbCount != 0) || verbs[verbIndex].enabled;
            verbIndex++;

            // Drill Up
            verbs[verbIndex] = new Verb();
            verbs[verbIndex].name = _rmT.GetString("FMSMenuItemRMBTableDrillUp");
            verbs[verbIndex].act = DrillUp;
            verbs[verbIndex].tag = Constants.Table_Verb_DrillUp_tag;
            verbs[verbIndex].id = Constants.Table_Verb_DrillUp_id;
            verbs[verbIndex].enabled = sp.itemReturnState(ClientStateItem.MenuDrillUp) == ItemReturnState.Enabled;
            bool enabled2 = enabled || verbs[verbIndex].enabled;
            verbIndex++;

            // Expand
            verbs[verbIndex] = new Verb();
            verbs[verbIndex].name = _rmT.GetString("FMSMenuItemRMBTableExpand");
            verbs[verbIndex].act = Expand;
            verbs[verbIndex].tag = Constants.Table_Verb_Expand_tag;
            verbs[verbIndex].id = Constants.Table_Verb_Expand_id;
            verbs[verbIndex].enabled = sp.itemReturnState(ClientStateItem.MenuExpand) == ItemReturnState.Enabled;
            bool enabled3 = enabled2 || verbs[verbIndex].enabled;
            verbIndex++;

            // Expand All
            verbs[verbIndex] = new Verb();
            verbs[verbIndex].name = _rmT.GetString("FMSMenuItemRMBTableExpandAll");
            verbs[verbIndex].act = ExpandAll;
            verbs[verbIndex].tag = Constants.Table_Verb_ExpandAll_tag;
            verbs[verbIndex].id = Constants.Table_Verb_ExpandAll_id;
            verbs[verbIndex].enabled = sp.itemReturnState(ClientStateItem.MenuExpandAll) == ItemReturnState.Enabled;
            bool enabled4 = enabled3 || verbs[verbIndex].enabled;
            verbIndex++;

            // Collapse
            verbs[verbIndex] = new Verb();
            verbs[verbIndex].name = _rmT.GetString("FMSMenuItemRMBTableCollapse");
            verbs[verbIndex].act = Collapse;
            verbs[verbIndex].tag = Constants.Table_Verb_Collapse_tag;
            verbs[verbIndex].id = Constants.Table_Verb_Collapse_id;
            verbs[verbIndex].enabled = sp.itemReturnState(ClientStateItem.MenuCollapse) == ItemReturnState.Enabled;
            bool enabled5 = enabled4 || verbs[verbIndex].enabled;
            verbIndex++;

            // Hide Member
            verbs[verbIndex] = new Verb();
            verbs[verbIndex].name = _rmT.GetString("FMSMenuItemRMBTableHideMember");
            // Hide Member is the only verb placed under the Members parent menu.
            verbs[verbIndex].ParentMenu = Verb.parentMenu.Members;
            verbs[verbIndex].act = HideMember;
            verbs[verbIndex].tag = Constants.Table_Verb_HideMember_tag;
            verbs[verbIndex].id = Constants.Table_Verb_HideMember_id;
            // `enabled` is reused here for the Hide Member state alone; enabled5 already carries
            // whether any of the first five verbs is enabled.
            enabled = sp.itemReturnState(ClientStateItem.MenuHideMember) == ItemReturnState.Enabled;
            verbs[verbIndex].enabled = enabled;
            if (!(enabled5 || enabled) && !menusAlwaysOn)
                verbs = null;

            // Supplementals don't allow context menus
            if (this is SupplementalTable)
                verbs = null;

            return verbs;
        }

        /// <summary>
        /// Ignores null or empty member arrays, a null query chunk and a missing query. When the
        /// query has slicers and the index names an existing hierarchy that is not a
        /// member-property hierarchy, the member-property slicers for that hierarchy's dimension
        /// type are refreshed before the displayed members are replaced.
        /// </summary>
        public void SetDisplayedMembers(int hierarchyIndex, Member[][] members, QueryChunk queryChunk)
        {
            if (members == null || members.GetLength(0) <= 0)
                return;

            if (queryChunk == null)
                return;

            Query query = getQuery();
            if (query is null)
                return;

            // The length check keeps an out-of-range hierarchyIndex from being used; such an index
            // skips the slicer refresh but is still passed on below.
            if (query.hasSlicers && queryChunk.hierarchies != null && queryChunk.hierarchies.Length > hierarchyIndex && queryChunk.hierarchies[hierarchyIndex] != null) 
            { 
                QueryHierarchy mh = queryChunk.hierarchies[hierarchyIndex]; 
                if (!mh.isMemberPropertyHierarchy())
                {
                    int mpid = mh.getDimTypeId(query);
                    query.refreshMemberPropertySlicers(mpid);
                }
            }

            queryChunk.setDisplayedHierarchyMembers(hierarchyIndex, members, query.cube, query);
        }

        public void SetDisplayedMembers(ViewCoordinate vcoord, Member[][] members) 
        {
            // The member index is discarded; a coordinate outside any query chunk yields a null
            // chunk, which the overload ignores.
            QueryChunk queryChunk = getQueryChunk(vcoord, out int hierarchyIndex, out _);

            SetDisplayedMembers(hierarchyIndex, members, queryChunk);
        }

        public Member[][] GetDisplayedMembers(ViewCoordinate vcoord)
        {
            // A null chunk means the coordinate is not on a header, so null is returned instead of
            // member arrays.
            QueryChunk queryChunk = getQueryChunk(vcoord, out int hierarchyIndex, out int memberIndex);
            if (queryChunk == null)
                return null;

            return queryChunk.getDisplayedHierarchyMembers(hierarchyIndex, memberIndex, true);
        }

        // Methods -- Filter Interface Implementation
        public Query.balanceType getCrossingBalanceType(ViewCoordinate vcoord)
        {
            // Coordinates outside a data chunk have no crossing and report None; data cells go
            // from view coordinate to data chunk coordinate to query coordinate.
            Chunk c = getChunk(vcoord);

            if (c == null || c.type != Chunk.ChunkType.Data)
                return Query.balanceType.None;

            return getQuery().getCrossingBalanceType(vcoord.toDataChunkCoordinate((DataChunk)c).toQueryCoordinate(this));
        }

        public bool isStatisticalBalance(ViewCoordinate vcoord)
        {
            // Same mapping as getCrossingBalanceType; non-data or unmapped coordinates report
            // false.
            Chunk c = getChunk(vcoord);

            if (c == null || c.type != Chunk.ChunkType.Data)
                return false;

            return getQuery().isStatisticalBalance(vcoord.toDataChunkCoordinate((DataChunk)c).toQueryCoordinate(this));
        }

        public Member getCrossingAnalysisMember(ViewCoordinate vcoord)
        {
            // Same mapping again; non-data or unmapped coordinates return a null member.
            Chunk c = getChunk(vcoord);

            if (c == null || c.type != Chunk.ChunkType.Data)
                return null;

            return getQuery().getCrossingAnalysisMember(vcoord.toDataChunkCoordinate((DataChunk)c).toQueryCoordinate(this));
        }

        // Methods -- TableInformationInterface Implementation
        public ModelConstants.CellErrorCodes getCellErrorCode(ViewCoordinate vcoord)
        {
            // Checks run in order. A non-data coordinate gives None. A calculated-member cell
            // whose value text parses to NaN gives MissingClientCalculatedMember, checked before
            // the query is consulted. A missing query gives None. No earlier result, or one
            // without error codes, gives Unknown. Otherwise the result's one-character code is
            // mapped to an error code.
            Chunk c = getChunk(vcoord);
            if (c == null || c.type != Chunk.ChunkType.Data)
                return ModelConstants.CellErrorCodes.None;

            // The NaN test goes through ToString and double.TryParse, so it applies only to values
            // whose text parses as a double.
            DataChunkCoordinate dccoord = vcoord.toDataChunkCoordinate((DataChunk)c);

            // add CALC_NAN flag
            if (((DataChunk)c).attributeMap.isCalculatedMember(dccoord) && double.TryParse(((DataChunk)c).value[dccoord.row, dccoord.column].ToString(), out double test) && double.IsNaN(test)) {
                return ModelConstants.CellErrorCodes.MissingClientCalculatedMember;
            }

            QueryCoordinate qc = dccoord.toQueryCoordinate(this);

            Query query = getQuery();
            if (query == null)
                return ModelConstants.CellErrorCodes.None;

            // We don't need to ask the query/cube for the cell error code if we already got the result.
            if (query.previousResult == null || !query.previousResult.hasResultsErrorCodes())
                return ModelConstants.CellErrorCodes.Unknown;

            // Looked up by query coordinate, so the conversion from the data chunk coordinate
            // above must succeed first.
            char errorFlag = query.previousResult.resultsErrorCodes(qc);
            ModelConstants.CellErrorCodes ec = ModelConstants.CellErrorCodes.None;
            // When the table has no render cells, any flag from the result is overridden with 'H',
            // which maps to NoDataAvailable.
            if (hasNoRenderCells)
                errorFlag = 'H';

            // Both '\0' and '0' mean no error; '?' and any character not listed map to Unknown.
            switch (errorFlag)
            {
                case '\0':
                    ec = ModelConstants.CellErrorCodes.None;
                    break;
                case '0':
                    ec = ModelConstants.CellErrorCodes.None;
                    break;
                case '1':
                    ec = ModelConstants.CellErrorCodes.Security;
                    break;
                case '2':
                    ec = ModelConstants.CellErrorCodes.InvalidMember;
                    break;
                case '3':
                    ec = ModelConstants.CellErrorCodes.ExchangeRateMissing;
                    break;
                case '4':
                    ec = ModelConstants.CellErrorCodes.InvalidFrequency;
                    break;
                case '5':
                    ec = ModelConstants.CellErrorCodes.FormulaError;
                    break;
                case '6':
                    ec = ModelConstants.CellErrorCodes.MissingPRate;
                    break;
                case '7':
                    ec = ModelConstants.CellErrorCodes.SourceAccountError;
                    break;
                case '8':
                    ec = ModelConstants.CellErrorCodes.FormulaCellLimit;
                    break;
                case '9':
                    ec = ModelConstants.CellErrorCodes.FormulaDivZero;
                    break;
                case 'A':
                    ec = ModelConstants.CellErrorCodes.FormulaOperandError;
                    break;
                case 'B':
                    ec = ModelConstants.CellErrorCodes.InvalidStatisticalRollup;
                    break;
                case 'C':
                    ec = ModelConstants.CellErrorCodes.FormulaLHSScopeError;
                    break;
                case 'D':
                    ec = ModelConstants.CellErrorCodes.IgnoredTuple;
                    break;
                case 'E':
                    ec = ModelConstants.CellErrorCodes.FormulaCircularReference;
                    break;
                case 'F':
                    ec = ModelConstants.CellErrorCodes.InvalidFunctionalCurrency;
                    break;
                case 'G':
                    ec = ModelConstants.CellErrorCodes.NoQuery;
                    break;
                case 'H':
                    ec = ModelConstants.CellErrorCodes.NoDataAvailable;
                    break;
                case 'U':
                    ec = ModelConstants.CellErrorCodes.InvalidPropertyValue;
                    break;
                case 'V':
                    ec = ModelConstants.CellErrorCodes.InvalidOffset;
                    break;
                case 'W':
                    ec = ModelConstants.CellErrorCodes.InvalidFuncParm;
                    break;
                case '?':
                    ec = ModelConstants.CellErrorCodes.Unknown;
                    break;
                default:
                    ec = ModelConstants.CellErrorCodes.Unknown;
                    break;
            }
            return ec;
        }

        // Methods -- Zooming
        private bool anyProtectionOn(QueryCoordinate qcoord)
        {
            // Check the read only protection
            if (isProtectedCell(qcoord) || isFloatProtected(qcoord) || isReadProtectedCell(qcoord))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the first non-writeable reason found, ordered so that cheap local flags are
        /// checked before the cube and query: table read-only, then document read-only, then the
        /// cube's own quick check, then a session formula on the crossing. Only if all pass is the
        /// cell Writeable.
        /// </summary>
        private ModelConstants.MemberWriteability fastCellWritabilityChecks(QueryCoordinate qcoord)
        {
            // Every zoom generates one call into the cube.
            // If we can quickly check for readonly types then let's do that first.
            if (readOnly)
                return ModelConstants.MemberWriteability.ReadOnlyTable;

            // A null book skips the document check instead of failing.
            if (book != null && book.readOnly)
                return ModelConstants.MemberWriteability.ReadOnlyDocument;

            // Calculated members and totals
            ModelConstants.MemberWriteability qLead = getQuery().cube.fastCubeWritabilityChecks();
            // Any answer other than Writeable from the cube is returned as-is, so its specific
            // reason reaches the caller.
            if (qLead != ModelConstants.MemberWriteability.Writeable)
                return qLead;

            // CellFormula Session Calc Results
            if (this.hasQueryResultFormula(qcoord))
                return ModelConstants.MemberWriteability.CrossingHasFormula;

            // Otherwise ...
            return ModelConstants.MemberWriteability.Writeable;
        }
    }
}
