namespace GARRETRA.FM.Common
{
	/// <summary>What the publish dialog is opened for; it picks the help topic.</summary>
	public enum PublishDialogType
	{
		SelectFolder,
		InformationMap
	}
}
