using System;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The progress window the server provider hands to long server calls (allocation and time
    /// roll-up writes): a title, a message and a bar, shown from StartAndShow (after the start
    /// delay, if one is set) until StopAndClose.
    /// </summary>
    public class ProgressWindow : ProgressBarWrapperIterface
    {
        private int _delaySeconds;
        private ProgressBarStyle _style = ProgressBarStyle.Marquee;
        private int _step = 1;
        private string _title = string.Empty;
        private string _message = string.Empty;
        private Form _form;
        private Timer _delay;

        public void setStartDelay(int delayInSeconds)
        {
            _delaySeconds = delayInSeconds;
        }

        public void setProgressBarStyle(ProgressBarStyle barStyle)
        {
            _style = barStyle;
        }

        public void setStepSize(int stepSize)
        {
            _step = stepSize;
        }

        public void setWindowTitle(string windowTitle)
        {
            _title = windowTitle;
        }

        public void setWindowMessage(string windowMessage)
        {
            _message = windowMessage;
        }

        public void StartAndShow()
        {
            StopAndClose();
            if (_delaySeconds <= 0)
            {
                show();
                return;
            }
            _delay = new Timer { Interval = _delaySeconds * 1000 };
            _delay.Tick += delegate { _delay.Stop(); show(); };
            _delay.Start();
        }

        public void StartAndShow(int delayInSeconds, ProgressBarStyle barStyle, int stepSize, string windowTitle, string windowMessage)
        {
            setStartDelay(delayInSeconds);
            setProgressBarStyle(barStyle);
            setStepSize(stepSize);
            setWindowTitle(windowTitle);
            setWindowMessage(windowMessage);
            StartAndShow();
        }

        public void StopAndClose()
        {
            if (_delay != null)
            {
                _delay.Dispose();
                _delay = null;
            }
            if (_form != null)
            {
                // Disposed, not closed: under Mono a form disabled by a modal dialog opened after it
                // (the forecast wizard) ignores Close and stays open.
                _form.Dispose();
                _form = null;
            }
        }

        private void show()
        {
            _form = new Form { Text = _title, Width = 320, Height = 110, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ControlBox = false };
            _form.Controls.Add(new ProgressBar { Style = _style, Step = _step, Dock = DockStyle.Bottom });
            _form.Controls.Add(new Label { Text = _message, Dock = DockStyle.Fill });
            _form.Show();
            _form.Refresh();
        }
    }
}
