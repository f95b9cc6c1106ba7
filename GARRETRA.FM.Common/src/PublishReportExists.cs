/*
 * Asks the user whether to overwrite an existing file, showing a localized prompt with the file
 * name, and reports the choice through DialogResult once a button closes the form. Yes, OK and
 * Cancel come from the three buttons.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace GARRETRA.FM.Common
{
    /// <summary>
    /// Reports
    /// </summary>
    public partial class PublishReportExists : Form
    {
        private static ResourceManager _rmT = new ResourceManager(typeof(Translate));

        /// <summary>
        /// Publish Report Exists
        /// </summary>
        /// <param name="filename"></param>
        public PublishReportExists(string filename)
        {
            InitializeComponent();
            if (filename == null)
            {
                filename = "";
            }
            // string.Format puts the file name wherever the resource text has {0}.
            _label.Text = string.Format(_rmT.GetString("Msg.Prompt.OverwriteDAVFile"), filename);
        }

        private void PublishReportExists_Load(object sender, EventArgs e)
        {
        }

        private void _yesB_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void _cancelB_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void _yesToAllB_Click(object sender, EventArgs e)
        {
            // OK rather than Yes lets callers tell this button from the Yes button.
            DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
