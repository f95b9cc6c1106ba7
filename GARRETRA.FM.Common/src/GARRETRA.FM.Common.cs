/*
 * Holds process-wide add-in settings and helpers as shared static state. Init loads the
 * configuration through AssemblySettings and sets the flags, the debug level, the timer interval
 * and the security-context touch interval from it. It also picks a default documents folder and
 * can open a message log window. DebugMessage and TraceException filter Trace output by that debug
 * level, so Init must load the level before later messages are filtered as configured.
 * AppMessageBox wraps MessageBox, and when boxes are disabled in configuration it logs the text
 * and returns a canned answer driven by bMessageBoxResponseOK. Other helpers gzip strings to
 * Base64, dump a call stack, fire events and write text logs to disk.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Office.Core;
using GARRETRA.Shared.MSOffice;
using GARRETRA.FM.ExcelAddin;
using GARRETRA.FM.Utilities;

namespace GARRETRA.FM.Common
{
    /// <summary>
    /// Static-only holder: the private constructor prevents instances, and every member is static,
    /// so all callers share one set of settings.
    /// </summary>
    public class CommonGlobal
    {
        /// <summary>
        /// Ordered by verbosity with Error = 0, Warn = 1, Info = 2 and Dev = 3. A message is
        /// written when its level is numerically at or below the current DbgMsgLvl.
        /// </summary>
        public enum DebugMessageLevel : int  { Error, Warn, Info, Dev };

        public static CommonGlobal.DebugMessageLevel DbgMsgLvl {get { return _DbgMsgLvl; } }
        public static bool bExpertLogin { get { return _bExpertLogin; } }

        /// <summary>
        /// These three flags have setters, so other code can change them after Init; Init itself
        /// only ever turns them from true to false.
        /// </summary>
        public static bool bMessageBoxEnabled { get { return _bMessageBoxEnabled; } set { _bMessageBoxEnabled = value; } }
        public static bool bMessageBoxResponseOK { get { return _bMessageBoxResponseOK; } set { _bMessageBoxResponseOK = value; } }
        public static bool bLoadWhenEmbedded { get { return _bLoadWhenEmbedded; } set { _bLoadWhenEmbedded = value; } }
        public static bool bShowMessageLog {  get { return _bShowMessageLog; } }
        public static bool bLogToFile { get { return _bLogToFile; } }

        /// <summary>
        /// In milliseconds, matching the 30-minute note on the default; Init clamps the configured
        /// value against the two constants below.
        /// </summary>
        public static int securityContextTouchInterval { get { return _securityContextTouchInterval; } }
        public static int SecurityContextTouchInterval_Minimum = 60000;
        public static int SecurityContextTouchInterval_Default = 1800000; //30 minutes

        /// <summary>
        /// Kept when DefaultTimerInterval is absent or empty, and restored when it fails to parse.
        /// </summary>
        private static Int32 _DefaultTimerInterval = 500;
        /// <summary>
        /// Error is the least verbose level, so until Init reads DebugLevel only Error messages and
        /// exception reports are traced.
        /// </summary>
        private static CommonGlobal.DebugMessageLevel _DbgMsgLvl = CommonGlobal.DebugMessageLevel.Error;
        private static bool _bExpertLogin = false;
        private static bool _bMessageBoxEnabled = true;
        private static bool _bMessageBoxResponseOK = true;
        private static bool _bLoadWhenEmbedded = true;
        private static bool _bShowMessageLog = false;
        private static bool _bLogToFile = false;
        private static int _securityContextTouchInterval = SecurityContextTouchInterval_Default;
        /// <summary>
        /// Null until Init runs _InitConfigSettings, and ConfigSettings returns it as is, so
        /// indexing a setting before Init throws a NullReferenceException.
        /// </summary>
        private static AssemblySettings s_ConfigSettings;
        private static string _defaultDocumentsFolder = null;
        /// <summary>
        /// Set by CreateMessageLog; Dispose closes it when it is set.
        /// </summary>
        private static MessageLogWindow _msgLog = null;

        private CommonGlobal()
        {
        }

        // Dispose 
        public static void Dispose()
        {
            // The window exists only if CreateMessageLog ran, either from Init when ShowMessageLog
            // or LogToExternalFile is on, or through a direct call.
            if (_msgLog != null)
            {
                _msgLog.Close();
            }
        }

        // Initialize the CommonGlobal object
        public static void Init()
        {
            // The folder is resolved before the settings are loaded, so its messages are filtered
            // at whatever level is current, which is Error on the first call; every later step
            // reads ConfigSettings, so _InitConfigSettings must run next.
            _InitDefaultFolder();
            _InitConfigSettings();
            string value;
            try
            {
                // Expert login.
                try
                {
                    // string.CompareTo is case-sensitive, so only the exact text "true" turns
                    // expert login on. If the lookup yields null, CompareTo throws, and the catch
                    // leaves the flag false.
                    if (ConfigSettings["ExpertLogin"].CompareTo("true") == 0)
                    {
                        _bExpertLogin = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceException(ex, "ExpertLogin", CommonGlobal.DebugMessageLevel.Error);
                }

                // Debugging level
                try
                {
                    int iDebugLevel = 0;
                    string sVal = ConfigSettings["DebugLevel"];
                    if (sVal != null && sVal.Length > 0)
                    {
                        iDebugLevel = int.Parse(sVal);
                    }

                    try
                    {
                        // Maps the number onto the enum: 3 or more gives Dev (so 7 becomes Dev), 1
                        // and 2 cast directly to Warn and Info, and 0, negatives or a missing
                        // value keep the current level.
                        if (iDebugLevel >= 3)
                        {
                            _DbgMsgLvl = CommonGlobal.DebugMessageLevel.Dev;
                        }
                        else if (iDebugLevel > 0)
                        {
                            _DbgMsgLvl = (CommonGlobal.DebugMessageLevel)iDebugLevel;
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceException(ex, "DebugLevel", CommonGlobal.DebugMessageLevel.Error);
                    }
                }
                catch (Exception ex)
                {
                    // Reached when DebugLevel text does not parse as an integer; the level is left
                    // unchanged.
                    TraceException(ex, "", CommonGlobal.DebugMessageLevel.Warn);
                }

                // Menu tick interval.
                value = ConfigSettings["DefaultTimerInterval"];
                // Absent or empty text keeps the current interval, while unparsable text resets it
                // to 500 ms in the catch below.
                if (value != null && value.Length > 0)
                {
                    try
                    {
                        _DefaultTimerInterval = int.Parse(value);
                    }                   
                    catch (Exception ex)
                    {
                        _DefaultTimerInterval = 500;
                        TraceException(ex, "DefaultTimerInterval", CommonGlobal.DebugMessageLevel.Error);
                    }
                }

            }
            catch (Exception ex)
            {
                // Last-resort handler for the expert-login, debug-level and timer block; the
                // settings below are still read after it runs.
                TraceException(ex, "", CommonGlobal.DebugMessageLevel.Error);
            }

            // Message Box enabled/disabled flag.
            try 
            {
                // Any text other than the exact "false" keeps message boxes enabled.
                if (ConfigSettings["MessageBoxEnabled"].CompareTo("false") == 0)
                {
                    _bMessageBoxEnabled = false;
                }
            }
            catch (Exception ex)
            {
                TraceException(ex, "MessageBoxEnabled", CommonGlobal.DebugMessageLevel.Error);
            }

            // Message Box response.
            if (!_bMessageBoxEnabled)
            {
                // In this file the response flag is read only by createDialogResult, which runs
                // only when boxes are disabled, so it is loaded only in that case.
                try
                {
                    if (ConfigSettings["MessageBoxResponseOK"].CompareTo("false") == 0)
                    {
                        _bMessageBoxResponseOK = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceException(ex, "MessageBoxResponseOK", CommonGlobal.DebugMessageLevel.Error);
                }
            }

            // Load When Embedded.
            if (_bLoadWhenEmbedded)
            {
                // The flag starts true, so this normally runs; if a setter already made it false,
                // configuration cannot turn it back on.
                try
                {
                    if (ConfigSettings["LoadWhenEmbedded"].CompareTo("false") == 0)
                    {
                        _bLoadWhenEmbedded = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceException(ex, "LoadWhenEmbedded", CommonGlobal.DebugMessageLevel.Error);
                }
            }

            // Message Log.
            try
            {
                // Show Message Log at Load?
                if (ConfigSettings["ShowMessageLog"].CompareTo("true") == 0)
                {
                    _bShowMessageLog = true;
                }
                // Shares one try with ShowMessageLog, so a failure reading that key skips this one
                // as well and leaves file logging off.
                if (ConfigSettings["LogToExternalFile"].CompareTo("true") == 0)
                {
                    _bLogToFile = true;
                }
            }
            catch (Exception ex)
            {
                TraceException(ex, "ShowMessageLog", CommonGlobal.DebugMessageLevel.Error);
            }

            // Configurable security context touch interval
            value = ConfigSettings["SecurityContextTouchInterval"];
            if (value != null && value.Length > 0)
            {
                try
                {
                    _securityContextTouchInterval = int.Parse(value);
                    // Worked example: -5 becomes the 1800000 default, 0 is kept, 30000 is raised
                    // to the 60000 minimum and 3600000 is kept as given. Unparsable text also
                    // falls back to the default, and absent text leaves the default in place.
                    if (_securityContextTouchInterval < 0)
                    {
                        _securityContextTouchInterval = SecurityContextTouchInterval_Default;
                    }
                    //else if zero then gradual relogin is disabled
                    else if (_securityContextTouchInterval > 0 && _securityContextTouchInterval < SecurityContextTouchInterval_Minimum)
                    {
                        _securityContextTouchInterval = SecurityContextTouchInterval_Minimum;
                    }
                }
                catch (Exception ex)
                {
                    _securityContextTouchInterval = SecurityContextTouchInterval_Default;
                    TraceException(ex, "SecurityContextTouchInterval", CommonGlobal.DebugMessageLevel.Error);
                }
            }

            // Create the message log window if bShowMessageLog.
            if (_bShowMessageLog || _bLogToFile)
            {
                // Runs after all the flags are known, because CreateMessageLog reads
                // bShowMessageLog, bLogToFile and LogShowTimeStamps.
                CreateMessageLog();
            }

            // If InitAttachDebugger is set, display a message box to assist in attaching the debugger.
            if (ConfigSettings["InitAttachDebugger"] == "true" && ! System.Diagnostics.Debugger.IsAttached)
            {
                // The check uses == rather than CompareTo, so a null lookup simply skips this
                // prompt. The box blocks until it is dismissed and appears even when message boxes
                // are disabled.
                System.Windows.Forms.MessageBox.Show(
                    "Attach debugger now . . . .",
                    "GARRETRA Financial Management Add-In",
                    System.Windows.Forms.MessageBoxButtons.OK,	
                    System.Windows.Forms.MessageBoxIcon.Asterisk);
            }

            // CultureOverride
            string val = ConfigSettings["CultureOverride"];
            // A non-empty culture name replaces the thread's UI culture, with user overrides
            // honoured; a name CultureInfo does not recognise throws out of Init.
            if (val.Length > 0)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(val, true);
            }

            // Dev level, so this line is visible only when DebugLevel is 3 or above.
            DebugMessage("Using culture: " + System.Threading.Thread.CurrentThread.CurrentUICulture.Name, CommonGlobal.DebugMessageLevel.Dev);

            // The file name and a full dump of the settings, indented one level under that header,
            // are written only when the settings came from a named file.
            if (ConfigSettings.SettingsFile.Length > 0)
            {
                Trace.WriteLine("Configuration file loaded:  " + ConfigSettings.SettingsFile);
                Trace.Indent();
                ConfigSettings.DumpSettings();
                Trace.Unindent();
            }
        }

        /// <summary>
        /// Resolves the folder in three steps: Excel's DefaultFilePath, else the user's Personal
        /// folder, then the Constants.DefaultFolderSubFolder text appended to that base.
        /// </summary>
        private static void _InitDefaultFolder()
        {
            char[] trimSlash = {Path.DirectorySeparatorChar };
            string excelDefault = null;
            
            //first check the Excel dfaultFilePath
            Microsoft.Office.Interop.Excel.Application xlApp = Singleton.Instance.xlApp;
            // Reading a property of the Excel COM object can throw; the error is traced and the
            // Personal-folder fallback below is used instead.
            try
            {
                if (xlApp != null)
                {
                    excelDefault = xlApp.DefaultFilePath;
                    DebugMessage("InitDefaultfolder: Excel DefaultPath is: " + excelDefault, CommonGlobal.DebugMessageLevel.Info);
                }
            }
            catch (Exception e)
            {
                TraceException(e, "InitDefaultfolder accessing Excel App object :", CommonGlobal.DebugMessageLevel.Error);
            }

            //if we got no data use the my Documents special folder
            if (excelDefault == null)
            {
                // Only null triggers this fallback; an empty string from Excel is kept, and the
                // subfolder text is appended to it.
                excelDefault = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                DebugMessage("InitDefaultfolder: Using the SpecialFolder : " + excelDefault, CommonGlobal.DebugMessageLevel.Info);
            }
            _defaultDocumentsFolder = excelDefault;

            //now look for the default sub folder Work folder
            string folder = string.Empty;
            char cPathDirectorySeparatorChar = Path.DirectorySeparatorChar;

            string endSlash = cPathDirectorySeparatorChar.ToString();
            // TrimEnd drops every trailing separator, so both "C:\Docs\" and "C:\Docs\\" become
            // "C:\Docs" before the subfolder text is appended.
            folder = excelDefault.EndsWith(endSlash) ? excelDefault.TrimEnd(trimSlash) : excelDefault;
            folder += Constants.DefaultFolderSubFolder;
            try
            {
                // An existing folder is taken as is, and the method returns early without trying
                // to create it.
                if (Directory.Exists(folder))
                {
                    _defaultDocumentsFolder = folder;
                    return;
                }
            }
            catch (Exception e)
            {
                TraceException(e, "Check for Default Directory :" + folder, CommonGlobal.DebugMessageLevel.Error);
            }

            //if we didnt find it try to create it
            try
            {
                // CreateDirectory also creates missing parent folders. DefaultDocumentsFolder is
                // then set to the subfolder path even when creation failed and was only traced.
                Directory.CreateDirectory(folder);
            }
            catch (Exception e)
            {
                TraceException(e, "Creating Default Directory :" + folder, CommonGlobal.DebugMessageLevel.Error);
            }
            //in ant case save it off
            _defaultDocumentsFolder = folder;
            return;
        }

        /// <summary>
        /// Null until Init has run _InitDefaultFolder.
        /// </summary>
        public static string DefaultDocumentsFolder
        {
            get { return _defaultDocumentsFolder; }
        }

        private static void _InitConfigSettings()
        {
            // A non-empty Constants.ConfigurationFile selects an explicit settings file; otherwise
            // the parameterless AssemblySettings constructor is used.
            string cfgFile = Constants.ConfigurationFile;
            if (cfgFile != null && cfgFile.Length > 0)
            {
                s_ConfigSettings = new AssemblySettings(cfgFile);
            }
            else
            {
                s_ConfigSettings = new AssemblySettings();
            }
        }

        public static AssemblySettings ConfigSettings 
        {
            get { return s_ConfigSettings; }
        }

        /// <summary>
        /// Returns 500 unless Init parsed a DefaultTimerInterval setting; only Init assigns it.
        /// </summary>
        public static Int32 DefaultTimerInterval
        {
            get { return _DefaultTimerInterval; }
        }

        /// <summary>
        /// Example: with DbgMsgLvl at Info (2), Error, Warn and Info messages are written and Dev
        /// (3) ones are dropped. The current thread's name is passed as the Trace category.
        /// </summary>
        public static void DebugMessage(string msg, CommonGlobal.DebugMessageLevel dbgMsgLvl)
        {
            if (dbgMsgLvl <= DbgMsgLvl)
            {
                Trace.WriteLine(msg, System.Threading.Thread.CurrentThread.Name);
            }
        }

        // TraceException
        private static void _TraceException(System.Exception ex, string message)
        {
            // Brackets each report with banner lines so it stands out in the log. The optional
            // message comes first, then ex.ToString() with the exception type, message and stack
            // trace.
            Trace.WriteLine("--------------- EXCEPTION REPORT ---------------");
            if (message != null && message.Length > 0)
            {
                Trace.WriteLine(message);
            }
            Trace.WriteLine(ex.ToString());
            Trace.WriteLine("----------- END OF EXCEPTION REPORT ------------");
        }
        public static void TraceException(System.Exception ex, string message, CommonGlobal.DebugMessageLevel dbgMsgLvl)
        {
            // Uses the same level filter as DebugMessage; an Error-level report passes at every
            // DbgMsgLvl setting.
            if (dbgMsgLvl <= DbgMsgLvl)
            {
                _TraceException(ex, message);
            }
        }

        // Release a COM object
        public static int ReleaseComObject(object o)
        {
            // Both overloads delegate to COMObjectReference.ReleaseComObject and return its
            // result; this one passes an empty ID.
            return COMObjectReference.ReleaseComObject(o, string.Empty);
        }
        public static int ReleaseComObject(string objID, object o)
        {
            return COMObjectReference.ReleaseComObject(o, objID);
        }

        // Tracing: Get the method that called this function; including all preceeding
        //          methods for "depth" calls.
        public static string TraceClassCall(string label, int depth)
        {
            // The result starts with a space and the label, followed by one line per stack frame.
            string str = " ";
	        
	        try
	        {
		        str += label;
		        StackTrace st = new StackTrace();
		        int framesToTrace;
                // Frame 0 is this method itself. Depth is used as given when it fits within the
                // stack; otherwise at most 15 frames are taken. Example: depth 3 on a 10-frame
                // stack traces 3 frames, depth 40 on a 20-frame stack traces 15, and depth 40 on a
                // 6-frame stack traces all 6. A negative depth traces nothing.
                if (depth <= st.FrameCount)
                {
                    framesToTrace = depth;
                }
		        else if (st.FrameCount > 15)
		        {
			        framesToTrace = 15;
		        }
                else
                {
                    framesToTrace = st.FrameCount;
                }
		        for (int i = 0; i < framesToTrace; i++) 
		        {
			        MethodBase mb = st.GetFrame(i).GetMethod();
			        string cls = mb.DeclaringType.FullName;
			        // Each line holds the declaring type's full name, the method text from
			        // MethodBase.ToString and a newline.
			        string tmp = String.Format("{0} -> {1}{2}", cls, mb, "\n"); 
			        string indent = "";
			        // Frame i gets i asterisks, so the first three frames are prefixed "", "*" and
			        // "**", and nesting reads off the left margin.
			        for (int j=0; j<i; j++)
			        { 
				        indent += "*";
			        }
			        str += indent + " " + tmp;
		        }
	        }
	        catch
	        {
	        }

	        // Any exception while walking the stack is swallowed, so callers get the text built up
	        // to that point.
	        return str;
        }

        public static void SwitchThreadUICulture() 
        {
	        // Reads Excel's Office UI language ID through Reflector.GetProp on the
	        // LanguageSettings object and unboxes it to an int culture identifier.
	        int lid = (int)Reflector.GetProp(Reflector.GetProp(Singleton.Instance.xlApp, "LanguageSettings"), "LanguageID", MsoAppLanguageID.msoLanguageIDUI);
            
            // The culture is built before the override check, so an identifier that CultureInfo
            // rejects throws even when an override is configured.
            CultureInfo ci = new CultureInfo(lid);
            // The culture can be switched to whatever user wants from add-in options dialog
            if (ConfigSettings["CultureOverride"].Length == 0)
            {
                // Applied only when no CultureOverride is configured, so a culture that Init set
                // from configuration is not replaced here.
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
                DebugMessage("Switching Office UI Culture to: " + ci.ToString(), CommonGlobal.DebugMessageLevel.Dev);
            }
        }

        #region Compress and Uncompress Strings

        /// <summary>
        /// Method to Compress a string
        /// </summary>
        /// <param name="uncompressedString"></param>
        /// <returns></returns>
        public static string compress(string uncompressedString)
        {
            // Encodes the text as UTF-16 (Encoding.Unicode), gzips it and returns Base64, so
            // uncompress must decode with the same encoding. Any failure, including a null
            // argument, is traced at Warn and yields an empty string. compress("") still returns
            // non-empty text because of the gzip header, so an empty result signals failure.
            try
            {
                // Get Byte[] of the srtring
                using (var msuncompressed = new MemoryStream(Encoding.Unicode.GetBytes(uncompressedString)))
                using (var mscompressed = new MemoryStream())
                {
                    using (var gzs = new GZipStream(mscompressed, CompressionMode.Compress))
                    {
                        msuncompressed.CopyTo(gzs);
                        CommonGlobal.DebugMessage(
                            $"Compressed from {msuncompressed.Length} bytes to {mscompressed.Length} bytes.",
                            CommonGlobal.DebugMessageLevel.Info);
                    }

                    // Disposing the GZipStream flushes its final block and closes mscompressed;
                    // MemoryStream.ToArray still returns the bytes after close, so the Base64 is
                    // built from the complete output.
                    return Convert.ToBase64String(mscompressed.ToArray());
                }
            }
            catch (Exception ex)
            {
                CommonGlobal.TraceException(ex, string.Empty , CommonGlobal.DebugMessageLevel.Warn);
                return string.Empty;
            }

        }

        /// <summary>
        /// Method to Unzip a GZIP compression
        /// </summary>
        /// <param name="compressedString"></param>
        /// <returns></returns>
        public static string uncompress(string compressedString)
        {
            // Reverses compress: Base64 to bytes, gunzip, then UTF-16 decode. Text that is not
            // valid Base64 or not gzip data throws, is traced at Warn and yields an empty string,
            // as does a null argument.
            try
            {
                // Get Byte[] of the srtring
                using (var mscompressed = new MemoryStream(Convert.FromBase64String(compressedString)))
                using (var msuncompressed = new MemoryStream())
                {
                    using (var gzs = new GZipStream(mscompressed, CompressionMode.Decompress))
                    {
                        gzs.CopyTo(msuncompressed);
                        CommonGlobal.DebugMessage(
                            $"Uncompressed from {mscompressed.Length} bytes to {msuncompressed.Length} bytes.",
                            CommonGlobal.DebugMessageLevel.Info);
                    }

                    // Decoding as UTF-16 matches compress; bytes produced with another encoding
                    // would decode into the wrong characters.
                    return Encoding.Unicode.GetString(msuncompressed.ToArray());
                }
            }
            catch (Exception ex) 
            {
                CommonGlobal.TraceException(ex, string.Empty, CommonGlobal.DebugMessageLevel.Warn);
                return string.Empty;
            }
        }
        #endregion

        // Create the message log window, and position it.
        public static void CreateMessageLog()
        {
            // Init calls this when either the log window or file logging is requested, so the
            // window object exists in both cases. The two flags are handed to it separately, here
            // and in TraceToFile.
            _msgLog = new MessageLogWindow(Constants.Registry_ProductSubKey, bShowMessageLog);
            Font msgLogFont = new Font("Courier New", 8.0f);
            _msgLog.Font = msgLogFont;

            // Only the exact, case-sensitive text "true" turns timestamps on.
            if (ConfigSettings["LogShowTimeStamps"].CompareTo("true") == 0)
            {
                _msgLog.ShowTimestamps = true;
            }

            _msgLog.TraceToFile = bLogToFile;

            // We always log the assembly directory and the CLR version.
            try
            {
                // These lines go through DebugMessage at Info level, so they appear only when the
                // level is Info or Dev; the empty catch discards any failure reading the
                // environment.
                DebugMessage("GARRETRA FM Add-In location: " + AppDomain.CurrentDomain.BaseDirectory, CommonGlobal.DebugMessageLevel.Info);
                DebugMessage(".NET Framework Version: " + System.Environment.Version.ToString(), CommonGlobal.DebugMessageLevel.Info);
                DebugMessage(string.Empty, CommonGlobal.DebugMessageLevel.Info);
            }
            catch
            {
            }
        }

        // OnMessageLogClosing
        private static void OnMessageLogClosing(object sender, CancelEventArgs e)
        {
            _msgLog = null;
        }

        /// <summary>
        /// Fire an event if there are any attached event listeners.
        /// </summary>
        /// <param name="theEvent">The event to fire.</param>
        /// <param name="sender">The sender of the event.</param>
        internal static void FireEvent(EventHandler theEvent, object sender)
        {
            // Passes EventArgs.Empty for listeners that need no event data.
            FireEvent(theEvent, sender, EventArgs.Empty);
        }

        /// <summary>
        /// Fire an event if there are any attached event listeners.
        /// </summary>
        /// <param name="theEvent">The event to fire.</param>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="theArgs">The event args of the event.</param>
        internal static void FireEvent(EventHandler theEvent, object sender, EventArgs theArgs)
        {
            // The delegate arrives as a parameter, a copy of the caller's reference, so it cannot
            // become null between this check and the call even if listeners detach meanwhile. With
            // no listeners, nothing happens.
            if (theEvent != null)
            {
                theEvent(sender, theArgs);
            }
        }

        /// <summary>
        /// This public method will take the string and write it out as a file to disk for debugging purposes.
        /// </summary>
        /// <param name="path">The file path is the path to the file locatin with no forward slash at the end.</param>
        /// <param name="filename">The base filename this is an optional parmenter and will be used as part of a formatted string.</param>
        /// <param name="extension">The extension is optional and will allow the writer to describe the type of file eg. *.xml</param>
        /// <param name="stripGARRETRALineType">If you are testing the log from the .NET half this is normally appended per line.\
        ///     This will remove the additional markup per line.</param>
        public static void WriteFileToDisk(string path, string filename, string extension, string log,
            bool includeTimeDate, bool stripGARRETRALineType)
        {
            // Only one leading dot is removed, so both ".xml" and "xml" give "xml".
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1, extension.Length - 1);//remove the scentenel.
            }

            string fileLocation;
            if (includeTimeDate)
            {
                // The short time and date strings follow the current culture and usually contain
                // ':' or '/'; the replacements below turn those into '.', so "14:05" becomes
                // "14.05".
                fileLocation = string.Format("{0} - {1} {2}.{3}", filename, DateTime.Now.ToShortTimeString(),
                    DateTime.Now.ToShortDateString(), extension);
            }
            else
            {
                fileLocation = string.Format("{0}.{1}", filename, extension);
            }
            // The replacements cover the whole name, including filename and extension, so a name
            // such as "a\b" becomes "a.b" and cannot reach a subfolder.
            fileLocation = fileLocation.Replace("/", ".");
            fileLocation = fileLocation.Replace(":", ".");
            fileLocation = fileLocation.Replace("\\", ".");

            //Write it out
            using (FileStream fs = new FileStream(string.Format(@"{0}\{1}", path, fileLocation), FileMode.Create, FileAccess.Write))
            {
                // The file is opened with FileMode.Create, so an existing file of the same name is
                // overwritten. UTF8Encoding(true).GetBytes emits no byte-order mark, so no BOM is
                // written.
                if (stripGARRETRALineType)
                {
                    // Each line loses its first two characters, so "abcdef" becomes "cdef", and
                    // lines of two characters or fewer become blank. Every line is written with
                    // "\r\n", and a log ending in '\n' yields an empty last element, which is
                    // written as an extra blank line.
                    string[] strLines = log.Split('\n');

                    foreach (string line in strLines)
                    {
                        byte[] data;
                        if (line.Length > 2)
                        {
                            data = new UTF8Encoding(true).GetBytes(line.Substring(2, line.Length - 2) + "\r\n");
                        }
                        else
                        {
                            data = new UTF8Encoding(true).GetBytes("\r\n");
                        }
                        fs.Write(data, 0, data.Length);
                    }
                }
                else
                {
                    // Without stripping, the log is written exactly as given, with its own line
                    // endings.
                    byte[] data = new UTF8Encoding(true).GetBytes(log);
                    fs.Write(data, 0, data.Length);
                }
            }
        }

    }

    //Define a static class which wraps the standard MessageBox
    //display calls and only displays these when they are enabled
    //via the app.config and global ConfigSettings->_bMessageBoxEnabled static
    //member.
    public class AppMessageBox
    {
	    /// <summary>
	    /// ResourceManager.GetString looks up text for the thread's current UI culture, so captions
	    /// follow the culture set in Init or SwitchThreadUICulture.
	    /// </summary>
	    static ResourceManager _rmT = new ResourceManager(typeof(Translate));

        public AppMessageBox() {}  //empty ctor needed for proper static semantics
       
        public static DialogResult Show(string text)
        {
            // Passing null selects the product caption from resources.
            return Show(text, null);
        }

        public static DialogResult Show(string text, string caption)
        {
            if (caption == null)
		    {
			    caption =  _rmT.GetString("Msg.Caption.Product"); 
		    }
      
            // When boxes are disabled, the text plus a resource note is traced at Error level,
            // which passes every DbgMsgLvl setting, and this overload returns DialogResult.None.
            if (CommonGlobal.bMessageBoxEnabled)
            {
                return MessageBox.Show(text, caption);
            }
            else
            {	
			    text += _rmT.GetString("Msg.Log.MessageBoxDisabled");
                CommonGlobal.DebugMessage(caption + Constants.Colon_Space + text, CommonGlobal.DebugMessageLevel.Error);
                return DialogResult.None;
            }
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            if (caption == null)
		    {
			    caption =  _rmT.GetString("Msg.Caption.Product"); 
		    }
            
            if (CommonGlobal.bMessageBoxEnabled)
            {
                return MessageBox.Show(text, caption, buttons);
            }
            else
            {
				text += _rmT.GetString("Msg.Log.MessageBoxDisabled");
                CommonGlobal.DebugMessage(caption + Constants.Colon_Space + text, CommonGlobal.DebugMessageLevel.Error);
                // With no user to answer, createDialogResult supplies the answer configured
                // through MessageBoxResponseOK.
                return createDialogResult(buttons);
            }
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (caption == null)
			{
				caption =  _rmT.GetString("Msg.Caption.Product"); 
			}

            if (CommonGlobal.bMessageBoxEnabled)
            {
                return MessageBox.Show(text, caption, buttons, icon);
            }
            else
            {
				text += _rmT.GetString("Msg.Log.MessageBoxDisabled");
                CommonGlobal.DebugMessage(caption + Constants.Colon_Space + text, CommonGlobal.DebugMessageLevel.Error);
                // The suppressed path ignores the icon, so the canned answer depends on the
                // buttons alone.
                return createDialogResult(buttons);
            }
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, 
                                        MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (caption == null)
		    {
			    caption =  _rmT.GetString("Msg.Caption.Product"); 
		    }

            if (CommonGlobal.bMessageBoxEnabled)
            {
                return MessageBox.Show(text, caption, buttons, icon, defaultButton);
            }
            else
            {
				text += _rmT.GetString("Msg.Log.MessageBoxDisabled");
                CommonGlobal.DebugMessage(caption + Constants.Colon_Space + text, CommonGlobal.DebugMessageLevel.Error);
                // On the suppressed path, icon and defaultButton are ignored; only the button set
                // decides the canned answer.
                return createDialogResult(buttons);
            }
        }

        /// <summary>
        /// Shows the text with one button per entry of buttons and returns the index of the button
        /// chosen (-1 when the box is closed otherwise). When boxes are disabled, the text is logged
        /// and the first button is taken.
        /// </summary>
        public static int Show(string text, string caption, System.Collections.Generic.List<string> buttons)
        {
            // Returns an index rather than a DialogResult; a null caption still selects the
            // product caption.
            if (caption == null)
            {
                caption = _rmT.GetString("Msg.Caption.Product");
            }

            if (!CommonGlobal.bMessageBoxEnabled)
            {
                text += _rmT.GetString("Msg.Log.MessageBoxDisabled");
                CommonGlobal.DebugMessage(caption + Constants.Colon_Space + text, CommonGlobal.DebugMessageLevel.Error);
                // With boxes disabled, index 0 is always returned, even for an empty list, and
                // bMessageBoxResponseOK is not consulted.
                return 0;
            }
            using (Form box = new Form())
            {
                box.Text = caption;
                box.FormBorderStyle = FormBorderStyle.FixedDialog;
                box.StartPosition = FormStartPosition.CenterScreen;
                box.MinimizeBox = box.MaximizeBox = false;
                FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                // Stays -1 when the dialog is closed without clicking a button, for example from
                // the title bar.
                int chosen = -1;
                // Buttons are added last to first because the RightToLeft panel places the
                // first-added control at the right. For ["Save", "Discard", "Cancel"], Cancel goes
                // rightmost and Save leftmost, so the row reads in list order.
                for (int i = buttons.Count - 1; i >= 0; i--)
                {
                    // A fresh copy is taken per iteration because a for loop shares one i across
                    // iterations; capturing i itself would make every handler record -1, its value
                    // after the loop.
                    int index = i;
                    Button button = new Button { Text = buttons[i], AutoSize = true };
                    button.Click += delegate { chosen = index; box.Close(); };
                    row.Controls.Add(button);
                }
                // The label is added before the row, and WinForms docks later-added controls
                // first, so the row claims the bottom edge and the Fill label takes the remaining
                // space.
                box.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(10) });
                box.Controls.Add(row);
                // ShowDialog blocks until a button handler calls Close or the user closes the
                // window; the using block then disposes the form and its controls.
                box.ShowDialog();
                return chosen;
            }
        }

        // createDialogResult
        static private DialogResult createDialogResult(MessageBoxButtons buttons)
        {
            if (buttons == MessageBoxButtons.OK)
            {
                return DialogResult.OK;
            }
            else if (buttons == MessageBoxButtons.OKCancel)
            {
                if (CommonGlobal.bMessageBoxResponseOK)
                {
                    return DialogResult.OK;
                }
                else
                {
                    return DialogResult.Cancel;
                }
            }
            else if (buttons == MessageBoxButtons.YesNo)
            {
                if (CommonGlobal.bMessageBoxResponseOK)
                {
                    return DialogResult.Yes;
                }
                else
                {
                    return DialogResult.No;
                }
            }
            else
            {
                return DialogResult.None;
            }
        }
        
    }
}
