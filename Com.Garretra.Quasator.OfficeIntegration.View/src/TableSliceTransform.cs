/*
 * Contains the view-side helper types for table slices. TableSliceTransform is the base for
 * transforms that show themselves as text, and it turns crossing and parameter values into
 * localized strings using the table's query. TableVerification checks whether a table of given
 * axis sizes fits inside row and column limits from its start cell, and returns a localized reason
 * when it does not. TargetVCube, User, NamedValue and UserInformation are shapes for XML
 * serialization. User answers target, writeback and workflow questions from its budget and cube
 * lists, and caches scoped members fetched from the server. Verb and its subclasses describe menu
 * commands.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using ModelConstants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using FMExcelService = Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Base for slice transforms that a subclass renders through getDisplayString, using the
    /// protected helpers to format crossings and parameters.
    /// </summary>
    public abstract class TableSliceTransform
    {
        protected Table _table;
        /// <summary>
        /// Filled by subclasses; SortTableSliceTransform sets it from its sort argument.
        /// </summary>
        protected SliceTransformsTreeNode _sttn;

        /// <summary>
        /// This field is static, so one resource manager is shared by every instance of every
        /// subclass, and it is built from the assembly of whichever instance is constructed first.
        /// </summary>
        protected static ResourceManager _rmT;

        internal abstract string getDisplayString();

        protected TableSliceTransform(Table table)
        {
            _table = table;
            // Creates the manager lazily on the first construction, and later constructions reuse
            // it.
            if (_rmT == null)
            {
                _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.View.Translate", this.GetType().Assembly);
            }
        }

        /// <summary>
        /// Parses the crossing text against the table's query and joins its tuples as "dimension:
        /// member" pairs separated by comma and space. Blank text, no table, no query or no tuples
        /// each give an empty string rather than an exception.
        /// </summary>
        protected string getCrossingString(string crossing)
        {
            if (string.IsNullOrWhiteSpace(crossing))
            {
                return string.Empty;
            }

            if (_table == null)
            {
                return string.Empty;
            }

            Query q = _table.getQuery();
            if (q == null)
            {
                return string.Empty;
            }

            // The Crossing is built from the text and the query, and is then asked for its tuples
            // against that same query.
            TupleHM[] tuples = (new Crossing(crossing, q)).getTuples(q);
            if (tuples == null || tuples.Length == 0)
            {
                return string.Empty;
            }

            string cs = string.Empty;
            for (int index = 0; index < tuples.Length; index++)
            {
                TupleHM tuple = tuples[index];
                // A tuple missing its hierarchy or member is skipped and adds no text.
                if (tuple != null && tuple.hierarchy != null && tuple.member != null)
                {
                    cs += _table.getDimensionDisplayString(tuple.hierarchy);
                    cs += ModelConstants.Character_Colon + ModelConstants.Character_Space;
                    // How the member is shown depends on the display mode of the query hierarchy
                    // with the tuple's dimension type id. For example, two valid tuples give "D1:
                    // M1, D2: M2" in shape.
                    cs += tuple.member.getDisplayString(q.getQueryHierarchy(tuple.hierarchy.dimensionTypeId).displayModeEnum, false);

                    // Whether a separator follows depends on the tuple's position in the array,
                    // not on whether later tuples were shown.
                    if (index < tuples.Length - 1)
                    {
                        cs += ModelConstants.Character_CommaSpace;
                    }
                }
            }

            return cs;
        }

        /// <summary>
        /// Turns transform parameters into a display string using only the names "constant",
        /// "crossing" and "percent". Just four combinations produce text: constant alone, crossing
        /// alone, percent alone, or percent with crossing.
        /// </summary>
        protected string getParametersString(SliceTransformParameter[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                return string.Empty;
            }

            // ToDictionary throws ArgumentException when two parameters share a name, and
            // ArgumentNullException when a name is null.
            Dictionary<string, string> parms = parameters.ToDictionary(parm => parm.name, parm => parm.parameterValue);
            bool hasConstant = parms.ContainsKey("constant");
            bool hasCrossing = parms.ContainsKey("crossing");
            bool hasPercent = parms.ContainsKey("percent");

            string crossing = string.Empty;
            if (hasCrossing)
            {
                // The raw crossing value is replaced by its readable form, which may itself be
                // empty.
                crossing = getCrossingString(parms["crossing"]);
            }

            string percent = string.Empty;
            if (hasPercent)
            {
                percent = parms["percent"];
            }

            string formattedPercent = string.Empty;
            if (hasPercent)
            {
                // P0 prints a fraction as a whole-number percentage in the current culture, which
                // is why the value is divided by 100. For example, "25" becomes 0.25 and is shown
                // as 25 with a percent sign, and "12.6" becomes 0.126 and is shown rounded as 13.
                const string percentFormat = "P0";
                double pctValue = 0;
                // A percent value that does not parse makes the whole result empty, even when a
                // crossing is also present.
                if (!double.TryParse(percent, out pctValue))
                {
                    return string.Empty;
                }

                formattedPercent = (pctValue / 100).ToString(percentFormat);
            }

            if (hasConstant && !hasCrossing && !hasPercent)
            {
                // constant only
                return parms["constant"];
            }
            else if (!hasConstant && hasCrossing && !hasPercent)
            {
                // crossing only
                return crossing;
            }
            else if (!hasConstant && hasCrossing && hasPercent)
            {
                // percent and crossing
                return string.Format(_rmT.GetString("PercentOfCrossing"), formattedPercent, crossing);
            }
            else if (!hasConstant && !hasCrossing && hasPercent)
            {
                // percent only
                return formattedPercent;
            }

            // Reached when a constant is combined with a crossing or percent, or when none of the
            // three known names is present.
            return string.Empty;
        }
    }

    /// <summary>
    /// Checks a table's size and position against the row and column limits given at construction.
    /// Each failure returns false with a localized reason followed by hints, and the parts are
    /// joined with Constants.Two_Spaces.
    /// </summary>
    public class TableVerification : TableVerificationInterface
    {
        protected int _startRow;
        protected int _startColumn;
        protected int _maxRows;
        protected int _maxColumns;
        /// <summary>
        /// Per instance, unlike the static manager in TableSliceTransform; it loads the same
        /// Translate resources.
        /// </summary>
        protected ResourceManager _rmT;

        public TableVerification(int startRow, int startColumn, int maxRows, int maxColumns)
        {
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.View.Translate", this.GetType().Assembly);

            _startRow = startRow;
            _startColumn = startColumn;
            _maxRows = maxRows;
            _maxColumns = maxColumns;
        }

        /// <summary>
        /// Width is one column per row hierarchy plus the product of the column member counts. For
        /// example, row members {5} and a column product of 12 give 13. The method is virtual so
        /// subclasses can use another layout.
        /// </summary>
        protected virtual int getTableWidth(int numSlicerHierarchies, bool drillPath, int[] numColumnsMembers, int[] numRowsMembers, int columnXProduct)
        {
            return numRowsMembers.Length + columnXProduct;
        }

        /// <summary>
        /// Height is one row per slicer hierarchy, one for a drill path, one per column hierarchy,
        /// plus the product of the row member counts. For example, 2 slicers, a drill path, column
        /// members {3,4} and a row product of 5 give 2+1+2+5=10.
        /// </summary>
        protected virtual int getTableHeight(int numSlicerHierarchies, bool drillPath, int[] numColumnsMembers, int[] numRowsMembers, int rowXProduct)
        {
            return numSlicerHierarchies + (drillPath ? 1 : 0) + numColumnsMembers.Length + rowXProduct;
        }

        /// <summary>
        /// Runs its checks in a fixed order: column product, row product, table width, table
        /// height, right edge, then bottom edge. The first failure returns, so only one reason is
        /// ever reported, and errorString is assigned on every path.
        /// </summary>
        public bool isSizeValid(int numSlicerHierarchies, bool drillPath, int[] numColumnsMembers, int[] numRowsMembers, out string errorString)
        {
            // This is the product of the member counts of each column hierarchy. {3,4} gives 12,
            // and an empty array gives 1.
            int numColumns = 1;
            foreach (int m in numColumnsMembers)
            {
                numColumns *= m;
            }

            if (numColumns > _maxColumns)
            {
                errorString = _rmT.GetString("FMSTableVerifyColumnAxisTooLarge");
                // The hint depends on how many hierarchies are on the axis. With several, it
                // suggests dropping hierarchies; with one, it suggests dropping members.
                if (numColumnsMembers.Length > 1)
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceColumnAxisHierarchies");
                }
                else
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceColumnAxisMembers");
                }
                return false;
            }

            int numRows = 1;
            foreach (int m in numRowsMembers)
            {
                numRows *= m;
            }

            if (numRows > _maxRows)
            {
                errorString = _rmT.GetString("FMSTableVerifyRowAxisTooLarge");
                if (numRowsMembers.Length > 1)
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceRowAxisHierarchies");
                }
                else
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceRowAxisMembers");
                }
                return false;
            }

            int tableWidth = getTableWidth(numSlicerHierarchies, drillPath, numColumnsMembers, numRowsMembers, numColumns);
            if (tableWidth > _maxColumns)
            {
                errorString = _rmT.GetString("FMSTableVerifyTableTooWide");
                if (numColumnsMembers.Length > 1)
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceColumnAxisHierarchies");
                }
                else
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceColumnAxisMembers");
                }
                // Each row hierarchy adds a header column, so removing row hierarchies also
                // narrows the table. This is suggested only when there is more than one.
                if (numRowsMembers.Length > 1)
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceRowAxisHierarchiesLastResort");
                }
                return false;
            }

            int tableHeight = getTableHeight(numSlicerHierarchies, drillPath, numColumnsMembers, numRowsMembers, numRows);
            if (tableHeight > _maxRows)
            {
                errorString = _rmT.GetString("FMSTableVerifyTableTooTall");
                if (numRowsMembers.Length > 1)
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceRowAxisHierarchies");
                }
                else
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceRowAxisMembers");
                }
                // Slicer hierarchies and column hierarchies each take header rows, so removing
                // them is offered as a further way to shorten the table.
                if (numSlicerHierarchies > 0)
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceSlicerAxisHierarchies");
                }
                if (numColumnsMembers.Length > 1)
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyReduceColumnAxisHierarchiesLastResort");
                }
                return false;
            }

            // The last occupied column is start + width − 1. For example, a start of 5, a width of
            // 13 and a maximum of 16 give 17 > 16, one column too many, so the single-column
            // message is used.
            if (_startColumn + tableWidth - 1 > _maxColumns)
            {
                // is too far to the right
                errorString = _rmT.GetString("FMSTableVerifyTableTooFarRight");
                // The condition above makes this difference positive, so Abs yields the overshoot
                // count.
                int numColumnsTooMany = Math.Abs(_maxColumns - (_startColumn + tableWidth - 1));
                if (numColumnsTooMany > 1)
                {
                    errorString += Constants.Two_Spaces + string.Format(_rmT.GetString("FMSTableVerifyMoveLeftMultipleColumns"), numColumnsTooMany);
                }
                else
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyMoveLeftOneColumn");
                }
                return false;
            }

            // Uses the same edge arithmetic as for columns, applied to the start row and the table
            // height.
            if (_startRow + tableHeight - 1 > _maxRows)
            {
                // is too low
                errorString = _rmT.GetString("FMSTableVerifyTableTooFarBottom");
                int numRowsTooMany = Math.Abs(_maxRows - (_startRow + tableHeight - 1));
                if (numRowsTooMany > 1)
                {
                    errorString += Constants.Two_Spaces + string.Format(_rmT.GetString("FMSTableVerifyMoveUpMultipleRows"), numRowsTooMany);
                }
                else
                {
                    errorString += Constants.Two_Spaces + _rmT.GetString("FMSTableVerifyMoveUpOneRow");
                }
                return false;
            }

            // Success clears errorString to an empty string.
            errorString = "";
            return true;
        }
    }

    /// <summary>
    /// One target cube as read from XML: its id, the analysis members that may be written in it,
    /// and whether it is locked. User looks entries up by matching id against Cube.Id.
    /// </summary>
    public class TargetVCube
    {
        private int _id;
        private XMLMember[] _writeableAnalysisMembers;
        private bool _locked;
        [XmlAttribute(AttributeName = "id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        [XmlArray(ElementName = "WriteableAnalysisMembers"), XmlArrayItem("Member", typeof(XMLMember))]
        public XMLMember[] writeableAnalysisMembers
        {
            get { return _writeableAnalysisMembers; }
            set { _writeableAnalysisMembers = value;}
        }
        [XmlAttribute(AttributeName = "locked")]
        public bool locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
    }

    /// <summary>
    /// User settings deserialized from XML. Target dimension, hierarchy, member, form and workflow
    /// answers come from the Budget element, and -1, null or None are returned when it is absent.
    /// Per-cube answers come from vcubes. Scoped members are fetched from the server once and
    /// cached.
    /// </summary>
    public class User : TargetProviderInterface, ConversionInterface
    {
        private string _product;
        private int _version;
        private string _versionString;

        private int _writebackCurrency;
        Budget _budget; 
        ProtectionMapXML _protectionMap;
        VisibilityMapXML _visibilityMap;
        TargetVCube[] _vcubes;      

        private XMLMember[] _lockedTimeMembers;
        private int _timeout;
        private string _lockName;
        private bool _readOnly;
        private NamedValue[] _namedValues;
        private string _mode;
        private bool _batchPublish;
        private bool _embeddedBatchPublish;

        /// <summary>
        /// These three fields are a cache. Null means not yet loaded, and empty means a load was
        /// attempted with no usable data. The two arrays run in parallel by index, and the
        /// dictionary maps each member id to its writeability.
        /// </summary>
        private int[] _targetHierarchyScopedMemberIDs;
        private bool[] _targetHierarchyScopedMemberWriteability;
        private Dictionary<int, bool> _dictTargetHierarchyScopedMemberWriteabilityByMemberID;

        [XmlAttribute(AttributeName = "product")]
        public string product
        {
            get { return _product; }
            set { _product = value; }
        }
        [XmlAttribute(AttributeName = "version")]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }
        [XmlAttribute(AttributeName = "versionString")]           
        public string versionString
        {
            get { return _versionString; }
            set { _versionString = value; }
        }
        [XmlAttribute(AttributeName = "writebackCurrency")] 
        public int writebackCurrency
        {
            get { return _writebackCurrency; }
            set { _writebackCurrency = value; }
        }
        [XmlElement(ElementName="Budget")]
        public Budget budget
        {
            get { return _budget; }
            set { _budget = value; }
        }
        [XmlElement(ElementName = "ProtectionMap")]
        public ProtectionMapXML protectionMap
        {
            get { return _protectionMap; }
            set { _protectionMap = value; }
        }
        [XmlElement(ElementName = "VisibilityMap")]
        public VisibilityMapXML visibilityMap
        {
            get { return _visibilityMap; }
            set { _visibilityMap = value; }
        }
        [XmlArray(ElementName = "VCubes"), XmlArrayItem("VCube", typeof(TargetVCube))]
        public TargetVCube[] vcubes
        {
            get { return _vcubes; }
            set { _vcubes = value; }
        }        
        [XmlArray(ElementName = "LockedTimeMembers"), XmlArrayItem("Member", typeof(XMLMember))]
        public XMLMember[] lockedTimeMembers
        {
            get { return _lockedTimeMembers; }
            set { _lockedTimeMembers = value; }
        }
        [XmlAttribute(AttributeName = "timeout")]
        public int timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }
        [XmlAttribute(AttributeName = "lockName")]
        public string lockName
        {
            get { return _lockName; }
            set { _lockName = value; }
        }
        [XmlAttribute(AttributeName = "readOnly")]
        public bool readOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }
        [XmlArray(ElementName = "NamedValues"), XmlArrayItem("NamedValue", typeof(NamedValue))]
        public NamedValue[] namedValues
        {
            get { return _namedValues; }
            set { _namedValues = value; }
        }
        [XmlAttribute(AttributeName = "mode")]
        public string mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        [XmlAttribute(AttributeName = "batchPublish")]
        public bool batchPublish
        {
            get { return _batchPublish; }
            set { _batchPublish = value; }
        }
        [XmlAttribute(AttributeName = "embeddedBatchPublish")]
        public bool embeddedBatchPublish
        {
            get { return _embeddedBatchPublish; }
            set { _embeddedBatchPublish = value; }
        }

        public User()
        {
        }

        public User(int version)
        {
            _version = version;
        }

        /// <summary>
        /// The code version comes from constants, while getFileVersion returns the version read
        /// from the XML.
        /// </summary>
        public int getCodeVersion()
        {
            return ModelConstants.XML_User_Version;
        }

        public int getFileVersion()
        {
            return version;
        }

        public void setFileVersion(int fileVersion)
        {
            version = fileVersion;
        }

        public string getCodeVersionString()
        {
            return ModelConstants.XML_User_Version_String;
        }

        public string getFileVersionString()
        {
            return versionString;
        }

        public void setFileVersionString(string fileVersionString)
        {
            versionString = fileVersionString;
        }

        /// <summary>
        /// Returns true only when no Budget element is present, and false when one exists.
        /// </summary>
        public bool convert()
        {
            if (budget != null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Resolves along the chain dimension → hierarchy → member. A dimension or hierarchy other
        /// than the budget's gives -1, and so does Create mode, which has no existing target
        /// member.
        /// </summary>
        public int getTargetMember(int dimensionId, int hierarchyId)
        {
            int hId = getTargetHierarchy(dimensionId);
            if (hId == -1)
            {
                return -1;
            }

            if (hId != hierarchyId) 
            {
                // for now we don't allow writing into a non-default hierarchy!
                return -1;
            }

            if (budget == null)
            {
                return -1;
            }

            if (budget.isModeCreate())
            {
                return -1;
            }

            return budget.targetMemberId;
        }

        /// <summary>
        /// Gives -1 unless dimensionId equals the budget's target dimension, in which case it gives
        /// the budget's target hierarchy.
        /// </summary>
        public int getTargetHierarchy(int dimensionId)
        {
            int dId = getTargetDimension();
            if (dId == -1)
            {
                return -1;
            }

            if (dId != dimensionId)
            {
                // for now we don't allow writing into a non-default dimension!
                return -1;
            }

            if (budget == null)
            {
                return -1;
            }

            return budget.targetHierarchyId;
        }

        public int getTargetDimension()
        {
            if (budget == null)
            {
                return -1;
            }

            return budget.targetDimensionId;
        }

        /// <summary>
        /// Returns the cube ids in list order, or null rather than an empty array when no cubes are
        /// listed.
        /// </summary>
        public int[] getTargetVCubes()
        {
            TargetVCube[] txms = vcubes;
            if (txms == null || txms.Length == 0)
            {
                return null;
            }
            
            int[] mis = new int[txms.Length];
            for (int index = 0; index < txms.Length; index++)
            {
                mis[index] = txms[index].id;
            }

            return mis;
        }

        public int[] getMembers(int dimensionId, int hierarchyId, ServerProviderInterface sp)
        {
            int hId = getTargetHierarchy(dimensionId);
            if (hId == -1)
            {
                return null;
            }

            if (hId != hierarchyId)
            {
                // for now we don't allow writing into a non-default hierarchy!
                return null;
            }

            // Getting here means getTargetHierarchy found a budget, so budget is not null.
            return getIntMemberArray(budget.members);
        }

        public int[] getLockedTimeMembers()
        {
            return getIntMemberArray(lockedTimeMembers);
        }

        public int[] getExcludedMembers(int dimensionId, int hierarchyId)
        {
            int hId = getTargetHierarchy(dimensionId);
            if (hId == -1)
            {
                return null;
            }

            if (hId != hierarchyId)
            {
                // for now we don't allow writing into a non-default hierarchy!
                return null;
            }

            if (budget == null)
            {
                return null;
            }

            return getIntMemberArray(budget.excludedMembers);
        }

        public int[] getWriteableAnalysisMembers(Cube cube)
        {
            return getIntMemberArray(getWriteableAnalysisMembersFromTargetCube(cube));
        }

        /// <summary>
        /// Returns the writeable members of the first listed cube whose id equals cube.Id. A null
        /// cube, no cubes or no match each give null.
        /// </summary>
        private XMLMember[] getWriteableAnalysisMembersFromTargetCube(Cube cube)
       {
            if (cube == null)
            {
                return null;
            }

            TargetVCube[] txms = vcubes;
            if (txms == null || txms.Length == 0)
            {
                return null;
            }
            
            foreach (TargetVCube txm in txms)
            {
                if (txm.id == cube.Id)
                {
                    return txm.writeableAnalysisMembers;                    
                }
            }

            return null;
        }

        public ModelConstants.WorkflowMethod getWorkflowMethod(Member analysisMember)
        {
            if (budget == null)
            {
                return ModelConstants.WorkflowMethod.None;
            }
            else
            {
                return budget.getWorkflowMethod(analysisMember);
            }
        }

        public ModelConstants.BudgetMode getBudgetMode()
        {
            if (budget == null)
            {
                return ModelConstants.BudgetMode.None;
            }
            else
            {
                return budget.getBudgetMode();
            }
        }

        public bool isTopLevelMember()
        {
            if (budget == null)
            {
                return false;
            }

            if (getBudgetMode() == ModelConstants.BudgetMode.Create)
            {
                return true;
            }

            return budget.topLevelMember;
        }

        /// <summary>
        /// A null member is never writeable. Create mode on either the protection map or the
        /// visibility map, both compared against the same constant, makes any member writeable.
        /// Otherwise the member's id must appear in that cube's writeable list.
        /// </summary>
        public bool isWriteableAnalysisMember(Member analysisMember, Cube cube)
        {
            if (analysisMember == null)
            {
                return false;
            }
            
            int[] members = getWriteableAnalysisMembers(cube);

            if (protectionMap != null && protectionMap.mode != null && protectionMap.mode.Equals(Constants.FMSConstantFormatProtectionMapModeCreate))
            {
                return true;
            }

            if (visibilityMap != null && visibilityMap.mode != null && visibilityMap.mode.Equals(Constants.FMSConstantFormatProtectionMapModeCreate))
            {
                return true;
            }

            if (members == null || members.Length == 0)
            {
                return false;
            }

            foreach (int member in members)
            {
                if (analysisMember.Id == member)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Projects member elements to their ids. A null or empty input gives null, so callers see
        /// null whenever there are no members.
        /// </summary>
        private int[] getIntMemberArray(XMLMember[] xms)
        {
            if (xms == null || xms.Length == 0)
            {
                return null;
            }

            int[] mis = new int[xms.Length];
            for (int index = 0; index < xms.Length; index++)
            {
                mis[index] = xms[index].id;
            }

            return mis;
        }

        public int getWritebackCurrency()
        {
            return writebackCurrency;
        }

        /// <summary>
        /// Both 0 and -1 count as unset. The method then takes the member of the first tuple whose
        /// hierarchy has the currency dimension type role and has a member. If there is none, the
        /// unset value is returned as is.
        /// </summary>
        public int getWritebackCurrency(TupleHM[] tupleHMs)
        {
            int wbmId = getWritebackCurrency();
            if (wbmId == -1 || wbmId == 0)
            {
                // nothing set in user, try the template
                if (tupleHMs != null && tupleHMs.Length > 0)
                {
                    foreach (TupleHM tupleHM in tupleHMs)
                    {
                        if (tupleHM.hierarchy != null && tupleHM.hierarchy.dimensionTypeRole == Constants.DimTypeRole_Currency)
                        {
                            if (tupleHM.member != null)
                            {
                                wbmId = tupleHM.member.Id;
                                break;
                            }
                        }
                    }
                }
            }
            return wbmId;
        }

        public int getFormSetId()
        {
            if (budget == null)
            {
                return -1;
            }

            return budget.formSetId;
        }

        public string getFormSetName()
        {
            if (budget == null)
            {
                return null;
            }

            return budget.formSetName;
        }

        public int getFormId()
        {
            if (budget == null)
            {
                return -1;
            }

            return budget.formId;
        }

        /// <summary>
        /// Loads the target hierarchy's scoped members from the server on first use, then answers
        /// from the cache. Requests are keyed by the form set id and the target member.
        /// </summary>
        public int[] getTargetHierarchyScopedMembers(ServerProviderInterface serverProvider)
        {
            // if already loaded then return them
            if (_targetHierarchyScopedMemberIDs != null)
            {
                return _targetHierarchyScopedMemberIDs;
            }

            // go get them from the server instead
            FMExcelService.FMExcelServiceInterface proxy = serverProvider.getFMExcelService();
            // These early exits leave the cache null, so a later call tries the server again.
            if (proxy == null)
            {
                return null;
            }

            int formSetId = getFormSetId();
            if (formSetId == -1)
            {
                return null;
            }

            int tDim = getTargetDimension();
            int tHier = getTargetHierarchy(tDim);
            if (tDim == -1 || tHier == -1)
            {
                return null;
            }

            // In Create mode getTargetMember gives -1, so member 0 is sent to the server instead.
            int tMem = getTargetMember(tDim, tHier);
            if (tMem == -1)
            {
                // above would return -1 for Create mode!
                // use the 0 member instead
                tMem = 0;
            }

            // The cache is marked as loaded before the call, so a null response or unusable lists
            // are not requested again.
            _targetHierarchyScopedMemberIDs = new int[0]; // but mark as initially not NULL, but set to have no members for the return type NULL cases
            _targetHierarchyScopedMemberWriteability = new bool[0]; // but mark as initially not NULL, but set to have no members for the return type NULL cases
            _dictTargetHierarchyScopedMemberWriteabilityByMemberID = new Dictionary<int, bool>();

            FMExcelService.getTargetHierarchyScopedMembersRequest rq = new FMExcelService.getTargetHierarchyScopedMembersRequest();
            rq.formSetId = formSetId;
            rq.targetMemberId = tMem;

            FMExcelService.TargetHierarchyScopedMembersResponse rs = proxy.getTargetHierarchyScopedMembers(rq).response;
            if (rs != null)
            {
                int[] ims = rs.memberIDs;
                if (ims == null || ims.Length == 0)
                {
                    // Ids may come either as an array or as a compressed string. The string is
                    // used only when the array is null or empty, and an empty string is still
                    // passed on.
                    if (rs.memberIDsCompressedString != null) // could contain "" for a 0-length value
                    {
                        ims = CommonUtils.uncompressStringToIntArray(rs.memberIDsCompressedString);
                    }
                }

                bool[] bws = rs.writable;
                if (bws == null || bws.Length == 0)
                {
                    if (rs.writableCompressedString != null) // could contain "" for a 0-length value
                    {
                        bws = CommonUtils.uncompressStringToBoolArray(rs.writableCompressedString);
                    }
                }

                // Data is accepted only when both lists exist and have the same non-zero length;
                // otherwise the cache stays empty.
                if (ims != null && bws != null && (ims.Length == bws.Length) && ims.Length > 0)
                {
                    _targetHierarchyScopedMemberIDs = ims;
                    _targetHierarchyScopedMemberWriteability = bws;
                    for(int index=0; index < _targetHierarchyScopedMemberIDs.Length; index++)
                    {
                        // Ids and flags are paired by index. Dictionary.Add throws
                        // ArgumentException if the server sends the same id twice.
                        _dictTargetHierarchyScopedMemberWriteabilityByMemberID.Add(_targetHierarchyScopedMemberIDs[index], _targetHierarchyScopedMemberWriteability[index]);
                    }
                }
            }

            return _targetHierarchyScopedMemberIDs;
        }

        /// <summary>
        /// Loads the cache if needed. The sign of the id is ignored, so -7 and 7 both match member
        /// 7. Returns false when loading stopped before the dictionary was created.
        /// </summary>
        public bool isTargetHierarchyScopedMember(int scopedMemberId, ServerProviderInterface serverProvider)
        {
            if (_targetHierarchyScopedMemberIDs == null)
            {
                getTargetHierarchyScopedMembers(serverProvider);
            }

            if (_dictTargetHierarchyScopedMemberWriteabilityByMemberID == null)
            {
                return false;
            }

            if (!_dictTargetHierarchyScopedMemberWriteabilityByMemberID.ContainsKey( Math.Abs(scopedMemberId)) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks the id up the same way as isTargetHierarchyScopedMember, and returns the stored
        /// flag, or false when the id is unknown.
        /// </summary>
        public bool isTargetHierarchyScopedMemberWriteable(int scopedMemberId, ServerProviderInterface serverProvider)
        {
            if (_targetHierarchyScopedMemberIDs == null)
            {
                getTargetHierarchyScopedMembers(serverProvider);
            }

            if (_dictTargetHierarchyScopedMemberWriteabilityByMemberID == null)
            {
                return false;
            }

            bool writeable;
            if (!_dictTargetHierarchyScopedMemberWriteabilityByMemberID.TryGetValue(Math.Abs(scopedMemberId), out writeable))
            {
                return false;
            }

            return writeable;
        }

        /// <summary>
        /// Makes sure scoped members are loaded, then stores the cached ids and writeability in the
        /// offline data as a response object. It always returns true with empty errorText, and
        /// saves nothing if loading stopped early.
        /// </summary>
        public bool saveLocalState(OfflineData ofld, ServerProviderInterface serverProvider, out string errorText)
        {
            Global.DebugMessage(@"Saving local state in User when going offline...", Global.DebugMessageLevel.Info);

            errorText = string.Empty;

            // make sure that scoped members are loaded (saved when going offline)
            if (_targetHierarchyScopedMemberIDs == null)
            {
                getTargetHierarchyScopedMembers(serverProvider);
            }
            if (_targetHierarchyScopedMemberIDs != null)
            {
                FMExcelService.TargetHierarchyScopedMembersResponse hsmRs = new FMExcelService.TargetHierarchyScopedMembersResponse();
                hsmRs.memberIDs = _targetHierarchyScopedMemberIDs;
                hsmRs.writable = _targetHierarchyScopedMemberWriteability;
                ofld.saveScopedMembers(hsmRs);
            }

            return true;
        }

        /// <summary>
        /// A null cube or an empty cube list counts as locked. A cube not in the list counts as
        /// unlocked, and a listed cube returns its own flag.
        /// </summary>
        public bool isTargetVCubeLocked(Cube cube)
        {
            if (cube == null)
            {
                return true;
            }

            TargetVCube[] txms = vcubes;
            if (txms == null || txms.Length == 0)
            {
                return true;
            }

            foreach (TargetVCube txm in txms)
            {
                if (txm.id == cube.Id)
                {
                    return txm.locked;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// A name and value pair stored as XML attributes; the nvalue property maps to the attribute
    /// "value".
    /// </summary>
    public class NamedValue
    {
        private string _name;
        private string _nvalue;
        [XmlAttribute(AttributeName = "name")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlAttribute(AttributeName = "value")]
        public string nvalue
        {
            get { return _nvalue; }
            set { _nvalue = value; }
        }

    }

    public class UserInformation
    {
        private string _entityKey;
        [XmlAttribute(AttributeName = "entityKey")]
        public string entityKey
        {
            get { return _entityKey; }
            set { _entityKey = value; }
        }
    }

    /// <summary>
    /// A menu command with name, tag, id, enabled state, type and parent menu. It runs either
    /// through the act delegate or, after makeTCVerb, by action name through a table controller.
    /// </summary>
    public class Verb
    {
        public enum parentMenu
        {
            File,
            Edit,
            View,
            Insert,
            Members,
            Tools,
            SupplementalDataProvider,
            Protect,
            Hold,
            Analytics,
            Help,
            Sort
        }

        private string _name;
        private verbFunction _act;
        private string _tag;
        private int _id;
        private bool _enabled;
        protected verbType _type;
        protected object _userInfo;
        private bool _requiresWorkBook;
        protected parentMenu _parentMenu;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public verbFunction act
        {
            get { return _act; }
            set { _act = value; }
        }

        public string actName
        {
            get; private set;
        }

        public bool requiresTableController
        {
            get; private set; 
        }

        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
       
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public verbType type
        {
            get { return _type; }
            set { _type = value; }
        }

        public object userInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; }
        }

        public bool requiresWorkBook
        {
            get { return _requiresWorkBook; }
            set { _requiresWorkBook = value; }
        }

        public Verb()
        {
            initialize();
        }

        public Verb(string name, verbFunction act, string tag, int id, bool enabled)
        {
            initialize();
            this.name = name;
            this.act = act;
            this.tag = tag;
            this.id = id;
            this.enabled = enabled;
        }

        /// <summary>
        /// Defaults for every verb: Normal type, a workbook required, no action name and no table
        /// controller.
        /// </summary>
        void initialize()
        {
            _type = verbType.Normal;
            _requiresWorkBook = true;
            actName = string.Empty;
            requiresTableController = false;
        }


        /// <summary>
        /// Switches the verb to name-based dispatch and clears the delegate, so act is null from
        /// then on.
        /// </summary>
        public void makeTCVerb(string actName)
        {
            this.actName = actName;
            act = null;
            requiresTableController = true;
        }

        public parentMenu ParentMenu
        {
            get { return _parentMenu; }
            set { _parentMenu = value; }
        }
    }

    public struct VerbLocInfo
    {
        public ViewCoordinate vcoord;

        public VerbLocInfo( ViewCoordinate vcoord)
        {
            this.vcoord = vcoord;
        }
    }

    /// <summary>
    /// Pairs the view locations a verb applies to with arbitrary extra data.
    /// </summary>
    public class VerbUserInfo
    {
        public VerbLocInfo[] locs;
        public object userInfo;
    }

    /// <summary>
    /// A verb holding child verbs. Its constructors implicitly run Verb() first, so the initialize
    /// defaults apply, and then the type is overwritten with Cascade.
    /// </summary>
    public class VerbCascade : Verb
    {
        private Verb[] _childVerbs;

        public Verb[] childVerbs
        {
            get { return _childVerbs; }
            set { _childVerbs = value; }
        }

        public VerbCascade()
        {
            _type = verbType.Cascade;
        }

        public VerbCascade(string name, verbFunction act, string tag, int id, bool enabled)
        {
            _type = verbType.Cascade;
            this.name = name;
            this.act = act;
            this.tag = tag;
            this.id = id;
            this.enabled = enabled;
        }
    }

    /// <summary>
    /// A verb shown with a check state kept in checkSet. Like VerbCascade, it gets the base
    /// defaults before its type is set to Check.
    /// </summary>
    public class VerbCheck : Verb
    {
        private bool _checkSet;

        public bool checkSet
        {
            get { return _checkSet; }
            set { _checkSet = value; }
        }

        public VerbCheck()
        {
            _type = verbType.Check;
        }
    }
}
