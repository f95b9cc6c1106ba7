/*
 * Part of a supplemental table that maps its cells onto a source table and writes values back to
 * it. scrapeTotalsAndReplacementCMsToSave finds the source view by name and then walks each column
 * of the totals row. For each column it turns the supplemental crossings into source crossings
 * with substituteSourceForSuppTuples. It then queues write-backs to this table for replacement
 * calculated members, and to the source table for totals. All writes share one
 * SupplementalWriteBackResponseHandler and run inside transactions that are opened on first use
 * and ended in a finally block. The test helpers build prompt-group models as XML and read
 * prompt-value XML back, and refreshSupplementedAccounts switches supplementation on or off per
 * account member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using com.garretra.prompts;
using com.garretra.prompts.definitions;
using com.garretra.prompts.groups;
using com.garretra.util.xmlpersist;
using System.Linq;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public partial class SupplementalTable : Table, SupplementalTableInterface
    {
        /// <summary>
        /// Builds a root group holding one modal group: an "organization" choice list plus five
        /// choice subgroups, serialized to formatted XML with XmlUtil.
        /// </summary>
        public static string testConstructFirstPromptGroup()
        {
            PromptGroup rootGroup = null;

            rootGroup = new PromptGroup();

            ModalGroup topOrgGroup = null;
            ModalChoiceGroup orgMemberGroup = null;

            ModalGroupDefinition orgChoiceList = new ModalGroupDefinition();
            orgChoiceList.setPromptName("organization");
            orgChoiceList.setPromptLabel("Organization", CultureInfo.CurrentCulture);

            topOrgGroup = new ModalGroup();
            topOrgGroup.addPromptDefinition(orgChoiceList);

            // The inclusive loop from 1 to 4 adds "Org Unit 1" to "Org Unit 4", so "Research and
            // Development" below becomes the fifth and last choice.
            for (int i = 1; i <= 4; i++)
            {
                orgMemberGroup = new ModalChoiceGroup("Org Unit " + i, CultureInfo.CurrentCulture, "Org Unit " + i);
                topOrgGroup.addPromptSubgroup(orgMemberGroup);
            }

            orgMemberGroup = new ModalChoiceGroup("Research and Development", CultureInfo.CurrentCulture, "Research and Development");
            topOrgGroup.addPromptSubgroup(orgMemberGroup);

            rootGroup.addPromptSubgroup(topOrgGroup);
            rootGroup.setPromptGroupLabel("Select organization for new employee", CultureInfo.CurrentCulture);
            rootGroup.setPromptGroupDescription("Select organizational unit for new employee", CultureInfo.CurrentCulture);

            return XmlUtil.promptModelToPrettyString(rootGroup);
        }

        /// <summary>
        /// Second-step model: the organization value from the first step is shown as a text prompt,
        /// followed by a title choice list with three choices that each carry their own salary
        /// prompt. It returns the model object, and the caller serializes it.
        /// </summary>
        private static PromptGroup testConstructPromptGroup(object orgName)
        {
            PromptGroup rootGroup = null;

            rootGroup = new PromptGroup();
            TextDefinition textDef = new TextDefinition("organization");
            textDef.setPromptLabel("Organization", CultureInfo.CurrentCulture);
            // The prompt's default is the value read from the submitted prompt values, and
            // setFixed(true) is applied to it.
            textDef.setDefaultValue(orgName);
            textDef.setFixed(true);
            rootGroup.addPromptDefinition(textDef);

            ModalGroup titleGroup = null;
            ModalChoiceGroup titleMemberGroup = null;

            ModalGroupDefinition titleChoiceList = new ModalGroupDefinition();
            titleChoiceList.setPromptName("title");
            titleChoiceList.setPromptLabel("Employee title", CultureInfo.CurrentCulture);

            titleGroup = new ModalGroup();
            titleGroup.addPromptDefinition(titleChoiceList);

            for (int i = 1; i <= 3; i++)
            {
                // The label reads "Software Developer 2" for i = 2, while the choice value is only
                // the digit string "2".
                titleMemberGroup = new ModalChoiceGroup("Software Developer " + i, CultureInfo.CurrentCulture, "" + i);

                IntegerDefinition salaryDef = new IntegerDefinition("Salary");
                salaryDef.setPromptLabel("Base Salary", CultureInfo.CurrentCulture);
                // Both the default and the maximum scale with i; for i = 3 the default is 3000 and
                // the maximum is 6000.
                salaryDef.setDefaultValue(1000 * i);
                salaryDef.setMaximum(2000 * i);
                titleMemberGroup.addPromptDefinition(salaryDef);

                titleGroup.addPromptSubgroup(titleMemberGroup);
            }

            rootGroup.addPromptSubgroup(titleGroup);
            rootGroup.setPromptGroupLabel("Select title and salary", CultureInfo.CurrentCulture);
            rootGroup.setPromptGroupDescription("Select job title and salary", CultureInfo.CurrentCulture);

            return rootGroup;
        }

        /// <summary>
        /// Parses prompt-value XML and returns the second-step model only when the organization
        /// prompt is the sole submitted value. Otherwise, for example once a title has also been
        /// chosen, it returns null.
        /// </summary>
        public static string testConstructNextPromptGroup(string promptValueXML)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(promptValueXML);
            MemoryStream stream = new MemoryStream(bytes);
            PromptValues pv = (PromptValues)PromptUtil.newObjectFromXML(stream, null, null);
            IDictionary promptValues = pv.getPromptValues();

            IEnumerator IE = promptValues.Keys.GetEnumerator();
            // The key count is taken once before the scan, so a dictionary with two or more keys
            // can never match the check below.
            int nPromptValues = promptValues.Keys.Count;
            while (IE.MoveNext())
            {
                object o = IE.Current;
                if (o is PromptDefinitionInterface)
                {
                    PromptDefinitionInterface prompt = (PromptDefinitionInterface)o;
                    object promptValue = promptValues[o];
                    if (prompt.getPromptName().Equals("organization") && nPromptValues == 1)
                    {
                        return XmlUtil.promptModelToPrettyString(testConstructPromptGroup(promptValue));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Parses prompt-value XML and creates a detail member from the first element of the
        /// "title" value. It matches on the title prompt regardless of how many other values are
        /// present, and returns null when there is no title prompt.
        /// </summary>
        public static SupplementalDataDetailMember testGetNewMemberForExcelProvider(string promptValuesXML)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(promptValuesXML);
            MemoryStream stream = new MemoryStream(bytes);
            PromptValues pv = (PromptValues)PromptUtil.newObjectFromXML(stream, null, null);
            IDictionary promptValues = pv.getPromptValues();

            IEnumerator IE = promptValues.Keys.GetEnumerator();
            int nPromptValues = promptValues.Keys.Count;
            while (IE.MoveNext())
            {
                object o = IE.Current;
                if (o is PromptDefinitionInterface)
                {
                    PromptDefinitionInterface prompt = (PromptDefinitionInterface)o;
                    object promptValue = promptValues[o];
                    if (prompt.getPromptName().Equals("title"))
                    {
                        // The title value is cast to IList, and only its first element goes into
                        // the display string, followed by the current local time.
                        IList promptValuesList = (IList)promptValue;
                        string displayString = "New Software Developer " + promptValuesList[0] + " (created " + DateTime.Now + ")";
                        // The same string is passed as all three text arguments. The NewlyAdded
                        // state is what lets EditRule_NewDetailMemberOnly measures save to this
                        // member in scrapeTotalsAndReplacementCMsToSave.
                        return new SupplementalDataDetailMember(displayString, displayString, displayString, SupplementalDataDetailMember.MemberState_NewlyAdded);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Carries the table's measure version, captured in the constructor. The remaining public
        /// fields are not set there, so they start at 0 or null until a caller fills them.
        /// </summary>
        public class DetailData
        {
            public Version<MeasureVersion> measureVersion { get; private set; }
            public int numMeasures;
            public List<object[,]> values;
            public int numDetails;
            public DetailData(SupplementalTable suppTable) {
                measureVersion = suppTable.getMeasureVersion();
            }
        }

        /// <summary>
        /// Version source that reads the owning table's _measureVersion on every access instead of
        /// storing a copy, so it always reflects the table's current counter.
        /// </summary>
        public class MeasureVersion : IVersion {
            public SupplementalTable table;
            public MeasureVersion(SupplementalTable table) {
                this.table = table;
            }
            /// <summary>
            /// currentVersion is derived and read-only, so XmlIgnore keeps XmlSerializer from
            /// trying to write it out.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public int currentVersion
            {
                get { return getCurrentVersion(); }
            }
            private int getCurrentVersion()
            {
                return table._measureVersion;
            }
        }

        /// <summary>
        /// Pushes edited values from this supplemental table into its source table, one totals-row
        /// column at a time. Replacement calculated members are also written back into this table's
        /// own cells. Failures are logged and swallowed, and the transactions are always closed.
        /// </summary>
        public void scrapeTotalsAndReplacementCMsToSave(object[,] totalsRowValues, bool forceSaveAll, bool bypassWritableCheck)
        {
            // Returning here happens before the supplementalTransaction flag or any transaction is
            // touched.
            if (!isWriteable(bypassWritableCheck))
                return;

            Chunk totalrowchunk = getExistingChunk(Chunk.ChunkType.TotalRow);
            DataChunk dataChunk = (DataChunk)getExistingChunk(Chunk.ChunkType.Data);
            ClientDetailHierarchy detHier = getDetailHierarchy();
            ClientMeasureHierarchy measHier = getMeasureHierarchy();
            Table sourceTable = null;
            // The first view whose name equals sourceTableName is taken as the source table.
            foreach (View view in book.views) {
                if (view.name.Equals(this.sourceTableName)) {
                    sourceTable = (Table)view;
                    break;
                }
            }

            if (sourceTable == null)
                return;

            // Source hierarchies are looked up by the dimension type ids of this table's detail
            // and measure hierarchies, not by hierarchy object.
            Hierarchy sourceDetHier = sourceTable.getHierarchy(detHier.dimensionTypeId);
            Hierarchy sourceMeasHier = sourceTable.getHierarchy(measHier.dimensionTypeId);

            // A sourceTableName that matches no view in the book returns above, before any
            // transaction is opened.
            Member sourceDetailOwnerMember = sourceDetHier.getMember(detHier.detailOwnerMemberCode);
            Query sourceQuery = sourceTable.getQuery();
            sourceQuery.serverProvider.getTPI();

            // One handler is shared by every write-back to both tables and by both endTransaction
            // calls. Its id comes from _scheduleId.
            SupplementalWriteBackResponseHandler suppWBHandler = new SupplementalWriteBackResponseHandler(_scheduleId);

            // Each cookie stays null until the first write to its table, so a table with nothing
            // to write never begins a transaction here.
            WriteBackTransactionCookie suppDataTransactionCookie = null;
            WriteBackTransactionCookie sourceDataTransactionCookie = null;

            try
            {
                // The flag stays set for the whole scrape and is cleared in the finally block even
                // when an exception is thrown.
                book.supplementalTransaction = true;

                // There is one pass per totals-row column, mapped onto the first data row; with
                // startColumn 4 and colOffset 2 the cell looked at is column 6.
                int totRowCount = totalrowchunk.value.GetLength(1);
                for (int colOffset = 0; colOffset < totRowCount; colOffset++)
                {
                    int viewRow = dataChunk.startRow;
                    int viewCol = dataChunk.startColumn + colOffset;
                    ViewCoordinate coord = new ViewCoordinate(viewRow, viewCol);

                    // If it's currently editable for us.
                    if (!isProtectedCell(coord) && !isReadProtectedCell(coord))
                    {
                        // The read, write and queried crossings of that first data cell are each
                        // translated into source terms below.
                        TupleHM[] readCrossing = getReadCompleteCrossing(coord, false);
                        TupleHM[] writeCrossing = getWriteCompleteCrossing(coord, false);
                        TupleHM[] queryCrossing = getQueriedCrossing(coord, false);

                        CalculatedMember readCM = null;
                        CalculatedMember writeCM = null;
                        CalculatedMember queryCM = null;
                        // A null result means some measure code had no member in the source
                        // measure hierarchy. The out parameter still carries any calculated member
                        // found at that measure.
                        TupleHM[] newSourceReadXing = substituteSourceForSuppTuples(readCrossing, sourceMeasHier, sourceDetHier, sourceDetailOwnerMember, out readCM);
                        TupleHM[] newSourceWriteXing = substituteSourceForSuppTuples(writeCrossing, sourceMeasHier, sourceDetHier, sourceDetailOwnerMember, out writeCM);
                        TupleHM[] newSourceQueryXing = substituteSourceForSuppTuples(queryCrossing, sourceMeasHier, sourceDetHier, sourceDetailOwnerMember, out queryCM);

                        bool changingAnIndividualCell = false;
                        SupplementalDataMeasureMember measMember = null;
                        // A replacement calculated member on the read or write side marks this
                        // column as an individual-cell change. The measure member is taken from
                        // the read crossing first, and from the write crossing only if the read
                        // crossing gave none.
                        if (readCM != null) {
                            if (readCM.replaceMember) {
                                changingAnIndividualCell = true;
                                foreach (TupleHM th in readCrossing) {
                                    if (th.hierarchy.dimensionTypeId == measHier.dimensionTypeId) {
                                        measMember = measHier.getSupplementalDataMeasureMember(th.member);
                                        break;
                                    }
                                }
                            }
                        }
                        if (writeCM != null)
                        {
                            if (writeCM.replaceMember)
                            {
                                changingAnIndividualCell = true;
                                if (measMember == null)
                                {
                                    foreach (TupleHM th in writeCrossing)
                                    {
                                        if (th.hierarchy.dimensionTypeId == measHier.dimensionTypeId)
                                        {
                                            measMember = measHier.getSupplementalDataMeasureMember(th.member);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // For such a column, every row from the first data row to endRow is
                        // checked. A measure whose rule is EditRule_Never skips this whole block.
                        if (changingAnIndividualCell && measMember != null && measMember.editRule != SupplementalDataMeasureMember.EditRule_Never)
                        {
                            int currRow = viewRow;
                            int currCol = viewCol;
                            for (; currRow <= dataChunk.endRow; currRow++) {
                                ViewCoordinate updateCoord = new ViewCoordinate(currRow, currCol);

                                TupleHM[] inQueryCrossing = getQueriedCrossing(updateCoord, false);
                                TupleHM[] inWriteCrossing = getWriteCompleteCrossing(updateCoord, false);

                                bool doSave = false;
                                // EditRule_Always saves every row. EditRule_NewDetailMemberOnly
                                // saves only rows whose detail member is in the NewlyAdded state,
                                // and any other rule saves nothing.
                                if (measMember.editRule == SupplementalDataMeasureMember.EditRule_Always) {
                                    doSave = true;
                                }else if (measMember.editRule == SupplementalDataMeasureMember.EditRule_NewDetailMemberOnly) {
                                    SupplementalDataDetailMember det = null;
                                    foreach (TupleHM th in inWriteCrossing)
                                    {
                                        if (th.hierarchy.dimensionTypeId == detHier.dimensionTypeId)
                                        {
                                            det = detHier.getSupplementalDataDetailMember(th.member);
                                            break;
                                        }
                                    }
                                    if (det != null && det.memberState == SupplementalDataDetailMember.MemberState_NewlyAdded) {
                                        doSave = true;
                                    }
                                }
                                if (doSave) { 
                                    CalculatedMember dcm3 = null;
                                    // Substituting with this table's own hierarchies and a null
                                    // owner keeps detail tuples unchanged and re-resolves the
                                    // measure tuple in measHier; the calculated member found is
                                    // discarded.
                                    TupleHM[] newSuppWriteXing =  substituteSourceForSuppTuples(inQueryCrossing, measHier, detHier, null, out dcm3);
                                    // The value written is the calculated member's evaluated value
                                    // at this cell, not the cell's displayed content.
                                    object eval = getCalculatedMemberEvaluatorInterface().getCalculatedMemberValue(updateCoord);
                                    Crossing newCrossing = new Crossing(newSuppWriteXing, sourceQuery);
                                    DataChunkCoordinate dcc = updateCoord.toDataChunkCoordinate(dataChunk);
                                    // The write-back targets this table's own cube and cell, and
                                    // it is flagged as a replacement-calculated-member write that
                                    // depends on the supplemental write-back.
                                    QueryWriteBack queryWriteBack = new QueryWriteBack(book, suppWBHandler, this, dcc, this.getCube().Code, newCrossing, eval);

                                    queryWriteBack.dependsOnSuppWriteback = true;
                                    queryWriteBack.suppReplacementCalculatedMember = true;

                                    if (suppDataTransactionCookie == null) {
                                        suppDataTransactionCookie = book.beginTransaction(this, this);
                                    }
                                    book.write(this, (WriteBackResponseHandler)suppWBHandler, queryWriteBack);
                                }
                            }
                        }


                        // Figure out where to save to in the source table
                        if (!_topDown && newSourceReadXing != null && newSourceWriteXing != null) {
                            // This block runs only in bottom-up mode, when both read and write
                            // crossings mapped onto the source. The measure member comes from the
                            // header cell one row above the data chunk in this column.
                            Member measureMember = getMember(new ViewCoordinate(dataChunk.startRow - 1, viewCol));
                            SupplementalDataMeasureMember mem = measHier.getSupplementalDataMeasureMember(measureMember);

                            if (mem.editRule != SupplementalDataMeasureMember.EditRule_Never)
                            {
                                bool shouldSave = false;
                                // A column is saved only when the totals-row chunk holds a
                                // non-null value at position [1, colOffset].
                                if (totalrowchunk.value[1, colOffset] != null)
                                    shouldSave = true;

                                if (shouldSave)
                                {
                                    double val = 0.0;

                                    object[,] dataCells = dataChunk.value;

                                    bool someDataIsCommited = false;
                                    // Committed data is scanned only when neither forcing nor an
                                    // individual-cell change already decides the save. Once one
                                    // committed row is found, || skips the remaining
                                    // isCommittedMember calls.
                                    if (!changingAnIndividualCell && !forceSaveAll)
                                    {
                                        for (int row = dataCells.GetLowerBound(0); row <= dataCells.GetUpperBound(0); row++)
                                        {
                                            someDataIsCommited = someDataIsCommited || dataChunk.attributeMap.isCommittedMember(row, colOffset);
                                        }
                                    }

                                    if (forceSaveAll || someDataIsCommited || changingAnIndividualCell)
                                    {
                                        // Indexing from the lower bounds reads the first row of
                                        // totalsRowValues, whether the array is 0-based or
                                        // 1-based.
                                        int totRowIndexR = totalsRowValues.GetLowerBound(0);
                                        int totRowIndexC = totalsRowValues.GetLowerBound(1) + colOffset;
                                        // Only double and decimal are converted, so a decimal 12.5
                                        // becomes 12.5. Any other type, including null or text,
                                        // leaves val at 0.0, and that 0.0 is still written.
                                        if (totalsRowValues[totRowIndexR, totRowIndexC] is double)
                                        {
                                            val = (double)totalsRowValues[totRowIndexR, totRowIndexC];
                                        }
                                        else if (totalsRowValues[totRowIndexR, totRowIndexC] is decimal)
                                        {
                                            val = (double)((decimal)totalsRowValues[totRowIndexR, totRowIndexC]);
                                        }

                                        Query query = sourceTable.getQuery();

                                        // Both crossings are built with the extra true flag. The
                                        // write crossing's codes and the read crossing are handed
                                        // to the source table before the write-back is built on
                                        // the queried crossing.
                                        Crossing getAllocationXing = new Crossing(newSourceWriteXing, query, true);
                                        Crossing setAllocationXing = new Crossing(newSourceReadXing, query, true);
                                        sourceTable.updateWriteReadCrossingData(getAllocationXing.crossingCodes, setAllocationXing);
                                        Crossing crossing = new Crossing(newSourceQueryXing, query);

                                        if (sourceDataTransactionCookie == null)
                                        {
                                            sourceDataTransactionCookie = book.beginTransaction(sourceTable, sourceTable); ;
                                        }

                                        // The source table picks the write-back type from the
                                        // write crossing and its own automatic-allocation setting.
                                        Constants.WritebackType writeBackType = sourceTable.getWritebackType(getAllocationXing, sourceTable.automaticAllocationEnabled());

                                        CrossingWriteBack queryWriteback = new CrossingWriteBack(sourceTable.book, sourceTable as WriteBackConsumerInterface, query.cubeCode, sourceTable.name, crossing, getAllocationXing, writeBackType, query.parentsAreWritable(), val, Double.NaN);
                                        queryWriteback.dependsOnSuppWriteback = true;
                                        // Suppress auto commit in other (non-supp) table
                                        sourceTable.writeToSupplementedOk = true;
                                        // writeToSupplementedOk is true only for the duration of
                                        // this call.
                                        book.write(sourceTable, suppWBHandler, queryWriteback);
                                        sourceTable.writeToSupplementedOk = false;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the remaining columns. It is traced at Info level and not
                // rethrown, so callers see a normal return.
                Global.TraceException(e, "Failure while scraping supplemental totals.", Global.DebugMessageLevel.Info);
            }
            finally
            {
                // This table's transaction is ended before the source table's, and both use the
                // same shared handler.
                book.endTransaction(this, suppWBHandler);
                book.endTransaction(sourceTable, suppWBHandler);
                book.supplementalTransaction = false;
            }
        }

        /// <summary>
        /// Does nothing in top-down mode or when fmAccMems is null. Otherwise it unsupplements
        /// tracked accounts that are absent from fmAccMems, then supplements every non-null member
        /// of fmAccMems.
        /// </summary>
        public void refreshSupplementedAccounts(Member[] fmAccMems) 
        {
            if (_topDown)
                return;

            SupplementalTable supplementalTable = this;

            Query q = getSourceTable().getQuery();
            Hierarchy accountHier = q.cube.getAccountHierarchy();
            // The candidate accounts are the navigable members, flattened, of the source query's
            // account hierarchy.
            Member[] allAccMems = q.getQueryHierarchy(accountHier.dimensionTypeId).getNavigableMembersFlat(q.cube, q);
            if (fmAccMems != null)
            {
                if (getMeasureHierarchy().dimensionTypeCode != accountHier.dimensionTypeCode) {
                    // If the measure hierarchy is accounts, the code above will never pass this value back.  (fmAccMems being a list of _measures_)
                    supplementalTable.isEverythingSupplemented = (fmAccMems.Length == allAccMems.Length);
                }


                List<Member> realAccMems = new List<Member>();
                // Collects the navigable account members whose DTO code is a key of
                // _accountMemberCodes, in key order.
                foreach (string code in this._accountMemberCodes.Keys)
                {
                    for (int i = 0; i < allAccMems.Length; i++)
                    {
                        if (code == ((MetaDataEntity)allAccMems[i]).DTO.code)
                        {
                            realAccMems.Add(allAccMems[i]);
                        }
                    }
                }
                Member[] fixedFmAccMems = realAccMems.ToArray();

                if (fixedFmAccMems == fmAccMems)
                    return;

                if (fixedFmAccMems != null)
                {
                    ArrayList differentMems = new ArrayList();
                    foreach (Member checkMem in fixedFmAccMems)
                    {
                        // A linear search by Code that skips null entries; j reaching
                        // fmAccMems.Length means the tracked account was not selected.
                        int j = 0;
                        for (; j < fmAccMems.Length; j++)
                        {
                            if (fmAccMems[j] != null && checkMem.Code == ((MetaDataEntity)fmAccMems[j]).Code)
                                break;
                        }
                        if (j == fmAccMems.Length)
                        {
                            differentMems.Add(checkMem);
                        }
                    }
                    Member[] needsUpdate = new Member[differentMems.Count];
                    differentMems.CopyTo(needsUpdate);

                    // Turn off the supplemental data measures
                    foreach (Member mem in needsUpdate)
                    {
                        // Unsupplementing runs before the supplementing loop below, so an account
                        // ends up supplemented only if it is in fmAccMems.
                        supplementalTable.unSupplementForDetails(mem, accountHier);
                    }
                }
                foreach (Member mem in fmAccMems)
                {
                    if (mem == null)
                        continue;
                    // Turn on the supplemental data measures
                    supplementalTable.supplementForDetails(mem, accountHier);
                }
            }
        }

        /// <summary>
        /// Substitutes a new list of Members for each hierarchy in suppXing.
        /// </summary>
        /// <param name="measureMemCode">optional - use if hierarchy members codes are all different. Indicates the Member Code to search for in the source hier.</param>
        private TupleHM[] substituteSourceForSuppTuples(TupleHM[] suppXing, Hierarchy sourceMeasureHier, string measureMemCode, Hierarchy sourceDetailHier, Member sourceDetailOwnerMember)
        {
            // Uses an explicit measure code and skips the calculated-member lookup; the out value
            // is discarded.
            CalculatedMember dummyCM = null;
            return substituteSourceForSuppTuples(suppXing, sourceMeasureHier, measureMemCode, sourceDetailHier, sourceDetailOwnerMember, out dummyCM, false);
        }

        /// <summary>
        /// Substitutes a new list of Members for each hierarchy in suppXing.  Also finds a Calculated Member in the measures hier at the given spot.
        /// </summary>
        private TupleHM[] substituteSourceForSuppTuples(TupleHM[] suppXing, Hierarchy sourceMeasureHier, Hierarchy sourceDetailHier, Member sourceDetailOwnerMember, out CalculatedMember measureCMAtXing)
        {
            // A null code makes each tuple's own member code the search key.
            return substituteSourceForSuppTuples(suppXing, sourceMeasureHier, null, sourceDetailHier, sourceDetailOwnerMember, out measureCMAtXing, true);
        }
        /// <summary>
        /// Substitutes a new list of Members for each hierarchy in suppXing.  Also finds a Calculated Member in the measures hier at the given spot.
        /// </summary>
        /// <param name="measureMemCode">optional - use if hierarchy members codes are all different. Indicates the Member Code to search for in the source hier.</param>
        private TupleHM[] substituteSourceForSuppTuples(TupleHM[] suppXing, Hierarchy sourceMeasureHier, string measureMemCode, Hierarchy sourceDetailHier, Member sourceDetailOwnerMember, out CalculatedMember measureCMAtXing, bool searchForCM)
        {
            // Returns a crossing of the same length with tuples in the same positions. Measure
            // tuples become source members with the same code, and detail tuples become the owner
            // member when an owner is given. Everything else is copied as is.
            measureCMAtXing = null;
            TupleHM[] suppXingNoAccount = new TupleHM[suppXing.Length];

            bool appliesToDifferentView = false;
            for (int i = 0; i < suppXing.Length; i++)
            {
                TupleHM thm = suppXing[i];
                string searchCode = null;
                if (measureMemCode == null)
                    searchCode = thm.member.Code;
                else
                    searchCode = measureMemCode;
                // Hierarchies are matched by dimension type id. With measureMemCode set, every
                // measure tuple searches that one code.
                if (thm.hierarchy.dimensionTypeId == sourceMeasureHier.dimensionTypeId)
                {
                    Member realMemAdjustedForTS = sourceMeasureHier.getMember(searchCode);
                    if (realMemAdjustedForTS == null)
                    {
                        // The loop keeps going after a miss so the calculated-member lookup still
                        // runs, but the whole result becomes null after the loop.
                        appliesToDifferentView = true;
                        if (searchForCM) {
                            // The lookup uses the supplemental tuple's dimension type id. When
                            // several measure tuples exist, the last one's result is kept.
                            CalculatedMember cm = getCalculatedMember(searchCode, thm.hierarchy.dimensionTypeId);
                            measureCMAtXing = cm;
                        }
                    }
                    else
                    {
                        TupleHM newTHM = new TupleHM(realMemAdjustedForTS, sourceMeasureHier, "");
                        suppXingNoAccount[i] = newTHM;
                        if (searchForCM)
                        {
                            CalculatedMember cm = getCalculatedMember(searchCode, thm.hierarchy.dimensionTypeId);
                            measureCMAtXing = cm;
                        }
                    }
                }
                else if (sourceDetailOwnerMember != null && thm.hierarchy.dimensionTypeId == sourceDetailHier.dimensionTypeId)
                {
                    // Every detail member collapses onto the owner. For example, (measure M,
                    // detail D7, period P) becomes (source M, owner, P).
                    TupleHM newTHM = new TupleHM(sourceDetailOwnerMember, sourceDetailHier, "");
                    suppXingNoAccount[i] = newTHM;
                }
                else
                {
                    suppXingNoAccount[i] = suppXing[i];
                }
            }

            if (appliesToDifferentView)
                return null;

            return suppXingNoAccount;
        }
    }
}
