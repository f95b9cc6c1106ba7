using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// A member browsing window: owner of the find and search dialogs, which hand it the words
    /// to look for, and poster of member names into the sheet.
    /// </summary>
    public class MemberBrowser : Form
    {
        /// <summary>
        /// Where names posted to the sheet go from the active cell: down a column or across a row.
        /// </summary>
        public enum directionKey
        {
            Down,
            Across
        }

        private string _findWord = "";
        private bool _wholeWord;
        private bool _ignoreCase = true;

        public string findWord
        {
            get { return _findWord; }
            set { _findWord = value; }
        }

        public bool wholeWord
        {
            get { return _wholeWord; }
            set { _wholeWord = value; }
        }

        public bool ignoreCase
        {
            get { return _ignoreCase; }
            set { _ignoreCase = value; }
        }
    }
}
