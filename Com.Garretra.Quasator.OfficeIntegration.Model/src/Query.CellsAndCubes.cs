/*
 * Turns server query results and query metadata into forms the client uses. toSliceQueryResult
 * projects a multi-dimensional, possibly compressed QueryResult onto a rows-by-columns grid, and
 * it uses getIndicesByChunk to map each tuple of rowQueryChunk and columnQueryChunk to member
 * positions on the result's axes. getCDATable lays out the cube, the slicers, the column and row
 * hierarchies and their members as a string grid. The getCrossing-based methods read the analysis,
 * account or time member at a query coordinate and report its balance type or writeability. The
 * remaining methods pick cubes from the cube provider whose dimension and hierarchy details cover
 * the query's hierarchies.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System.Collections;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public partial class Query : MetaDataEntity, Com.Garretra.Quasator.OfficeIntegration.Model.OverrideProviderInterface {


        #region Properties


        #endregion // Properties

        #region Methods

        /// <summary>
        /// Returns a compressed rows-by-columns result that stores only nonzero values, their error
        /// codes and non-'U' cell types, each keyed by the grid index r * columns + c. SDAs lists
        /// the axes of ors in the order its multipliers use. rows and columns must not exceed the
        /// tuple counts of rowQueryChunk and columnQueryChunk, because rds[i, r] and cds[i, c] are
        /// read up to those bounds.
        /// </summary>
        private QueryResult toSliceQueryResult (QueryResult ors, SingleDimAxis[] SDAs, int rows, int columns) {
            QueryResult qrS = new QueryResult();
            // Row-major layout matches the flat index r * columns + c that is used for every cell
            // below.
            qrS.isColumnMajor = false;
            qrS.cardinalities = new int[2];
            qrS.cardinalities[0] = rows;
            qrS.cardinalities[1] = columns;
            qrS.multipliers = CommonUtils.getMultipliers(qrS.cardinalities);
            qrS.axes = new AxisDescriptor[2];
            qrS.executionTime = ors.executionTime;
            qrS.log = ors.log;
            qrS.scope = ors.scope;
            // Compressed means values and valuesIndices are parallel sparse arrays, and a cell
            // absent from them reads as 0.0, as the lookup below does for ors.
            qrS.compressed = true;

            // indicesBase holds the current position on each axis of ors. getIndicesByChunk and
            // the row and column loops share it, and the loops overwrite the entries of the axes
            // they cover before each flat-index lookup. Every entry starts at -1.
            int[] indicesBase = new int[SDAs.Length];
            for (int i = 0; i < indicesBase.Length; i++) {
                indicesBase[i] = -1;
            }

            Hashtable htIndicesByHierarchy = new Hashtable();
            for (int i = 0; i < SDAs.Length; i++) {
                SingleDimAxis SDA = SDAs[i];
                // An axis with a single member is fixed at position 0, and getIndicesByChunk
                // relies on this 0 to skip building positions for one-tuple chunks on that axis.
                if (SDA.getMemberIDs().Length == 1) {
                    indicesBase[i] = 0; // the axis is resolved
                }
                // The key is the dimension ID, the separator and the hierarchy ID, which is the
                // same transient key that getIndicesByChunk builds. A duplicate key makes
                // Hashtable.Add throw.
                htIndicesByHierarchy.Add(SDA.dimensionID + Constants.Key_Separator + SDA.hierarchyID, i);
            }

            int[,] rds;
            Hierarchy[] rhs;
            int[] rihs;
            // rds[i, r] is the position on the mapped axis of row tuple r's member in row
            // hierarchy i. rihs[i] is that axis index in SDAs, or the client or invalid hierarchy
            // marker.
            this.getIndicesByChunk(rowQueryChunk, out rds, out rhs, out rihs, htIndicesByHierarchy, SDAs, indicesBase);

            int[,] cds;
            Hierarchy[] chs;
            int[] cihs;
            // The column chunk fills the same three outputs, reading the same key table and
            // resolved-axis state.
            this.getIndicesByChunk(columnQueryChunk, out cds, out chs, out cihs, htIndicesByHierarchy, SDAs, indicesBase);

            List<char> kctl = new List<char>();
            List<int> ktil = new List<int>();
            List<char> ecl = new List<char>();
            List<int> vil = new List<int>();
            List<double> vl = new List<double>();

            // get all values
            Dictionary<int, double> dictValues = new Dictionary<int, double>();
            Dictionary<int, char> dictErrorCodes = new Dictionary<int, char>();
            Dictionary<int, char> dictKnownCellTypes = new Dictionary<int, char>();

            // In compressed mode errorCodes holds one code per NaN value, in the order the NaN
            // values appear, so the errors counter pairs the n-th NaN with the n-th code. Example:
            // values {5, NaN, 7, NaN} with two codes give the first code to the second index and
            // the second code to the fourth.
            if (ors.compressed && (!ors.values.isNullOrEmpty())) {
                int errors = 0;
                for (int i = 0; i < ors.valuesIndices.Length; i++) {
                    int index = ors.valuesIndices[i];
                    double value = ors.values[i];
                    dictValues.Add(index, value);
                    if (Double.IsNaN(value)) {
                        dictErrorCodes.Add(index, ors.errorCodes[errors++]);
                    }
                }
            }
            // knownCellTypes and knownCellTypesIndices are parallel and are read this way whether
            // or not ors is compressed.
            if (!String.IsNullOrEmpty(ors.knownCellTypes)) {
                for (int i = 0; i < ors.knownCellTypes.Length; i++) {
                    int index = ors.knownCellTypesIndices[i];
                    char cCellType = ors.knownCellTypes[i];
                    dictKnownCellTypes.Add(index, cCellType);
                }
            }

            // For each output row, the row hierarchies set their axis positions in indicesBase. rc
            // turns false when a row hierarchy maps to no axis of ors or the row member is a
            // client member, because such a cell has no stored value.
            for (int r = 0; r < rows; r++) {
                bool rc = true;
                for (int i = 0; i < rhs.Length; i++) {
                    int hs = rihs[i];
                    // Client hierarchies take no part in the lookup and leave indicesBase
                    // untouched.
                    if (hs == Constants.GetValue_Hierarchy_Client) { continue; }
                    if (hs != Constants.GetValue_Hierarchy_Invalid) {
                        indicesBase[hs] = rds[i, r];
                    }
                    if ((hs == Constants.GetValue_Hierarchy_Invalid) || (indicesBase[hs] == Constants.GetValue_Member_Client)) {
                        rc = false;
                        break;
                    }
                }

                for (int c = 0; c < columns; c++) {
                    bool cc = true;

                    // Column positions are set only for computable rows, so a non-computable row
                    // marks all of its cells ignored without reading cds.
                    if (rc) {
                        for (int i = 0; i < chs.Length; i++) {
                            int hs = cihs[i];
                            if (hs == Constants.GetValue_Hierarchy_Client) { continue; }
                            if (hs != Constants.GetValue_Hierarchy_Invalid) {
                                indicesBase[hs] = cds[i, c];
                            }
                            if ((hs == Constants.GetValue_Hierarchy_Invalid) || (indicesBase[hs] == Constants.GetValue_Member_Client)) {
                                cc = false;
                                break;
                            }
                        }
                    }
                    // Example: with columns = 4, row 1 and column 2 give coIndex 6.
                    int coIndex = r * columns + c;

                    // A non-computable cell is stored with Double.MaxValue and cell type 'I',
                    // which getCellType maps to Ignored. This tells it apart from an empty cell,
                    // which is simply absent.
                    if ((!rc) || (!cc)) {
                        vl.Add(Double.MaxValue);
                        vil.Add(coIndex);

                        kctl.Add('I');
                        ktil.Add(coIndex);
                        continue;
                    }

                    // indicesBase now holds a position for every axis covered by the two chunks,
                    // and single-member axes keep 0. The multipliers of ors fold these positions
                    // into one index into its values.
                    int index = CommonUtils.getFlatIndex(indicesBase, ors.multipliers);
                    double dValue;
                    // A compressed result yields 0.0 for cells missing from its sparse values, and
                    // a dense result is read directly at the flat index.
                    if (ors.compressed) {
                        if (!dictValues.TryGetValue(index, out dValue)) {
                            dValue = 0.0;
                        }
                    } else {
                        dValue = ors.values[index];
                    }
                    // Zeros are left out to keep the output sparse. A NaN is stored with its error
                    // code in ecl, so ecl again holds one code per NaN value, in output order.
                    if (dValue != 0.0) {
                        vl.Add(dValue);
                        vil.Add(coIndex);
                        if (Double.IsNaN(dValue)) {
                            char cErr;
                            if (ors.compressed) {
                                if (!dictErrorCodes.TryGetValue(index, out cErr)) {
                                    // '?' is used when the compressed result has no code for this
                                    // index.
                                    cErr = '?';
                                }
                            } else {
                                cErr = ors.errorCodes[index];
                            }
                            ecl.Add(cErr);
                        }
                    }
                    // Cell types are copied only when ors carries any. 'U' (Unknown) is the
                    // default and is never stored, so a cell missing from the output's cell types
                    // also reads as Unknown.
                    if (!String.IsNullOrEmpty(ors.knownCellTypes)) {
                        char cKnownCT;
                        if (!dictKnownCellTypes.TryGetValue(index, out cKnownCT)) {
                            cKnownCT = 'U';
                        }
                        if (cKnownCT != 'U') {
                            kctl.Add(cKnownCT);
                            ktil.Add(coIndex);
                        }
                    }
                }
            }

            qrS.knownCellTypes = new string(kctl.ToArray());
            qrS.knownCellTypesIndices = ktil.ToArray();
            qrS.errorCodes = new string(ecl.ToArray());
            qrS.valuesIndices = vil.ToArray();
            qrS.values = vl.ToArray();
            return qrS;
        }

        // Stop-gap until we have a proper enumeration of cell types
        public static Constants.CellTypes getCellType(char cCellType) {
            // The switch maps each listed letter without regard to case. Any other letter, like
            // 'U', yields Unknown, and every path assigns, so the initial Other is always
            // replaced.
            Constants.CellTypes cellType = Constants.CellTypes.Other;

            switch (cCellType) {
            case 'B': case 'b': cellType = Constants.CellTypes.BalanceAccount; break;
            case 'C': case 'c': cellType = Constants.CellTypes.CTAAccount; break;
            case 'D': case 'd': cellType = Constants.CellTypes.ProvisionalDriverFormula; break;
            case 'E': case 'e': cellType = Constants.CellTypes.RetainedEarningsAccount; break;
            case 'F': case 'f': cellType = Constants.CellTypes.FlowAccount; break;
            case 'I': case 'i': cellType = Constants.CellTypes.Ignored; break;
            case 'L': case 'l': cellType = Constants.CellTypes.Leaf; break;
            case 'M': case 'm': cellType = Constants.CellTypes.PlanningModelingFormula; break;
            case 'N': case 'n': cellType = Constants.CellTypes.NaN; break;
            case 'O': case 'o': cellType = Constants.CellTypes.Other; break;
            case 'R': case 'r': cellType = Constants.CellTypes.ReportingFormula; break;
            case 'S': case 's': cellType = Constants.CellTypes.StatAccount; break;
            case 'X': case 'x': cellType = Constants.CellTypes.DriverFormulaRollup; break;
            case 'Y': case 'y': cellType = Constants.CellTypes.ModelingFormulaRollup; break;
            case 'Z': case 'z': cellType = Constants.CellTypes.ReportingFormulaVCRollup; break;
            case 'U': case 'u': cellType = Constants.CellTypes.Unknown; break;
            default: cellType = Constants.CellTypes.Unknown; break;
            }
            return cellType;
        }

        /// <summary>
        /// True only for the six formula and rollup types. The lookup goes through getCellType, so
        /// letter case does not matter and unlisted letters give false.
        /// </summary>
        internal static Boolean isCellTypeFormula (char cCellType) {
            Constants.CellTypes cellType = getCellType(cCellType);
            switch (cellType) {
            case Constants.CellTypes.ProvisionalDriverFormula:
            case Constants.CellTypes.PlanningModelingFormula:
            case Constants.CellTypes.ReportingFormula:
            case Constants.CellTypes.DriverFormulaRollup:
            case Constants.CellTypes.ModelingFormulaRollup:
            case Constants.CellTypes.ReportingFormulaVCRollup:
            return true;
            }
            return false;
        }

        /// <summary>
        /// Fills three outputs for one query chunk, indexed by hierarchy position i. hs[i] is the
        /// metadata hierarchy, and indicesByHierarchy[i] is the index of its entry in SDAs or the
        /// client or invalid marker. indices[i, j] is the position of tuple j's member among that
        /// SDA's member IDs: -1 for a member not on the axis, or GetValue_Member_Client for a
        /// client member.
        /// </summary>
        private void getIndicesByChunk(Com.Garretra.Quasator.OfficeIntegration.Model.QueryChunk qc, out int[,] indices, out Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy[] hs, out int[] indicesByHierarchy, Hashtable htIndicesByHierarchy, SingleDimAxis[] SDAs, int[] indicesBase) {
            indices = new int[qc.numHierarchies,qc.numTuples];
            hs = new Model.Hierarchy[qc.numHierarchies];
            indicesByHierarchy = new int[qc.numHierarchies];
            for (int i = 0; i < qc.numHierarchies; i++) {
                Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h = qc.getHierarchy(i, this.cube, this, false);
                hs[i] = h;
                // Client hierarchies get the marker and no positions, and the slice loops skip
                // them.
                if (!h.isServer()) {
                    indicesByHierarchy[i] = Constants.GetValue_Hierarchy_Client; 
                } else {
                    string transientKey = h.dimensionDTO.ID + Constants.Key_Separator + h.Id;
                    int indexOfHierarchy = Constants.GetValue_Hierarchy_Invalid;
                    if (htIndicesByHierarchy.Contains(transientKey)) {
                        indexOfHierarchy = (int)htIndicesByHierarchy[transientKey];
                    }
                    indicesByHierarchy[i] = indexOfHierarchy;
                    if (indexOfHierarchy != Constants.GetValue_Hierarchy_Invalid) {
                        // Positions are built unless the axis is resolved to its single member and
                        // the chunk has one tuple. In that case indices[i, 0] keeps the array
                        // default 0, which is that member's position.
                        if ((indicesBase[indexOfHierarchy] != 0) || (qc.numTuples != 1)) {
                            SingleDimAxis sd = SDAs[indexOfHierarchy];
                            PerfTimer pr = new PerfTimer("getIndicesByChunk NEW took {0}s.");
							pr.start();
							int[] dsIds = sd.getMemberIDs();
							// Maps each member ID to its first position on the axis, so each tuple
							// lookup is one dictionary hit. A repeated ID keeps its first
							// position.
							Dictionary<int,int> llDict = new Dictionary<int, int>(dsIds.Length);
							for (int z=0; z<dsIds.Length; z++) {
								if (!llDict.ContainsKey(dsIds[z])) {
									llDict.Add(dsIds[z],z);
								}
							}

							for (int j = 0; j < qc.numTuples; j++) {
								Member m = qc.getMember(i, j);
								int ind;
								if (!llDict.TryGetValue(m.Id,out ind)) {
									ind = -1;
								}
								// A client member gets the client marker even when its ID is on
								// the axis, which makes the slice loops mark the cell ignored.
								if (!m.isServer()) {
									ind = Constants.GetValue_Member_Client;
								}
								indices[i,j] = ind;
							} //qc.numTuples

							// The time spent building the positions is reported through
							// PerfTimer.display at Info level.
							pr.end();
							pr.display(Global.DebugMessageLevel.Info, 100);
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Builds a string grid with these rows in order: a cube row, the slicer rows, one row per
        /// column hierarchy and per row hierarchy naming its dimension, the column member codes,
        /// blank rows, and one row per row tuple. alFilterColumnTuple collects the grid columns and
        /// alFilterRowTuple the grid rows that hold client-calculated members. slicerrows gives a
        /// CDARowType for each row of the slicer section. Each chunk's getAxis is called before any
        /// of its members are read.
        /// </summary>
        public String[,] getCDATable (out ArrayList alFilterColumnTuple, out ArrayList alFilterRowTuple, out int[] slicerrows, string[] cdaSlicerDimCodes) {
            alFilterColumnTuple = new ArrayList();
            alFilterRowTuple = new ArrayList();

            columnQueryChunk.getAxis(this.cube, this);
            rowQueryChunk.getAxis(this.cube, this);
            if (this.hasSlicers) {
                slicerQueryChunk.getAxis(this.cube, this);
            }

            ArrayList alSlicerHms = new ArrayList();
            if (this.hasSlicers) {
                alSlicerHms.AddRange(this.slicerQueryChunk.hierarchies);
            }

            // Example: 2 row hierarchies and 5 column tuples give a width of 2 * 2 + 5 = 9. With
            // no row hierarchies and one column tuple, the minimum of 2 applies, or 3 with
            // slicers, so that slicer rows have room for a label, a dimension code and a member
            // code.
            int nMinWidth = 2;
            if (this.hasSlicers) {
                nMinWidth = 3;
            }
            int nMembersWidth = this.rowQueryChunk.numHierarchies * 2 + this.columnQueryChunk.numTuples;
            if (nMembersWidth > nMinWidth) {
                nMinWidth = nMembersWidth;
            }

            ArrayList rows = new ArrayList();

            // The first row holds the localized cube label from the resource manager and the cube
            // code.
            String[] dimensionArr = new String[nMinWidth];
            dimensionArr[0] = this._rmT.GetString("FMSCDAHeaderCube");
            dimensionArr[1] = this.cube.Code;
            for (int i = 2; i < nMinWidth; ++i) {
                dimensionArr[i] = "";
            }
            rows.Add(dimensionArr);

            ArrayList slicerrowsAL = new ArrayList();

            if (this.hasSlicers) {

            
            int noSlicers = this.slicerQueryChunk.numHierarchies;
            for (int i = 0; i < noSlicers; ++i) { /* i is the slicer index */
                dimensionArr = new String[nMinWidth];
                if (i > 0) {
                    dimensionArr[0] = "";
                } else {
                    dimensionArr[0] = this._rmT.GetString("FMSCDAHeaderSlicers");
                }

                // Tuple 0 gives each slicer's member. Its dimension code goes in column 1 and its
                // member code in column 2.
                Member slicerMember = this.slicerQueryChunk.getMember(i, 0);

                dimensionArr[1] = slicerMember.dimensionDTO.code;
                dimensionArr[2] = slicerMember.Code;

                for (int j = 3; j < nMinWidth; ++j) {
                    dimensionArr[j] = "";
                }
                rows.Add(dimensionArr);

                // Members are listed under a slicer only when its dimension code is in
                // cdaSlicerDimCodes, and a null array lists none.
                bool bIncludeFilteringMembers = false;
                if (cdaSlicerDimCodes != null) {
                    foreach (string dimCode in cdaSlicerDimCodes) {
                        if (dimCode == slicerMember.dimensionDTO.code) {
                            bIncludeFilteringMembers = true;
                            break;
                        }
                    }
                }

                // slicerrows starts at the first slicer row, so slicerrows[k] describes grid row k
                // + 1. The cube row has no entry.
                if (bIncludeFilteringMembers) {
                    slicerrowsAL.Add((int)CommonUtils.CDARowType.Slicer);
                } else {
                    slicerrowsAL.Add((int)CommonUtils.CDARowType.Other);
                }


                if (bIncludeFilteringMembers) {
                    // Each distinct member code gets its own row, with the code in column 2, in
                    // the order first met across all member groups.
                    Member[][] mbrs = slicerQueryChunk.hierarchies[i].getNavigableMembers(this.cube, this);
                    Hashtable usedMembers = new Hashtable(); // the array can have duplicates!
                    for (int j = 0; j < mbrs.Length; ++j) {
                        for (int k = 0; k < mbrs[j].Length; ++k) {
                            if (!usedMembers.Contains(mbrs[j][k].Code)) {
                                dimensionArr = new String[nMinWidth];
                                for (int l = 0; l < nMinWidth; ++l) {
                                    dimensionArr[l] = "";
                                }
                                dimensionArr[2] = mbrs[j][k].Code;
                                usedMembers.Add(mbrs[j][k].Code, true);
                                rows.Add(dimensionArr);
                                slicerrowsAL.Add((int)CommonUtils.CDARowType.SlicerMember);
                            }
                        }
                    }
                    // A blank row closes each listed slicer. It is also tagged SlicerMember, which
                    // keeps slicerrows aligned with the rows added.
                    dimensionArr = new String[nMinWidth];
                    for (int j = 0; j < nMinWidth; ++j) { 
                        dimensionArr[j] = "";
                    }
                    rows.Add(dimensionArr);
                    slicerrowsAL.Add((int)CommonUtils.CDARowType.SlicerMember);
                }
            }
            }

            slicerrows = (int[]) slicerrowsAL.ToArray(typeof(int));
            // Column and row hierarchy rows take the dimension code from the member in tuple 0, so
            // each chunk needs at least one tuple here.
            for (int i = 0; i < this.columnQueryChunk.numHierarchies; ++i) {
                dimensionArr = new String[nMinWidth];
                if (i > 0) {
                    dimensionArr[0] = "";
                } else {
                    dimensionArr[0] = this._rmT.GetString("FMSCDAHeaderColumns");
                }
                Member dimensionMedata = this.columnQueryChunk.getMember(i, 0);
                dimensionArr[1] = dimensionMedata.dimensionDTO.code;

                for (int j = 2; j < nMinWidth; ++j) {
                    dimensionArr[j] = "";
                }
                rows.Add(dimensionArr);
            }

            for (int i = 0; i < this.rowQueryChunk.numHierarchies; ++i) {
                dimensionArr = new String[nMinWidth];
                if (i > 0) {
                    dimensionArr[0] = "";
                } else {
                    dimensionArr[0] = this._rmT.GetString("FMSCDAHeaderRows");
                }
                Member dimensionMedata = this.rowQueryChunk.getMember(i, 0);
                dimensionArr[1] = dimensionMedata.dimensionDTO.code;

                for (int j = 2; j < nMinWidth; ++j) {
                    dimensionArr[j] = "";
                }
                rows.Add(dimensionArr);
            }

            // One row per column hierarchy lists the member codes of all column tuples. The codes
            // start after the first 2 * rowQueryChunk.numHierarchies cells, which row-tuple rows
            // fill with member codes and blanks.
            for (int i = 0; i < this.columnQueryChunk.numHierarchies; ++i) {
                dimensionArr = new String[nMinWidth];

                int totalUsedUpUntilColumns = this.rowQueryChunk.numHierarchies * 2;

                for (int j = 0; j < totalUsedUpUntilColumns; ++j) {
                    dimensionArr[j] = "";
                }

                for (int z = 0; z < this.columnQueryChunk.numTuples; ++z) {
                    Member mem = this.columnQueryChunk.getMember(i,z);

                    // The grid column of a client-calculated member is recorded. The same column
                    // is added again for each column hierarchy whose member in that tuple is
                    // client-calculated, because ArrayList does not remove duplicates.
                    if (mem.isClientCalculatedMember()) {
                        alFilterColumnTuple.Add(totalUsedUpUntilColumns+z);
                    }

                    dimensionArr[totalUsedUpUntilColumns + z] = mem.Code;
                }

                for (int z = totalUsedUpUntilColumns + this.columnQueryChunk.numTuples; z < nMinWidth; ++z) {
                    dimensionArr[z] = "";
                }

                rows.Add(dimensionArr);
            }

            // One fully blank row per column hierarchy follows the column member rows.
            for (int i = 0; i < this.columnQueryChunk.numHierarchies; ++i) {
                dimensionArr = new String[nMinWidth];

                int totalUsedUpUntilColumns = this.rowQueryChunk.numHierarchies * 2;

                for (int j = 0; j < totalUsedUpUntilColumns; ++j) {
                    dimensionArr[j] = "";
                }

                for (int z = 0; z < this.columnQueryChunk.numTuples; ++z) {
                    dimensionArr[totalUsedUpUntilColumns + z] = "";
                }

                for (int z = totalUsedUpUntilColumns + this.columnQueryChunk.numTuples; z < nMinWidth; ++z) {
                    dimensionArr[z] = "";
                }

                rows.Add(dimensionArr);
            }

            // Each row tuple gets a row with its member codes in the first numHierarchies cells,
            // and the rest stays blank.
            for (int i = 0; i < this.rowQueryChunk.numTuples; ++i) {
                dimensionArr = new String[nMinWidth];
                for (int j = 0; j < this.rowQueryChunk.numHierarchies; ++j) {
                    Member mem = this.rowQueryChunk.getMember(j,i);
                    
                    if (mem.isClientCalculatedMember()) {
                       // rows.Count is the index this row will have once it is added, so the
                       // recorded value is the row's position in the returned table. A tuple with
                       // several client members records it more than once.
                       alFilterRowTuple.Add(rows.Count);
                    }

                    dimensionArr[j] = mem.Code;
                }

                for (int j = 0; j < this.rowQueryChunk.numHierarchies; ++j) {
                    dimensionArr[this.rowQueryChunk.numHierarchies + j] = "";
                }

                for (int j = this.rowQueryChunk.numHierarchies * 2; j < nMinWidth; ++j) {
                    dimensionArr[j] = "";
                }
                rows.Add(dimensionArr);
            }

            // The list of rows is copied into a rectangular array, which works because every row
            // was built with exactly nMinWidth cells.
            String[,] retVal = new String[rows.Count,nMinWidth];
            for (int i = 0; i < rows.Count; ++i) {
                for (int j = 0; j < nMinWidth; ++j) {
                    retVal[i, j] = ((String[]) rows[i])[j];
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the cube's hierarchies whose dimension type is not used by any column, row or
        /// slicer hierarchy of the query, leaving out member property hierarchies on request. It
        /// returns null, never an empty array, when there is no cube or no hierarchy remains.
        /// </summary>
        public Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy[] getAvailableHierarchies(bool includeMemberProperties=true) {
            if (this.cube == null) {
                return null;
            }

            List<Hierarchy> hs = new List<Hierarchy>();

            foreach (Hierarchy h in this.cube.hierarchies) {
                if (!includeMemberProperties && h.isMemberProperty()) {
                    continue;
                }
                bool isUsed = false;
                foreach (QueryHierarchy qh in this.columnQueryChunk.hierarchies) {
                    if (qh.getDimTypeId (this) == h.dimensionTypeId) {
                        isUsed = true;
                        break;
                    }
                }
                if (isUsed) {
                    continue;
                }
                foreach (QueryHierarchy qh in this.rowQueryChunk.hierarchies) {
                    if (qh.getDimTypeId(this) == h.dimensionTypeId) {
                        isUsed = true;
                        break;
                    }
                }
                if (isUsed) {
                    continue;
                }
                if (this.hasSlicers) {
                    foreach (QueryHierarchy qh in this.slicerQueryChunk.hierarchies) {
                        if (qh.getDimTypeId(this) == h.dimensionTypeId) {
                            isUsed = true;
                            break;
                        }
                    }
                }
                if (isUsed) {
                    continue;
                }
                hs.Add(h);
            }
            if (hs.Count <= 0) {
                return null;
            }
            return hs.ToArray();
        }

        /// <summary>
        /// Searches the crossing at the coordinate for h by hierarchy Id, and passes h.isFilter()
        /// to getCrossing as the rigorous slicer check. Returns null when h is null or the crossing
        /// lacks h.
        /// </summary>
        public Com.Garretra.Quasator.OfficeIntegration.Model.Member getCrossingMember(QueryCoordinate qcoord, Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h) {
            if (h == null) {
                return null;
            }

            foreach (Model.TupleHM thm in this.getCrossing(qcoord, Constants.CrossingQueryMode.ReadComplete, h.isFilter() /*rigorousSlicersCheck*/)) {
                if (thm.hierarchy.Id == h.Id) {
                    return thm.member;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up the cube's analysis hierarchy by Id in the crossing at the coordinate. Returns
        /// null when the cube has no analysis hierarchy or the crossing lacks it.
        /// </summary>
        public Com.Garretra.Quasator.OfficeIntegration.Model.Member getCrossingAnalysisMember(QueryCoordinate qcoord) {
            Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h = this.cube.getAnalysisHierarchy();
            if (h == null) {
                return null;
            }

            foreach (Model.TupleHM thm in this.getCrossing(qcoord, Constants.CrossingQueryMode.ReadComplete, false /*irrelevant*/)) {
                if (thm.hierarchy.Id == h.Id) {
                    return thm.member;
                }
            }

            return null;
        }

        /// <summary>
        /// Applies the static getCrossing to the given tuples, then picks the analysis member by
        /// dimension type.
        /// </summary>
        public static Com.Garretra.Quasator.OfficeIntegration.Model.Member getCrossingAnalysisMember(Cube c, TupleHM[] tupleHMs) {
            return getTuplesAnalysisMember(c, getCrossing(c, tupleHMs, Constants.CrossingQueryMode.ReadComplete, false));
        }

        private static Com.Garretra.Quasator.OfficeIntegration.Model.Member getTuplesAnalysisMember(Cube c, TupleHM[] tuples) {
            Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h = c.getAnalysisHierarchy();
            if (h == null) {
                return null;
            }

            // Matching is by dimension type rather than hierarchy Id, so any hierarchy of the
            // analysis dimension qualifies, and the first such tuple wins.
            foreach (Model.TupleHM thm in tuples) {
                if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                    return thm.member;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the account member among thms by dimension type, and when none is present falls
        /// back to the crossing at coordinate (0, 0). The member is cast to AccountMember to read
        /// its balance type. Returns None when the cube has no account hierarchy or no account
        /// member is found.
        /// </summary>
        public Query.balanceType getCrossingBalanceType(Model.TupleHM[] thms) {
            Cube c = this.cube;
            Model.Hierarchy h = c.getAccountHierarchy();
            if (h == null) {
                return Query.balanceType.None;
            }
            Model.AccountMember am = null;

            foreach (Model.TupleHM thm in thms) {
                if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                    am = (Model.AccountMember)(thm.member);
                    break;
                }
            }
            if (am == null) {
                foreach (Model.TupleHM thm in this.getCrossing(new QueryCoordinate(0, 0), Constants.CrossingQueryMode.ReadComplete, false)) {
                    if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                        am = (Model.AccountMember)(thm.member);
                        break;
                    }
                }
            }
            if (am == null) {
                return Query.balanceType.None;
            }

            return am.balanceType;
        }

        /// <summary>
        /// Performs the same lookup as the tuple overload, but on the crossing at qcoord and with
        /// no (0, 0) fallback.
        /// </summary>
        public Query.balanceType getCrossingBalanceType(QueryCoordinate qcoord) {
            Cube c = this.cube;
            Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h = c.getAccountHierarchy();

            if (h == null) {
                return Query.balanceType.None;
            }

            Model.TupleHM[] thms = this.getCrossing(qcoord, Constants.CrossingQueryMode.ReadComplete, false);

            Model.AccountMember am = null;
            foreach (Model.TupleHM thm in thms) {
                if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                    am = (Model.AccountMember)(thm.member);
                    break;
                }
            }
            if (am == null) {
                return Query.balanceType.None;
            }

            return am.balanceType;
        }

        /// <summary>
        /// Performs the same search with the same (0, 0) fallback as
        /// getCrossingBalanceType(TupleHM[]), and returns the account's statisticalBalance flag, or
        /// false when nothing is found.
        /// </summary>
        public bool isStatisticalBalance(Model.TupleHM[] thms) {
            Cube c = this.cube;
            Model.Hierarchy h = c.getAccountHierarchy();
            if (h == null) {
                return false;
            }
            Model.AccountMember am = null;

            foreach (Model.TupleHM thm in thms) {
                if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                    am = (Model.AccountMember)(thm.member);
                    break;
                }
            }
            if (am == null) {
                foreach (Model.TupleHM thm in this.getCrossing(new QueryCoordinate(0, 0), Constants.CrossingQueryMode.ReadComplete, false)) {
                    if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                        am = (Model.AccountMember)(thm.member);
                        break;
                    }
                }
            }
            if (am == null) {
                return false;
            }

            return am.statisticalBalance;
        }

        /// <summary>
        /// The coordinate form has no fallback and returns false when there is no account hierarchy
        /// or account member.
        /// </summary>
        public bool isStatisticalBalance(QueryCoordinate qcoord) {
            Cube c = this.cube;
            Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h = c.getAccountHierarchy();

            if (h == null) {
                return false;
            }

            Model.TupleHM[] thms = this.getCrossing(qcoord, Constants.CrossingQueryMode.ReadComplete, false);

            Model.AccountMember am = null;
            foreach (Model.TupleHM thm in thms) {
                if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                    am = (Model.AccountMember)(thm.member);
                    break;
                }
            }
            if (am == null) {
                return false;
            }

            return am.statisticalBalance;
        }

        /// <summary>
        /// True when the account member at qcoord reports isBalance(), and false without an account
        /// hierarchy or account member.
        /// </summary>
        public bool isBalanceBehavior(QueryCoordinate qcoord) {
            Cube c = this.cube;
            Com.Garretra.Quasator.OfficeIntegration.Model.Hierarchy h = c.getAccountHierarchy();

            if (h == null) {
                return false;
            }

            Model.TupleHM[] thms = this.getCrossing(qcoord, Constants.CrossingQueryMode.ReadComplete, false);

            Model.AccountMember am = null;
            foreach (Model.TupleHM thm in thms) {
                if (thm.hierarchy.dimensionTypeId == h.dimensionTypeId) {
                    am = (Model.AccountMember)(thm.member);
                    break;
                }
            }
            if (am == null) {
                return false;
            }

            return am.isBalance();
        }

        /// <summary>
        /// True only when the crossing has a time member that getMemberWriteability reports as
        /// WritableRollUpMember. The first tuple on the time dimension type decides.
        /// </summary>
        public bool isTimeWritableParent(QueryCoordinate qcoord) {
            Model.Hierarchy timeHier = this.cube.getTimeHierarchy();
            if (timeHier == null) {
                return false;
            }

            Model.TupleHM[] thms = this.getCrossing(qcoord, Constants.CrossingQueryMode.ReadComplete, false);

            Model.Member timeMember = null;
            foreach (Model.TupleHM thm in thms) {
                if (thm.hierarchy.dimensionTypeId == timeHier.dimensionTypeId) {
                    Model.Constants.MemberWriteability mw = this.getMemberWriteability(timeHier, thm.member, true);
                    if (mw != Constants.MemberWriteability.WritableRollUpMember) {
                       return false;
                    }
                    timeMember = thm.member;
                    break;
                }
            }
            if (timeMember == null) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// We'll give back compatible cubes according to dimensions and hierarchies  
        /// given as argument along with the compatible cube and vcrps
        /// 
        /// To be used with drill down operations for instance
        /// </summary>
        public static Cube[] getCompatibleCubesWithDimTypeAndHier(
            CubeProviderInterface cubeProvider,
            Cube queryCube,
            ArrayList dimTypeIdAL, 
            VCubeResponse[] vcrps, 
            int[] vcrpIds) {

            // vcrps and vcrpIds are read in parallel, with vcrpIds[i] naming the cube for
            // vcrps[i], so vcrpIds needs at least as many entries as vcrps. Null or empty inputs
            // return null, and otherwise the result is an array, possibly empty.
            if (cubeProvider == null) {
                return null;
            }

            if (vcrps == null || vcrps.Length == 0 ||
                vcrpIds == null || vcrpIds.Length == 0 ) {
                return null;
            }

            Cube[] cubes = cubeProvider.getCubes();
            if (cubes == null || cubes.Length == 0) {
                return null;
            }

            ArrayList alCubes = new ArrayList();

            ArrayList alVcrps = new ArrayList();
            for (int i = 0; i < vcrps.Length; ++i) {
                DimHierDetails[] vcrpDHD = getDimHierDetails(vcrps[i].axes);
                if (vcrpDHD == null || vcrpDHD.Length == 0) {
                    continue;
                }

                // A response qualifies as soon as one listed dimension type has a visible detail
                // whose hierarchy equals the query cube's hierarchy for that type, and the
                // remaining types are not checked. Example: for types {A, B} where only B matches,
                // the cube is still added.
                foreach (int dimTypeId in dimTypeIdAL) {
                    bool found = false;
                    foreach (DimHierDetails dhd in vcrpDHD) {
                        if (dhd.dimTypeId != dimTypeId) {
                            continue;
                        }
                        // The query cube's hierarchy for this type is looked up for each candidate
                        // detail and compared with the detail by Id.
                        int queryCubeHierId = queryCube.getHierarchyByDimensionType(dimTypeId).Id;
                        if (dhd.hierId == queryCubeHierId) {
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        Cube aCube = getCube(cubes, vcrpIds[i]);
                        if (aCube == null) {
                            // A cube ID that the provider does not know ends the search for this
                            // response without adding anything.
                            break;
                        }

                        alCubes.Add(aCube);
                        break;
                    }
                }
            }
            return (Cube[])alCubes.ToArray(typeof(Cube));
        }

        /// <summary>
        /// Collects every non-client hierarchy on the query's columns, rows and slicers, then keeps
        /// each response whose visible details cover all of them. Matching uses the exact dimension
        /// and hierarchy IDs when searchWithDimAndHierIds is set, and otherwise a dimension type
        /// code equal to the query hierarchy's code. vcrpIds[i] names the cube for vcrps[i].
        /// </summary>
        public Cube[] getCompatibleCubes(VCubeResponse[] vcrps, int[] vcrpIds, bool searchWithDimAndHierIds) {
            if (this.cubeProvider == null) {
                return null;
            }
            if (vcrps == null || vcrps.Length == 0 || vcrpIds == null || vcrpIds.Length == 0) {
                return null;
            }

            ArrayList list = new ArrayList();
            list.AddRange(this.columnQueryChunk.hierarchies);
            list.AddRange(this.rowQueryChunk.hierarchies);
            if (this.hasSlicers) {
                list.AddRange(this.slicerQueryChunk.hierarchies);
            }
    
            ArrayList dimensionList = new ArrayList();
            List<int> dimIdInQueryList = new List<int>();
            List<int> hierIdInQueryList = new List<int>();


            // dimIdInQueryList and hierIdInQueryList stay parallel, with one entry per server
            // hierarchy, and imo walks them together below.
            foreach (QueryHierarchy hierarchy in list) {
                if (!hierarchy.clientHierarchy) {
                    if (searchWithDimAndHierIds) {
                        Hierarchy mdHier = hierarchy.getMetaDataHierarchy(this.cube, this);
                        dimIdInQueryList.Add(mdHier.dimensionDTO.ID);
                        hierIdInQueryList.Add(mdHier.Id);
                    } else {
                        dimensionList.Add(hierarchy.code);
                    }
                }
            }
            
            Cube[] cubes = cubeProvider.getCubes();
            if ((cubes == null) || (cubes.Length == 0)) {
                return null;
            }

            ArrayList alCubes = new ArrayList();
            for (int i = 0; i < vcrps.Length; ++i) {
                DimHierDetails[] dims = getDimHierDetails(vcrps[i].axes);
                if (dims == null || dims.Length == 0) {
                    // Any exception from building or writing this message is swallowed, so the
                    // response is skipped either way.
                    try {
                       Global.DebugMessage(cubes[i].Code + "has a null DimHierDetail", Global.DebugMessageLevel.Info);
                    } catch {}

                    continue;
                }
                bool cubeHasDimensions = true;
                if (searchWithDimAndHierIds) {
                    int imo = 0;
                    foreach (int dimensionID in dimIdInQueryList) {
                        int hierarchyId = hierIdInQueryList[imo];
                        bool found = false;
                        foreach (DimHierDetails dhd in dims) {
                            if ((dhd.dimId == dimensionID) && (dhd.hierId == hierarchyId)) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            cubeHasDimensions = false;
                            break;
                        }
                        imo++;
                    }

                } else {
                    foreach (String dimensionCode in dimensionList) {
                        bool found = false;
                        foreach (DimHierDetails dhd in dims) {
                            // CompareTo returns 0 for equal codes, and a detail without a type
                            // code never matches.
                            if ((dhd.dimTypeCode != null) && (dhd.dimTypeCode.CompareTo(dimensionCode) == 0)) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            cubeHasDimensions = false;
                            break;
                        }
                    }
                }

                if (cubeHasDimensions) {
                    Cube aCube = getCube(cubes, vcrpIds[i]);
                    if (aCube != null) {
                        alCubes.Add(aCube);
                    }
                }
            }

            // The logged count is the number of cubes from the provider, not the number matched.
            Global.DebugMessage(cubes.Length + " cubes found.", Global.DebugMessageLevel.Info);

            return (Cube[])alCubes.ToArray(typeof(Cube));
        }

        /// <summary>
        /// Linear search that returns the first cube with the given Id, or null.
        /// </summary>
        private static Cube getCube(Cube[] cs, int cubeID) {
            foreach (Cube c in cs) {
                if (c.Id == cubeID) {
                    return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Drops hidden details. Any exception, such as a null array in the foreach, is traced and
        /// turns into null, which callers treat like an empty list.
        /// </summary>
        private static DimHierDetails[] getDimHierDetails(DimHierDetails[] dhds) {
            ArrayList alDhd = new ArrayList();
            try {
                foreach (DimHierDetails dhd in dhds) {
                    if (dhd.hidden) {
                        continue;
                    }

                    alDhd.Add(dhd);
                }

                DimHierDetails[] retVal = (DimHierDetails[])alDhd.ToArray(typeof(DimHierDetails));
                return retVal;
            } catch (Exception ex) {
                Global.TraceException(ex,string.Empty, Global.DebugMessageLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Keeps each provider cube whose own getDimHierDetails result contains every dimension
        /// type used by the query's hierarchies, client hierarchies included. Cubes with no details
        /// are skipped, and repeated types in dimensionList only repeat the same check.
        /// </summary>
        public Cube[] getCompatibleCubesNewXX() {
            if (this.cubeProvider == null) {
                return null;
            }

            ArrayList list = new ArrayList();
            list.AddRange(this.columnQueryChunk.hierarchies);
            list.AddRange(this.rowQueryChunk.hierarchies);
            if (this.hasSlicers) {
                list.AddRange(this.slicerQueryChunk.hierarchies);
            }

            ArrayList dimensionList = new ArrayList();
            foreach (QueryHierarchy hierarchy in list) {
                dimensionList.Add(hierarchy.getDimTypeId(this));
            }

            Cube[] cubes = this.cubeProvider.getCubes();
            ArrayList alCubes = new ArrayList();
            foreach (Cube cube in cubes) {
                DimHierDetails[] dims = cube.getDimHierDetails();
                if ((dims == null) || (dims.Length == 0)) {
                    continue;
                }
                bool cubeHasDimensions = true;
                foreach (int dimensionTypeID in dimensionList) {
                    bool found = false;
                    foreach (DimHierDetails dhd in dims) {
                        if (dhd.dimTypeId == dimensionTypeID) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        cubeHasDimensions = false;
                        break;
                    }
                }
                if (cubeHasDimensions) {
                    alCubes.Add(cube);
                }
            }

            Global.DebugMessage(cubes.Length + " cubes found.", Global.DebugMessageLevel.Info);

            return (Cube[])alCubes.ToArray(typeof(Cube));
        }

        #endregion // Methods
    }
}
