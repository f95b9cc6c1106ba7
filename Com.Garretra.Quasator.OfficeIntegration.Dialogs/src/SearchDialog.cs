/*
 * A find dialog that passes the typed text and two checkbox options to a FindSourceInterface,
 * whose goToMember moves to a matching member. After a hit, the Find button is relabelled with the
 * "FMSSearchNext" string. Editing the text restores the "FMSSearch" label, and a miss shows a
 * localized error box. On close, the text and options are copied back to the owner if it is a
 * MemberBrowser.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Represents the Find Dialog.
    /// </summary>
    public class SearchDialog
        : Form
    {
        /// <summary>
        /// Loaded from this form's own assembly and used only for the Find button labels; the
        /// shared ResMgr supplies the not-found message.
        /// </summary>
        private ResourceManager _rmT;
        /// <summary>
        /// Static, so every dialog instance shares one manager for the not-found message strings.
        /// </summary>
        public static ResourceManager ResMgr = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate",
                                                                   System.Reflection.Assembly.GetExecutingAssembly());

        #region [ Windows Form Designer generated code ]
        private CheckBox _bCase;
        private Button _bFind;
        private TextBox _text;
        private Label _label1;
        private Button _bClose;
        private CheckBox _bWhole;
        private RadioButton _bUp;
        private RadioButton _bDown;
        #endregion
        private RichTextBox _RTF;
        /// <summary>
        /// May be null; both search handlers then return without searching or showing a message.
        /// </summary>
        private FindSourceInterface _findSource;


        public SearchDialog(FindSourceInterface findSource)
        {
            _findSource = findSource;
            InitializeComponent();
            _rmT = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        #region [ Windows Form Designer generated code ]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchDialog));
            this._text = new System.Windows.Forms.TextBox();
            this._label1 = new System.Windows.Forms.Label();
            this._bDown = new System.Windows.Forms.RadioButton();
            this._bUp = new System.Windows.Forms.RadioButton();
            this._bFind = new System.Windows.Forms.Button();
            this._bClose = new System.Windows.Forms.Button();
            this._bCase = new System.Windows.Forms.CheckBox();
            this._bWhole = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _text
            // 
            resources.ApplyResources(this._text, "_text");
            this._text.Name = "_text";
            this._text.TextChanged += new System.EventHandler(this._text_TextChanged);
            // 
            // _label1
            // 
            resources.ApplyResources(this._label1, "_label1");
            this._label1.Name = "_label1";
            // 
            // _bDown
            // 
            this._bDown.Checked = true;
            resources.ApplyResources(this._bDown, "_bDown");
            this._bDown.Name = "_bDown";
            this._bDown.TabStop = true;
            // 
            // _bUp
            // 
            resources.ApplyResources(this._bUp, "_bUp");
            this._bUp.Name = "_bUp";
            // 
            // _bFind
            // 
            resources.ApplyResources(this._bFind, "_bFind");
            this._bFind.Name = "_bFind";
            this._bFind.Click += new System.EventHandler(this._bFind_Click);
            // 
            // _bClose
            // 
            this._bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._bClose, "_bClose");
            this._bClose.Name = "_bClose";
            this._bClose.Click += new System.EventHandler(this._bClose_Click);
            // 
            // _bCase
            // 
            resources.ApplyResources(this._bCase, "_bCase");
            this._bCase.Name = "_bCase";
            // 
            // _bWhole
            // 
            resources.ApplyResources(this._bWhole, "_bWhole");
            this._bWhole.Name = "_bWhole";
            // 
            // SearchDialog
            // 
            this.AcceptButton = this._bFind;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._bClose;
            this.Controls.Add(this._bWhole);
            this.Controls.Add(this._bCase);
            this.Controls.Add(this._bClose);
            this.Controls.Add(this._bFind);
            this.Controls.Add(this._label1);
            this.Controls.Add(this._text);
            this.Controls.Add(this._bUp);
            this.Controls.Add(this._bDown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public RichTextBox TextControl
        {
            get { return _RTF; }
            set { _RTF = value; }
        }

        private void OnFind(object sender, EventArgs e)
        {
            if (_findSource == null)
            {
                return;
            }
            bool forceLastNameSearch = _bWhole.Checked;
            // Inverted on purpose: a checked _bCase sends false and an unchecked one sends true,
            // the same meaning ReturnFieldValue stores as ignoreCase.
            bool forceCaseSensitive = !_bCase.Checked;
            // A false result means no member matched, which triggers the message box below.
            bool foundItem = this._findSource.goToMember(_text.Text, forceLastNameSearch, forceCaseSensitive);
            if (!foundItem)
            {
                AppMessageBox.Show(ResMgr.GetString("FMSFindMsg"), ResMgr.GetString("FMSFindError"));
            }

        }

        private void OnUpdateFind(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The options are copied to the owner before Close, so the owner can read them after the
        /// dialog is gone; as CancelButton, Escape also runs this handler.
        /// </summary>
        private void _bClose_Click(object sender, EventArgs e)
        {
            ReturnFieldValue();
            Close();
        }

        private void _bFind_Click(object sender, EventArgs e)
        {
            ResourceManager resMgr = new ResourceManager(typeof(FindDialog));

            if (_findSource == null)
            {
                return;
            }
            bool forceLastNameSearch = _bWhole.Checked;
            bool forceCaseSensitive = !_bCase.Checked;
            bool foundItem = this._findSource.goToMember(_text.Text, forceLastNameSearch, forceCaseSensitive);
            if (!foundItem)
            {
                AppMessageBox.Show(ResMgr.GetString("FMSFindMsg"), ResMgr.GetString("FMSFindError"));
                return;
            }
            // Only a successful search reaches this line, so after a miss the label stays
            // unchanged.
            _bFind.Text = _rmT.GetString("FMSSearchNext");
        }

        private void _text_TextChanged(object sender, EventArgs e)
        {
            ResourceManager resMgr = new ResourceManager(typeof(FindDialog));
       
            // Any edit resets the label, so the next click reads as a fresh search rather than
            // "next".
            _bFind.Text = _rmT.GetString("FMSSearch");
        }

        private void _text_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Does nothing unless Owner is a MemberBrowser.
        /// </summary>
        public void ReturnFieldValue()
        {
            if (Owner is MemberBrowser)
            {
                MemberBrowser memberBrowser = (MemberBrowser)Owner;
                memberBrowser.findWord = _text.Text;
                memberBrowser.wholeWord = _bWhole.Checked;
                memberBrowser.ignoreCase = !(_bCase.Checked);
            }
        }
    }
}
