/*
 * Opens a topic of an HTML help file through HtmlHelp and activates the window that call returns.
 */
namespace GARRETRA.FM.Utilities
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;

	public sealed class HelpWindow
	{
		const int HH_DISPLAY_TOPIC = 0x0000;
		
		private HelpWindow()		//CA1053
		{
		}

		public static void DisplayTopic(string fileName, string topic)
		{
			// Only null falls back to the welcome page; an empty topic is passed on unchanged.
			if (topic == null)
				topic = "welcome.htm";
						
			Trace.WriteLine("Making HtmlHelp Call (HH_DISPLAY_TOPIC)");
			Trace.WriteLine("     File  = " + fileName);
			Trace.WriteLine("     Topic = " + topic);
			NativeMethods.SetActiveWindow(NativeMethods.HtmlHelp(IntPtr.Zero, fileName, HH_DISPLAY_TOPIC, topic));
		}
	}

}
