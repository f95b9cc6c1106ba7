namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The add-in's commands. A command's number is also the id of its state in
	/// SolutionsClientState, so returnState(CommandIDs.LogOff) and returnState(201) are the same.
	/// </summary>
	public enum CommandIDs
	{
		LogOn = 200,
		LogOff = 201,
		Refresh = 203,
		RefreshAll = 204,
		OpenManagerTemplate = 208,
		Help_Contents = 210,
		Help_About = 211
	}
}
