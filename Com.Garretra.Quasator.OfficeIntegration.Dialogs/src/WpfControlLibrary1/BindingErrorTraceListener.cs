/*
 * Hooks one shared listener onto WPF's data-binding trace source at error level. Each complete
 * trace line is forwarded to the debug log as an error. Write calls build up text until WriteLine
 * sends it.
 */
using System.Diagnostics;
using System.Text;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace WpfControlLibrary1
{
    /// <summary>
    /// Passes WPF data binding errors on to the add-in's debug log.
    /// </summary>
    public class BindingErrorTraceListener : TraceListener
    {
        /// <summary>
        /// Static so that repeated SetTrace calls add the listener only once.
        /// </summary>
        private static BindingErrorTraceListener _listener;
        private readonly StringBuilder _message = new StringBuilder();

        /// <summary>
        /// Starts listening to binding errors (once).
        /// </summary>
        public static void SetTrace()
        {
            if (_listener != null)
            {
                return;
            }
            _listener = new BindingErrorTraceListener();
            // Refresh re-reads the trace settings before the listener is added and the level is
            // set.
            PresentationTraceSources.Refresh();
            PresentationTraceSources.DataBindingSource.Listeners.Add(_listener);
            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Error;
        }

        public override void Write(string message)
        {
            _message.Append(message);
        }

        public override void WriteLine(string message)
        {
            _message.Append(message);
            Global.DebugMessage(_message.ToString(), Global.DebugMessageLevel.Error);
            // Clears the buffer so the next message starts empty.
            _message.Length = 0;
        }
    }
}
