/*
 * Gathers the string and number constants the dialogs share: wizard step names, help topic names,
 * translate keys, the operator texts put into calculated member formulas, report file endings, and
 * enums for panel kinds, combo box positions and dimension roles. Because the class derives from
 * the model's Constants, inherited members such as the DimTypeRole values are used here
 * unqualified, and the DimensionType enum takes its numbers from them.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// The dialogs' own constants; the model's are reached through this class too.
    /// </summary>
    public abstract class Constants : Com.Garretra.Quasator.OfficeIntegration.Model.Constants
    {
        // wizard step names
        public const String DataFilterCrossingComparatorStep = "DataFilterCrossingComparatorStep";
        /// <summary>
        /// Each step name's value is spelled exactly as its identifier, so the constant's name and
        /// the step key string it stands for never differ.
        /// </summary>
        public const String DataFilterCrossingStep = "DataFilterCrossingStep";
        public const String DataFilterOperatorStep = "DataFilterOperatorStep";
        public const String DataFilterRankParameterStep = "DataFilterRankParameterStep";
        public const String DataFilterSummaryStep = "DataFilterSummaryStep";
        /// <summary>
        /// Some forecast step names, such as ForecastTimeStep, also appear as ForecastType members
        /// below; the string and the enum member are separate, and nothing keeps them matching.
        /// </summary>
        public const String ForecastAnalysisStep = "ForecastAnalysisStep";
        public const String ForecastBusinessDriverStep = "ForecastBusinessDriverStep";
        public const String ForecastBySlicerStep = "ForecastBySlicerStep";
        public const String ForecastReportStep = "ForecastReportStep";
        public const String ForecastSummaryStep = "ForecastSummaryStep";
        public const String ForecastTimeStep = "ForecastTimeStep";
        public const String OpRiskBusinessDriverStep = "OpRiskBusinessDriverStep";
        public const String OpRiskByStep = "OpRiskByStep";
        public const String OpRiskSTPStep = "OpRiskSTPStep";
        public const String OpRiskSlicerStep = "OpRiskSlicerStep";
        public const String OpRiskSummaryStep = "OpRiskSummaryStep";
        /// <summary>
        /// PublishReportExportXML and PublishSummary have no Step suffix, so a name built by adding
        /// Step to a base word would not match them; use the constants.
        /// </summary>
        public const String PublishFileTypeReportScopeStep = "PublishFileTypeReportScopeStep";
        public const String PublishReportExportXML = "PublishReportExportXML";
        public const String PublishReportLocationStep = "PublishReportLocationStep";
        public const String PublishReportTypeStep = "PublishReportTypeStep";
        public const String PublishSummary = "PublishSummary";
        public const String SuppTableAccStep = "SuppTableAccStep";
        public const String SuppTableConfigStep = "SuppTableConfigStep";
        public const String SuppTableDetailStep = "SuppTableDetailStep";
        public const String SuppTableMeasureMemsStep = "SuppTableMeasureMemsStep";
        public const String SuppTableMeasurePropsStep = "SuppTableMeasurePropsStep";
        public const String SuppTableMeasureStep = "SuppTableMeasureStep";
        public const String SuppTableProviderStep = "SuppTableProviderStep";
        public const String SuppTableSelectionStep = "SuppTableSelectionStep";
        public const String SuppTableSummStep = "SuppTableSummStep";

        // help topics, shown as HelpFile_Name + topic + HelpFile_Extension
        public static readonly String HelpFile_Name = GARRETRA.FM.Common.Constants.HelpFile_Name;
        /// <summary>
        /// The help file parts and the registry subkey come from the common constants, so they are
        /// static readonly rather than const and are read when this type is initialised, not
        /// compiled into callers.
        /// </summary>
        public static readonly String HelpFile_Extension = GARRETRA.FM.Common.Constants.HelpFile_Extension;
        /// <summary>
        /// Each topic value equals the identifier after HelpTopic_; for instance
        /// HelpTopic_WinCellComments gives HelpFile_Name + "WinCellComments" + HelpFile_Extension.
        /// </summary>
        public const String HelpTopic_FormatMembers = "FormatMembers";
        public const String HelpTopic_WinCalcMembersPropertiesTabFormula = "WinCalcMembersPropertiesTabFormula";
        public const String HelpTopic_WinCalcMembersPropertiesTabGeneral = "WinCalcMembersPropertiesTabGeneral";
        public const String HelpTopic_WizForecastSelectMembers = "WizForecastSelectMembers";
        public const String HelpTopic_ProtectionMemberPanel = "ProtectionMemberPanel";
        public const String HelpTopic_ProtectionRulesDialog = "ProtectionRulesDialog";
        public const String HelpTopic_VisibilityMemberPanel = "VisibilityMemberPanel";
        public const String HelpTopic_VisibilityRulesDialog = "VisibilityRulesDialog";
        public const String HelpTopic_WinAllocationWeights = "WinAllocationWeights";
        public const String HelpTopic_WinCellComments = "WinCellComments";
        public const String HelpTopic_WinDataFilters = "WinDataFilters";
        public const String HelpTopic_WinDataValidation = "WinDataValidation";
        public const String HelpTopic_WinMissingModels = "WinMissingModels";
        public const String HelpTopic_WizCalcMemberDimType = "WizCalcMemberDimType";
        public const String HelpTopic_WizCalcMemberFormula = "WizCalcMemberFormula";
        public const String HelpTopic_WizCalcMemberIdentification = "WizCalcMemberIdentification";
        public const String HelpTopic_WizCalcMemberPosition = "WizCalcMemberPosition";
        public const String HelpTopic_WizCustomAnalyticsSTP = "WizCustomAnalyticsSTP";
        public const String HelpTopic_WizDataFilterCrossingStep = "WizDataFilterCrossingStep";
        public const String HelpTopic_WizDataFilterOperatorStep = "WizDataFilterOperatorStep";
        public const String HelpTopic_WizDataRankParameterStep = "WizDataRankParameterStep";
        public const String HelpTopic_WizExportXML = "WizExportXML";
        public const String HelpTopic_WizForecastAnalysis = "WizForecastAnalysis";
        public const String HelpTopic_WizForecastBusinessDriver = "WizForecastBusinessDriver";
        public const String HelpTopic_WizForecastReport = "WizForecastReport";
        public const String HelpTopic_WizForecastTime = "WizForecastTime";
        public const String HelpTopic_WizRankCrossingStep = "WizRankCrossingStep";
        public const String HelpTopic_WizReportTypeStep = "WizReportTypeStep";
        public const String HelpTopic_WizSummary = "WizSummary";
        public const String HelpTopic_WizSuppAccounts = "WizSuppAccounts";
        public const String HelpTopic_WizSuppDataProv = "WizSuppDataProv";
        public const String HelpTopic_WizSuppDetail = "WizSuppDetail";
        public const String HelpTopic_WizSuppDetailAvail = "WizSuppDetailAvail";
        public const String HelpTopic_WizSuppMeasureBehavior = "WizSuppMeasureBehavior";
        public const String HelpTopic_WizSuppMeasures = "WizSuppMeasures";
        public const String HelpTopic_WizSuppSummary = "WizSuppSummary";
        /// <summary>
        /// Topic texts, including the doubled Wiz of the custom analytics topics, are literal
        /// names; changing one changes the topic name that gets built.
        /// </summary>
        public const String HelpTopic_WizWizCustomAnalyticsBusinessDriver = "WizWizCustomAnalyticsBusinessDriver";
        public const String HelpTopic_WizWizCustomAnalyticsByMembers = "WizWizCustomAnalyticsByMembers";
        public const String HelpTopic_WizWizCustomAnalyticsSlicerMembers = "WizWizCustomAnalyticsSlicerMembers";

        // Translate keys
        public const String DataFilterMemberSelectionRequired = "DataFilterMemberSelectionRequired";
        /// <summary>
        /// Each translate key equals its identifier.
        /// </summary>
        public const String DataFilterNoMemberSelected = "DataFilterNoMemberSelected";
        public const String NoProviderDimensions = "NoProviderDimensions";
        public const String SuppProviderInvalidDims = "SuppProviderInvalidDims";
        public const String SuppProviderInvalidMemsVCAndRollup = "SuppProviderInvalidMemsVCAndRollup";
        public const String SuppTableProviderAddBtnText = "SuppTableProviderAddBtnText";
        /// <summary>
        /// The two failure prefixes are not complete keys: they end in an underscore and form a key
        /// only with a further part appended after them.
        /// </summary>
        public const String ForecastFailure_Resource_Prefix = "ForecastFailure_";
        public const String OpRiskFailure_Resource_Prefix = "OpRiskFailure_";

        // the operators the calculated member formula buttons insert; the parens go in as a pair
        public const String FMSConstantExcelFormulaPrefix = "=";
        /// <summary>
        /// Each operator is a one-character string, so it can be inserted into formula text as it
        /// stands.
        /// </summary>
        public const String FMSAddition = "+";
        public const String FMSSubtraction = "-";
        public const String FMSMultiplication = "*";
        public const String FMSDivision = "/";
        public const String FMSParens = "()";

        /// <summary>
        /// Read from the common constants, like the help file parts.
        /// </summary>
        public static readonly String Registry_ProductSubKey = GARRETRA.FM.Common.Constants.Registry_ProductSubKey;

        /// <summary>
        /// A literal text rather than a translate key.
        /// </summary>
        public const String Dialogs_ErrorNoInfo = "<no information>";
        /// <summary>
        /// Holds the same character as FMSDivision; they are separate constants, so changing one
        /// leaves the other as it is.
        /// </summary>
        public const String Character_ForwardSlash = "/";
        public const String Character_Period = ".";
        /// <summary>
        /// Four spaces, one indent level.
        /// </summary>
        public const String Character_Indent = "    ";

        // file endings and formats of published reports
        public const String ExcelEnding = ".xlsb";
        /// <summary>
        /// Each ending includes its leading period, so it can be appended straight to a file name;
        /// for instance "Report" + PDFEnding gives "Report.pdf".
        /// </summary>
        public const String PDFEnding = ".pdf";
        public const String XMLEnding = ".xml";
        public const String FMGarretraEnding = ".rom";
        // Excel's xlExcel12 file format (binary workbook)
        public const int EXCEL_2007_FILE_FORMAT_xlsB_C = 50;
        public const String MetaType_ExcelReportDynamic = "ExcelReportDynamic";

        /// <summary>
        /// The kind of member selection panel a hierarchy gets.
        /// </summary>
        public enum MSPType { Flat, Hierarchical, Time, TargetHierarchy }

        /// <summary>
        /// Why the table wizard opened the member selection.
        /// </summary>
        public enum CTWLaunchReason { ReadOnlyTable, CDATable }

        /// <summary>
        /// The step a hierarchy is used in by the forecast and analytics wizards.
        /// </summary>
        public enum ForecastType { Unknown, ForecastTimeStep, ForecastAnalysisStep, ForecastBusinessDriverStep, ForecastByStep, ForecastSlicerStep, ForecastUnusedStep, ByStep }

        /// <summary>
        /// Dimension type roles, with the model's role numbers.
        /// </summary>
        public enum DimensionType
        {
            /// <summary>
            /// Enum initialisers must be compile-time constants, so the inherited DimTypeRole
            /// values are const ints; an int role number cast to DimensionType gives the member
            /// with that number, and casting back gives the same number.
            /// </summary>
            ACCOUNT = DimTypeRole_Account,
            ANALYSIS = DimTypeRole_Analysis,
            CURRENCY = DimTypeRole_Currency,
            ORGANIZATION = DimTypeRole_Organization,
            TIME = DimTypeRole_Time,
            TRADER = DimTypeRole_Trader,
            ADJUSTMENT = DimTypeRole_Adjustment,
            FREQUENCY = DimTypeRole_Frequency
        }

        /// <summary>
        /// Holds the time role as a plain int, so it compares with int role numbers without casting
        /// DimensionType.TIME; both take their value from DimTypeRole_Time.
        /// </summary>
        public static class DimensionRoleType
        {
            public const int Time = DimTypeRole_Time;
        }

        /// <summary>
        /// Positions in the member display mode combo box.
        /// </summary>
        public enum ModeIndex { Code, Name, Description, CodeAndName, CodeAndDescription, IdAndDescription }

        /// <summary>
        /// Positions in the member rule combo box.
        /// </summary>
        public enum RuleCbBoxIndex { Member, MemberChildren, MemberDescendants, MemberLeaf, Children, Descendants, Leaf, NoMember, NoRule }
    }
}
