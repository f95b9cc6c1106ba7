// Stand-in for the maker's add-in library (GARRETRA.Shared.AddIn, GARRETRA.Shared): the extension
// interface a host drives, and the help-topic locator the dialogs call.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace GARRETRA.Shared
{
    /// <summary>Implemented by an add-in the host starts and stops.</summary>
    public interface IExtension
    {
        void Initialize();
        void Terminate();
        object UIManager { get; }
    }
}

namespace GARRETRA.Shared.AddIn
{
    /// <summary>Opens a help topic "file.chm/topic" found beside the calling assembly.</summary>
    public static class DialogHelpLocator
    {
        public static void DisplayTopic(string topic)
        {
            if (string.IsNullOrEmpty(topic))
                return;
            string file = topic;
            string page = null;
            int chm = topic.IndexOf(".chm", StringComparison.OrdinalIgnoreCase);
            if (chm >= 0)
            {
                file = topic.Substring(0, chm + 4);
                page = topic.Substring(chm + 4).TrimStart('/', '\\', ':');
            }
            string dir = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            string path = Path.Combine(dir, file);
            if (!File.Exists(path))
            {
                System.Diagnostics.Trace.WriteLine("DialogHelpLocator: help file not found: " + path);
                return;
            }
            if (string.IsNullOrEmpty(page))
                Help.ShowHelp(null, path);
            else
                Help.ShowHelp(null, path, page);
        }
    }
}
