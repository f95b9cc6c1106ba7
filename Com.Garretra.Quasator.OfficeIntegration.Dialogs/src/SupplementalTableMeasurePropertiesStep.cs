/*
 * A wizard step shows one grid row per source measure member whose getIsFM() is false, and lets
 * the user set a prompt flag, an edit rule and a column operation for each. On first show the rows
 * are built from the constructor's members with default values. Calling setFMMeasureInfo and then
 * setDGViewProperties instead restores earlier choices keyed by member code. Combo cells hold
 * localized strings, which saveMemberProperties maps back to enum values by list position and
 * writes into the member objects and a code-keyed info dictionary. Validating the step saves and,
 * if that succeeds, adds the accounts step or the config step to the wizard with those members and
 * that dictionary.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using QUASATORWizards;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class SupplementalTableMeasurePropertiesStep : BaseStep
    {
        private OlapTable _sourceTable;
        public OlapTable sourceTable
        {
            get { return _sourceTable; }
            set { _sourceTable = value; }
        }

        private SupplementalDataProviderInterface _supplementalDataProviderInterface;

        private Hierarchy _detailSourceHierarchy;

        public Hierarchy detailSourceHierarchy
        {
            get
            { return _detailSourceHierarchy; }
            set
            { _detailSourceHierarchy = value; }
        }
        private Hierarchy _measureSourceHierarchy;

        public Hierarchy measureSourceHierarchy
        {
            get
            { return _measureSourceHierarchy; }
            set
            { _measureSourceHierarchy = value; }
        }

        private Query _sourceQuery;

        public Query sourceQuery
        {
            set
            {
                _sourceQuery = value;
            }
            get
            {
                return _sourceQuery;
            }
        }

        public SupplementalDataProviderInterface supplementalDataProviderInterface
        {
            get
            {
                return _supplementalDataProviderInterface;
            }
            set
            {
                _supplementalDataProviderInterface = value;
            }
        }


        /// <summary>
        /// The full member list from the constructor, including members whose getIsFM() is true;
        /// saveMemberProperties writes edited members back into it by code, and it is handed to the
        /// next step.
        /// </summary>
        private SupplementalDataMeasureMember[] _sourceMeasureMembers;
        private SupplementalDataModelEnvironment _sdme;

        public SupplementalDataModelEnvironment sdme
        {
            get { return _sdme; }
            set { _sdme = value; }
        }
        private SupplementalDataUserEnvironment _sdue;

        public SupplementalDataUserEnvironment sdue
        {
            get { return _sdue; }
            set { _sdue = value; }
        }

        /// <summary>
        /// Display mode for member captions; it starts as Name and is replaced by the measure
        /// hierarchy's mode in setProviderMeasures.
        /// </summary>
        private MetaDataEntity.DisplayMode _mode;
        public MetaDataEntity.DisplayMode Mode
        {
            get { return _mode; }
        }



        /// <summary>
        /// Per-member settings keyed by member code; filled by setFMMeasureInfo or
        /// saveMemberProperties and read by setDGViewProperties and the next step.
        /// </summary>
        private Dictionary<string, FMMeasureMemberInfo> _dictFMMemInfo = new Dictionary<string, FMMeasureMemberInfo>();
        /// <summary>
        /// Localized edit-rule texts in the same order as _editRuleEnumNames, so a text's index is
        /// also the index of its enum name.
        /// </summary>
        private List<string> _editRuleList = new List<string>();
        private string[] _editRuleEnumNames = Enum.GetNames(typeof(SupplementalDataMeasureEditRule));
        /// <summary>
        /// Localized column-operation texts in the same order as _colOpRuleEnumNames, kept for the
        /// same index-based reverse lookup.
        /// </summary>
        private List<string> _colOpList = new List<string>();
        private string[] _colOpRuleEnumNames = Enum.GetNames(typeof(SupplementalDataMeasureColumnOperation));
        /// <summary>
        /// Chooses the next step: true leads to the accounts step, false to the config step.
        /// </summary>
        public bool nextStepIsAccount;
        /// <summary>
        /// Members shown in the grid: the chosen source list minus members whose getIsFM() is true.
        /// </summary>
        private SupplementalDataMeasureMember[] _providerMeasureMembers;
        private Member[] _accMems;

        /// <summary>
        /// Grid column positions looked up by setColumnIndices at construction; being static, they
        /// are shared by all instances and hold the values from the most recent construction.
        /// </summary>
        private static int MEMCOLUMNINDEX;
        private static int VALUETYPECOLUMNINDEX;
        private static int PROMPTCOLUMNINDEX;
        private static int EDITRULECOLUMNINDEX;
        private static int COLOPCOLUMNINDEX;

        public SupplementalTableMeasurePropertiesStep(OlapTable sourceTable,
            SupplementalDataProviderInterface supplementalDataProviderInterface,
            Hierarchy detailSourceHierarchy,
            Hierarchy measureSourceHierarchy,
            bool bNextAccount,
            SupplementalDataMeasureMember[] sourceMeasureMems,
            Member[] accMems,
            SupplementalDataModelEnvironment sdme,
            SupplementalDataUserEnvironment sdue)
        {
            this._sourceTable = sourceTable;
            this._supplementalDataProviderInterface = supplementalDataProviderInterface;
            // sourceTable must not be null here; the query read now is later used to find the
            // measure hierarchy's display mode.
            this._sourceQuery = _sourceTable.getQuery();
            this._detailSourceHierarchy = detailSourceHierarchy;
            this._measureSourceHierarchy = measureSourceHierarchy;
            this._sourceMeasureMembers = sourceMeasureMems;
            this._accMems = accMems;
            this._sdme = sdme;
            this._sdue = sdue;
            this.nextStepIsAccount = bNextAccount;
            this._mode = MetaDataEntity.DisplayMode.Name;
            // InitializeComponent must run first, because setColumnIndices and
            // setColumnDataSources read the grid columns it creates.
            InitializeComponent();
            setColumnIndices();
            setColumnDataSources();
        }
        public SupplementalTableMeasurePropertiesStep()
        {
            _sourceTable = null;
            _sourceQuery = null;
            _detailSourceHierarchy = null;
            _measureSourceHierarchy = null;
            _providerMeasureMembers = null;
            this._mode = MetaDataEntity.DisplayMode.Name;
            InitializeComponent();
            setColumnIndices();
            setColumnDataSources();
        }

        /// <summary>
        /// Records each column's position in the grid and copies the header texts of the three
        /// editable columns into the public header fields.
        /// </summary>
        private void setColumnIndices()
        {
            MEMCOLUMNINDEX = dgvMembers.Columns.IndexOf(clMembers);
            VALUETYPECOLUMNINDEX = dgvMembers.Columns.IndexOf(clValueType);
            PROMPTCOLUMNINDEX = dgvMembers.Columns.IndexOf(clPromptForNewDetails);
            EDITRULECOLUMNINDEX = dgvMembers.Columns.IndexOf(clEditRule);
            COLOPCOLUMNINDEX = dgvMembers.Columns.IndexOf(clColumnOperation);
            promptHeader = dgvMembers.Columns[PROMPTCOLUMNINDEX].HeaderText;
            editRuleHeader = dgvMembers.Columns[EDITRULECOLUMNINDEX].HeaderText;
            colopHeader = dgvMembers.Columns[COLOPCOLUMNINDEX].HeaderText;
        }

        /// <summary>
        /// Builds the combo choices by looking up a localized text for each enum name, e.g. key
        /// EditRule_Always for the Always member, keeping list order equal to enum-name order so a
        /// chosen text maps back by index.
        /// </summary>
        private void setColumnDataSources()
        {
            foreach (string enumName in _editRuleEnumNames)
            {
                string localizedString = SupplementalTableWizard.ResMgr.GetString("EditRule_" + enumName);
                _editRuleList.Add(localizedString);
            }
            // The combo columns get array copies as data sources; the lists themselves stay for
            // the IndexOf lookups in saveMemberProperties.
            string[] editSource = new string[_editRuleList.Count];
            _editRuleList.CopyTo(editSource);

            foreach (string enumName in _colOpRuleEnumNames)
            {
                string localizedString = SupplementalTableWizard.ResMgr.GetString("ColumnOperation_" + enumName);
                _colOpList.Add(localizedString);
            }
            string[] colOpDataSource = new string[_colOpList.Count];
            _colOpList.CopyTo(colOpDataSource);
            ((DataGridViewComboBoxColumn)(dgvMembers.Columns[EDITRULECOLUMNINDEX])).DataSource = editSource;
            ((DataGridViewComboBoxColumn)(dgvMembers.Columns[COLOPCOLUMNINDEX])).DataSource = colOpDataSource;
        }

        /// <summary>
        /// Runs each time the step is shown: it sets the titles, the back and next targets and the
        /// help topic.
        /// </summary>
        private void SupplementalTableMeasurePropertiesStep_ShowStep(object sender, EventArgs e)
        {
            this.Wizard.Title = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardMeasurePropertiesStepTitle");
            this.Wizard.Title2 = SupplementalTableWizard.ResMgr.GetString("FMSSuppTableWizardMeasurePropertiesStepTitle2");
            this.PreviousStep = Constants.SuppTableMeasureMemsStep;
            if (!this.nextStepIsAccount)
            {
                this.NextStep = Constants.SuppTableConfigStep;
            }
            else
            {
                NextStep = Constants.SuppTableAccStep;
            }

            this.Wizard.BackEnabled = true;
            this.helpDisplayTopic = Constants.HelpTopic_WizSuppMeasureBehavior;
            // Rows are built only when the grid is empty, so returning to this step keeps the
            // user's edits; the first build uses the constructor's members with default values.
            if (dgvMembers.Rows.Count <= 0)
            {
                setProviderMeasures(null);
                populateDGView(true);
            }
        }

        protected override void OnFinish()
        {
            ((SupplementalTableWizard)this.Wizard).OnFinish();
        }

        /// <summary>
        /// Uses the given members, or the constructor's list when the argument is null, drops those
        /// whose getIsFM() is true and keeps the rest for the grid. It also takes the display mode
        /// from the query's measure hierarchy.
        /// </summary>
        public void setProviderMeasures(SupplementalDataMeasureMember[] newSddms)
        {
            QueryHierarchy queryHier = this._sourceQuery.getQueryHierarchy(this._measureSourceHierarchy.dimensionTypeId);
            this._mode = queryHier.displayModeEnum;
            SupplementalDataMeasureMember[] tempMemArray;
            if (newSddms != null)
            {
                tempMemArray = newSddms;
            }
            else
            {
                tempMemArray = this._sourceMeasureMembers;
            }
            List<SupplementalDataMeasureMember> tempList = new List<SupplementalDataMeasureMember>(tempMemArray.Length);
            foreach (SupplementalDataMeasureMember sdm in tempMemArray)
            {
                if (!sdm.getIsFM())
                {
                    tempList.Add(sdm);
                }
            }
            this._providerMeasureMembers = new SupplementalDataMeasureMember[tempList.Count];
            this._providerMeasureMembers = tempList.ToArray();
        }

        /// <summary>
        /// Rebuilds one row per provider member, putting the member object in the row Tag and
        /// showing its caption and localized value-type text. setProviderMeasures must have run
        /// first; defaultProperties then fills the editable cells with defaults.
        /// </summary>
        private void populateDGView(bool defaultProperties)
        {
            dgvMembers.Rows.Clear();
            foreach (SupplementalDataMeasureMember sdm in this._providerMeasureMembers)
            {
                int rowIdx = dgvMembers.Rows.Add();
                dgvMembers.Rows[rowIdx].Tag = sdm;
                dgvMembers.Rows[rowIdx].Cells[MEMCOLUMNINDEX].Value = sdm.getDisplayString(sdm, _mode);
                dgvMembers.Rows[rowIdx].Cells[VALUETYPECOLUMNINDEX].Value = SupplementalTableWizard.ResMgr.GetString("ValueType_" + Enum.GetName(typeof(SupplementalDataMeasureValueType), sdm.valueType));
            }
            if (defaultProperties)
            {
                setDGViewDefaultProperties();
            }
            dgvMembers.ClearSelection();
            return;
        }
        /// <summary>
        /// Applies setDefaultValues to every row, reading each row's value type from the member in
        /// its Tag.
        /// </summary>
        private void setDGViewDefaultProperties()
        {
            for (int i = 0; i < dgvMembers.Rows.Count; i++)
            {
                SupplementalDataMeasureMember sdm = (SupplementalDataMeasureMember)dgvMembers.Rows[i].Tag;
                setDefaultValues(i, sdm.valueType);

            }
            dgvMembers.ClearSelection();
            return;
        }
        /// <summary>
        /// Restores the grid from _dictFMMemInfo: rows whose member code has an entry get its
        /// stored prompt, edit rule and column operation, and the other rows get defaults. When
        /// there is no stored info, it builds a default grid instead.
        /// </summary>
        public void setDGViewProperties()
        {
            if (_dictFMMemInfo != null && _dictFMMemInfo.Count > 0)
            {
                populateDGView(false);
                for (int i = 0; i < dgvMembers.Rows.Count; i++)
                {
                    SupplementalDataMeasureMember sdm = (SupplementalDataMeasureMember)dgvMembers.Rows[i].Tag;
                    if (_dictFMMemInfo.ContainsKey(sdm.code))
                    {
                        FMMeasureMemberInfo fmmi = _dictFMMemInfo[sdm.code];
                        dgvMembers.Rows[i].Cells[PROMPTCOLUMNINDEX].Value = fmmi.promptForNewDetails;
                        dgvMembers.Rows[i].Cells[EDITRULECOLUMNINDEX].Value = SupplementalTableWizard.ResMgr.GetString("EditRule_" + Enum.GetName(typeof(SupplementalDataMeasureEditRule), fmmi.editRuleEnum));
                        dgvMembers.Rows[i].Cells[COLOPCOLUMNINDEX].Value = SupplementalTableWizard.ResMgr.GetString("ColumnOperation_" + Enum.GetName(typeof(SupplementalDataMeasureColumnOperation), fmmi.colOperationEnum));
                        // Only Number and Integer measures may change the column operation; other
                        // types keep the stored one read-only.
                        if ((sdm.valueType != (int)SupplementalDataMeasureValueType.Number)
                             &&
                            (sdm.valueType != (int)SupplementalDataMeasureValueType.Integer))
                        {
                            dgvMembers.Rows[i].Cells[COLOPCOLUMNINDEX].ReadOnly = true;
                        }
                    }
                    else
                    {
                        // Members with no stored entry get the same defaults as a fresh grid,
                        // including the read-only column operation for non-numeric types.
                        setDefaultValues(i, sdm.valueType);
                    }
                }
            }
            else
            { //init
                populateDGView(true);
            }
            return;
        }
        /// <summary>
        /// Defaults are unchecked prompt and Always. Number and Integer get Total; every other
        /// type gets None, locked read-only.
        /// </summary>
        private void setDefaultValues(int rowIdx, int valueType)
        {
            // A null check-box value reads as unchecked, and saveMemberProperties turns a null
            // value into false.
            dgvMembers.Rows[rowIdx].Cells[PROMPTCOLUMNINDEX].Value = null; //set it unchecked
            dgvMembers.Rows[rowIdx].Cells[EDITRULECOLUMNINDEX].Value = SupplementalTableWizard.ResMgr.GetString("EditRule_" + Enum.GetName(typeof(SupplementalDataMeasureEditRule), SupplementalDataMeasureEditRule.Always));
            if ((valueType == (int)SupplementalDataMeasureValueType.Number)
                     ||
                (valueType == (int)SupplementalDataMeasureValueType.Integer))
            {
                dgvMembers.Rows[rowIdx].Cells[COLOPCOLUMNINDEX].Value = SupplementalTableWizard.ResMgr.GetString("ColumnOperation_" + Enum.GetName(typeof(SupplementalDataMeasureColumnOperation), SupplementalDataMeasureColumnOperation.Total));
            }
            else
            {
                dgvMembers.Rows[rowIdx].Cells[COLOPCOLUMNINDEX].Value = SupplementalTableWizard.ResMgr.GetString("ColumnOperation_" + Enum.GetName(typeof(SupplementalDataMeasureColumnOperation), SupplementalDataMeasureColumnOperation.None));
                dgvMembers.Rows[rowIdx].Cells[COLOPCOLUMNINDEX].ReadOnly = true;
            }

        }

        /// <summary>
        /// Reads every row back into its member and into a new _dictFMMemInfo keyed by code, then
        /// writes the edited members into _sourceMeasureMembers. It returns false at the first row
        /// lacking an edit rule or column operation; earlier rows are already saved and later codes
        /// keep an empty info object. A code repeated among the provider members makes
        /// Dictionary.Add throw.
        /// </summary>
        public bool saveMemberProperties()
        {
            Dictionary<string, SupplementalDataMeasureMember> dictSourceMeasures = new Dictionary<string, SupplementalDataMeasureMember>();
            _dictFMMemInfo = new Dictionary<string, FMMeasureMemberInfo>();
            foreach (SupplementalDataMeasureMember sddm in _providerMeasureMembers)
            {
                dictSourceMeasures.Add(sddm.code, sddm);
                _dictFMMemInfo.Add(sddm.code, new FMMeasureMemberInfo());
            }

            for (int i = 0; i < dgvMembers.Rows.Count; i++)
            {
                SupplementalDataMeasureMember sdm = (SupplementalDataMeasureMember)dgvMembers.Rows[i].Tag;
                object tboolean = dgvMembers.Rows[i].Cells[PROMPTCOLUMNINDEX].Value;
                if (tboolean == null)
                {
                    tboolean = false;
                }
                object temp = dgvMembers.Rows[i].Cells[EDITRULECOLUMNINDEX].Value;
                if (temp == null)
                {
                    return false;
                }
                // Maps the localized text back to an enum: its index in _editRuleList picks the
                // enum name at the same index. For example, the text for EditRule_Always yields
                // Always, which Enum.Parse turns into its int value.
                string editRuleString = _editRuleEnumNames[_editRuleList.IndexOf((string)temp)];
                int editRuleIndex = (int)Enum.Parse(typeof(SupplementalDataMeasureEditRule), editRuleString);

                object temp1 = dgvMembers.Rows[i].Cells[COLOPCOLUMNINDEX].Value;
                if (temp1 == null)
                {
                    return false;
                }
                // The column operation is mapped back the same way, through _colOpList and
                // _colOpRuleEnumNames.
                string colOpString = _colOpRuleEnumNames[_colOpList.IndexOf((string)temp1)];
                int colOpIndex = (int)Enum.Parse(typeof(SupplementalDataMeasureColumnOperation), colOpString);

                // The row Tag holds the same object as _providerMeasureMembers, so setting its
                // fields also changes the member stored in dictSourceMeasures.
                if (dictSourceMeasures.ContainsKey(sdm.code))
                {
                    sdm.editRule = editRuleIndex;
                    sdm.columnOperation = colOpIndex;
                    dictSourceMeasures[sdm.code] = sdm;
                    FMMeasureMemberInfo fmmi = new FMMeasureMemberInfo(sdm.code, colOpString, editRuleString, false, (bool)tboolean);
                    _dictFMMemInfo[sdm.code] = fmmi;
                }
            }

            // Replaces each source member whose getIsFM() is false with the dictionary entry of
            // the same code; the other members and the order stay unchanged.
            if (this._sourceMeasureMembers != null)
            {
                for (int i = 0; i < _sourceMeasureMembers.Length; i++)
                {
                    SupplementalDataMeasureMember sourceSddm = _sourceMeasureMembers[i];
                    if (!sourceSddm.getIsFM())
                    {
                        string memCode = sourceSddm.code;
                        if (dictSourceMeasures.ContainsKey(memCode))
                        {
                            _sourceMeasureMembers[i] = dictSourceMeasures[memCode];
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Adds the next wizard step, built from this step's table, hierarchies, updated members
        /// and info dictionary; nextStepIsAccount picks the same target that ShowStep set as
        /// NextStep.
        /// </summary>
        private void createNextStep()
        {
            bool nextStepIsAccounts = true;
            if (nextStepIsAccount)
            {
                this.Wizard.AddStep(Constants.SuppTableAccStep, new SupplementalTableAccountsStep(this._sourceTable, this._detailSourceHierarchy, this._measureSourceHierarchy,
                                           this._sourceMeasureMembers, true, nextStepIsAccounts, this._dictFMMemInfo, SupplementalDetailsScope.Formset));
            }
            else
            {
                this.Wizard.AddStep(Constants.SuppTableConfigStep, new SupplementalTableConfigStep(this._sourceTable, this._detailSourceHierarchy, this._measureSourceHierarchy,
                     this._sourceMeasureMembers, null, nextStepIsAccount, true, this._dictFMMemInfo));
            }

        }
        /// <summary>
        /// On leaving the step, saves the grid and builds the next step only if saving succeeded.
        /// </summary>
        private void SupplementalTableMeasurePropertiesStep_ValidateStep(object sender, CancelEventArgs e)
        {
            if (saveMemberProperties())
            {
                createNextStep();
            }
        }

        /// <summary>
        /// Replaces the stored info with one entry per bundle keyed by code; null keeps the current
        /// dictionary, and a repeated code makes Dictionary.Add throw. Call setDGViewProperties
        /// afterwards to show the info.
        /// </summary>
        public void setFMMeasureInfo(List<FMMeasureMemberInfo> listFMMeasureInfoBundles)
        {
            if (listFMMeasureInfoBundles == null)
            {
                return;
            }
            _dictFMMemInfo = new Dictionary<string, FMMeasureMemberInfo>(listFMMeasureInfoBundles.Count);
            foreach (FMMeasureMemberInfo fmmib in listFMMeasureInfoBundles)
            {
                _dictFMMemInfo.Add(fmmib.code, fmmib);
            }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by the caller affect
        /// this step.
        /// </summary>
        public Dictionary<string, FMMeasureMemberInfo> getFMMeasureInfo()
        {
            return _dictFMMemInfo;
        }

        /// <summary>
        /// Header texts of the prompt, edit-rule and column-operation columns, filled by
        /// setColumnIndices.
        /// </summary>
        public string promptHeader;
        public string editRuleHeader;
        public string colopHeader;

        /// <summary>
        /// Setting ThrowException to false stops the grid from raising an exception when a cell
        /// value fails, such as a combo value that is not in its data source.
        /// </summary>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs anError)
        {
            anError.ThrowException = false;
        }
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Grid with one row per provider member; its columns, in order, are the member caption,
        /// the value type (both read-only), the prompt check box, the edit-rule combo and the
        /// column-operation combo.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvMembers;
        private DataGridViewTextBoxColumn clMembers;
        private DataGridViewTextBoxColumn clValueType;
        private DataGridViewCheckBoxColumn clPromptForNewDetails;
        private DataGridViewComboBoxColumn clEditRule;
        private DataGridViewComboBoxColumn clColumnOperation;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupplementalTableMeasurePropertiesStep));
            this.dgvMembers = new System.Windows.Forms.DataGridView();
            this.clMembers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clValueType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clPromptForNewDetails = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clEditRule = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.clColumnOperation = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMembers)).BeginInit();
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
            this.ilMemberDimensions.Images.SetKeyName(13, "AccountAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(14, "SourceAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(15, "AnalysisAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(16, "CurrencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(17, "OrgAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(18, "TimeAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(19, "TraderAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(20, "FrequencyAttributeDimension.gif");
            this.ilMemberDimensions.Images.SetKeyName(21, "CustomAttributeDimension.gif");
            // 
            // dgvMembers
            // 
            this.dgvMembers.AllowUserToAddRows = false;
            this.dgvMembers.AllowUserToDeleteRows = false;
            this.dgvMembers.AllowUserToResizeRows = false;
            this.dgvMembers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMembers.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvMembers.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvMembers.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            this.dgvMembers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMembers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clMembers,
            this.clValueType,
            this.clPromptForNewDetails,
            this.clEditRule,
            this.clColumnOperation});
            resources.ApplyResources(this.dgvMembers, "dgvMembers");
            this.dgvMembers.MultiSelect = false;
            this.dgvMembers.Name = "dgvMembers";
            this.dgvMembers.RowHeadersVisible = false;
            this.dgvMembers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvMembers.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            // 
            // clMembers
            // 
            this.clMembers.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clMembers.FillWeight = 200F;
            this.clMembers.Frozen = true;
            resources.ApplyResources(this.clMembers, "clMembers");
            this.clMembers.Name = "clMembers";
            this.clMembers.ReadOnly = true;
            // 
            // clValueType
            // 
            this.clValueType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clValueType.Frozen = true;
            resources.ApplyResources(this.clValueType, "clValueType");
            this.clValueType.Name = "clValueType";
            this.clValueType.ReadOnly = true;
            // 
            // clPromptForNewDetails
            // 
            this.clPromptForNewDetails.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.clPromptForNewDetails, "clPromptForNewDetails");
            this.clPromptForNewDetails.Name = "clPromptForNewDetails";
            // 
            // clEditRule
            // 
            this.clEditRule.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clEditRule.FillWeight = 300F;
            resources.ApplyResources(this.clEditRule, "clEditRule");
            this.clEditRule.Name = "clEditRule";
            // 
            // clColumnOperation
            // 
            this.clColumnOperation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clColumnOperation.FillWeight = 300F;
            resources.ApplyResources(this.clColumnOperation, "clColumnOperation");
            this.clColumnOperation.Name = "clColumnOperation";
            // 
            // SupplementalTableMeasurePropertiesStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.dgvMembers);
            this.MinimumSize = new System.Drawing.Size(700, 300);
            this.Name = "SupplementalTableMeasurePropertiesStep";
            resources.ApplyResources(this, "$this");
            this.ShowStep += new System.EventHandler(this.SupplementalTableMeasurePropertiesStep_ShowStep);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.SupplementalTableMeasurePropertiesStep_ValidateStep);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMembers)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
