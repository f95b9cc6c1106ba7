/*
 * The first page of the supplemental-table wizard, where the user picks a data provider from a
 * single-selection list whose item Tags hold provider codes. On display it adds the built-in FM
 * entry, adds a second built-in entry when the HCM flag was passed as true, and merges providers
 * read from the book's provider config file. The Add button can load a different config file.
 * Validation turns the selected code into a provider created through the book and tells the wizard
 * the code. createNextStep runs on both display and validation and registers the next step based
 * on how many editable, non-supplemental OLAP tables the book holds.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using QUASATORWizards;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.View;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    ///  SupplementalProviderSelectionStep class extends the BaseStep Class 
    /// provides a step to select the supplemental data provider.
    /// </summary>
    internal class SupplementalProviderSelectionStep : QUASATORWizards.BaseStep
    {
        /// <summary>
        /// Fixed by the constructor; decides whether the second built-in entry appears and how many
        /// built-in items addProviders expects.
        /// </summary>
        private Boolean _isHCMAvailable = false;
        private Book _book;
        /// <summary>
        /// Starts as the table given to the constructor; setNextStepAsDetail overwrites it with the
        /// book's first editable OLAP table.
        /// </summary>
        private OlapTable _sourceTable;
        private Object _applicationExcel; // Excel Object
        /// <summary>
        /// Stays null until validation creates a provider, so any next step built during ShowStep
        /// receives null.
        /// </summary>
        private SupplementalDataProviderInterface _supplementalDataProviderInterface;
        /// <summary>
        /// Tag of the most recently selected list item.
        /// </summary>
        private String _selectedProvider;

        private ListView lvProviders;
        private string _supplementalDataProviderCode;
        private SupplementalDataProviderConfig _config;
        /// <summary>
        /// Null until a config file has loaded; addProviders runs only when it is set.
        /// </summary>
        private List<SupplementalDataProviderConfig.SupplementalProvider> _providers;
        private string _suppConfigFile;
        private Button btnAdd;
        private Panel panel1;
        private Panel panel2;
        private System.ComponentModel.IContainer components;

        public string supplementalDataProviderCode
        {
            get { return _supplementalDataProviderCode; }
            set { _supplementalDataProviderCode = value; }
        }

        /// <summary>
        /// Stores the arguments before InitializeComponent builds the controls.
        /// </summary>
        public SupplementalProviderSelectionStep(Book book, OlapTable sourceTable, Object applicationExcel, Boolean isHCMAvailable)
        {
            _isHCMAvailable = isHCMAvailable;
            _book = book;
            _sourceTable = sourceTable;
            _applicationExcel = applicationExcel;
            InitializeComponent();
        }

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalProviderSelectionStep));
            this.lvProviders = new System.Windows.Forms.ListView();
            this.btnAdd = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilDimensions
            // 
            this.ilDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions.ImageStream")));
            this.ilDimensions.Images.SetKeyName(0, "");
            this.ilDimensions.Images.SetKeyName(1, "");
            this.ilDimensions.Images.SetKeyName(2, "");
            this.ilDimensions.Images.SetKeyName(3, "");
            this.ilDimensions.Images.SetKeyName(4, "");
            this.ilDimensions.Images.SetKeyName(5, "");
            this.ilDimensions.Images.SetKeyName(6, "");
            this.ilDimensions.Images.SetKeyName(7, "");
            this.ilDimensions.Images.SetKeyName(8, "");
            this.ilDimensions.Images.SetKeyName(9, "");
            this.ilDimensions.Images.SetKeyName(10, "");
            this.ilDimensions.Images.SetKeyName(11, "");
            this.ilDimensions.Images.SetKeyName(12, "");
            this.ilDimensions.Images.SetKeyName(13, "");
            this.ilDimensions.Images.SetKeyName(14, "");
            this.ilDimensions.Images.SetKeyName(15, "");
            this.ilDimensions.Images.SetKeyName(16, "");
            this.ilDimensions.Images.SetKeyName(17, "");
            this.ilDimensions.Images.SetKeyName(18, "");
            this.ilDimensions.Images.SetKeyName(19, "");
            this.ilDimensions.Images.SetKeyName(20, "");
            this.ilDimensions.Images.SetKeyName(21, "");
            this.ilDimensions.Images.SetKeyName(22, "");
            this.ilDimensions.Images.SetKeyName(23, "");
            this.ilDimensions.Images.SetKeyName(24, "");
            this.ilDimensions.Images.SetKeyName(25, "");
            this.ilDimensions.Images.SetKeyName(26, "");
            // 
            // ilMemberDimensions
            // 
            this.ilMemberDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMemberDimensions.ImageStream")));
            this.ilMemberDimensions.Images.SetKeyName(0, "");
            this.ilMemberDimensions.Images.SetKeyName(1, "");
            this.ilMemberDimensions.Images.SetKeyName(2, "");
            this.ilMemberDimensions.Images.SetKeyName(3, "");
            this.ilMemberDimensions.Images.SetKeyName(4, "");
            this.ilMemberDimensions.Images.SetKeyName(5, "");
            this.ilMemberDimensions.Images.SetKeyName(6, "");
            this.ilMemberDimensions.Images.SetKeyName(7, "");
            this.ilMemberDimensions.Images.SetKeyName(8, "");
            this.ilMemberDimensions.Images.SetKeyName(9, "");
            this.ilMemberDimensions.Images.SetKeyName(10, "");
            this.ilMemberDimensions.Images.SetKeyName(11, "");
            this.ilMemberDimensions.Images.SetKeyName(12, "");
            // 
            // lvProviders
            // 
            resources.ApplyResources(this.lvProviders, "lvProviders");
            this.lvProviders.FullRowSelect = true;
            this.lvProviders.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvProviders.HideSelection = false;
            this.lvProviders.MultiSelect = false;
            this.lvProviders.Name = "lvProviders";
            this.lvProviders.UseCompatibleStateImageBehavior = false;
            this.lvProviders.View = System.Windows.Forms.View.Details;
            this.lvProviders.SelectedIndexChanged += new System.EventHandler(this.lvProviders_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnAdd);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvProviders);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // SupplementalProviderSelectionStep
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "SupplementalProviderSelectionStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.SupplementalProviderSelectionStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SupplementalProviderSelectionStep_ValidateStep);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Event handler for when this step is displayed.
        /// </summary>
        private void SupplementalProviderSelectionStep_ShowStep(Object sender, EventArgs e)
        {
            // Set wizard properties for this step
            Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardProviderSelectionStepTitle");
            Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardProviderSelectionStepTitle2");
            Wizard.BackEnabled = false;

            helpDisplayTopic = Constants.HelpTopic_WizSuppDataProv;

            // The headerless list gets one column, added only on the first display and sized to
            // the list's client width so item text spans the full row.
            if (this.lvProviders.Columns.Count <= 0)
            {
                System.Windows.Forms.ColumnHeader column = new System.Windows.Forms.ColumnHeader();
                column.Width = this.lvProviders.ClientRectangle.Width;
                this.lvProviders.Columns.Add(column);
            }

            setProviders();

            // Runs before any provider exists, so the step it registers gets a null provider;
            // validation calls it again once the provider has been created.
            createNextStep();
        }

        /// <summary>
        /// Sets the Providers in the List box 
        /// </summary>
        private void setProviders()
        {
            // The empty-list check keeps repeated ShowStep calls from adding the FM entry twice;
            // the FM entry is selected by default.
            if (lvProviders.Items.Count <= 0)
            {
                ListViewItem item = new ListViewItem();
                item.Text = _book.getFMProviderDisplayString();
                item.Tag = Com.Garretra.Quasator.OfficeIntegration.View.Constants.FMSupplementalDataProviderCode;
                lvProviders.Items.Add(item);
                item.Selected = true;
            }

            // A count of 1 or less means only the FM entry is present, so the HCM entry is added
            // at most once.
            if (isHCMAvailable() &&  lvProviders.Items.Count <= 1)
            {
                ListViewItem item = new ListViewItem();
                item.Text = _book.getHCMProviderDisplayString();
                item.Tag = Com.Garretra.Quasator.OfficeIntegration.View.Constants.HCMSupplementalDataProviderCode;
                lvProviders.Items.Add(item);
            }

            _suppConfigFile = _book.supplementalProviderConfigFileLocation;
            // With no config file location on the book, only the built-in entries are listed; the
            // wizard is made visible and the method returns.
            if (_suppConfigFile == null)
            {
                Wizard.Visible = true;
                return;
            }
            try
            {
                _config = SupplementalDataProviderConfig.getInstance(_suppConfigFile);
                _providers = _config.SupplementalProviders;
            }
            catch (NullReferenceException)
            {
            }
            // Configured providers are merged only while the list holds just the built-in items.
            if (lvProviders.Items.Count <= (isHCMAvailable() ? 2 : 1) && _providers != null)
                addProviders();
        }

        /// <summary>
        /// Returns the flag fixed by the constructor.
        /// </summary>
        private Boolean isHCMAvailable()
        {
            return _isHCMAvailable;
        }

        /// <summary>
        /// Adds the  supplemental data providers in the list
        /// </summary>
        private void addProviders()
        {
            // Reads the FM entry from index 0 and the HCM entry from index 1, as setProviders adds
            // them, then clears the list. It re-adds HCM first and FM second, then appends one
            // item per configured provider. Because of the clear, providers from a previously
            // loaded file are replaced rather than accumulated.
            ListViewItem hcm = null, fm = null;
            fm = lvProviders.Items[0];
            if (isHCMAvailable())
                hcm = lvProviders.Items[1];

            lvProviders.Items.Clear();
            if (hcm != null)
                lvProviders.Items.Add(hcm);
            if (fm != null)
                lvProviders.Items.Add(fm);

            for (int i = 0; i < _providers.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                String language = null, variant = null;
                // Only the language part of the book's locale is used; when it is null, an empty
                // locale code is passed to the display-name lookup.
                _book.li.getLocaleComponents(out language, out variant);
                String locale = "";
                if (language != null)
                    locale = language;
                String name = _providers[i].getDisplayNameForLanguageCode(locale);
                // A null or whitespace-only display name falls back to the provider name. The Tag
                // is always the provider name, so selecting a configured provider yields that name
                // as the provider code.
                if ((name == null) || (name.Trim().Equals(String.Empty)))
                    name = _providers[i].ProviderName;
                item.Text = name;
                item.Tag = _providers[i].ProviderName;
                lvProviders.Items.Add(item);
            }
        }
        /// <summary>
        /// Counts views that are OLAP tables, are not supplemental tables and are not read-only.
        /// For example, two editable tables plus one read-only table give 2.
        /// </summary>
        private int getDTECount()
        {
            int count = 0;
            foreach (Com.Garretra.Quasator.OfficeIntegration.View.View view in _book.views)
            {
                if (view is OlapTable && !(view is SupplementalTable) && !((OlapTable)view).readOnly)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Picks the first view that passes the same test as getDTECount. It is only called when
        /// that count is 1, so exactly one table matches.
        /// </summary>
        private void setNextStepAsDetail(String NextStep)
        {
            foreach (Com.Garretra.Quasator.OfficeIntegration.View.View view in _book.views)
            {
                if (view is OlapTable && !(view is SupplementalTable))
                {
                    OlapTable ot = (OlapTable)view;
                    if (!ot.readOnly)
                    {
                        _sourceTable = ot;
                        break;
                    }
                }
            }

            // Passes the current provider, which is still null when this runs from ShowStep.
            Wizard.AddStep(NextStep, new SupplementalTableDetailStep(_sourceTable, _supplementalDataProviderInterface, false));
        }

        /// <summary>
        /// Implements the Finish button behavior and starts the processing
        /// required to create a supplemental view.
        /// </summary>
        protected override void OnFinish()
        {
            ((SupplementalTableWizard)Wizard).OnFinish();
        }

        /// <summary>
        /// Respond when a different provider item is selected
        /// </summary>
        private void lvProviders_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // If no provider is selected disable the next button
            if (lvProviders.SelectedItems.Count <= 0)
            {
                // With nothing selected, Next and Finish are disabled, and closing the wizard asks
                // for confirmation when it is not finished.
                Wizard.NextEnabled = false;
                Wizard.AllowClose = AllowClose.AskIfNotFinish;
                Wizard.disableFinishButton();
            }
            else
            {
                Wizard.NextEnabled = true;
            }
            if (lvProviders.SelectedItems.Count > 0)
                _selectedProvider = (String)lvProviders.SelectedItems[0].Tag;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = SupplementalTableWizard.ResMgr.GetString("xmlFilter");
            openFileDialog.DefaultExt = SupplementalTableWizard.ResMgr.GetString("xmlExtension");
            openFileDialog.Multiselect = false;
            openFileDialog.Title = SupplementalTableWizard.ResMgr.GetString(Constants.SuppTableProviderAddBtnText);

            DialogResult result = openFileDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                // Drops the cached config of the previously used file before the newly chosen file
                // is loaded.
                if (_suppConfigFile != null)
                {
                    SupplementalDataProviderConfig.clearCachedInstance(_suppConfigFile);
                }
                _suppConfigFile = openFileDialog.FileName;
                try
                {
                    _config = SupplementalDataProviderConfig.getInstance(_suppConfigFile);
                    _providers = _config.SupplementalProviders;
                    // The book remembers the new file only after the config and its provider list
                    // have loaded.
                    _book.supplementalProviderConfigFileLocation = _suppConfigFile;
                    if (_providers != null)
                        addProviders();
                }
                catch (System.Exception ex)
                {
                    // Any load failure is traced at Info level and shown to the user in an error
                    // box.
                    String msg = SupplementalTableWizard.ResMgr.GetString("ProviderSelectionError");
                    Global.TraceException(ex, msg, Global.DebugMessageLevel.Info);
                    AppMessageBox.Show(msg, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } else { 
                // On CANCEL, show wizard
                Wizard.Visible = true;
            }

            // Activate NEXT whenever a provider is selected
            if (lvProviders.SelectedItems.Count > 0)
                Wizard.NextEnabled = true;
        }

        /// <summary>
        /// Return the provider 
        /// </summary>
        public String getProvider()
        {
            // Null until a validation with a selected item has run.
            return _supplementalDataProviderCode;
        }

        private void createNextStep()
        {
            // More than one editable table routes to the table selection step, and exactly one
            // routes straight to the detail step. With zero tables, no step is added and NextStep
            // keeps its earlier value.
            int count = getDTECount();

            // If two or more DTEs then provide a view selection
            // list otherwise continue on to the detail step.
            if (count > 1)
            {
                NextStep = Constants.SuppTableSelectionStep;
                Wizard.AddStep(NextStep, new SupplementalTableSelectionStep(_book, _supplementalDataProviderInterface));
            }
            if (count == 1)
            {
                NextStep = Constants.SuppTableDetailStep;
                setNextStepAsDetail(NextStep);
            }
        }

        /// <summary>
        /// Respond to step validation
        /// </summary>
        private void SupplementalProviderSelectionStep_ValidateStep(Object sender, CancelEventArgs e)
        {
            // With no selection, no provider is created, but the next step is still rebuilt below.
            if (lvProviders.SelectedItems.Count > 0)
            {
                _selectedProvider = (String)lvProviders.SelectedItems[0].Tag;
                _supplementalDataProviderCode = _selectedProvider;
                ((SupplementalTableWizard)Wizard).supplementalDataProviderCode = _supplementalDataProviderCode;
                SupplementalTableWizard stWizard = (SupplementalTableWizard)Wizard;
                try
                {
                    // Creates the provider for the selected code and asks for its status with the
                    // user environment's locale token. A failure in either call lands in the catch
                    // block.
                    _supplementalDataProviderInterface = _book.createSupplementalDataProvider(_selectedProvider, _applicationExcel);
                    SupplementalDataUserEnvironment sdue = stWizard.getSupplementalDataUserEnvironment();
                    _supplementalDataProviderInterface.getStatus(sdue.localeToken);

                }
                catch (Exception e2)
                {
                    String str = "Exception in creating provider: " + e2.Message;

                    String usrMsg = SupplementalTableWizard.ResMgr.GetString("SuppProviderCreationException");
                    usrMsg = String.Format(usrMsg, e2.Message);

                    Global.TraceException(e2, str, Global.DebugMessageLevel.Info);
                    Global.TraceException(e2, usrMsg, Global.DebugMessageLevel.Info);
                    AppMessageBox.Show(usrMsg, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Cancelling the validation keeps the wizard on this step, and the early
                    // return skips rebuilding the next step.
                    e.Cancel = true;
                    return; //do not create next step.
                }
            }
            // Rebuilt here so that the registered next step receives the provider created just
            // above.
            createNextStep();
        }


    }
}
