namespace Com.Garretra.Quasator.OfficeIntegration.Model
{    
    using System;
    using System.Collections;
    using System.Text;
    
    /// <summary>
    /// Utility class that can keep track of performance timing parse tree / callstack / time and iterations
    /// </summary>
    public class PerfTimer
    {
        /// <summary>
        /// Format string for output; it is passed to String.Format with the elapsed seconds as {0}.
        /// </summary>
        private string _diagnostic;
        private long _time;
        private long _start;
        private long _end;
        /// <summary>
        /// Counted up by start and down by end but never read, so unbalanced calls have no effect
        /// on timing.
        /// </summary>
        private int _numOpenStarts;
        private long _iterations;
        // support array of ones keyed for dumps
        private Hashtable _ht = new Hashtable();
        // for tracking keyed performance timer blocks
        private string _key = "";
        // keep track of spacing
        private string _spacer = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="diagnostic"></param>
        public PerfTimer(string diagnostic)
        {
            // Leading spaces of the diagnostic become the indent used for keyed child timers, so
            // nested output lines up under its parent.
            _diagnostic = diagnostic;

            // also remember how much spacing if any to prepend to our output so things look indented properly
            if ((_diagnostic != null)
             && (_diagnostic.Length > 0)
             && (_diagnostic.CompareTo("") != 0))
            {
                StringBuilder sb = new StringBuilder();
                // Only leading spaces count; the first other character stops the scan, e.g. "  x"
                // gives a two-space spacer.
                for (int i = 0 ; i < _diagnostic.Length ; i++)
                {
                    char c = _diagnostic[i];
                    if (c != ' ')
                    {
                        break;
                    }
                    else
                    {
                        // treat each leading space char as half of a /t character
                        sb.Append(" ");
                    }
                }
                _spacer = sb.ToString(); 
            }
        }

        /// <summary>
        /// Reset our state
        /// </summary>
        public void reset()
        {
            // initial state to prepare us for new timing run
            _time = 0;
            _start = 0;
            _end = 0;
            _ht = new Hashtable();
            _iterations = 0;
        }

        /// <summary>
        /// Track iterations start and end times
        /// </summary>
        public void start()
        {
            // support call nesting
            _numOpenStarts++;

            // set our time stamp and keep track of iterations
            _start = DateTime.UtcNow.Ticks;
            // Each start counts one iteration, whether or not a matching end follows.
            _iterations++;

            // for tracking keyed performance timer blocks
            _key = "";
        }

        /// <summary>
        /// Track iterations start and end times
        /// </summary>
        /// <param name="key"></param>
        public void start(string key)
        {
            // The parent timer always runs too, so the parent total includes all keyed child
            // blocks.
            start();

            // turn on keyed sub timer if desired
            if ((key != null)
             && (key.Length > 0)
             && (key.CompareTo("") != 0))
            {
                PerfTimer pt = (PerfTimer)_ht[key];
                if (pt == null)
                {
                    // A child timer is created once per key and reused, so repeated keys
                    // accumulate time and iterations.
                    pt = new PerfTimer(_spacer + "- {0} seconds for " + key + ".");
                }

                pt.start();
                _ht[key] = pt;
                _key = key;
            }
        }

        /// <summary>
        /// Track iterations start and end times
        /// </summary>
        /// <returns></returns>
        public long end()
        {
            // support nesting of calls
            _numOpenStarts--;

            // get and set our time stamp and do our calculations
            _end = DateTime.UtcNow.Ticks;
            // Ticks are 100 ns units; a start with no fresh end measures from the last start only.
            long diffticks = _end - _start;
            _time += diffticks;

            // for tracking keyed performance timer blocks
            if ((_key != null)
             && (_key.Length > 0)
             && (_key.CompareTo("") != 0))
            {
                string key = _key;
                // The key is cleared before delegating so a second end() without a new start falls
                // back to the parent's own ticks.
                _key = "";
                PerfTimer pt = (PerfTimer)_ht[key];
                if (pt != null)
                {
                    return pt.end();
                }
                else
                {
                    // Only reached if the key has no child timer, which start(string) never leaves
                    // behind.
                    return -1;
                }
            }
            else
            {
                return diffticks;
            }
        }

        /// <summary>
        /// Writes the diagnositc to string
        /// </summary>
        /// <returns></returns>
        public string fetchDiagnosticString()
        {
            return fetchDiagnosticString(false);
        }

        /// <summary>
        /// Used for formating the return value
        /// </summary>
        /// <param name="suppressZeroTimeOrIterations"></param>
        /// <param name="msThreshold"></param>
        /// <returns></returns>
        private string fetchDiagnosticString(bool suppressZeroTimeOrIterations, long msThreshold = long.MinValue)
        {
            if (suppressZeroTimeOrIterations)
            {
                if ((_time <= 0)
                 || (_iterations <= 0))
                {
                    return "";
                }
            }
            // get time in seconds
            double diff = (double)_time / (double)(10 * 1000 * 1000);
            // Milliseconds are truncated before comparing, so 99.9 ms is below a 100 ms threshold
            // and produces no output.
            if ((msThreshold != int.MinValue)
             && ((long)(diff * 1000.0) < msThreshold))
            {
                return "";
            }
            // ok format our string
            string s = String.Format(_diagnostic, diff);

            // add our "checkbox" diagnositic output once for our parent total
            string check = "";
            // One star per whole second, e.g. 3.7 seconds gives "***", as a quick visual scale.
            int len = (int)diff;
            StringBuilder sb = new StringBuilder();
            for (int i = 0 ; i < len ; i++)
            {
                sb.Append("*");
            }
            check = sb.ToString();

            s = s + " (" + _iterations + " iteration" + (_iterations == 1 ? "" : "s")
                + (check.Length > 0 ? ", " + check : "")
                + ")"
                + Constants.CRLF;

            // see if we have any sub items
            if ((_ht != null) && (_ht.Count > 0))
            {
                // Keys are copied to a list first so the table is not read through its enumerator
                // while children format themselves.
                ArrayList keys = new ArrayList();
                IDictionaryEnumerator ide = _ht.GetEnumerator();
                while(ide.MoveNext())
                {
                    keys.Add(ide.Key);
                }
                // all all sub items
                if (keys.Count > 0)
                {
                    foreach (object obj in keys)
                    {
                        string key = (string)obj;
                        PerfTimer pt = (PerfTimer)_ht[key];
                        // Children are formatted without the threshold, so once the parent passes
                        // it every non-empty child line is shown.
                        s += pt.fetchDiagnosticString(suppressZeroTimeOrIterations);
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Write the total time in seconds used
        /// </summary>
        /// <returns></returns>
        public double getTotalTimeInSeconds()
        {
            return ((double)_time / (double)(10 * 1000 * 1000));
        }

        /// <summary>
        /// Show the diagnostic for our parent, which is the total all other callback run times on our node and descendants
        /// </summary>
        /// <param name="debugMessageLevel"></param>
        /// <param name="msThreshold"></param>
        public void display(Global.DebugMessageLevel debugMessageLevel = Global.DebugMessageLevel.Info, long msThreshold = 100)
        {
            // Timers with no time or no iterations print nothing, so an idle timer adds no log
            // line.
            string s = this.fetchDiagnosticString(true, msThreshold);
            if (s != null && s.Length > 0 && s.CompareTo("") != 0)
            {
                if (s.EndsWith(Constants.CRLF))
                {
                    // The trailing line break is dropped because the debug log adds its own line
                    // ending.
                    s = s.Substring(0, s.Length - Constants.CRLF.Length);
                }
                Global.DebugMessage(s, debugMessageLevel);
            }
        }
    }
}
