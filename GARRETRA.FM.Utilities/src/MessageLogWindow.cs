namespace GARRETRA.FM.Utilities
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading;

	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;

	using Microsoft.Win32;

	// Three Classes in this file:
	//   - MessageLog : Form - (The GUI component) 
	//   - TraceBot : System.Diagnostics.TraceListener
	//   - MessageLogWindow  - The thread-safe window used by clients

	// The design here is to keep most of the complications in MessageLogWindow, so
	// McmProvider can remain clean and just use the provided interface.
	//
	// To get this to work without any provider-specific knowledge required,
	// MessageLogWindow modifies the system's Trace.Listeners on the main thread
	//
	// Trace messages sent from other threads are sent to the window.
	//
	// We're always using Trace.Write*(), but when the user closes or hides the window, the TraceBot just
	// doesn't write anything.


	// MessageLog - this is a Form's class that contains a single multi-line textbox 
	internal class MessageLog : Form
	{
		/// <summary>
		/// Value names under the key given to the constructor. The constructor reads them and
		/// OnClosing writes them, so both must use the same names.
		/// </summary>
		private const string s_Height = "Height";
		private const string s_Width = "Width";
		private const string s_X = "X";
		private const string s_Y = "Y";

		private const string s_Topmost = "Topmost";

		private RichTextBox TextPane;
		private Button ClearButton;
		private Button LineBreakButton;
		private CheckBox TopmostCheckBox;
		private Button CopyButton;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		internal MessageLog()
			: this(string.Empty)
		{
		}

		internal MessageLog(string registryKey)
		{
			InitializeComponent();

			// The saved Topmost value is applied through the check box, whose CheckedChanged
			// handler sets TopMost.
			this.TopMost = false;

			RegistryKey = registryKey;

			// An empty key means no position or size is loaded or saved.
			if (registryKey.Length > 0)
			{
				RegistryKey rKey = null;

				try
				{
					// find the windows location and size in the registry
					rKey = Registry.CurrentUser.OpenSubKey(registryKey);
					if (rKey != null)
					{
						// if this window hasn't been opened since
						// the new location code was compiled in
						// then it's not in the registry
						int x = (int)rKey.GetValue(s_X, Location.X);
						int y = (int)rKey.GetValue(s_Y, Location.Y);
						this.Location = new Point(x, y);

						int w = (int)rKey.GetValue(s_Width, Size.Width);
						int h = (int)rKey.GetValue(s_Height, Size.Height);
						this.Size = new Size(w, h);

						// Stored as 1 or 0. Any positive value checks the box.
						TopmostCheckBox.Checked = ((int)rKey.GetValue(s_Topmost, this.TopMost)) > 0;
					}
				}
				catch 
				{
				}
				finally
				{
					if (rKey != null)
						rKey.Close();
				}
			}

		}

		/// <summary>
		/// This property shares its name with the Microsoft.Win32.RegistryKey type. Declarations
		/// such as "RegistryKey rKey" still resolve to the type.
		/// </summary>
		private string RegistryKey { get; set; }

		internal Color TextColor { get; set; }

		internal bool IsClosed { get; private set; }

		internal bool ShowTimestamps { get; set; }

		/// <summary>
		/// Setting the font after the form has closed is ignored. Refresh redraws the pane at once.
		/// </summary>
		public Font TextFont
		{
			get { return TextPane.Font; }
			set
			{
				if (IsClosed)
					return;
				TextPane.Font = value;
				TextPane.Refresh();
			}
		}

		/// <summary>
		/// The key passed in is replaced by the one created here, so its value is never read. The
		/// key created here is closed before returning.
		/// </summary>
		internal void createRegistryKey( RegistryKey rKey)
		{
			try
			{
				rKey = Registry.CurrentUser.CreateSubKey(RegistryKey);
					if (rKey != null)
					{
						rKey.SetValue(s_X, this.Location.X);
						rKey.SetValue(s_Y, this.Location.Y);

						rKey.SetValue(s_Width, this.Size.Width);
						rKey.SetValue(s_Height, this.Size.Height);

						rKey.SetValue(s_Topmost, this.TopMost?1:0);
					}
			}
			finally
			{
				rKey.Close();
			}
		}

		#region TextFormatter Interface (alphabetical) - the interface to writing to the TextPane

		internal void Clear()
		{
			TextPane.Clear();
		}

		/// <summary>
		/// The start offset is taken before appending so only the new text is coloured. The caret
		/// then moves to the end so the pane scrolls to the latest output.
		/// </summary>
		internal void Write(string message)
		{
			if (IsClosed)
				return;

			// Return the scroll position to the last visible portion of the buffer
			int length = TextPane.TextLength;
			TextPane.AppendText(message);
			TextPane.Select(length, message.Length);
			TextPane.SelectionColor = TextColor;
			TextPane.Select(TextPane.TextLength,0);
			TextPane.ScrollToCaret();

			// Explicitly refresh the screen.  Needed if we're writing from the same thread within
			// a blocking method.
			TextPane.Refresh();
		}

		internal void WriteLine(string message)
		{
			if (IsClosed)
				return;

			// Return the scroll position to the last visible portion of the buffer
			int length = TextPane.TextLength;

			TextPane.AppendText(message);
			// The colour covers the message only. The length excludes the appended newline.
			TextPane.AppendText("\n");

			TextPane.Select(length, message.Length);
			TextPane.SelectionColor = TextColor;
			TextPane.Select(TextPane.TextLength,0);
			TextPane.ScrollToCaret();

			// Explicitly refresh the screen.  Needed if we're writing from the same thread within
			// a blocking method.
			TextPane.Refresh();
		}
		#endregion

		#region here be dragons (designer-touched code)

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private delegate void MessageLogDelegate();

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageLog));
			this.TextPane = new RichTextBox();
			this.ClearButton = new Button();
			this.LineBreakButton = new Button();
			this.TopmostCheckBox = new CheckBox();
			this.CopyButton = new Button();
			this.SuspendLayout();
			// 
			// TextPane
			// 
			resources.ApplyResources(this.TextPane, "TextPane");
			this.TextPane.HideSelection = false;
			this.TextPane.Name = "TextPane";
			this.TextPane.ReadOnly = true;
			// 
			// ClearButton
			// 
			resources.ApplyResources(this.ClearButton, "ClearButton");
			this.ClearButton.Name = "ClearButton";
			this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
			// 
			// LineBreakButton
			// 
			resources.ApplyResources(this.LineBreakButton, "LineBreakButton");
			this.LineBreakButton.Name = "LineBreakButton";
			this.LineBreakButton.Click += new System.EventHandler(this.LineBreakButton_Click);
			// 
			// TopmostCheckBox
			// 
			resources.ApplyResources(this.TopmostCheckBox, "TopmostCheckBox");
			this.TopmostCheckBox.Name = "TopmostCheckBox";
			this.TopmostCheckBox.CheckedChanged += new System.EventHandler(this.TopmostCheckBox_CheckedChanged);
			// 
			// CopyButton
			// 
			resources.ApplyResources(this.CopyButton, "CopyButton");
			this.CopyButton.Name = "CopyButton";
			this.CopyButton.Click += new System.EventHandler(this.CopyButton_Click);
			// 
			// MessageLog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.CopyButton);
			this.Controls.Add(this.TopmostCheckBox);
			this.Controls.Add(this.LineBreakButton);
			this.Controls.Add(this.ClearButton);
			this.Controls.Add(this.TextPane);
			this.Name = "MessageLog";
			this.Closing += new CancelEventHandler(this.OnClosing);
			this.ResumeLayout(false);

		}
		#endregion

		#region MessageLog EventHandlers (alphabetical)
		private void ClearButton_Click(object sender, System.EventArgs e)
		{
			TextPane.Clear();
		}

		private void LineBreakButton_Click(object sender, System.EventArgs e)
		{
			WriteLine("----------------------------------------------------------");
		}

		private void TopmostCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (TopmostCheckBox.Checked)
			{
				TopMost = true;
			}
			else
			{
				TopMost = false;
			}
		}

		/// <summary>
		/// IsClosed is set after the base call, so Closed handlers still see false. After this,
		/// every write is dropped.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			IsClosed = true;
		}

		private void CopyButton_Click(object sender, System.EventArgs e)
		{
			TextPane.Copy();
		}

		private void OnClosing(object sender, CancelEventArgs e)
		{
			// Bounds are saved only in the Normal state, so minimized or maximized bounds are
			// never stored.
			if (WindowState == FormWindowState.Normal)
			{
				if (RegistryKey.Length > 0)
				{
					RegistryKey rKey = null;

					try
					{
						// find the windows location and size in the registry
						rKey = Registry.CurrentUser.CreateSubKey(RegistryKey);
						if (rKey != null)
						{
							rKey.SetValue(s_X, Location.X);
							rKey.SetValue(s_Y, Location.Y);

							rKey.SetValue(s_Width, Size.Width);
							rKey.SetValue(s_Height, Size.Height);

							rKey.SetValue(s_Topmost, this.TopMost ? 1 : 0);
						}
					}
					finally
					{
						if (rKey != null)
							rKey.Close();
					}
				}
			}

		}

		#endregion


	}

	// MessageLogWindow
	public class MessageLogWindow : IDisposable
	{
		private MessageLog MessageLog;
		private TraceBot m_TraceBot;
		private Gate m_MessageLogCreationGate;
		private string m_RegistryKey;

		public MessageLogWindow()
			: this(string.Empty, false)
		{
		}

		/// <summary>
		/// Blocks until the form has been created on its own thread.
		/// </summary>
		public MessageLogWindow(string registryKey, bool traceToWindow)
		{
			m_RegistryKey = registryKey;
			m_MessageLogCreationGate = new Gate();
			m_TraceBot = new TraceBot(this);
			m_TraceBot.TraceToWindow = traceToWindow;

			// Create a thread, start it, and pass the new thread a new
			// ThreadStart object.
			Thread newThread = new Thread(MessageLogProc);
			// Windows Forms needs a single-threaded apartment.
			newThread.SetApartmentState(ApartmentState.STA);
			newThread.Name = "MessageLog Thread";
			// Copies the caller's UI culture so the form loads resources in the same language.
			newThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			newThread.Start();

			// just wait for the window to be created...
			// Sadly, the window must be created from the other thread (it's a Windows Form)
			// - and when the MessageLog window calls Trace.WriteLine, that method ends up looking
			//   for the Trace Listeners of the other thread, even if the parent has added a new Trace Listener
			//   for all threads (newThread's Trace.Listeners are the same as the application's Listeners that
			//   we added in the Constructor.

			// This is the best we can do for now:
			m_MessageLogCreationGate.WaitOne();
			// The gate serves only this creation handshake, so it is closed and dropped once
			// passed.
			m_MessageLogCreationGate.Close();
			m_MessageLogCreationGate = null;
			// The listener is added only after the form exists, because every TraceBot write reads
			// the form's properties.
			Trace.Listeners.Add(m_TraceBot);
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		/// <summary>
		/// The listener is removed first so no trace write reaches the form while it is being
		/// disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_TraceBot != null)
				{
					Trace.Listeners.Remove(m_TraceBot);
					m_TraceBot.Dispose();
					m_TraceBot = null;
				}
				if (MessageLog != null)
				{
					// While the dialog is shown, the form is disposed on its own thread.
					if (!MessageLog.IsClosed && MessageLog.InvokeRequired)
						MessageLog.Invoke(new ShowMessageLogDelegate(MessageLog.Dispose));
					else
						MessageLog.Dispose();
					MessageLog = null;
				}
				if (m_MessageLogCreationGate != null)
				{
					m_MessageLogCreationGate.Close();
					m_MessageLogCreationGate = null;
				}
			}
		}

		/// <summary>
		/// This is a new thread...
		/// </summary>
		private void MessageLogProc()
		{
			try
			{
				MessageLog = new MessageLog(m_RegistryKey);
			}
			finally
			{
				// Posting in finally releases the constructor even if the form fails to build.
				// MessageLog then stays null.
				m_MessageLogCreationGate.Post();
			}

			// The form's message loop runs on this thread only while ShowDialog is active.
			if (TraceToWindow)
				MessageLog.ShowDialog();
		}

		#region public properties
		public Font Font
		{
			get { return MessageLog.TextFont; }
			set
			{
				// Sets TextFont on the form's thread through its property descriptor. Invoke
				// blocks the caller until the set completes.
				if (MessageLog.InvokeRequired)
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(MessageLog)["TextFont"];
					MessageLog.Invoke(new PropertySetDelegate(prop.SetValue), new object[] {MessageLog, value});
				}
				else
				{
					MessageLog.TextFont = value;
				}
			}
		}

		private delegate void PropertySetDelegate(object component, object value);

		/// <summary>
		/// TextColor and ShowTimestamps are plain auto-properties on the form, so they are set
		/// without marshalling.
		/// </summary>
		public Color TextColor
		{
			get { return MessageLog.TextColor; }
			set { MessageLog.TextColor = value; }
		}

		public bool ShowTimestamps
		{
			get { return MessageLog.ShowTimestamps; }
			set
			{
				MessageLog.ShowTimestamps = value;
			}
		}

		public bool TraceToWindow
		{
			get { return m_TraceBot.TraceToWindow; }
			set
			{
				m_TraceBot.TraceToWindow = value;
			}
		}

		public bool TraceToFile
		{
			get { return m_TraceBot.TraceToFile; }
			set
			{
				m_TraceBot.TraceToFile = value;
			}
		}

		public string MessageFileName
		{
			get { return m_TraceBot.MessageFileName; }
			set { m_TraceBot.MessageFileName = value; }
		}

		#endregion

		public void ShowDialog()
		{
			if (MessageLog.InvokeRequired)
			{
				MessageLog.Invoke(new ShowMessageLogDelegate(ShowDialog));
			}
			else
			{
				MessageLog.ShowDialog();
			}
		}
		private delegate void ShowMessageLogDelegate();

		/// <summary>
		/// Each public method below checks IsClosed, then re-runs itself on the form's thread
		/// through Invoke.
		/// </summary>
		public void SetTitle(string title)
		{
			if (MessageLog.IsClosed)
				return;

			if (MessageLog.InvokeRequired)
			{
				MessageLog.Invoke(new WriteToMessageLogDelegate(SetTitle), new object[] { title });
			}
			else
			{
				MessageLog.Text = title;
			}
		}

		public void Clear()
		{
			if (MessageLog.IsClosed)
				return;

			if (MessageLog.InvokeRequired)
			{
				MessageLog.Invoke(new ShowMessageLogDelegate(Clear));
			}
			else
			{
				MessageLog.Clear();
			}
		}

		public void Write(string msg)
		{
			if (MessageLog.IsClosed)
				return;

			if (MessageLog.InvokeRequired)
			{
				MessageLog.Invoke(new WriteToMessageLogDelegate(Write), new object[]{ msg});
			}
			else
			{
				MessageLog.Write(msg);
			}
		}

		public void WriteLine(string msg)
		{
			if (MessageLog.IsClosed)
				return;

			if (MessageLog.InvokeRequired)
			{
				MessageLog.Invoke(new WriteToMessageLogDelegate(WriteLine), new object[]{msg});
			}
			else
			{
				MessageLog.WriteLine(msg);
			}
		}

		private delegate void WriteToMessageLogDelegate(string msg);

		/// <summary>
		/// Can only be called from the Originating thread!
		/// </summary>
		public void Close()
		{
			// Quit the MessageLog
			if (MessageLog.IsClosed)
				return;

			// Invoke re-enters Close on the form's thread, where the IsClosed check runs again
			// before closing.
			if (MessageLog.InvokeRequired)
				MessageLog.Invoke(new ShowMessageLogDelegate(Close));
			else
				MessageLog.Close();
		}

		/// <summary>
		/// Trace listener that indents each message and optionally adds a timestamp. It copies the
		/// message to a file when TraceToFile is set and to the window when TraceToWindow is set.
		/// </summary>
		private class TraceBot : TraceListener
		{
			private MessageLogWindow m_MessageLog;
			private bool m_TraceToFile;
			private TextWriterTraceListener m_MessageFile;

			internal TraceBot(MessageLogWindow msglog)
			{
				m_MessageLog = msglog;
				// The default file name is the first MessageLogFile_N.txt, counting N from 0, that
				// does not yet exist in the temp folder.
				this.MessageFileName = UniqueTempFilename;
			}


			internal bool TraceToWindow { get; set; }

			internal string MessageFileName { get; set; }

			internal bool TraceToFile
			{
				get { return m_TraceToFile; }
				set
				{
					if (m_TraceToFile == value)
						return;

					// Turning file output off drops the file listener. Turning it back on opens a
					// new one for MessageFileName at the next write.
					m_TraceToFile = value;
					if (!m_TraceToFile)
						m_MessageFile = null;
				}
			}


			public override void Write(string msg)
			{
				msg = _IndentMessage(msg);
				// Uses the invariant default date format, MM/dd/yyyy HH:mm:ss, without
				// milliseconds, unlike WriteLine.
				if (m_MessageLog.ShowTimestamps)
					msg = string.Format(CultureInfo.InvariantCulture, "[{0}] {1}", DateTime.Now, msg);

				// just in case they don't have the message area visible, we'll also add the information to the trace log
				if (TraceToFile)
				{
					if (m_MessageFile == null)
					{
						m_MessageFile = new TextWriterTraceListener(MessageFileName);
						// Trace.WriteLine re-enters this listener. m_MessageFile is already
						// assigned, so the nested call writes the announcement to the file instead
						// of recursing, and the announcement lands ahead of this message.
						Trace.WriteLine("Writing MessageLog to " + MessageFileName);
					}
					m_MessageFile.Write(msg);
					// Flushing after every message keeps the file complete if the process ends
					// abruptly.
					m_MessageFile.Flush();
				}

				if (TraceToWindow)
					m_MessageLog.Write(msg);
			}

			public override void WriteLine(string msg)
			{
				msg = _IndentMessage(msg);

				if (m_MessageLog.ShowTimestamps)
				{
					string fmt = DateTimeFormatInfo.InvariantInfo.LongTimePattern;
					// Adds milliseconds to the time. The invariant HH:mm:ss becomes HH:mm:ss,fff,
					// giving stamps such as "[MM/dd/yyyy HH:mm:ss,fff] msg".
					fmt = Regex.Replace(fmt, "(:ss|:s)", "$1,fff");
					string timestamp = DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo.ShortDatePattern + " " + fmt);
					msg = string.Format(CultureInfo.InvariantCulture, "[{0}] {1}", timestamp, msg);
				}

				// just in case they don't have the message area visible, we'll also add the information to the trace log
				if (TraceToFile)
				{
					if (m_MessageFile == null)
					{
						m_MessageFile = new TextWriterTraceListener(MessageFileName);
						Trace.WriteLine("Writing MessageLog to " + MessageFileName);
					}
					m_MessageFile.WriteLine(msg);
					m_MessageFile.Flush();
				}

				if (TraceToWindow)
					m_MessageLog.WriteLine(msg);
			}

			// Conditionally indents the passed message based on the IndentSize and IndentLevel properties
			private string _IndentMessage(string msg)
			{
				// Prefixes IndentSize * IndentLevel spaces, for example 4 * 2 = 8. This applies to
				// every Write call, including fragments of one line.
				if ((IndentSize == 0) || (IndentLevel == 0))
					return msg;
				else
					return string.Format(CultureInfo.CurrentCulture, "{0}{1}", new String(' ', IndentSize * IndentLevel), msg);
			}




			/// <summary>
			/// Tries indexes 0, 1, 2 and so on, and returns the first name not yet on disk. The
			/// file itself is not created here.
			/// </summary>
			private static string UniqueTempFilename
			{
				get
				{
					string filename = string.Empty;
					int index = 0;
					do
					{
						string path = System.IO.Path.GetTempPath();
						filename = string.Format(CultureInfo.InvariantCulture, @"{0}\MessageLogFile_{1}.txt", path, index++);
					} while (File.Exists(filename));

					return filename;
				}
			}
		}

	}
}
