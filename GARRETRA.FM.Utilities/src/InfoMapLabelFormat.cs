namespace GARRETRA.FM.Utilities
{
	/// <summary>
	/// How information map members are labelled. EnvironmentVariables starts with NameOnly.
	/// </summary>
	public enum InfoMapLabelFormat
	{
		NameOnly
	}
}
