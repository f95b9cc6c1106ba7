/*
 * Declares P/Invoke entry points into kernel32, hhctrl.ocx and user32 for Win32 event objects,
 * waiting on a handle, HTML Help and window activation.
 */
namespace GARRETRA.FM.Utilities
{
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;

	/// <summary>
	/// The Windows calls that Gate and HelpWindow make.
	/// </summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// Returns a SafeWaitHandle so the event handle is released with its wrapper; a non-null
		/// lpName makes it a named event that other processes can open by that name.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern SafeWaitHandle CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool SetEvent(SafeWaitHandle hEvent);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool ResetEvent(SafeWaitHandle hEvent);

		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern int WaitForSingleObject(SafeWaitHandle hHandle, int dwMilliseconds);

		[DllImport("hhctrl.ocx", CharSet = CharSet.Unicode, EntryPoint = "HtmlHelpW")]
		internal static extern IntPtr HtmlHelp(IntPtr hwndCaller, string pszFile, int uCommand, string dwData);

		[DllImport("user32.dll")]
		internal static extern IntPtr SetActiveWindow(IntPtr hWnd);
	}
}
