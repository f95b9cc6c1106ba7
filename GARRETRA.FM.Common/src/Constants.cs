/*
 * Holds the add-in's fixed strings and numbers as public static fields of an abstract class, read
 * everywhere as Constants.Name. Several groups drive shown code: the URL separators are used by
 * CommonServerProvider.getServiceURL, the metadata types by ContentTree and
 * ExcelController.MetadataType, the Excel format numbers and extensions by
 * ExcelController.DAVType, and the web-document property by ExcelController.MarkAsWebDocument.
 */
using System.IO;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// Fixed strings and numbers of the add-in: configuration file, command-line syntax, server URL
	/// separators, document property names and registry keys.
	/// </summary>
	public abstract class Constants
	{
		public static string ConfigurationFile = "GARRETRA.FM.Common.config";
		/// <summary>
		/// Begins with the platform's directory separator, so it can be appended directly to a
		/// parent folder path without adding one.
		/// </summary>
		public static string DefaultFolderSubFolder = Path.DirectorySeparatorChar + "My GARRETRA Files";
		public static string Registry_ProductSubKey = @"Software\GARRETRA\FM Add-In";
		public static string RegKeyRoot = @"Software\GARRETRA\FM Add-In\Publish";
		public static string RegKeyPublishRepository = "Repository";
		public static string RegKeyPublishFolder = "Folder";

		public static string Colon_Space = ": ";
		public static string ForwardSlash_C = "/";

		// Command line: an argument "FM<name>=<value>;<name>=<value>" carries the add-in's parameters
		// (the two-letter block indicator is cut off); a value's spaces are written as "%20".
		public static string ParameterBloc_Indicator = "FM";
		/// <summary>
		/// By the syntax above, "FMFM_Operation=BatchPublish;FM_BatchPublishSettingsFile=a%20b.xml"
		/// loses its leading "FM", splits on ';' into two pairs, each pair splits on '=' into name
		/// and value, and "%20" in a value stands for a space, giving "a b.xml".
		/// </summary>
		public static char Parameter_Separator = ';';
		public static char NamedParameter_Separator = '=';
		public static string Character_Space = "%20";
		public static string SpaceChar = " ";
		public static string NamedParms_FM_Prefix = "FM_";
		public static string NamedParms_FM_Operation = "FM_Operation";
		public static string NamedParms_FM_BatchPublish_SettingsEmbedded = "FM_BatchPublishSettingsEmbedded";
		public static string NamedParms_FM_BatchPublish_SettingsFile = "FM_BatchPublishSettingsFile";
		public static string NamedParms_Value_True = "true";
		public static string BatchPublish = "BatchPublish";

		public static string Server_URL_FirstSeparator = "://";
		public static string Server_URL_PortSeparator = ":";
		public static string Server_URL_PathSeparator = "/";
		public static int DefaultPort = 80;

		public static string DocProp_Name = "Title";
		public static string DocProp_Description = "Comments";
		public static string DocProp_GARRETRAName = "GARRETRAName";
		public static string DocProp_GARRETRADescription = "GARRETRADescription";
		public static string DocProp_GARRETRAFolder = "GARRETRAFolder";
		public static string DocProp_GARRETRAServer = "GARRETRAServer";
		public static string DocProp_GARRETRAPort = "GARRETRAPort";
		public static string DocProp_GARRETRASecure = "GARRETRASecure";
		/// <summary>
		/// ExcelController.MarkAsWebDocument writes this custom property with the value "1".
		/// </summary>
		public static string DocProp_GARRETRAWebDocument = "GARRETRAWebDocument";

		/// <summary>
		/// ContentTree compares a content item's type with MetaType_Folder to decide whether its
		/// node can expand; ExcelController.MetadataType maps a FileType to one of the others,
		/// falling back to ExcelWorkbook, and that value goes into getFolderContentsRequest.types.
		/// </summary>
		public static string MetaType_Folder = "Folder";
		public static string MetaType_ExcelWorkbook = "ExcelWorkbook";
		public static string MetaType_ExcelStatic = "ExcelStaticWorkbook";
		public static string MetaType_InformationMap = "InformationMap";
		public static string MetaType_Report = "Report";
		public static string MetaType_PDF = "PDF";

		public static string Excel2003_Ext = ".xls";
		public static string Excel2007_ExtM = ".xlsm";
		public static string Excel2007_ExtX = ".xlsx";
		public static string Excel2007_ExtB = ".xlsb";
		/// <summary>
		/// ExcelController.DAVType maps format 56 to ".xls" and 50 to ".xlsb"; any other number
		/// gets ".xlsx".
		/// </summary>
		public static int Excel_2003_File_Format_xls_C = 56;
		public static int Excel_2007_File_Format_xlsB_C = 50;

		public static string HelpFile_Name = "spmrc.chm";
		public static string HelpFile_Extension = ".htm";
		public static string HelpTopic_PublishSelectFolder = "::/publish_select_folder";
		public static string HelpTopic_PublishInformationMap = "::/publish_information_map";

		public class FMS
		{
			public static string SheetVisible = "FMSLauncher";
		}
	}
}
