/*
 * Collects the constants shared by the view layer: resource keys, table navigation verb ids and
 * tags, worksheet formula function names and the format strings that build formula text, and cell
 * style names with enums that group them. It also holds a default display-setting XML, bit flags
 * for refresh options and filter state, and small enums for views and user names. Most members are
 * public static fields rather than const, so they are read at run time and can be reassigned.
 * Values built from other fields, such as the CDADesc and CDAName signatures, are fixed once when
 * the type initializes and do not follow a later change to the field they were built from.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Abstract so it is never instantiated, and members are reached through the type name.
    /// Deriving from Model.Constants also makes the model-level constants reachable through this
    /// same type.
    /// </summary>
    public abstract class Constants : Model.Constants
    {

        //dialog title & label for 'Prepare for Write Back' dialog
        public const String PromptDialogAddNewDetailTitle = "PromptDialogAddNewDetailTitle";
        /// <summary>
        /// Each value equals its own field name, so these strings act as lookup keys for dialog
        /// text rather than as the text shown.
        /// </summary>
        public const String PromptDialogAddNewDetailContinuedTitle = "PromptDialogAddNewDetailContinuedTitle";
        public const String PromptDialogOKButton = "PromptDialogOKButton";
        public const String OnlyNewMembersCanBeDeleted = "OnlyNewMembersCanBeDeleted";
        public const String ConfirmDelete = "ConfirmDelete";

        // Constant values usages are found in: Table, TableComponentInfo
        public static long Excel_Zero_Date = new DateTime(1900, 1, 1).Ticks;

        /// <summary>
        /// Like the dialog keys, these three labels hold their own names as values, so they
        /// identify text to look up, not the label itself.
        /// </summary>
        public static String FMSTotalRowHeaderLabel = "FMSTotalRowHeaderLabel";
        public static String FMSAverageRowHeaderLabel = "FMSAverageRowHeaderLabel";
        public static String FMSNonAllocRowHeaderLabel = "FMSNonAllocRowHeaderLabel";

        /// <summary>
        /// Verb ids run from 0 to 7 with no gaps. Each id has a matching tag below under the same
        /// verb name, but the two lists are in different orders, so pair them by name and not by
        /// position.
        /// </summary>
        public static int Table_Verb_DrillDown_id = 0;
        public static int Table_Verb_DrillUp_id = 1;
        public static int Table_Verb_Expand_id = 2;
        public static int Table_Verb_Collapse_id = 3;
        public static int Table_Verb_DrillDetail_id = 4;
        public static int Table_Verb_ReverseNavigationDirection_id = 5;
        public static int Table_Verb_HideMember_id = 6;
        public static int Table_Verb_ExpandAll_id = 7;

        /// <summary>
        /// Tag strings for the same eight verbs. Each begins with the same leading text; six of
        /// them continue with Navigation before the verb name, while HideMember and ExpandAll do
        /// not.
        /// </summary>
        public static string Table_Verb_Expand_tag = "SASSESFMSRMBNavigationExpand";
        public static string Table_Verb_Collapse_tag = "SASSESFMSRMBNavigationCollapse";
        public static string Table_Verb_DrillDetail_tag = "SASSESFMSRMBNavigationDrillDetail";
        public static string Table_Verb_DrillDown_tag = "SASSESFMSRMBNavigationDrillDown";
        public static string Table_Verb_DrillUp_tag = "SASSESFMSRMBNavigationDrillUp";
        public static string Table_Verb_ReverseNavigationDirection_tag = "SASSESFMSRMBNavigationReverseNavigationDirection";
        public static string Table_Verb_HideMember_tag = "SASSESFMSRMBHideMember";
        public static string Table_Verb_ExpandAll_tag = "SASSESFMSRMBExpandAll";




        #region managedtable tag names and tag argument name
        // provide some constants for naming managed table formula functions, to be used when processing formula texts for translation
        public static String FMSConstantBudgetModeCreate = "create";  //budget mode must be lowercase to be recognized as a valid tag argument for conversion

        /// <summary>
        /// Holds the same text as FMSConstantBudgetModeCreate, but the two are separate fields, so
        /// reassigning one leaves the other as it was.
        /// </summary>
        public static String FMSConstantFormatProtectionMapModeCreate = "create";  //budget mode must be lowercase to be recognized as a valid tag argument for conversion

        /// <summary>
        /// These are the function names that formula text is built from. Several signature strings
        /// further down concatenate these names at type initialization, so reassigning a name at
        /// run time does not change a signature that was already built from it.
        /// </summary>
        public static String FMSConstantCDAGetMethodName = "CDAGet";
        public static String FMSConstantCDARateMethodName = "CDARate";
        public static String FMSConstantCDAPropertyMethodName = "CDAProperty";
        public static String FMSConstantCDAXRateMethodName = "CDAXRate";
        public static String FMSConstantCDACXRateMethodName = "CDACXRate";
        public static String FMSConstantCDADescMethodName = "CDADesc";
        public static String FMSConstantCDANameMethodName = "CDAName";
        public static String FMSConstantCDACommentMethodName = "CDAComment";
        public static String FMSConstantTableScaleMethodName = "TableScale";
        public static String FMSConstantTableCreditNegMethodName = "TableCreditNeg";
        public static String FMSConstantTableDebitPosMethodName = "TableDebitPos";
        public static String FMSConstantCalculatedMemberMethodName = "Member";

        public static String FMSConstantCalculatedMemberMethodName_fmValue = "fmValue";
        public static String FMSConstantCalculatedMemberMethodName_fmCode = "fmCode";
        public static String FMSConstantCalculatedMemberMethodName_fmProperty = "fmProperty";
        public static String FMSConstantCalculatedMemberMethodName_fmRate = "fmRate";      
        public static string FMSConstantCalculatedMemberMethodName_fmXRate = "fmXRate";
        public static string FMSConstantCalculatedMemberMethodName_fmCXRate = "fmCXRate";


        // Options for filtering rows or columns or rows and columns
        public static String Table_filterLocations_Rows = "Rows";
        /// <summary>
        /// Filter location options are stored as strings rather than an enum, so comparisons are on
        /// exact text. None appears here and again in the filter value options with the same text,
        /// so a bare None does not say which option set it came from.
        /// </summary>
        public static String Table_filterLocations_Columns = "Columns";
        public static String Table_filterLocations_RowsAndColumns = "RowsAndColumns";
        public static String Table_filterLocations_None = "None";

        // Options for filtering NaNs, zeros or both
        public static String Table_filterValues_NaN = "NaN";
        /// <summary>
        /// The combined option is its own string and not a joined form of the other two, so an
        /// exact-text test for NaN does not match NaNAndZeros.
        /// </summary>
        public static String Table_filterValues_Zeros = "Zeros";
        public static String Table_filterValues_NaNAndZeros = "NaNAndZeros";
        public static String Table_filterValues_None = "None";

        // Options for formatting credits and debits
        public static String Table_creditsDebitsDisplay_Default = "Default";
        /// <summary>
        /// The three display choices for credits and debits are held as strings, like the filter
        /// options, and are compared as exact text.
        /// </summary>
        public static String Table_creditsDebitsDisplay_Positive = "Positive";
        public static String Table_creditsDebitsDisplay_Negative = "Negative";

        #endregion

        #region managed table styles

        public static int StyleHeader_Size = 14;

        /// <summary>
        /// Each StyleName_ value names a worksheet cell style, and each field suffix matches a
        /// child element of the same name in Default_Display_Setting, such as ColumnHeader. All
        /// eighteen names have such a match, so adding a style here and an element there keeps the
        /// two sets paired.
        /// </summary>
        public static String StyleName_ColumnHeader = "GARRETRA FM Column header";
        public static String StyleName_DrillPath = "GARRETRA FM Drill path";
        public static String StyleName_EntryDataWriteable = "GARRETRA FM Writeable data cell";
        public static String StyleName_ErrorCell = "GARRETRA FM Invalid data cell";
        public static String StyleName_RowHeader = "GARRETRA FM Row header";
        public static String StyleName_SlicerSelector = "GARRETRA FM Slicers";
        public static String StyleName_ColumnDrillableHeader = "GARRETRA FM Column drillable header";
        public static String StyleName_RowDrillableHeader = "GARRETRA FM Row drillable header";

        /// <summary>
        /// These entry-data states are told apart only by style name. In the default XML, NoQuery,
        /// ProtectedMember and ReadProtectedMember all share interior color 15.
        /// </summary>
        public static String StyleName_EntryDataNoQuery = "GARRETRA FM No query data cell";
        public static String StyleName_EntryDataProtectedMember = "GARRETRA FM Protected member data cell";
        public static String StyleName_EntryDataReadProtectedMember = "GARRETRA FM Visibility Protected member data cell";
        public static String StyleName_EntryDataSupplementedMember = "GARRETRA FM Supplemented member data cell";
        public static String StyleName_EntryDataHeldCell = "GARRETRA FM Held member data cell";
        public static String StyleName_EntryDataProtectedHoldableCell = "GARRETRA FM Protected Holdable member data cell";


        /// <summary>
        /// These two read-only data styles differ only in the parenthesised table kind, so
        /// read-only tables and data-entry tables get separate styles. In the default XML, Data has
        /// interior color 2 and EntryDataReadOnly has color 15.
        /// </summary>
        public static String StyleName_Data = "GARRETRA FM Read-only data cell (read-only table)";
        public static String StyleName_EntryDataReadOnly = "GARRETRA FM Read-only data cell (data entry table)";

        /// <summary>
        /// Client calculated cells get the same split by table kind, each with its own element in
        /// the default XML.
        /// </summary>
        public static String StyleName_ClientCalculatedMemberDataEntry = "GARRETRA FM Client calculated data cell (data entry table)";
        public static String StyleName_ClientCalculatedMemberReadOnly = "GARRETRA FM Client calculated data cell (read only table)";

        /// <summary>
        /// None is 0, so a field of this type that was never assigned means no styles are applied.
        /// </summary>
        public enum ApplyTableStylesSetting
        {
            None = 0,
            Static,
            Dynamic
        }

        /// <summary>
        /// Style groups are held as enums whose member names are the StyleName_ suffixes behind a
        /// style prefix. Each enum starts at 0, so an int taken from one of them only identifies a
        /// style together with the enum it came from.
        /// </summary>
        public enum TableStylesCommon
        {
            styleRowHeader = 0,
            styleRowDrillableHeader,
            styleColumnHeader,
            styleColumnDrillableHeader,
            styleDrillPath,
            styleSlicerSelector,
            styleErrorCell,
            styleEntryDataWriteable,
            styleEntryDataReadProtectedMember
        };

        /// <summary>
        /// This group holds the two styles named for read-only tables: Data and the read-only
        /// client calculated style.
        /// </summary>
        public enum TableStylesReadOnly
        {
            styleData = 0,
            styleClientCalculatedMemberReadOnly
        };

        /// <summary>
        /// This group holds six styles for data-entry tables. EntryDataWriteable and
        /// EntryDataReadProtectedMember are in the common group instead.
        /// </summary>
        public enum TableStylesDataEntry
        {
            styleEntryDataReadOnly = 0,
            styleClientCalculatedMemberDataEntry,
            styleEntryDataProtectedMember,
            styleEntryDataSupplementedMember,
            styleEntryDataHeldCell,
            styleEntryDataProtectedHoldableCell
        };

        /// <summary>
        /// The value ends in an underscore, so text appended to it stays separated; for example,
        /// adding 3 gives TableComponent_3.
        /// </summary>
        public static String TableComponent = "TableComponent_";

        /// <summary>
        /// Default formatting as XML: a utf-16 declaration, a DisplaySetting root named Actual, and
        /// one child element per style holding Border, Interior, Font and General settings given by
        /// Excel constant names such as xlLeft and xlThin. Elements list only what they set; for
        /// example, ErrorCell and EntryDataNoQuery carry just four borders and an interior. The
        /// drillable headers match their plain headers except for a single underline. The numeric
        /// format uses thousands separators and two decimals, with negatives in red parentheses, so
        /// -1234.5 displays as (1,234.50); @ is the text format.
        /// </summary>
        public static String Default_Display_Setting =
            "<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
    "    <DisplaySetting xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" name=\"Actual\">" +
    "      <ColumnHeader>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Interior color=\"37\" pattern=\"xlSolid\" patternColor=\"2\" />" +
    "            <Font color=\"-4105\" bold=\"false\" italic=\"false\" name=\"Arial\" size=\"10\" underline=\"xlUnderlineStyleNone\" strikethrough=\"false\" superscript=\"false\" subscript=\"false\" />" +
		"\t\t     <General horizontalAlignment=\"xlHAlignCenter\" numberFormat=\"@\" />" +
    "      </ColumnHeader>" +
    "      <ColumnDrillableHeader>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Interior color=\"37\" pattern=\"xlSolid\" patternColor=\"2\" />" +
    "            <Font color=\"-4105\" bold=\"false\" italic=\"false\" name=\"Arial\" size=\"10\" underline=\"xlUnderlineStyleSingle\" strikethrough=\"false\" superscript=\"false\" subscript=\"false\" />" +
		"\t\t     <General horizontalAlignment=\"xlHAlignCenter\" numberFormat=\"@\" />" +
    "      </ColumnDrillableHeader>" +
    "      <RowHeader>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Interior color=\"37\" pattern=\"xlSolid\" patternColor=\"2\" />" +
    "            <Font color=\"-4105\" bold=\"false\" italic=\"false\" name=\"Arial\" size=\"10\" underline=\"xlUnderlineStyleNone\" strikethrough=\"false\" superscript=\"false\" subscript=\"false\" />" +
		"\t\t     <General verticalAlignment=\"xlVAlignCenter\" numberFormat=\"@\" />" +
    "      </RowHeader>" +
    "      <RowDrillableHeader>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"2\" />" +
    "            <Interior color=\"37\" pattern=\"xlSolid\" patternColor=\"2\" />" +
    "            <Font color=\"-4105\" bold=\"false\" italic=\"false\" name=\"Arial\" size=\"10\" underline=\"xlUnderlineStyleSingle\" strikethrough=\"false\" superscript=\"false\" subscript=\"false\" />" +
		"\t\t     <General verticalAlignment=\"xlVAlignCenter\" numberFormat=\"@\" />" +
    "      </RowDrillableHeader>" +
    "      <Data>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"2\" pattern=\"xlSolid\" patternColor=\"2\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </Data>" +
    "      <ErrorCell>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"22\" pattern=\"xlSolid\" patternColor=\"2\" />" +
    "      </ErrorCell>" +
    "      <EntryDataReadOnly>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"15\" pattern=\"xlSolid\" patternColor=\"15\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </EntryDataReadOnly>" +
    "      <EntryDataWriteable>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"36\" pattern=\"xlSolid\" patternColor=\"2\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </EntryDataWriteable>" +
    "      <EntryDataProtectedMember>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"15\" pattern=\"xlSolid\" patternColor=\"15\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </EntryDataProtectedMember>" +
    "      <EntryDataReadProtectedMember>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"15\" pattern=\"xlSolid\" patternColor=\"15\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </EntryDataReadProtectedMember>" +   
    "      <EntryDataSupplementedMember>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"35\" pattern=\"xlSolid\" patternColor=\"2\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </EntryDataSupplementedMember>"  +
    "      <EntryDataHeldCell>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"51\" pattern=\"xlSolid\" patternColor=\"2\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </EntryDataHeldCell>" +
    "      <EntryDataProtectedHoldableCell>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"39\" pattern=\"xlSolid\" patternColor=\"2\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </EntryDataProtectedHoldableCell>" +
    "      <DrillPath>" +
    "            <Font color=\"-4105\" bold=\"false\" italic=\"true\" name=\"Arial\" size=\"10\" underline=\"xlUnderlineStyleNone\" strikethrough=\"false\" superscript=\"false\" subscript=\"false\" />" +
		"\t\t     <General numberFormat=\"@\" />" +
    "      </DrillPath>" +
    "      <SlicerSelector>" +
    "            <Font color=\"-4105\" bold=\"false\" italic=\"false\" name=\"Arial\" size=\"10\" underline=\"xlUnderlineStyleNone\" strikethrough=\"false\" superscript=\"false\" subscript=\"false\" />" +
    "            <General horizontalAlignment=\"xlHAlignRight\" numberFormat=\"@\" />" +
    "      </SlicerSelector>" +
    "      <ClientCalculatedMemberDataEntry>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"15\" pattern=\"xlSolid\" patternColor=\"15\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </ClientCalculatedMemberDataEntry>" +
    "      <ClientCalculatedMemberReadOnly>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"2\" pattern=\"xlSolid\" patternColor=\"2\" />" +
		"\t\t     <General numberFormat=\"#,##0.00_);[Red](#,##0.00)\" />" +
    "      </ClientCalculatedMemberReadOnly>" +
    "      <EntryDataNoQuery>" +
    "            <Border location=\"xlLeft\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlTop\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlBottom\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Border location=\"xlRight\" line=\"xlContinuous\" weight=\"xlThin\" color=\"-4105\" />" +
    "            <Interior color=\"15\" pattern=\"xlSolid\" patternColor=\"15\" />" +
    "      </EntryDataNoQuery>" +
    "    </DisplaySetting>";

        #endregion

        #region create table constants
        public static String Create_Table_TableName = "NewTable";
        public static String Create_Table_QuerySuffix = "Query";
        #endregion

        #region drill path stuff

        /// <summary>
        /// These are three pieces of drill path text. The row and column separator already includes
        /// its trailing space, so parts joined with it need no extra spacing.
        /// </summary>
        public static String Table_DrillPath_AmbiguousString = "[...]";
        public static String Table_DrillPath_ContinuationString = "-->";
        public static String Table_DrillPath_RowColumnSeparator = ", ";

        #endregion

        #region formula text stuff

        /// <summary>
        /// A 200-character limit on displayed formula text, held as an int so it can be compared
        /// directly against a string length.
        /// </summary>
        public static int Table_FormulaText_FormulaMaxDisplayChars = 200;

        #endregion

        #region formula parameter default values

        /// <summary>
        /// The default scale of 1.0 and its text form "1" are separate fields that must be kept in
        /// step by hand. With the scale fragment below, the default gives " / 1", which leaves the
        /// value unchanged.
        /// </summary>
        public static Double Table_Default_Value_Scale = 1.0;
        public static String Table_Default_Value_Scale_String = "1";

        #endregion

        #region common strings
        public static String One_Space = " ";
        public static String Two_Spaces = "  ";
        #endregion

        #region table info constants
        /// <summary>
        /// A composite format string: string.Format with a table name fills {0}, so the name Sales
        /// gives TABLE Sales refreshing.
        /// </summary>
        public static String Table_Info_Refresh = "TABLE {0} refreshing.";
        #endregion

        #region formula setting constants
        /// <summary>
        /// Composite format strings for formula text, filled with string.Format. The escaped quotes
        /// are literal quote characters, so this one filled with CDARate and X gives CDARate("X").
        /// </summary>
        public static String Generic_One_Quoted_Parm_Method_Signature = "{0}(\"{1}\")";
        /// <summary>
        /// Here {2} sits between the two arguments and {1} follows a space, so the caller supplies
        /// the separator; formatting with A, B and a comma gives CDADesc("A", B). The NQ variants
        /// omit the quotes around {0}, so the first argument appears exactly as given.
        /// </summary>
        public static String CDADesc_Method_Signature = FMSConstantCDADescMethodName + "(\"{0}\"{2} {1})";
        public static String CDADesc_Method_Signature_NQ = FMSConstantCDADescMethodName + "({0}{2} {1})";
        public static String CDAName_Method_Signature = FMSConstantCDANameMethodName + "(\"{0}\"{2} {1})";
        public static String CDAName_Method_Signature_NQ = FMSConstantCDANameMethodName + "({0}{2} {1})";
        /// <summary>
        /// CDAGet takes one quoted first argument, and {1} carries everything after it, including
        /// any leading separator. A with an empty {1} gives CDAGet("A").
        /// </summary>
        public static String CDAGet_Method_Signature = FMSConstantCDAGetMethodName + "(\"{0}\"{1})";
        public static String CDAGet_Method_Signature_NQ = FMSConstantCDAGetMethodName + "({0}{1})";
        /// <summary>
        /// These join three formula fragments with or without surrounding parentheses. Using the
        /// fragments below, " / {0}" with 1000 gives " / 1000" and " * {0}" with B2 gives " * B2",
        /// so joining CDAGet("A") with them gives (CDAGet("A") / 1000 * B2).
        /// </summary>
        public static String CDAGet_Method_Flip_Parens = "({0}{1}{2})";
        public static String CDAGet_Method_Flip_No_Parens = "{0}{1}{2}";
        public static String CDAGet_Method_Scale_String = " / {0}";
        public static String CDAGet_Method_Flip_String_Cell_Ref = " * {0}";
        /// <summary>
        /// The rate variants have the same shape as CDAGet: one quoted first argument, then {1} for
        /// the rest of the argument list.
        /// </summary>
        public static String CDARate_Method_Signature = FMSConstantCDARateMethodName + "(\"{0}\"{1})";
        public static String CDAXRate_Method_Signature = FMSConstantCDAXRateMethodName + "(\"{0}\"{1})";
        public static String CDACXRate_Method_Signature = FMSConstantCDACXRateMethodName + "(\"{0}\"{1})";

        public static String CDARateCXRateRATE_TYPE = "RATE_TYPE";

        /// <summary>
        /// These build a quoted pair and a quoted triple, with the separator passed as the last
        /// argument. DMTuple with A, B and a comma gives "A", "B"; DHMTuple places {3} after each
        /// of the first two items, so A, B, C and a comma give "A", "B", "C".
        /// </summary>
        public static String CDA_DMTuple = "\"{0}\"{2} \"{1}\"";
        public static String CDA_DHMTuple = "\"{0}\"{3} \"{1}\"{3} \"{2}\"";
        #endregion

        /// <summary>
        /// The three workflow methods are held as strings and compared as exact text, including the
        /// mixed case.
        /// </summary>
        public static String Budget_workflowMethod_topDown = "topDown";
        public static String Budget_workflowMethod_bottomUp = "bottomUp";
        public static String Budget_workflowMethod_hybrid = "hybrid";


        #region  REFRESH PARAMETERS
        // refresh options expect in a integer combining of the follow parms:

        public static int RefreshParms_None = 0;

        // parm values are to be set as a sum and read as a bitwise
        public static int RefreshParms_Requery = 1;
        /// <summary>
        /// Refresh options are combined in one int, and each flag is a distinct power of two.
        /// Requery plus RefreshAllTabs is 5, and (5 &amp; 4) != 0 tests for the second. Summing
        /// only works when no flag is added twice, since 1 + 1 gives 2, which reads as ViewsInDict;
        /// the value 32 is not assigned.
        /// </summary>
        public static int RefreshParms_ViewsInDict = 2;
        public static int RefreshParms_RefreshAllTabs = 4;
        public static int RefreshParms_BookControlled = 8;
        public static int RefreshParms_SmartInactive = 16;
        public static int RefreshParms_BookQuery = 64;
        public static int RefreshParms_QuickRenderChunk = 128;
        public static int RefreshParms_BookNoQuery = 256;

        #endregion


        #region HCM and FM Supplemental Data Provider Keys
        // These are both server keys, ported over to client to avoid client/server chatter.  DO NOT chaneg without updating server AND client
        public static string HCMSupplementalDataProviderCode = "HCM";
        /// <summary>
        /// Each supplemental data provider has a code and a display name key. The key values equal
        /// their field names, as the dialog keys do, while the codes are distinct literal strings.
        /// </summary>
        public static string HCMSupplementalDataProviderDisplayNameKey = "HCMSupplementalDataProviderDisplayNameKey";

        public static string FMSupplementalDataProviderCode = "GARRETRA Financial Management data provider";
        public static string FMSupplementalDataProviderDisplayNameKey = "FMSupplementalDataProviderDisplayNameKey";
        #endregion

        #region FM Provider Prompt Tags
        // These are both server keys, ported over to client to avoid client/server chatter.  DO NOT chaneg without updating server AND client
        public static string FMProviderPromptBeginMeasureCdsTag = "<MeasureMemberCodes>";
        /// <summary>
        /// Each end tag is its begin tag with a slash added, so every begin and end pair must be
        /// changed together.
        /// </summary>
        public static string FMProviderPromptEndMeasureCdsTag = "</MeasureMemberCodes>";
        public static string FMProviderPromptBeginMeasureDimCdTag = "<MeasureDimCode>";
        public static string FMProviderPromptEndMeasureDimCdTag = "</MeasureDimCode>";
        #endregion

        #region Defaults for supplemental Details
        /// <summary>
        /// A scope of -1 stands for global; because it is negative, it cannot collide with a zero
        /// or positive scope value.
        /// </summary>
        public static int SupplementalDetailsScopeGlobal = -1;
        #endregion

        #region Filter State

        /// <summary>
        /// Filter state uses Int64 bit flags: None is 0, and Slicer, Row and Column are 1, 2 and 4.
        /// A slicer filter plus a row filter gives 3, and (3 &amp; 4) == 0 shows there is no column
        /// filter.
        /// </summary>
        public static Int64 FilterState_None = 0;
        public static Int64 FilterState_Slicer = 1;
        public static Int64 FilterState_Row = 2;
        public static Int64 FilterState_Column = 4;
        #endregion

        /// <summary>
        /// The prefix is the text UserName, kept as a separate field from the keys it may start.
        /// </summary>
        public static String ViewUserName_Resource_Prefix = "UserName";


        #region view types
        /// <summary>
        /// NewTable is 0, the value of an unassigned field of this type; FMS_Object_ is 1.
        /// </summary>
        public enum ViewTypes
        {
            NewTable = 0,
            FMS_Object_
        }

        public enum TruthCubeType
        {
            System = 0,
            MemberAttribute
        }

        #endregion view types


        #region view pane buttons
        /// <summary>
        /// NameOk is 0, so a zero result means the name passed, and any nonzero result names the
        /// reason it did not; the other five codes run from 1 to 5.
        /// </summary>
        public enum UserNameReturnCode
        {
            NameOk = 0,
            NoNameSupplied,
            NameReserved,
            NameAlreadyUsed,
            NameNotStandard,
            SameName
        }
        /// <summary>
        /// The suffix starts with an underscore, so it stays separated from any name it is appended
        /// to.
        /// </summary>
        public static String ViewNameExtension_DataTable = "_DataTable";
        #endregion

        #region intelligent writeback configuration defaults
        /// <summary>
        /// The default interval is 10, in seconds as the field name says.
        /// </summary>
        public static int Default_IntelligentWritebackTimeInSeconds = 10;
        #endregion

    }
}
