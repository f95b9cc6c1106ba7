/*
 * Holds the shared values the model layer compares, formats and combines: integer and character
 * codes for cells, dimensions, forecasts and analytics, bit masks composed with | and tested with
 * &, templates passed to string.Format for log and status text, and nested enums. The only code
 * that runs is static field initialization, which goes in textual order, so each composite mask
 * depends on its parts being declared above it. Members come in two kinds: const values, which are
 * copied into callers at compile time and can be case labels, and static fields, which are read at
 * runtime and can be reassigned by any code. Several values repeat across families (14, -1, "_",
 * "\r\n", "ERROR:..."), so a value on its own does not tell which family it belongs to.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	/// <summary>
	/// Every member is static or a nested type, so callers reach them through the class name, as in
	/// Constants.CellTypes.Leaf. Because the class is abstract, new Constants() does not compile
	/// even though the constructor is public; on an abstract type a public constructor acts like a
	/// protected one and runs only from a derived class.
	/// </summary>
	abstract public class Constants
	{
		// Codes for Hidden Rows
		public const int Slicer_Row_Visible = 0;
		/// <summary>
		/// The three row codes are plain values, not bit flags: 1 | 2 gives 3, and no row code is
		/// 3, so a row holds one code at a time.
		/// </summary>
		public const int Slicer_Row_Hidden = 1;
		public const int Slicer_Row_Validate = 2;

		// Values for Strings
		public const string Character_Null = "";

		/// <summary>
		/// Both object-type strings are lower case, and string.Equals and a string switch compare
		/// ordinally, so "DataLoad" would match neither.
		/// </summary>
		public const string DataLoadType_ObjectType = "dataload";
		public const string DataLoadType_ObjectTypeSuppData = "supplemental";

		/// <summary>
		/// The book versions count up from 1 in declaration order. XML_Book_Version is 12, one past
		/// XML_Book_Version_54 at 11, and XML_User_Version is also 12. These are static fields
		/// rather than const, so they cannot be case labels and can be changed at runtime.
		/// </summary>
		public static int XML_Book_Version_40 = 1;
		public static int XML_Book_Version_40x = 2;
		public static int XML_Book_Version_41 = 3;
		public static int XML_Book_Version_42 = 4;
		public static int XML_Book_Version_43 = 5;
		public static int XML_Book_Version_44 = 6;
		public static int XML_Book_Version_51 = 7;
		public static int XML_Book_Version_52 = 8;
		public static int XML_Book_Version_52R = 9;
		public static int XML_Book_Version_53 = 10;
		public static int XML_Book_Version_54 = 11;
		public static int XML_Book_Version = 12;
		public static int XML_User_Version = 12;
		public static int XML_Cache_Version = 1;
		/// <summary>
		/// The version strings are separate text. Nothing here ties them to the integers above, so
		/// changing XML_Book_Version leaves XML_Book_Version_String unchanged.
		/// </summary>
		public static string XML_Book_Version_String = "5.62";
		public static string XML_User_Version_String = "5.62";
		public static string XML_Book_Product_FM_String = "FM";

		public static string QueryHierarchy_expandCollapseDirection_after = "after";
		public static string QueryHierarchy_expandCollapseDirection_before = "before";
		/// <summary>
		/// These include codes are strings, not numbers ("0", "1" and "n"), so they must be
		/// compared as strings. int.Parse("n") throws FormatException.
		/// </summary>
		public static string QueryEntity_includeLeavesRollups_none = "0";
		public static string QueryEntity_includeLeavesRollups_children = "1";
		public static string QueryEntity_includeLeavesRollups_descendants = "n";
		/// <summary>
		/// The suffix is lower case and EndsWith(string) is case-sensitive, so a code ending in
		/// ".VC" does not match it.
		/// </summary>
		public static string VirtualChild_Suffix = ".vc";

		// Log messages
		public static string CDA_Error_NoKeyFound = "Could not find key {0}.";
		/// <summary>
		/// Each log template has numbered slots that string.Format fills. For example,
		/// string.Format(CDA_Success_KeyFound, "K1") gives "Found key K1.". string.Format throws
		/// FormatException if it gets fewer arguments than the highest slot index plus one.
		/// </summary>
		public static string CDA_Success_KeyFound = "Found key {0}.";
		public static string CDA_Info_KeyCreate = "Creating key {0}.";
		public static string CDAGet_Error_ExecuteFailed = "CDAGet: BaseQuery's execute failed: {0}.";
		public static string CDAGet_Success_HashCreated = "CDAGet: Created hashtable with {0}.";
		public static string CDADesc_Error_ExecuteFailed = "CDADesc: ODCS' getMembersByCode failed: {0}.";
		public static string CDADesc_Error_ExecuteFailed_2 = "CDADesc: ODCS' getMemberInfo failed: {0}.";
		public static string CDADesc_Success_HashCreated = "CDADesc: Created hashtable with {0}.";
		public static string CDAName_Error_ExecuteFailed = "CDAName: ODCS' getMembersByCode failed: {0}.";
		public static string CDAName_Error_ExecuteFailed_2 = "CDAName: ODCS' getMemberInfo failed: {0}.";
		public static string CDAName_Success_HashCreated = "CDAName: Created hashtable with {0}.";
		public static string CDAProperty_Error_ExecuteFailed = "CDAProperty: ODCS' getMembersByCode failed: {0}.";
		public static string CDAProperty_Error_ExecuteFailed_2 = "CDAProperty: ODCS' getPropertyValue failed: {0}.";
		public static string CDAProperty_Error_ExecuteFailed_3 = "CDAProperty: ODCS' getPropertyIds failed: {0}.";
		public static string CDAProperty_Error_ExecuteFailed_4 = "CDAProperty: ODCS' getMemberInfo failed: {0}.";
		public static string CDAProperty_Warning_FunctionalCurrencyCodeConversion = "CDAProperty: FunctionalCurrency code conversion failed: {0}.";
		public static string CDAProperty_Success_HashCreated = "CDAProperty: Created hashtable with {0}.";
		/// <summary>
		/// The CDA*Rate lines, with a literal asterisk, are the common text for rate-query setup
		/// failures. CDARate, CDAXRate and CDACXRate each also have their own execute-failed and
		/// hashtable lines.
		/// </summary>
		public static string CDARate_Error_CubeRateQueryCreationFailed = "CDA*Rate: Creation of CubeRateQuery failed: {0}.";
		public static string CDARate_Error_GetDimensionMemberIdsFailed = "CDA*Rate: getDimensionMemberIds failed: {0}.";
		public static string CDARate_Error_GetRatesFailed = "CDA*Rate: getRates failed: {0}.";
		public static string CDARate_Error_ExecuteFailed = "CDARate: ODCS' getRate failed: {0}.";
		public static string CDARate_Success_HashCreated = "CDARate: Created hashtable with {0}.";
		public static string CDAXRate_Error_ExecuteFailed = "CDAXRate: ODCS' getExchangeRate failed: {0}.";
		public static string CDAXRate_Success_HashCreated = "CDAXRate: Created hashtable with {0}.";
		public static string CDACXRate_Error_ExecuteFailed = "CDACXRate: ODCS' getComplexExchangeRate failed: {0}.";
		public static string CDACXRate_Success_HashCreated = "CDACXRate: Created hashtable with {0}.";
		public static string CDAComment_Error_ReturnValue = "";
		/// <summary>
		/// Has no slots, so string.Format with no arguments returns it unchanged.
		/// </summary>
		public static string Query_Info_ReturnFakeResult = "Query failed, returning FAKE query to proceed!";
		public static string Query_Error_ExecuteFailed = "executeCubeQuery failed: {0}.";
		public static string Hierarchy_Info_NoDimensionDTO = "No DimensionDTO for Hierarchy {0}.";
		/// <summary>
		/// Same text as Character_CRLF further down: a carriage return followed by a line feed.
		/// </summary>
		public static string CRLF = "\r\n";
		/// <summary>
		/// Two timing templates with one slot each. One reports the server's time alone, the other
		/// the round trip including SOAP.
		/// </summary>
		public static string Query_Info_Time_Server = "Query (server) took {0} seconds.";
		public static string Query_Info_Time = "Query (SOAP and server) took {0} seconds.";
		/// <summary>
		/// The SDAs templates build a multi-line dump. string.Format(Query_Info_SDAs_Cube, "C")
		/// gives "Query:", a line break, a tab, "Cube: C", and a closing line break, so the tab-led
		/// dimension line that follows starts on its own line.
		/// </summary>
		public static string Query_Info_SDAs_Cube = "Query:\r\n\tCube: {0}\r\n";
		/// <summary>
		/// Takes three arguments: dimension, hierarchy, and a count shown as "first {2} only".
		/// Passing two arguments throws FormatException.
		/// </summary>
		public static string Query_Info_SDAs_DHM = "\tDimension: {0}\tHierarchy: {1}\tMembers (first {2} only): ";
		public static string Query_Info_SDAs_Excluded = "{0} (excluded)";
		/// <summary>
		/// Prefixes a frequency code with a dot, so "YTD" becomes ".YTD".
		/// </summary>
		public static string Query_Info_SDAs_Frequency = ".{0}";
		/// <summary>
		/// The result header templates join into one block: cardinalities, then multipliers on a
		/// new line, then values, which take the count as their only slot.
		/// </summary>
		public static string Query_Info_ORS_Cardinalities = "Result:\r\n\tCardinalities: ";
		public static string Query_Info_ORS_Multipliers = "\r\n\tMultipliers: ";
		public static string Query_Info_ORS_Values = "\r\n\tValues (first {0} only): ";
		/// <summary>
		/// Both hierarchy timing templates take two arguments, the hierarchy in {0} and the seconds
		/// in {1}.
		/// </summary>
		public static string Hierarchy_Info_GetChildParentRelationships = "getChildParentRelationships for hierarchy {0} took {1} seconds.";
		public static string Hierarchy_Info_GetMembers = "getMembers for hierarchy {0} took {1} seconds.";
		/// <summary>
		/// The servlet templates form comma-separated records. The cube line fills its last two
		/// fields and ends in a comma. In the DHM line empty fields sit between the values, so
		/// string.Format(Query_Info_SDAs_Servlet_DHM, "D", "H", "M") gives "D,,H,,M,".
		/// </summary>
		public static string Query_Info_SDAs_Servlet_Cube = "Excel,,3,,,com.garretra.solutions.odcs.query.fm.FMQuery,{0},{1},";
		public static string Query_Info_SDAs_Servlet_DHM = "{0},,{1},,{2},";
		public static string Query_Info_SDAs_Servlet_History = "Generated by Excel.";
		/// <summary>
		/// Wraps its argument in brackets, so "YTD" becomes "QUALIFIED[YTD]".
		/// </summary>
		public static string Query_Info_SDAs_Servlet_Frequency = "QUALIFIED[{0}]";
		public static string WriteBack_Null_Value = "*** GOT A NULL NEWVALUE TO WRITE ***";
		public static string ODCS_Config_File = "Failed to retrieve ODCS configuration file contents.";
		/// <summary>
		/// These three write-back texts are identical to ALLOCATE_ERROR_XRATE, ALLOCATE_VALUE_NAN
		/// and ALLOCATE_ERROR_UNKNOWN, and WriteBack_OK equals ALLOCATE_OK_VALUE. A status string
		/// alone does not show whether it came from a write-back or an allocation.
		/// </summary>
		public static string WriteBack_No_XRate = "ERROR:EXCHANGE_RATE_NaN";
		public static string WriteBack_No_Value = "ERROR:VALUE_IS_NaN";
		public static string WriteBack_Unknown_Error = "ERROR:UNKNOWN";
		public static string WriteBack_OK = "OK";
		/// <summary>
		/// Two separate caps, 250 and 50. Both are static fields, so a change at runtime affects
		/// every later reader.
		/// </summary>
		public static int Query_Info_ORS_Values_Limit = 250;
		public static int Query_Info_ORS_Members_Limit = 50;

		// DimTypeRoles
		public const int DimTypeRole_Account = 1;
		/// <summary>
		/// Role codes are plain ints, not flags, and are not declared in numeric order. Source is
		/// 14, the same value as DimTypeRole_Adjustment below, so the two cannot both be case
		/// labels in one switch.
		/// </summary>
		public const int DimTypeRole_Source = 14;
		public const int DimTypeRole_Analysis = 3;
		public const int DimTypeRole_Currency = 5;
		public const int DimTypeRole_Organization = 7;
		public const int DimTypeRole_Time = 11;
		public const int DimTypeRole_Trader = 12;
		public const int DimTypeRole_RateType = 15;
		public const int DimTypeRole_ToCurrency = 16;
		public const int DimTypeRole_XRateType = 17;
		public const int DimTypeRole_Frequency = 18;

		// dimensionTypeRoles Client Frequency.
		public const int DimTypeRole_Frequency_Client = -1;

		// DimTypeRole for member attributes
		public const int DimTypeRole_MemberAttribute_Client = -2;

		// DimTypeRole for supplemental data hierarchies (client side, like the two above).
		public const int DimTypeRole_Supplemental = -3;

		// Local test hierarchies (config setting HierarchyTest): their role, dimension type ids and property type.
		public const int DimTypeRole_ClientTest = -4;
		/// <summary>
		/// Although declared among the negative client-side roles, this role is positive 19, one
		/// above DimTypeRole_Frequency at 18.
		/// </summary>
		public const int DimTypeRole_CMBS_Factset = 19;
		/// <summary>
		/// The two test hierarchy starts are 1000 apart and far below the small negative role codes
		/// (-1 to -4) and the GetValue sentinels (-1 to -3).
		/// </summary>
		public const int DimTypeID_Client_Test_Hierarchy_Start = -1000;
		public const int DimTypeID_Test_Hierarchy_Start = -2000;
		/// <summary>
		/// Taken from the nested PropertyTypes enum, where String is 4 by implicit numbering
		/// (Invalid 0, NoValue 1, Boolean 2, Integer 3). Reordering PropertyTypes changes this
		/// value, and because it is const, callers see the new value only after they are
		/// recompiled.
		/// </summary>
		public const int PropertyType_Local_Hierarchy_Attribute_General = (int)PropertyTypes.String;

		// A pinned metadata date of -1 marks a hierarchy read at the server's current time.
		public const long MetadataPinnedDate_NonConstant = -1L;

		/// <summary>
		/// The as-of instant -1 stands for "current" (no pinned date).
		/// </summary>
		public static class Instants
		{
			/// <summary>
			/// Same -1 as MetadataPinnedDate_NonConstant. Both are long, so comparing them with a
			/// long instant needs no cast.
			/// </summary>
			public const long CurrentInstantLong = -1L;
		}

		/// <summary>
		/// Equal to DimTypeRole_Source (14), so a role of 14 cannot be told apart from Source by
		/// value.
		/// </summary>
		public const int DimTypeRole_Adjustment = 14;

		/// <summary>
		/// The client frequency dimension type is -1, matching DimTypeRole_Frequency_Client, and
		/// its dimension and hierarchy ids are both 0, which is also the default of an int field.
		/// </summary>
		public const int DimType_Frequency_Client = -1;
		public const int DimId_Frequency_Client = 0;
		public const int HierId_Frequency_Client = 0;

		/// <summary>
		/// int.MaxValue (2147483647), the same number as FMSMemberPropertyAllID. Adding 1 to it
		/// wraps to int.MinValue in an unchecked context.
		/// </summary>
		public const int DimType_Invalid = int.MaxValue;
		public const string cdaxrate_command = "SASSESExcelAddIn_DoXRate";

		// Cell type characters

		public const char CELLTYPES_CHAR_UC_BALANCEACCT = 'B';
		/// <summary>
		/// Each cell type has an upper and a lower case letter, and char comparison is
		/// case-sensitive, so a check must test both letters or fold case first. The letters B to
		/// F, U, Y and Z are also cell error codes below, so a character alone does not say which
		/// list it belongs to.
		/// </summary>
		public const char CELLTYPES_CHAR_LC_BALANCEACCT = 'b';
		public const char CELLTYPES_CHAR_UC_CTAACCT = 'C';
		public const char CELLTYPES_CHAR_LC_CTAACCT = 'c';
		public const char CELLTYPES_CHAR_UC_PROVDRIVEFORM = 'D';
		public const char CELLTYPES_CHAR_LC_PROVDRIVEFORM = 'd';
		public const char CELLTYPES_CHAR_UC_RETEARNACCT = 'E';
		public const char CELLTYPES_CHAR_LC_RETEARNACCT = 'e';
		public const char CELLTYPES_CHAR_UC_FLOWACCT = 'F';
		public const char CELLTYPES_CHAR_LC_FLOWACCT = 'f';
		/// <summary>
		/// The letters are declared in alphabetical order, but in CellTypes Ignored is 14 and
		/// Unknown is 15, both after ReportingFormulaVCRollup (13). A letter's position in this
		/// list does not give its enum value.
		/// </summary>
		public const char CELLTYPES_CHAR_UC_IGNORED = 'I';
		public const char CELLTYPES_CHAR_LC_IGNORED = 'i';
		public const char CELLTYPES_CHAR_UC_LEAF = 'L';
		public const char CELLTYPES_CHAR_LC_LEAF = 'l';
		public const char CELLTYPES_CHAR_UC_PLANMODELFORM = 'M';
		public const char CELLTYPES_CHAR_LC_PLANMODELFORM = 'm';
		public const char CELLTYPES_CHAR_UC_NAN = 'N';
		public const char CELLTYPES_CHAR_LC_NAN = 'n';
		public const char CELLTYPES_CHAR_UC_OTHER = 'O';
		public const char CELLTYPES_CHAR_LC_OTHER = 'o';
		public const char CELLTYPES_CHAR_UC_REPORTFORM = 'R';
		public const char CELLTYPES_CHAR_LC_REPORTFORM = 'r';
		public const char CELLTYPES_CHAR_UC_STATACCT = 'S';
		public const char CELLTYPES_CHAR_LC_STATACCT = 's';
		public const char CELLTYPES_CHAR_UC_UNKNOWN = 'U';
		public const char CELLTYPES_CHAR_LC_UNKNOWN = 'u';
		public const char CELLTYPES_CHAR_UC_ROLLUPDRIVERFORM = 'X';
		public const char CELLTYPES_CHAR_LC_ROLLUPDRIVERFORM = 'x';
		public const char CELLTYPES_CHAR_UC_ROLLUPMODELFORM = 'Y';
		public const char CELLTYPES_CHAR_LC_ROLLUPMODELFORM = 'y';
		public const char CELLTYPES_CHAR_UC_ROLLUPREPORTVC = 'Z';
		public const char CELLTYPES_CHAR_LC_ROLLUPREPORTVC = 'z';


		// Cell error code characters
		public const char CELLERRORCODES_CHAR_BSNONE = '\0';
		/// <summary>
		/// CELLERRORCODES_CHAR_BSNONE above is '\0', which is default(char), so an unset char field
		/// already equals it. '0' here is a separate, printable none code.
		/// </summary>
		public const char CELLERRORCODES_CHAR_ZERONONE = '0';
		public const char CELLERRORCODES_CHAR_SECURITY = '1';
		public const char CELLERRORCODES_CHAR_INVALIDMEMBER = '2';
		public const char CELLERRORCODES_CHAR_MISSXRATE = '3';
		public const char CELLERRORCODES_CHAR_INVALIDFREQ = '4';
		public const char CELLERRORCODES_CHAR_FORMULAERR = '5';
		public const char CELLERRORCODES_CHAR_MISSPRATE = '6';
		public const char CELLERRORCODES_CHAR_SRCACCTERR = '7';
		public const char CELLERRORCODES_CHAR_FORMULACELLLIMIT = '8';
		public const char CELLERRORCODES_CHAR_FORMULADIVZERO = '9';
		/// <summary>
		/// After '9' the codes become letters, so subtracting '0' does not yield a number in
		/// sequence: '9' - '0' is 9 but 'A' - '0' is 17, because '9' is 57 and 'A' is 65.
		/// </summary>
		public const char CELLERRORCODES_CHAR_FORMULAOPERERR = 'A';
		public const char CELLERRORCODES_CHAR_INVALSTATROLLUP = 'B';
		public const char CELLERRORCODES_CHAR_FORMULASCOPERR = 'C';
		public const char CELLERRORCODES_CHAR_IGNOREDTUPLE = 'D';
		public const char CELLERRORCODES_CHAR_FORMCIRCREF = 'E';
		public const char CELLERRORCODES_CHAR_INVALFUNCCURR = 'F';
		public const char CELLERRORCODES_CHAR_NOQUERY = 'G';
		public const char CELLERRORCODES_CHAR_NODATAAVAIL = 'H';
		/// <summary>
		/// '?' is not in the letter or digit runs, so range checks on '0' to '9' or 'A' to 'Z'
		/// never match it.
		/// </summary>
		public const char CELLERRORCODES_CHAR_UNKNOWN = '?';
		public const char CELLERRORCODES_CHAR_INVALIDPROPVAL = 'U';
		public const char CELLERRORCODES_CHAR_INVALIDOFFSET = 'V';
		public const char CELLERRORCODES_CHAR_INVALIDFUNCPARM = 'W';
		public const char CELLERRORCODES_CHAR_OFFLINEUNKNOWNDATABASEPLACEHOLDER = 'Y';
		public const char CELLERRORCODES_CHAR_OFFLINEBSNONEDATABASEPLACEHOLDER = 'Z';

		// Member request exclusion flags
		public const long MemberRequestExclusionFlag_None = 0;
		/// <summary>
		/// The exclusion flags are long bits. None is 0 and the other two are single bits, so
		/// AllClient | ClientCalculatedMember is 3. A test is (flags &amp;
		/// MemberRequestExclusionFlag_AllClient) != 0, and None can only be checked with ==.
		/// </summary>
		public const long MemberRequestExclusionFlag_AllClient = 1;
		public const long MemberRequestExclusionFlag_ClientCalculatedMember = 2;

		// Changed metadata request types
		public const int ChangedMetadataRequest_ChangeType_None = 0;
		/// <summary>
		/// The change types are consecutive values 0 to 5, not bits, so a request names one change
		/// type at a time.
		/// </summary>
		public const int ChangedMetadataRequest_ChangeType_HierarchyBasic = 1;
		public const int ChangedMetadataRequest_ChangeType_HierarchyMemberRelationships = 2;
		public const int ChangedMetadataRequest_ChangeType_HierarchyMemberLabels = 3;
		public const int ChangedMetadataRequest_ChangeType_Cubes = 4;
		public const int ChangedMetadataRequest_ChangeType_HierarchyMemberAccountDetails = 5;

		// FORECAST RESPONSE CODES

		public const int FORECASTREASON_SPI_NULL_REASON = 9;
		/// <summary>
		/// The forecast reasons run from 9 to 19 without gaps, and ForecastReasonCodes continues
		/// from 20 onward.
		/// </summary>
		public const int FORECASTREASON_START_MEM_CODE_INVALID = 10;
		public const int FORECASTREASON_CYCLE_LOCKED = 11;
		public const int FORECASTREASON_PERIOD_LOCKED = 12;
		public const int FORECASTREASON_ANALYSIS_MEMBER_LOCKED = 13;
		public const int FORECASTREASON_ORG_DIMENSION_ERROR = 14;
		public const int FORECASTREASON_FAILED_PERIOD_LOCK = 15;
		public const int FORECASTREASON_FORMSET_LOCKED = 16;
		public const int FORECASTREASON_FORMSET_PROCESSING_ACTIVE = 17;
		public const int FORECASTREASON_FORM_CHECKED_OUT = 18;
		public const int FORECASTREASON_FORM_LOCKED = 19;

		// ANALYTICS RESPONSE CODES

		public const int ANALYTICSREASON_SPI_NULL = 9;
		/// <summary>
		/// Analytics reasons share numbers with the forecast reasons but mean different things: 10
		/// is START_MEM_CODE_INVALID for a forecast and NO_ACCESS_GRANTED here, and formset locked
		/// is 16 for a forecast but 13 here. Read a reason through the family that produced it.
		/// </summary>
		public const int ANALYTICSREASON_NO_ACCESS_GRANTED = 10;
		public const int ANALYTICSREASON_CYCLE_LOCKED = 11;
		public const int ANALYTICSREASON_PERIOD_LOCKED = 12;
		public const int ANALYTICSREASON_FORMSET_LOCKED = 13;
		public const int ANALYTICSREASON_FORMSET_PROCESSING_ACTIVE = 14;
		public const int ANALYTICSREASON_FORM_CHECKED_OUT = 15;
		public const int ANALYTICSREASON_FORM_LOCKED = 16;

		/// <summary>
		/// Empty. On an abstract class it runs only as the base step of a derived class's
		/// constructor.
		/// </summary>
		public Constants()
		{
		}

		/// <summary>
		/// The current and default return types both start as "ADT" but are separate static
		/// strings, so reassigning Character_CDAComment_ReturnType leaves the default available for
		/// restoring it.
		/// </summary>
		public static string Character_CDAComment_ReturnType = "ADT";
		public static string Character_CDAComment_ReturnType_Default = "ADT";

		// Crossing Separator pre 4.3 for backward compatibility
		public static string Crossing_Separator_Pre43 = "_";
		/// <summary>
		/// The parentheses and separators are one-character strings, not chars, so they join with +
		/// or string.Join directly.
		/// </summary>
		public static string Character_LeftParen = "(";
		public static string Character_RightParen = ")";

		// crossing key
		public static string Key_Separator = "_";
		/// <summary>
		/// The template begins with a space, so string.Format(DisplayMode_Template, "X") gives "
		/// (X)". Code_Display_Temp has the same shape with the literal word code.
		/// </summary>
		public static string DisplayMode_Template = " ({0})";

		public static string Character_Colon = ":";
		public static string Character_SemiColon = ";";
		public static string Character_CommaSpace = ", ";
		public static string Character_Space = " ";
		public static string Character_Comma = ",";
		public static string Character_CRLF = "\r\n";
		/// <summary>
		/// Stored as text. The NaN symbol of a culture's NumberFormatInfo can differ, so double.NaN
		/// formatted under another culture may not equal this string.
		/// </summary>
		public static string Character_NaN = "NaN";
		/// <summary>
		/// "\\" is the C# escape for a single backslash character.
		/// </summary>
		public static string Character_BackSlash = "\\";

		// MEMBER CODES

		// memberCode For PA
		public static string Frequency_PA_Member = "PA";
		// memberCode For ptd
		public static string Frequency_PTD_Member = "PTD";
		// memberCode For ytd
		public static string Frequency_YTD_Member = "YTD";

		// Dimension Codes
		public static string Frequency_Dimension_Code_Client = "FREQ";
		/// <summary>
		/// The client and server codes for the frequency dimension differ, so an ordinal comparison
		/// of one against the other fails. "FREQ" is a prefix of "FREQUENCY", so a StartsWith check
		/// on it accepts both.
		/// </summary>
		public static string Frequency_Dimension_Code_Server = "FREQUENCY";

		// SPECIAL FM CONSTS
		public static string AdjustmentType_Default_Write_Member = "BaseForm";
		/// <summary>
		/// Plain member codes compared as strings. They are static fields, so they can be replaced
		/// at runtime.
		/// </summary>
		public static string AdjustmentType_Allowed_Parent_Editable_Member = "Total";

		/// <summary>
		/// AccountBehavior_Property_Code names the property, and the next three strings are values
		/// that property can be compared with. AccountType below follows the same split.
		/// </summary>
		public static string AccountBehavior_Property_Code = "AccountBehavior";
		public static string AccountBehavior_Flow_Value = "Flow";
		public static string AccountBehavior_Balance_Value = "Balance";
		public static string AccountBehavior_StatisticalNonFlowOrBalance = "NonFrequency";

		public static string AccountType_Property_Code = "AccountType";
		public static string AccountType_RetainedEarnings_PropertyValue_Code = "RetainedEarnings";
		public static string AccountType_CTA_PropertyValue_Code = "CTA";
		public static string FunctionalCurrency_Code = "FunctionalCurrency";

		public static string Server_URL_HTTP = "http://";
		public static string Server_URL_HTTPS = "https://";
		public static string Server_URL_PortSeparator = ":";
		public static string Server_URL_PathSeparator = "/";

		/// <summary>
		/// A mutable static flag that starts false. Any code can switch it for the whole process.
		/// </summary>
		public static bool Stub_Server = false;
		public static string Code_Display_Temp = " (code)";

		/// <summary>
		/// Each escaped "\\" is one backslash, so these are absolute paths at the root of drive C.
		/// </summary>
		public static string UnitTest_QueryFileInit = "c:\\SFMTestQueryInit.xml";
		public static string UnitTest_QueryFile = "c:\\SFMTestQuery.xml";
		public static string UnitTest_QueryName = "TestQuery";

		/// <summary>
		/// NullForm is 0, while invalidFormID further down is -1, so the two are not
		/// interchangeable.
		/// </summary>
		public static int NullForm = 0;

		public static string Bean_ODCS = "ExcelService";
		public static string Bean_RepositoryAccess = "RepositoryAccess";
		public static string Bean_FMExcelService = "FMExcelService";

		/// <summary>
		/// string.Format(URL_Parm_Signature, "a", "b") gives "a=b". string.Format inserts the
		/// values unchanged, with no URL encoding.
		/// </summary>
		public static string URL_Parm_Signature = "{0}={1}";

		// HTTP AND WEBSERVICE-SPECIFIC CONSTANTS
		public static string ApplicationInfoODCS_53 = "ODCS for Sol WebServices 5.3";
		public static string ApplicationInfoFMS_53 = "Financial Mgmt WebServices 5.3";

		public static int WebClientTimeout_Default = -1;


		public static string Windows_Variant = "WIN";
		/// <summary>
		/// A .NET custom format with no separators: four-digit year, two-digit month and two-digit
		/// day, eight characters in all. "MM" is the month; "mm" would be minutes.
		/// </summary>
		public static string PROPERTY_DATE_FORMAT = "yyyyMMdd";

		/// <summary>
		/// Starts at ReadComplete (1). As a static field it can be changed, and every reader after
		/// that sees the new mode.
		/// </summary>
		public static CrossingQueryMode commentCrossingQueryMode = CrossingQueryMode.ReadComplete;
		/// <summary>
		/// The detail request flags are single bits meant to be combined with |. A test is (request
		/// &amp; flag) != 0.
		/// </summary>
		public static int VCubeDetailRequestFlag_Basic = 1;
		public static int VCubeDetailRequestFlag_MemberIds = 2;
		public static int VCubeDetailRequestFlag_MemberRelationships = 4;
		public static int VCubeDetailRequestFlag_DimHierDfltMbrLabels = 8;
		public static int VCubeDetailRequestFlag_MemberCodes = 16;
		public static int VCubeDetailRequestFlag_MemberNames = 32;
		public static int VCubeDetailRequestFlag_MemberDescs = 64;
		public static int VCubeDetailRequestFlag_Debits = 256;
		public static int VCubeDetailRequestFlag_StatisticalAccounts = 1024;
		public static int VCubeDetailRequestFlag_UserReadableMembers = 4096;
		public static int VCubeDetailRequestFlag_IsLeaf = 8192;
		public static int VCubeDetailRequestFlag_DontThrowAccessDeniedException = 16384;
		/// <summary>
		/// Adds up to 13695. It leaves out DontThrowAccessDeniedException (16384); including that
		/// bit gives 30079. Static initializers run in textual order, so this line must stay below
		/// every field it reads, or those fields would still read 0.
		/// </summary>
		public static int VCubeDetailRequestFlag_All = VCubeDetailRequestFlag_Basic | VCubeDetailRequestFlag_MemberIds | VCubeDetailRequestFlag_MemberRelationships | VCubeDetailRequestFlag_DimHierDfltMbrLabels | VCubeDetailRequestFlag_MemberCodes | VCubeDetailRequestFlag_MemberNames | VCubeDetailRequestFlag_MemberDescs | VCubeDetailRequestFlag_Debits | VCubeDetailRequestFlag_StatisticalAccounts | VCubeDetailRequestFlag_UserReadableMembers | VCubeDetailRequestFlag_IsLeaf;

        /// <summary>
        /// The lock reasons take their values from the ANALYTICSREASON_* constants, so a cast from
        /// the server's int lands on the right name. 0 (Unknown) is not among those constants and only
        /// stands for a value outside them.
        /// </summary>
        public enum AnalyticsModelReasonCodes
        {
            /// <summary>
            /// Casting an int that has no named member, such as 99, yields an unnamed enum value,
            /// not Unknown. Enum.IsDefined separates the two cases.
            /// </summary>
            Unknown = 0,
            SPINull = ANALYTICSREASON_SPI_NULL,
            NoAccessGranted = ANALYTICSREASON_NO_ACCESS_GRANTED,
            CycleLocked = ANALYTICSREASON_CYCLE_LOCKED,
            PeriodLocked = ANALYTICSREASON_PERIOD_LOCKED,
            FormsetLocked = ANALYTICSREASON_FORMSET_LOCKED,
            FormsetProcessingActive = ANALYTICSREASON_FORMSET_PROCESSING_ACTIVE,
            FormCheckedout = ANALYTICSREASON_FORM_CHECKED_OUT,
            FormLocked = ANALYTICSREASON_FORM_LOCKED,
            // Reasons the analytics run itself failed (the codes below the lock reasons), and the
            // client's own general failure for any other code.
            AXIS_DERIVE_FAILED_ROW_AND_COLUMN = 1,
            AXIS_DERIVE_FAILED_GRID_ANALYTICS = 2,
            AXIS_DERIVE_FORM_DEFAULT = 3,
            MEMBER_MATCH_FAILED_ROW_AND_COLUMN = 4,
            MEMBER_MATCH_FAILED_GRID_ANALYTICS = 5,
            NO_SELECTED_MEMBERS_FOUND_IN_RECORDS = 6,
            CLIENT_VALIDATION_INVALID_INPUT_DATA = 7,
            CLIENT_VALIDATION_INVALID_TABLE_SIZE = 8,
            /// <summary>
            /// Same -1 as ANALYTICSMODELRESPONSE_FAILED, although that constant belongs to the
            /// response codes, not the reasons.
            /// </summary>
            FAILED_TO_RUN_FORECAST = -1
        }

        /// <summary>
        /// Members take values 0, 9 to 19, 20 to 30 and -1, each number used once. The failure
        /// codes continue directly after FORM_LOCKED at 19.
        /// </summary>
        public enum ForecastReasonCodes
        {
			Unknown = 0,
            SPINull = FORECASTREASON_SPI_NULL_REASON,
            StartMemberInvalid = FORECASTREASON_START_MEM_CODE_INVALID,
            CycleLocked = FORECASTREASON_CYCLE_LOCKED,
            PeriodLocked = FORECASTREASON_PERIOD_LOCKED,
            AnalysisMemberLocked = FORECASTREASON_ANALYSIS_MEMBER_LOCKED,
            OrgDimensionError = FORECASTREASON_ORG_DIMENSION_ERROR,
            FailedPeriodLock = FORECASTREASON_FAILED_PERIOD_LOCK,
            FormsetLocked = FORECASTREASON_FORMSET_LOCKED,
            FormsetProcessingActive = FORECASTREASON_FORMSET_PROCESSING_ACTIVE,
            FormCheckedout = FORECASTREASON_FORM_CHECKED_OUT,
            FormLocked = FORECASTREASON_FORM_LOCKED,
            // Reasons the forecast itself failed (numbered after the lock reasons), and the
            // client's own general failure for any other code.
            FORECAST_NO_ENOUGH_HISTORY = 20,
            FORECAST_INSUFFICIENT_TIME_RO_TARGET = 21,
            FORECAST_DEPENDENT_VAR_MISSING = 22,
            FORECAST_INDEPENDENT_VAR_MISSING = 23,
            FORECAST_MULTIDIMENSIONAL_BY = 24,
            FORECAST_MULTIDIMENSIONAL_SLICER = 25,
            FORECAST_OVERLAP_SLICER = 26,
            FORECAST_UNEXPECTED_INTERVALS_MISSING = 27,
            FORECAST_NO_PREDICTORS_VALUES = 28,
            FORECAST_PREDICTOR_VALUES_MISSING = 29,
            FORECAST_INSUFFICIENT_LEVEL_ACCESS = 30,
            FMS_GENERAL_FORECAST_FAILURE = -1
        }


        /// <summary>
        /// Implicit numbering from Invalid 0 to IntegerArray 7.
        /// PropertyType_Local_Hierarchy_Attribute_General depends on String staying at 4.
        /// </summary>
        public enum PropertyTypes
        {
            Invalid,
            NoValue,
            Boolean,
            Integer,
            String,
            Double,
            Date,
            IntegerArray

        }

        /// <summary>
        /// Because it is a prefix, a code built from it, such as the prefix followed by "7", is
        /// "sfm_client_member_7", and StartsWith on the prefix picks out such codes.
        /// </summary>
        public static string ClientMember_Code_Prefix = "sfm_client_member_";

        /// <summary>
        /// The special property codes all start with one underscore. The All and NA ids are
        /// int.MaxValue (2147483647) and one less (2147483646), the top of the int range.
        /// </summary>
        public static string FMSMemberPropertyAllCode = "_All";
        public static string FMSMemberPropertyNACode = "_NA";
        public static string FMSMemberPropertyNoneCode = "_None";
        public static int FMSMemberPropertyAllID = int.MaxValue;  // Int.MaxValue
        public static int FMSMemberPropertyNAID = int.MaxValue - 1; // Int.MaxValue - 1

        /// <summary>
        /// The leading backslash lets the name be appended directly to a folder path that has no
        /// trailing separator.
        /// </summary>
        public static string ODCSQueryLogConfig = "\\query-log-config.xml";

        /// <summary>
        /// Three distinct negative sentinels, -1, -2 and -3. Any non-negative value lies outside
        /// them.
        /// </summary>
        public static int GetValue_Hierarchy_Invalid = -1;
        public static int GetValue_Member_Client = -2;
        public static int GetValue_Hierarchy_Client = -3;

        public static string SupplementalTableCubeCodeAppender = "._supplemental_";

        // SQL Date Time Format
        public static string SQL_Date_Format = "yyyy-MM-dd";
        /// <summary>
        /// "HH" gives a 24-hour clock, so this format needs no AM_PM_Format. In .NET custom formats
        /// ':' is replaced by the culture's time separator unless the invariant culture is used,
        /// while '-' is copied as written.
        /// </summary>
        public static string SQL_Timestamp_Format = "yyyy-MM-dd HH:mm:ss";

        //AM/PM format
        public static string AM_PM_Format = "tt";

        /// <summary>
        /// The application types exist both as strings here and as ints (FMS_APPTYPE_ID 1,
        /// FMS_TEMPLATE_APPTYPE_ID 3). Nothing here converts one form to the other.
        /// </summary>
        public static string FMS_APPTYPE_STR = "FMS";
        public static string FORECAST_SUBAPPTYPE_STR = "FORECAST";
        public static string CUSTOM_ANALYTICS_SUBAPP_ID = "CUSTOMANALYTICS";
        public static string FMS_TEMPLATE_APPTYPE_STR = "FM_TEMPLATE";

        /// <summary>
        /// Formset 1 and report 3 use the same numbers as the application type ids, but they belong
        /// to a separate family.
        /// </summary>
        public static int FM_FORMSET_TYPE = 1;
        public static int FM_REPORT_TYPE = 3;


        public static int FMS_APPTYPE_ID = 1;
        public static int FMS_TEMPLATE_APPTYPE_ID = 3;

        /// <summary>
        /// Every allocation failure string starts with "ERROR:" and the success value is "OK", so
        /// StartsWith("ERROR:") separates failures from ALLOCATE_OK_VALUE.
        /// </summary>
        public static string ALLOCATE_OK_VALUE = "OK";
        public static string ALLOCATE_INVALID_VALUE = "ERROR:INVALID VALUE";
        public static string ALLOCATE_ERROR_ODCS = "ERROR:ODCS";
        public static string ALLOCATE_VALUE_NAN = "ERROR:VALUE_IS_NaN";
        public static string ALLOCATE_ERROR_XRATE = "ERROR:EXCHANGE_RATE_NaN";
        public static string ALLOCATE_ERROR_UNKNOWN = "ERROR:UNKNOWN";
        public static string ALLOCATE_ERROR_INVALID_TOKEN = "ERROR:INVALID TOKEN";
        public static string ALLOCATE_ERROR_NO_ALLOCATABLE_ADDITIVE_CELLS = "ERROR:NO_ALLOCATABLE_ADDITIVE_CELLS";
        public static string ALLOCATE_ERROR_WEIGHTS_ALL_ZERO = "ERROR:WEIGHTS_ALL_ZERO";
        public static string ALLOCATE_ERROR_TOTAL_WEIGHT_ZERO = "ERROR:TOTAL_WEIGHT_ZERO";
        public static string ALLOCATE_ERROR_INVALID_WEIGHT_TIME = "ERROR:INVALID_WEIGHT_TIME";
        public static string ALLOCATE_ERROR_FUNC_CURRENCY = "ERROR:FUNC_CURRENCY";
        public static string ALLOCATE_INVALID_SPREAD_PATTERN = "ERROR:INVALID_SPREADING_PATTERN";
        public static string ALLOCATE_INVALID_PREDEFINED_PATTERN = "ERROR:INVALID_PREDEFINED_SPREADING_PATTERN";
        public static string ALLOCATE_ERROR_NONFLOW_ACCOUNT = "ERROR:NONFLOW_ACCOUNT";
        public static string ALLOCATE_ERROR_INVALID_FREQUENCY = "ERROR:INVALID_FREQUENCY";
        public static string ALLOCATE_ERROR_SWISSLOG_NOT_SUPPORTED = "ERROR:SWISSLOG_NOT_SUPPORTED";

        /// <summary>
        /// Both invalid ids are -1, so any id of 0 or more passes a comparison against them.
        /// </summary>
        public static int invalidFormSetID = -1;
        public static int invalidFormID = -1;

        //SUPP ID MEASURE ENCODING
        public static string suppEncodingFMMeasure = "0.";
        /// <summary>
        /// The two measure encodings are two characters each and differ only in the first
        /// character.
        /// </summary>
        public static string suppEncodingNonFMMeasure = "1.";

        // Are used in following way:
        //
        //If(ruleValue && Constants.CELL_PROTECTION_ALL) ==> Process outcome with respect to protection / unprotect protection
        //If(ruleValue && Constants.CELL_VISIBLITY_ALL) ==> Process outcome with respect to vibility / unvisibility
        public static int CELL_ALL = 0x1FFFF;
        /// <summary>
        /// The protection bits are 0x1, 0x2 and 0x4, and CELL_PROTECTION_ALL (0x7) is exactly their
        /// union.
        /// </summary>
        public static int CELL_PROTECTION_MODEL = 0x1;
        public static int CELL_PROTECTION_FORM_SET = 0x2;
        public static int CELL_PROTECTION_FORM = 0x4;
        public static int CELL_PROTECTION_ALL = 0x7;
        public static int CELL_VISIBILITY_MODEL = 0x8;
        public static int CELL_VISIBILITY_FORM_SET = 0x10;
        public static int CELL_VISIBILITY_REPORT = 0x20;
        public static int CELL_VISIBILITY_TABLE = 0x40;
        /// <summary>
        /// Evaluates to 0x78, the four visibility bits 0x8 through 0x40.
        /// </summary>
        public static int CELL_VISIBILITY_ALL = CELL_VISIBILITY_MODEL | CELL_VISIBILITY_FORM_SET | CELL_VISIBILITY_REPORT | CELL_VISIBILITY_TABLE;
        /// <summary>
        /// 0x78 ^ 0x40 clears the table bit and leaves 0x38: model, form set and report visibility.
        /// </summary>
        public static int CELL_VISIBILITY_NON_TABLE = CELL_VISIBILITY_ALL ^ CELL_VISIBILITY_TABLE;
        public static int CELL_HOLDABLE = 0x80;
        public static int CELL_HELD_FORM_SET = 0x100;
        public static int CELL_HELD_FORM = 0x200;
        /// <summary>
        /// 0x300 is exactly CELL_HELD_FORM_SET | CELL_HELD_FORM.
        /// </summary>
        public static int CELL_HELD_ALL = 0x300;
        /// <summary>
        /// 0x7FF covers bits 0 to 10, so it spans the protection, visibility, holdable and held
        /// bits. It does not include CELL_MEMBER_WRITE (0x1000) or CELL_PROTECTION_PERIOD_LOCK
        /// (0x2000), both of which lie inside CELL_ALL (0x1FFFF).
        /// </summary>
        public static int CELL_RULE_ALL = 0x7FF;
        public static int CELL_MEMBER_WRITE = 0x1000;
        public static int CELL_PROTECTION_PERIOD_LOCK = 0x2000;

        /// <summary>
        /// All of 0x38 lies within 0x1FFFF, so the XOR only clears those three bits, giving
        /// 0x1FFC7.
        /// </summary>
        public static int CELL_ALL_EXCEPT_VISIBILITY_NON_TABLE = CELL_ALL ^ CELL_VISIBILITY_NON_TABLE;
        /// <summary>
        /// 0x78 &amp; ~0x38 leaves 0x40, the same value as CELL_VISIBILITY_TABLE. Like the line
        /// above, it reads fields declared earlier and depends on textual initialization order.
        /// </summary>
        public static int CELL_VISIBILITY_ALL_EXCEPT_VISIBILITY_NON_TABLE = CELL_VISIBILITY_ALL & ~CELL_VISIBILITY_NON_TABLE;

        /// <summary>
        /// The rule type pair (0, 1) and the protect type pair (1, 2) both use 1, so a stored 1
        /// needs its family to be read correctly.
        /// </summary>
        public static int CELL_PROTECTION_PROTECT_BLOCK_RULETYPE = 0;
        public static int CELL_PROTECTION_UNPROTECT_ALLOW_RULETYPE = 1;
        public static int CELL_PROTECTION_PROTECT_TYPE_WRITE = 1;
        public static int CELL_PROTECTION_PROTECT_TYPE_READ = 2;

        /// <summary>
        /// Across fact seeding, forecasts and analytics, -1 means failed and 5 means success.
        /// In-progress 7 and import-complete 10 are the same number in both forecast and analytics.
        /// </summary>
        public static int FACTSEEDRESPONSE_FAILED = -1;
        public static int FACTSEEDRESPONSE_SEEDING_SUCCEEDED = 5;

        public static int FORECASTRESPONSE_FAILED = -1;
        public static int FORECASTRESPONSE_SUCCESS = 5;
        public static int FORECASTRESPONSE_INPROGRESS = 7;
        public static int FORECASTRESPONSE_IMPORTCOMPLETE = 10;

        public static int ANALYTICSMODELRESPONSE_FAILED = -1;
        public static int ANALYTICSMODELRESPONSE_SUCCESS = 5;
        public static int ANALYTICSMODELRESPONSE_INPROGRESS = 7;
        public static int ANALYTICSMODELRESPONSE_IMPORTCOMPLETE = 10;


        /// <summary>
        /// The entries are upper case, and Array.IndexOf compares with Equals, which is
        /// case-sensitive. true.ToString() returns "True", which is not found (-1) unless it is
        /// upper-cased first. The array is a mutable static, so its elements can be overwritten.
        /// </summary>
        public static string[] boolValidationStrings = { "TRUE", "FALSE" };

        /// <summary>
        /// All three object type names begin with "fms/", which a prefix check would match for all
        /// of them.
        /// </summary>
        public static string FM_OBJECTTYPENAME = "fms/formset";
        public static string SUPP_OBJECTTYPENAME = "fms/supplemental";
        public static string FC_OBJECTTYPENAME = "fms/forecast";

        public static int WBM_odcsleaf = 1;
        public static int WBM_odcsallocation = 2;
        public static int WBM_odcscda = 4;
        public static int WBM_odcsparent = 8;
        public static int WBM_odcstimeparent = 16;
        public static int WBM_autoalloc = 32;
        public static int WBM_supp = 64;
        public static int WBM_suppdependencies = 128;
        public static int WBM_reconcile = 256;
        public static int WBM_All = WBM_odcsleaf | WBM_odcsallocation | WBM_odcscda | WBM_odcsparent | WBM_odcstimeparent | WBM_autoalloc | WBM_supp | WBM_suppdependencies | WBM_reconcile;
        /// <summary>
        /// WBM_All is 511, all nine bits. WBM_NoSupp is 319, the same bits minus supp (64) and
        /// suppdependencies (128).
        /// </summary>
        public static int WBM_NoSupp = WBM_odcsleaf | WBM_odcsallocation | WBM_odcscda | WBM_odcsparent | WBM_odcstimeparent | WBM_autoalloc | WBM_reconcile;

        /// <summary>
        /// 192, exactly the two bits WBM_NoSupp leaves out, so WBM_NoSupp |
        /// WBM_SuppAndItsDependencies equals WBM_All and their &amp; is 0.
        /// </summary>
        public static int WBM_SuppAndItsDependencies = WBM_supp | WBM_suppdependencies;

        public static string SAMEASSELECTED = "_SAMEASSELECTED";

		/// <summary>
		///FMLocks
		/// </summary>
		public static int FMLock_None = 0;
        /// <summary>
        /// The lock kinds are single bits, so Form | Cycle is 5. FMLock_None is 0, so (x &amp;
        /// FMLock_None) is always 0 and None can only be tested with ==.
        /// </summary>
        public static int FMLock_Form = 1;
        public static int FMLock_Formset = 2;
        public static int FMLock_Cycle = 4;

        /// <summary>  Added to support cols/rows driven by bad cell refs
		/// </summary>
		public static string ErrorMemberCode = "__ERROR";

		/// <summary>
		/// Both dummy codes and ErrorMemberCode begin with two underscores, unlike the single
		/// underscore on the FMS property codes.
		/// </summary>
		public static string DummyMemberCode = "__DUMMY";
		public static string DummyClientMemberCode = "__CLIENT";

        /// <summary>
        /// BalanceAccount is explicitly 0 and the rest follow implicitly up to Unknown at 15, so
        /// default(CellTypes) is BalanceAccount, not Unknown.
        /// </summary>
        public enum CellTypes
        {
            BalanceAccount = 0,
            CTAAccount,
            ProvisionalDriverFormula,
            RetainedEarningsAccount,
            FlowAccount,
            Leaf,
            PlanningModelingFormula,
            NaN,
            Other,
            ReportingFormula,
            StatAccount,
            DriverFormulaRollup,
            ModelingFormulaRollup,
            ReportingFormulaVCRollup,
            Ignored,
            Unknown
        }

        /// <summary>
        /// The ordinals here do not line up with the CELLERRORCODES_CHAR list. For example, Unknown
        /// is 8 here, MissingClientCalculatedMember has no character, and FormulaCellLimit is '8'.
        /// Convert through an explicit mapping, never by arithmetic on the character.
        /// </summary>
        /// <summary>
        /// Product states a caller compares getProductState() with.
        /// </summary>
        public static class ExtensionsState
        {
            /// <summary>
            /// A const of enum type. Like the other consts, its value is copied into callers when
            /// they compile.
            /// </summary>
            public const ProductState VIEWER_WEB_GARRETRA = ProductState.VIEWER_WEB_GARRETRA;
        }

        /// <summary>
        /// default(CellErrorCodes) is None. FormulaDivZero is 10 while its character is '9', and
        /// InvalidFuncParm is 22 while its character is 'W'.
        /// </summary>
        public enum CellErrorCodes
        {
            None = 0,
            Security,
            InvalidMember,
            ExchangeRateMissing,
            InvalidFrequency,
            FormulaError,
            MissingPRate,
            SourceAccountError,
            Unknown,
            FormulaCellLimit,
            FormulaDivZero,
            FormulaOperandError,
            InvalidStatisticalRollup,
            MissingClientCalculatedMember,
            FormulaLHSScopeError,
            IgnoredTuple,
            FormulaCircularReference,
            InvalidFunctionalCurrency,
            NoQuery,
            NoDataAvailable,
            InvalidPropertyValue,
            InvalidOffset,
            InvalidFuncParm
        }

		/// <summary>
		/// Row 0 to OffTable 3, so an uninitialized Axis field reads as Row.
		/// </summary>
		public enum Axis
        {
            Row = 0,
            Column = 1,
            Slicer = 2,
            OffTable = 3
        }


        /// <summary>
        /// Values are consecutive, not bits, so | does not combine modes. For example, RowOnly (4)
        /// | ColumnOnly (5) gives 5, which is ColumnOnly.
        /// </summary>
        public enum CrossingQueryMode
        {
            Queried = 0,
            ReadComplete = 1,
            WriteComplete,
            RowAndColumnOnly,
            RowOnly,
            ColumnOnly,
            ReadAllButRowAndColumn,
            CREATE,
            CROSSING_QUERY_INCLUDE_SLICERS,
            CROSSING_QUERY_INCLUDE_ATTRIBS,
            Lax,
            MIN_LEAF,
            NEAREST,
            ALL_HIERARCHIES_NO_MEASURES,
            AllExceptAnalysis
        }

        /// <summary>
        /// All values are implicit, so Create is 0 and None is 2. default(BudgetMode) is therefore
        /// Create, not None.
        /// </summary>
        public enum BudgetMode
        {
            Create,
            Entry,
            None,
            CENTRAL_MODE,
            Query,
            LockMembers,
            ProtectTarget,
            ManageBudget
        }

        /// <summary>
        /// Explicit values 0 to 10. default(WorkflowMethod) is TopDown, while None is 4.
        /// </summary>
        public enum WorkflowMethod
        {
            TopDown = 0,
            BottomUp = 1,
            HybridTopDown = 2,
            HybridBottomUp = 3,
            None = 4,
            PLAN_READ = 5,
            PLAN_WRITEBACK = 6,
            SelectLevel = 7,
            TOP_DOWN_VBA = 8,
            WorkflowInput = 9,
            WorkflowInputSupported = 10
        }



        /// <summary>
        /// Implicit values 0 to 3, with LeafWrite as the default.
        /// </summary>
        public enum WritebackType
        {
            LeafWrite = 0,
            NonTimeRollUpWrite,
            TimeRollUpWrite,
            AutoAllocationWrite
        }

        /// <summary>
        /// Writeable is 0 and each of 1 to 37 names one reason a member is not writeable, so a
        /// zero-initialized field reads as Writeable and a writeability check is == Writeable.
        /// </summary>
        public enum MemberWriteability
        {
            Writeable = 0,
            SourceDimensionMemberNotWriteable = 1,
            MemberHasChildren = 2,
            TimeDimensionVirtualChild = 3,
            BottomUpNotTargetMemberOrVirtualChild = 4,
            TopDownTargetMemberOrVirtualChildAndNotTopLevel = 5,
            AnalysisDimensionMemberNotWriteable = 6,
            FrequencyDimensionMemberNotWriteable = 7,
            TimeDimensionMemberIsLocked = 8,
            ReadOnlyTable = 9,
            ReadOnlyDocument = 10,
            LockedResult = 11,
            ResultHasNoWriteableFactSet = 12,
            MemberHasFormula = 13,
            SourceDimensionVirtualChild = 14,
            UnknownDimensionVirtualChild = 15,
            MemberNotWriteableAccountType = 16,
            ClientMember = 17,
            ClientCalculatedMember = 18,
            CrossingHasFormula = 19,
            ProtectedMember = 20,
            SupplementedMember = 21,
            MeasureReadOnly = 22,
            MeasureWriteableOnlyIfDetailMemberNewlyAdded = 23,
            WritableRollUpMember = 24,
            TargetHierarchyScopedMemberNotWriteable = 25,
            MeasureReplacedWithClientCalculatedMember = 26,
            TimeRollUpNotWritable = 27,
            BalanceRollUpNotWritable = 28,
            StatisticalNonFrequencyRollupNotWritable = 29,
            AccountNotSupplemented = 30,
            NoDetailMembers = 31,
            HasActiveTransform = 32,
            REFERENCE_DEPENDENT = 33,
            AGGREGATE_COMPUTED_ALLOCATION_DEPENDENT = 34,
            FILTER_OR_META_MEMBER = 35,
            InvalidHierarchyValues = 36,
            NotWriteable = 37
        }

        /// <summary>
        /// With Exclude at 0 and IncludeSelf at 9, each IncludeSelfAnd member sits 9 above its
        /// counterpart without Self. For example, IncludeChildLeaves is 1 and
        /// IncludeSelfAndChildLeaves is 10. This holds only while the declaration order stays as
        /// shown.
        /// </summary>
        public enum RuleType
        {
            Exclude,
            IncludeChildLeaves,
            IncludeDescendentLeaves,
            IncludeChildRollups,
            IncludeChildren,
            IncludeChildRollupsAndDescendentLeaves,
            IncludeDescendentRollups,
            IncludeDescendentRollupsAndChildLeaves,
            IncludeDescendents,
            IncludeSelf,
            IncludeSelfAndChildLeaves,
            IncludeSelfAndDescendentLeaves,
            IncludeSelfAndChildRollups,
            IncludeSelfAndChildren,
            IncludeSelfAndChildRollupsAndDescendentLeaves,
            IncludeSelfAndDescendentRollups,
            IncludeSelfAndDescendentRollupsAndChildLeaves,
            IncludeSelfAndDescendents
        }

        /// <summary>
        /// All tokens are upper case, and Array.IndexOf compares case-sensitively, so "ytd" is not
        /// found while "YTD" is. "YTD" also equals Frequency_YTD_Member, and "TRUE" and "FALSE"
        /// equal boolValidationStrings. A lookup scans the whole array, and its elements can be
        /// overwritten.
        /// </summary>
        public static string[] MDXReservedTokens = {
            "AGGR_TOTAL", "AGGR_TOT", "AGGREGATE_TOTAL", "ADD", "FILTERED_TOTAL", "ADDCALCULATEDMEMBERS", "AGGREGATE",
            "ALLMEMBERS", "ANCESTOR", "ANCESTORS", "ASCENDANTS", "AVG", "AXIS", "BOTTOMCOUNT", "BOTTOMLEVEL", "BOTTOMPERCENT",
            "BOTTOMSUM", "CALCULATIONCURRENTPASS", "CALCULATIONPASSVALUE", "CALL", "CHILDREN", "CLOSINGPERIOD", "COALESCEEMPTY",
            "CORRELATION", "COUNT", "COUSIN", "COVARIANCE", "COVARIANCEN", "CROSSJOIN", "CURRENT", "CURRENTMEMBER", "CURRENTORDINAL",
            "CUSTOMDATA", "DATAMEMBER", "DEFAULTMEMBER", "DESCENDANTS", "DIMENSION", "DIMENSIONS", "DISTINCT", "DISTINCTCOUNT",
            "DRILLDOWNLEVEL", "DRILLDOWNLEVELBOTTOM", "DRILLDOWNLEVELTOP", "DRILLDOWNMEMBER", "DRILLDOWNMEMBERBOTTOM",
            "DRILLDOWNMEMBERTOP", "DRILLUPLEVEL", "DRILLUPMEMBER", "ERROR", "EXCEPT", "EXISTS", "EXTRACT", "FILTER", "FIRSTCHILD",
            "FIRSTSIBLING", "FORWARDINCLUDE", "GENERATE", "HASLEVEL", "HEAD", "HIERARCHIZE", "HIERARCHY", "IGNORE", "IIF",
            "INTERSECT", "ISANCESTOR", "ISEMPTY", "ISGENERATION", "ISLEAF", "ISSIBLING", "ITEM", "KEY", "KPICURRENTTIMEMEMBER",
            "KPIGOAL", "KPISTATUS", "KPITREND", "KPIVALUE", "KPIWEIGHT", "LAG", "LASTCHILD", "LASTPERIODS", "LASTSIBLING",
            "LEAD", "LEAVES", "LEVEL", "LEVELCOUNT", "LEVELS", "LINKMEMBER", "LINREGINTERCEPT", "LINREGPOINT", "LINREGR2",
            "LINREGSLOPE", "LINREGVARIANCE", "LOOKUPCUBE", "MAX", "MEASUREGROUPMEASURES", "MEDIAN", "MEMBERRANGE", "MEMBERS",
            "MEMBERTOSTR", "MEMBERVALUE", "MIN", "MTD", "NAME", "NAMETOSET", "NEXTMEMBER", "NONEMPTY", "NONEMPTYCROSSJOIN",
            "OPENINGPERIOD", "OR", "ORDER", "ORDINAL", "PARALLELPERIOD", "PARENT", "PERIODSTODATE", "PERIODSTOLIMIT", "PREDICT",
            "PREVMEMBER", "PROPERTIES", "QTD", "RANK", "REVERSEINCLUDE", "ROLLUPCHILDREN", "ROOT", "SETTOARRAY", "SIBLINGS",
            "STDDEV", "STDDEVP", "STDEV", "STDEVP", "STRIPCALCULATEDMEMBERS", "STRTOMEMBER", "STRTOSET", "STRTOTUPLE", "STRTOVALUE",
            "SUBSET", "SUM", "TAIL", "THIS", "TOGGLEDRILLSTATE", "TOPCOUNT", "TOPPERCENT", "TOPSUM", "TUPLETOSTR", "UNION",
            "UNIQUENAME", "UNKNOWNMEMBER", "UNORDER", "USERNAME", "VALIDMEASURE", "VALUE", "VAR", "VARIANCE", "VARIANCEP", "VARP",
            "VC", "VISUALTOTALS", "WTD", "XOR", "YTD", "ABSOLUTE", "ACTION", "ACTIONPARAMETERSET", "AFTER", "ALL", "ALTER", "AND",
            "APPLICATION", "AS", "ASC", "ASSOCIATED_MEMBER", "AVERAGE", "BASC", "BDESC", "BEFORE", "BEFORE_AND_AFTER", "BEGIN", "BY",
            "CACHE", "CALCULATE", "CALCULATED", "CALCULATION", "CALCULATIONS", "CALCULATION_PASS_DEPTH", "CALCULATION_PASS_NUMBER",
            "CAPTION", "CASE", "CELL", "CELLFORMULASETLIST", "CELLS", "CELL_ORDINAL", "CHAPTERS", "CLEAR", "COLUMN", "COLUMNS",
            "COMMANDLINE", "COMMIT", "CONDITION", "CREATE", "CREATEPROPERTYSET", "CREATEVIRTUALDIMENSION", "CUBE", "CURRENTCUBE",
            "CUSTOM", "DATASET", "DEFAULT_MEMBER", "DESC", "DESCRIPTION", "DISABLED", "DRILLTHROUGH", "DROP", "DYNAMIC", "ELSE",
            "EMPTY", "END", "EXCLUDE", "EXCLUDEEMPTY", "FALSE", "FIRSTROWSET", "FOR", "FORMATTED_VALUE", "FORMULA", "FREEZE",
            "FROM", "GLOBAL", "GROUP", "GROUPING", "HIDDEN", "IF", "INCLUDEEMPTY", "INDEX", "INVOCATION", "IS", "KPI", "MAXROWS",
            "MEASURE", "MEMBER", "MOVE", "NEST", "NON", "NOT", "NOT_RELATED_TO_FACTS", "NO_ALLOCATION", "NO_PROPERTIES", "NULL",
            "ON", "PAGES", "PASS", "POST", "PROPERTY", "PROPRIETARY", "PUSH_INCREMENT", "PUSH_INCREMENT_NON_ZERO", "PUSH_OVERWRITE",
            "RECURSIVE", "REFRESH", "RELATIVE", "REMOVE", "RETURN", "ROLLBACK", "ROLLUP", "ROWS", "SCOPE", "SCOPE_ISOLATION",
            "SECTIONS", "SEED", "SEEDING_LEVELS", "SELECT", "SELF", "SELF_AND_AFTER", "SELF_AND_BEFORE", "SELF_BEFORE_AFTER",
            "SESSION", "SET", "SETTOSTR", "SKIPPED_LEVELS", "SOLVE_ORDER", "SORT", "STATEMENT", "STATIC", "STORAGE", "SUBCUBE",
            "THEN", "TOTALS", "TRANSACTION", "TREE", "TRUE", "TYPE", "UNDER", "UPDATE", "URL", "USE", "USE_EQUAL_ALLOCATION",
            "USE_EQUAL_INCREMENT", "USE_PROPORTIONAL_MEMBER_ALLOCATION", "USE_PROPORTIONAL_LEVEL_ALLOCATION",
            "USE_PROPORTIONAL_LEVEL_ALLOCATION_ALL_DIMENSIONS", "USE_WEIGHTED_ALLOCATION", "USE_WEIGHTED_INCREMENT", "WHEN",
            "WHERE", "WITH"
        };
    }
}
