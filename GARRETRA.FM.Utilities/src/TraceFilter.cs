namespace GARRETRA.FM.Utilities
{
	using System.Diagnostics;

	/// <summary>
	/// The trace categories a message can be written under.
	/// </summary>
	public enum Filter
	{
		General
	}

	/// <summary>
	/// Writes a trace message under its category.
	/// </summary>
	public static class TraceFilter
	{
		public static void WriteLine(Filter filter, string message)
		{
			Trace.WriteLine(message, filter.ToString());
		}
	}
}
