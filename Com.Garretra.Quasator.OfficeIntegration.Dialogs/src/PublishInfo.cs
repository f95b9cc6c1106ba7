/*
 * Holds the settings for one publish run and checks them before it starts. A PublishInfo is either
 * filled through its properties or built from a BatchPublish definition. The batch constructor
 * maps report type and format to a publish variant and builds a PublishDistribution for the shared
 * target and for each separately published member. It then matches the configured hierarchies to
 * the slicers of the tables in the report range. Each PublishDistribution records one destination
 * (local folder, document manager or email) and appends the variant's file extension when it is
 * constructed, while validate() on PublishInfo calls validate() on the distributions it will use
 * and checks that every configured hierarchy kept some members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Publish settings plus the static email helpers that PublishDistribution.validate() relies
    /// on.
    /// </summary>
    public class PublishInfo
    {
        /// <summary>
        /// Set from the batch constructor's arguments and reused by Clone. When the list passed to
        /// that constructor is empty, every output file must have a destination.
        /// </summary>
        public ArrayList _tableControllersInReportRange = new ArrayList();
        /// <summary>
        /// Walked in order by getHierarchyAndMembers. The first table whose query has slicers
        /// supplies the hierarchy-to-member map and becomes the source table.
        /// </summary>
        public ArrayList _tablesInReportRange = new ArrayList();

        /// <summary>
        /// One publish destination, and saveLocation picks which fields matter. Local needs path
        /// and name, docManager also needs parentFolderId, and email needs smtpAddress, a recipient
        /// list and an attachment name. Constructors fill the fields and append the extension;
        /// validate() is the later check.
        /// </summary>
        public class PublishDistribution
        {
            /// <summary>
            /// Resource lookups for the localized messages of the ArgumentExceptions thrown by the
            /// constructor that reads a Distribution.
            /// </summary>
            private System.Resources.ResourceManager _rmT;

            private Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo.SaveLocation _saveLocation;
            /// <summary>
            /// Chooses the branch taken in validate(). All four constructors set it; the enum's
            /// default is local because local is its first member.
            /// </summary>
            public SaveLocation saveLocation
            {
                get { return _saveLocation; }
                set { _saveLocation = value; }
            }
            private string _fileName;
            public string fileName
            {
                get { return _fileName; }
                set { _fileName = value; }
            }
            private string _filePath;
            public string filePath
            {
                get { return _filePath; }
                set { _filePath = value; }
            }
            private string _description;
            public string description
            {
                get { return _description; }
                set { _description = value; }
            }
            private string _emailFrom;
            public string emailFrom
            {
                get { return _emailFrom; }
                set { _emailFrom = value; }
            }
            private string[] _emailTo;
            /// <summary>
            /// Recipient list. validate() requires a non-empty array whose every entry passes
            /// isValidEmail.
            /// </summary>
            public string[] emailTo
            {
                get { return _emailTo; }
                set { _emailTo = value; }
            }
            private string _emailSubject;
            public string emailSubject
            {
                get { return _emailSubject; }
                set { _emailSubject = value; }
            }
            private string _emailBody;
            public string emailBody
            {
                get { return _emailBody; }
                set { _emailBody = value; }
            }
            private string _smtpAddress;
            public string smtpAddress
            {
                get { return _smtpAddress; }
                set { _smtpAddress = value; }
            }
            private string _contentType;
            public string contentType
            {
                get { return _contentType; }
                set { _contentType = value; }
            }
            private string _parentFolderId;
            /// <summary>
            /// Checked only for docManager destinations.
            /// </summary>
            public string parentFolderId
            {
                get { return _parentFolderId; }
                set { _parentFolderId = value; }
            }

            /// <summary>
            /// Ensure All required information is set. Return false if not.
            /// </summary>
            /// <returns></returns>
            public bool validate()
            {
                // There is no default branch, so a value outside the three named members falls
                // through and the method returns true.
                switch (saveLocation)
                {
                    // The document manager needs path, name and folder id; contentType and
                    // description are not checked.
                    case SaveLocation.docManager:
                        if (String.IsNullOrEmpty(_filePath))
                        {
                            Global.DebugMessage("PublishDistribution validate filePath is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        if (String.IsNullOrEmpty(_fileName))
                        {
                            Global.DebugMessage("PublishDistribution validate fileName is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        if (String.IsNullOrEmpty(_parentFolderId))
                        {
                            Global.DebugMessage("PublishDistribution validate parentFolderId is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        break;
                    // A local save needs only path and name.
                    case SaveLocation.local:
                        if (String.IsNullOrEmpty(_filePath))
                        {
                            Global.DebugMessage("PublishDistribution validate filePath is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        if (String.IsNullOrEmpty(_fileName))
                        {
                            Global.DebugMessage("PublishDistribution validate fileName is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        break;
                    // Checks run in this order, so the first missing field decides the logged
                    // message. emailFrom, subject and body may be empty.
                    case SaveLocation.email:
                        if (String.IsNullOrEmpty(_smtpAddress))
                        {
                            Global.DebugMessage("PublishDistribution validate smtpAddress is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        if (_emailTo == null || _emailTo.Length == 0)
                        {
                            Global.DebugMessage("PublishDistribution validate emailTo is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        // An empty first address gets its own message before the whole list is
                        // checked.
                        if (String.IsNullOrEmpty(_emailTo[0]))
                        {
                            Global.DebugMessage("PublishDistribution validate emailTo[0] is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        // Every entry must pass isValidEmail, so one bad address in a list of
                        // several rejects the whole distribution.
                        if (!Com.Garretra.Quasator.OfficeIntegration.Dialogs.PublishInfo.isValidEmailArray(_emailTo))
                        {
                            Global.DebugMessage("PublishDistribution validate emailTo is not valid email addresses", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        if (String.IsNullOrEmpty(_fileName))
                        {
                            Global.DebugMessage("PublishDistribution validate fileName is null or empty", Global.DebugMessageLevel.Error);
                            return false;
                        }
                        break;
                }
                return true;
            }

            /// <summary>
            /// Builds the destination from a configuration Distribution, and the runtime type of
            /// its Item chooses the branch. Unlike the other constructors it rejects incomplete
            /// entries at once with a localized ArgumentException. Callers in this file catch that
            /// exception and then log and rethrow it or wrap it.
            /// </summary>
            public PublishDistribution(Distribution distribution, QUASATORWizards.PublishVariant publishVariant)
            {
                _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);

                if (distribution.Item == null)
                {
                    throw new ArgumentException(_rmT.GetString("DistributionTypeNull"));
                }
                // Only the recipient list is checked here; the SMTP server and the address formats
                // are left to validate().
                if (distribution.Item is DistributionEmail)
                {
                    DistributionEmail emailDist = (DistributionEmail)distribution.Item;
                    _emailTo = emailDist.Address;
                    _emailFrom = emailDist.fromAddress;
                    _emailSubject = emailDist.title;
                    _fileName = emailDist.attachedFileName;
                    _smtpAddress = emailDist.smtpAddress;
                    _emailBody = emailDist.text;
                    if (emailTo == null || emailTo.Length == 0 || String.IsNullOrEmpty(emailTo[0]))
                    {
                        throw new ArgumentException(_rmT.GetString("PublishEmailToInvalidConfiguration"));
                    }
                    saveLocation = SaveLocation.email;
                }
                else if (distribution.Item is DistributionLocalFolder)
                {
                    DistributionLocalFolder localFolder = (DistributionLocalFolder)distribution.Item;
                    _fileName = localFolder.fileName;
                    _filePath = localFolder.filePath;
                    // Path and name must both be present. The extension is added only after this
                    // check passes.
                    if (String.IsNullOrEmpty(fileName) || String.IsNullOrEmpty(filePath))
                    {
                        throw new ArgumentException(_rmT.GetString("FileDistributionInvalid"));
                    }
                    saveLocation = SaveLocation.local;
                }
                else if (distribution.Item is DistributionPortal)
                {
                    // The portal branch does not check parentFolderID here, so a missing folder id
                    // only shows up in validate().
                    DistributionPortal portalFolder = (DistributionPortal)distribution.Item;
                    _fileName = portalFolder.fileName;
                    _filePath = portalFolder.filePath;
                    _parentFolderId = portalFolder.parentFolderID;
                    _contentType = portalFolder.contentType;
                    _description = portalFolder.description;
                    if (String.IsNullOrEmpty(fileName) || String.IsNullOrEmpty(filePath))
                    {
                        throw new ArgumentException(_rmT.GetString("FileDistributionInvalid"));
                    }
                    saveLocation = SaveLocation.docManager;
                }
                else
                {
                    // Any other Item type is rejected.
                    throw new ArgumentException(_rmT.GetString("ConfigurationDistributionInvalid"));
                }
                // Runs last, after _fileName is set, so the stored name ends with the variant's
                // extension whichever branch ran.
                ensureEndingOfFilename(publishVariant);
            }//end constructor
            /// <summary>
            /// Email destination built directly from values, with no checks. validate() is where
            /// missing or malformed values are reported.
            /// </summary>
            public PublishDistribution(string emailFrom, string[] emailTo, string title, string fileName, string smtpAddress, string body, QUASATORWizards.PublishVariant publishVariant)
            {
                _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
                _emailFrom = emailFrom;
                _emailTo = emailTo;
                _emailSubject = title;
                _emailBody = body;
                _fileName = fileName;
                _smtpAddress = smtpAddress;
                saveLocation = SaveLocation.email;
                ensureEndingOfFilename(publishVariant);
            }

            /// <summary>
            /// Takes the location as given, so the caller chooses local or docManager. With
            /// docManager, parentFolderId stays null and validate() returns false until it is set.
            /// </summary>
            public PublishDistribution(string filePath, string fileName, SaveLocation saveLocation, QUASATORWizards.PublishVariant publishVariant)
            {
                _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
                _filePath = filePath;
                _fileName = fileName;
                _saveLocation = saveLocation;
                ensureEndingOfFilename(publishVariant);
            }
            /// <summary>
            /// Document manager destination with all its fields set; nothing is checked here.
            /// </summary>
            public PublishDistribution(string filePath, string fileName, string contentType, string parentFolderId, string description, QUASATORWizards.PublishVariant publishVariant)
            {
                _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
                _filePath = filePath;
                _fileName = fileName;
                _contentType = contentType;
                _parentFolderId = parentFolderId;
                _description = description;
                saveLocation = SaveLocation.docManager;
                ensureEndingOfFilename(publishVariant);
            }
            /// <summary>
            /// Appends the variant's extension when the file name lacks it. A null file name is
            /// left null, so validate() reports it.
            /// </summary>
            private void ensureEndingOfFilename(QUASATORWizards.PublishVariant publishVariant)
            {
                // Example: the name "report" with the PDF variant becomes "report" plus
                // Constants.PDFEnding, while a name already ending with it is kept. EndsWith here
                // is case-sensitive, so an ending that differs only in case counts as missing.
                // Variants not listed leave the name unchanged.
                switch (publishVariant)
                {
                    case QUASATORWizards.PublishVariant.PDF:
                        if (_fileName != null && !_fileName.EndsWith(Constants.PDFEnding)) _fileName += Constants.PDFEnding;
                        break;
                    case QUASATORWizards.PublishVariant.garretraROM:
                    case QUASATORWizards.PublishVariant.garretraROMcreateSeparateFiles:
                        if (_fileName != null && !_fileName.EndsWith(Constants.FMGarretraEnding)) _fileName += Constants.FMGarretraEnding;
                        break;
                    case QUASATORWizards.PublishVariant.excelDynamic:
                    case QUASATORWizards.PublishVariant.excelStatic:
                        if (_fileName != null && !_fileName.EndsWith(Constants.ExcelEnding)) _fileName += Constants.ExcelEnding;
                        break;
                }
            }
        }//end PublishDistribution

        /// <summary>
        /// Kept so Clone can rerun the batch constructor. It is null for instances made by the
        /// parameterless constructor.
        /// </summary>
        private Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublish _batchPublish;
        private Table _sourceTable;
        private Query _query;
        /// <summary>
        /// Set to true only by the batch constructor.
        /// </summary>
        public bool _fromBatchPublish;//flag indicating that publish is coming from a batch publish
        private QUASATORWizards.PublishScope _publishScope;
        public QUASATORWizards.PublishScope publishScope
        {
            get { return _publishScope; }
            set { _publishScope = value; }
        }
        private bool _docManager;
        public bool saveToDocManager
        {
            get { return _docManager; }
            set { _docManager = value; }
        }
        private bool _newLocationEachFile;
        public bool newLocationEachFile
        {
            get { return _newLocationEachFile; }
        }
        private bool _createSeparateFiles;
        /// <summary>
        /// Switches validate() between the per-member distribution check and the single shared
        /// distribution check.
        /// </summary>
        public bool createSeparateFiles
        {
            get { return _createSeparateFiles; }
            set { _createSeparateFiles = value; }
        }
        /// <summary>
        /// Shared destination. In separate-files mode it also serves members that have no entry of
        /// their own.
        /// </summary>
        private PublishDistribution _publishDistribution;
        public PublishDistribution publishDistribution
        {
            get { return _publishDistribution; }
            set { _publishDistribution = value; }
        }
        public enum SaveLocation
        {
            local,
            docManager,
            email
        }
        /// <summary>
        /// Keyed by the member string from the configuration. validate() looks entries up by
        /// Member.Code with the default case-sensitive comparer, so the two must match exactly.
        /// </summary>
        private Dictionary<String, PublishDistribution> _publishDistributionsSepFiles = new Dictionary<string, PublishDistribution>();
        /// <summary>
        /// Both flags change only when the batch has CreateSeparateFiles. The "all" flag starts
        /// true and drops to false at the first member without a distribution; the "some" flag
        /// turns true at the first member with one. Without CreateSeparateFiles both stay false.
        /// </summary>
        private bool _allSepFilesHaveDistribution;
        private bool _someSepFilesHaveDistribution;
        public bool someSepFilesHaveDistribution
        {
            get { return _someSepFilesHaveDistribution; }
            set { _someSepFilesHaveDistribution = value; }
        }
        public Dictionary<String, PublishDistribution> publishDistributionsSepFiles
        {
            get { return _publishDistributionsSepFiles; }
            set { _publishDistributionsSepFiles = value; }
        }

        //QUASATOR publish variant
        private List<int> _createSepFilesWithDistribution = new List<int>();
        /// <summary>
        /// Decides the file extension given to distributions, so the batch constructor sets it
        /// before building any of them.
        /// </summary>
        private QUASATORWizards.PublishVariant _publishVariant;

        /// <summary>
        /// Both ROM variants count as ROM, with or without separate files.
        /// </summary>
        public bool isRom()
        {
            if (_publishVariant == QUASATORWizards.PublishVariant.garretraROM ||
                _publishVariant == QUASATORWizards.PublishVariant.garretraROMcreateSeparateFiles)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Static and dynamic Excel both count.
        /// </summary>
        public bool isExcel()
        {
            if (_publishVariant == QUASATORWizards.PublishVariant.excelStatic ||
                _publishVariant == QUASATORWizards.PublishVariant.excelDynamic)
            {
                return true;
            }
            return false;
        }
        public bool isPdf()
        {
            if (_publishVariant == QUASATORWizards.PublishVariant.PDF)
            {
                return true;
            }
            return false;
        }
        public QUASATORWizards.PublishVariant publishVariant
        {
            get { return _publishVariant; }
            set { _publishVariant = value; }
        }
        private bool _publishCommentsInTable;
        public bool publishCommentsInTable
        {
            get { return _publishCommentsInTable; }
            set { _publishCommentsInTable = value; }
        }
        /// <summary>
        /// Built once per instance from the clock's tick count at construction, so a Clone gets a
        /// different value.
        /// </summary>
        private string _docManagerTempNamePrecede = "f" + System.DateTime.Now.Ticks.ToString();//temporary publish into doc manager is done in two steps. We use this as a precede to help make a unique temporary filename.
        public string startTimeFilePrepend
        {
            get { return _docManagerTempNamePrecede; }
        }
        /// <summary>
        /// One entry per slicer hierarchy chosen for batch publishing, each holding a single bundle
        /// of the members to publish. Built by getHierarchyAndMembers and checked by validate().
        /// </summary>
        Dictionary<QueryHierarchy, List<Table.MemberStyleBundle>> _queryHierarchyMemberStyleDict = new Dictionary<QueryHierarchy, List<Table.MemberStyleBundle>>();
        public Dictionary<QueryHierarchy, List<Table.MemberStyleBundle>> queryHierarchyMemberStyleDict
        {
            get { return _queryHierarchyMemberStyleDict; }
            set { _queryHierarchyMemberStyleDict = value; }
        }
        private Dictionary<Table, List<PrintSlicer>> _tableToPrintSlicersLDict = new Dictionary<Table, List<PrintSlicer>>();
        public Dictionary<Table, List<PrintSlicer>> tableToPrintSlicersLDict
        {
            get { return _tableToPrintSlicersLDict; }
            set { _tableToPrintSlicersLDict = value; }
        }
        public string tempFileName = "";

        private System.Resources.ResourceManager _rmT;

        /// <summary>
        /// Works in two modes. With separate files, members in the bundles need a distribution that
        /// validates. Without them, the shared distribution must exist and validate. Both modes
        /// also require validQHMSD, which runs first in separate-files mode and last otherwise.
        /// </summary>
        public bool validate()
        {
            if (_createSeparateFiles)
            {
                if (!validQHMSD())
                {
                    return false;
                }
                // An empty map skips this loop, so separate-files mode with no configured members
                // validates.
                if (_queryHierarchyMemberStyleDict != null && _queryHierarchyMemberStyleDict.Count > 0)
                {
                    foreach (KeyValuePair<Model.QueryHierarchy, List<Table.MemberStyleBundle>> pair in _queryHierarchyMemberStyleDict)
                    {
                        foreach (Table.MemberStyleBundle msb in pair.Value)
                        {
                            // A bundle with a null member array fails at once.
                            if (msb.members == null)
                            {
                                return false;
                            }
                            Com.Garretra.Quasator.OfficeIntegration.Model.Member memberName;
                            PublishDistribution pd;
                            foreach (Model.Member member in msb.members)
                            {
                                memberName = (Com.Garretra.Quasator.OfficeIntegration.Model.Member) member;
                                // Each member code must map to a distribution that passes its own
                                // validate(). A member missing from the per-member map uses the
                                // shared distribution when one is set.
                                if (!_publishDistributionsSepFiles.TryGetValue(memberName.Code, out pd))
                                {
                                    pd = _publishDistribution;
                                }
                                if (pd == null || !pd.validate())
                                {
                                    Global.DebugMessage("Distribution could not be found for " + pair.Key.code + " : " + memberName.Code, Global.DebugMessageLevel.Error);
                                    return false;
                                }
                            }//end for each member
                        }//for each msb
                        // The break ends the outer loop after the first hierarchy entry, so only
                        // that entry's members are checked against distributions.
                        break;
                    }//for queryHiet, Memberbundle
                }
            }
            else
            {
                // Checked before the distribution's own validate() is called on it.
                if (_publishDistribution == null)
                {
                    Global.DebugMessage("Loading publish info and loaded publishDistribution is null", Global.DebugMessageLevel.Error);
                    return false;
                }
                if (!_publishDistribution.validate())
                {
                    Global.DebugMessage("Publish distribution is not fully configured", Global.DebugMessageLevel.Error);
                    return false;
                }
                if (!validQHMSD())
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Passes when the map is null or empty. Otherwise each hierarchy needs at least one bundle
        /// with a non-empty members array. Example: a hierarchy whose members were all skipped as
        /// not navigable holds one empty bundle and fails. The check stops at the first failing
        /// hierarchy.
        /// </summary>
        private bool validQHMSD()
        {
            bool pass = true;
            if (_queryHierarchyMemberStyleDict != null && _queryHierarchyMemberStyleDict.Count > 0)
            {
                foreach (KeyValuePair<Model.QueryHierarchy, List<Table.MemberStyleBundle>> pair in _queryHierarchyMemberStyleDict)
                {
                    bool hasMembers = false;
                    foreach (Table.MemberStyleBundle msb in pair.Value)
                    {
                        if (msb.members != null && msb.members.Length > 0)
                        {
                            hasMembers = true;
                        }
                    }
                    if (!hasMembers)
                    {
                        pass = false;
                        break;
                    }
                }
            }
            return pass;
        }
        /// <summary>
        /// Parameterless form for filling settings through the properties. No batch data is kept,
        /// so Clone cannot be used on such an instance.
        /// </summary>
        public PublishInfo()
        {
            _fromBatchPublish = false;
            _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
        }
        /// <summary>
        /// Builds the settings from a batch definition in a fixed order: variant and scope first,
        /// then the shared distribution, then the per-member distributions and slicer matching,
        /// then the check that every file has a destination. Configuration errors surface as
        /// ArgumentException with a localized message. sourceTable and query are passed by
        /// reference so the caller's variables receive the table and query chosen by
        /// getHierarchyAndMembers.
        /// </summary>
        public PublishInfo(Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublish batchPublish, ArrayList tableControllersInReportRange, ArrayList tablesInReportRange, ref Table sourceTable, ref Query query)
        {
            _rmT = new System.Resources.ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", this.GetType().Assembly);
            _fromBatchPublish = true;

            _batchPublish = batchPublish;
            _tablesInReportRange = tablesInReportRange;
            _tableControllersInReportRange = tableControllersInReportRange;
            _sourceTable = sourceTable;
            _query = query;
            // For the Report type, excel maps to static Excel, excelPDF to PDF, and rom to ROM. A
            // rom batch with CreateSeparateFiles present maps to ROM with separate files instead.
            // Any other format leaves the variant unchanged.
            if (_batchPublish.ReportType == Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishReportType.Report)
            {
                if (_batchPublish.Format == Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishFormat.excel)
                {
                    _publishVariant = QUASATORWizards.PublishVariant.excelStatic;
                }
                else if (_batchPublish.Format == Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishFormat.rom)
                {
                    _publishVariant = QUASATORWizards.PublishVariant.garretraROM;
                    if (_batchPublish.CreateSeparateFiles != null)
                    {
                        _publishVariant = QUASATORWizards.PublishVariant.garretraROMcreateSeparateFiles;
                    }
                }
                else if (_batchPublish.Format == Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishFormat.excelPDF)
                {
                    _publishVariant = QUASATORWizards.PublishVariant.PDF;
                }
                // Separate files are turned on for any Report format when CreateSeparateFiles is
                // present, not only for ROM.
                if (_batchPublish.CreateSeparateFiles != null)
                {
                    _createSeparateFiles = true;
                }
            }
            else if (_batchPublish.ReportType == Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishReportType.Dynamic)//Dynamic is always excel - no QUASATORPublish ROM or PDF
            {
                // Dynamic reports accept only the excel format; any other format throws.
                if (_batchPublish.Format != Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishFormat.excel)
                {
                    Global.DebugMessage("BatchPublish: Error: ReportType is Dynamic but Format is not excel", Global.DebugMessageLevel.Error);
                    throw new ArgumentException(_rmT.GetString("PublishDynBadFormat"));
                }
                _publishVariant = QUASATORWizards.PublishVariant.excelDynamic;
            }

            // Scope values other than these two leave _publishScope unchanged.
            if (_batchPublish.ReportScope == Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishReportScope.workbook)
            {
                _publishScope = QUASATORWizards.PublishScope.workBook;
            }
            else if (_batchPublish.ReportScope == Com.Garretra.Quasator.OfficeIntegration.Model.BatchPublishReportScope.worksheet)
            {
                _publishScope = QUASATORWizards.PublishScope.workSheet;
            }

            if (batchPublish.Distribution != null)
            {
                Distribution distribution = batchPublish.Distribution;
                try
                {
                    // Reads publishVariant, which is why the variant is set above; the
                    // distribution's file name gets that variant's extension.
                    if (distribution != null) _publishDistribution = new PublishDistribution(distribution, publishVariant);
                }
                catch (Exception ex)
                {
                    // Logged here, then thrown on to the caller.
                    Global.TraceException(ex, ex.Message, Global.DebugMessageLevel.Error);
                    throw ex;
                }
            }

            // Needs the variant already set for the per-member distributions, and the report-range
            // tables already set for slicer matching.
            getHierarchyAndMembers(batchPublish, ref sourceTable, ref query);

            // With no table controllers, every file needs a destination: either a shared
            // distribution or one for each separate member. Example: without CreateSeparateFiles
            // the "all" flag stays false, so a batch with no shared Distribution throws here.
            if (tableControllersInReportRange.Count <= 0)
            {
                if (batchPublish.Distribution == null && !_allSepFilesHaveDistribution)
                {
                    Global.DebugMessage("BatchPublish: Error: One or more of the separate files does not have report location information.", Global.DebugMessageLevel.Error);
                    throw new ArgumentException(_rmT.GetString("PublishNotAllHaveDistribution"));
                }
            }
            // Cell comments are taken from the batch only when the Specified flag says the value
            // was given; otherwise the default of false stays.
            if (_batchPublish.IncludeCellCommentsSpecified)
            {
                _publishCommentsInTable = _batchPublish.IncludeCellComments;
            }
        }
        /// <summary>
        /// Rebuilds from the stored batch definition and the same lists instead of copying fields.
        /// Values set later through properties are therefore not carried over, and it needs an
        /// instance made by the batch constructor. Passing the fields by reference lets the rebuild
        /// write the chosen source table and query back into this instance's fields.
        /// </summary>
        public PublishInfo Clone()
        {
            return new PublishInfo(_batchPublish, _tableControllersInReportRange, _tablesInReportRange, ref _sourceTable, ref _query);
        }
        /// <summary>
        /// Parse dimension and members naming where name is dimension (restricted to unique dimension values). Skips members that are not navigable
        /// </summary>
        /// <param name="batchPublish"></param>
        /// <param name="sourceTable"></param>
        /// <param name="sourceQuery"></param>
        /// <exception cref="ArgumentException">Throws exception if xml is malformed</exception>
        private void getHierarchyAndMembers(Model.BatchPublish batchPublish, ref Table sourceTable, ref Query sourceQuery)
        {
            // Maps each hierarchy name to its member strings. CreateSeparateFiles and
            // HierarchyAndMembers share this map, so a hierarchy named in both, or twice, makes
            // Add throw an ArgumentException.
            Dictionary<string, List<string>> dimensionToMembers = new Dictionary<string, List<string>>();
            string dimension = "";
            List<string> members = new List<string>();
            if (batchPublish.CreateSeparateFiles != null)
            {
                // Reset here, then updated member by member in the loop below.
                _allSepFilesHaveDistribution = true;
                _someSepFilesHaveDistribution = false;
                Model.BatchPublishCreateSeparateFiles multipleFiles = batchPublish.CreateSeparateFiles;
                if (String.IsNullOrEmpty(multipleFiles.hierarchy))
                {
                    Global.DebugMessage("BatchPublish: Error: CreateSepFiles dim is null or empty", Global.DebugMessageLevel.Error);
                    throw new ArgumentException(_rmT.GetString("MultipleFileDistEmpty"));
                }
                dimension = multipleFiles.hierarchy;
                if (multipleFiles.MemberAndDist == null || multipleFiles.MemberAndDist.Length == 0)
                {
                    Global.DebugMessage("BatchPublish: Error: CreateSepFiles files dimension and members is null or empty", Global.DebugMessageLevel.Error);
                    throw new ArgumentException(_rmT.GetString("MultFilesDimMemberEmpty"));
                }
                // Each member is recorded even when it has no distribution. A distribution that
                // fails to build is rethrown as an ArgumentException naming the member. A member
                // listed twice with distributions lands in the same catch, because Dictionary.Add
                // throws on a duplicate key.
                for (int x = 0; x < multipleFiles.MemberAndDist.Length; x++)
                {
                    Model.BatchPublishCreateSeparateFilesMemberAndDist multi = multipleFiles.MemberAndDist[x];
                    if (String.IsNullOrEmpty(multi.Member))
                    {
                        Global.DebugMessage(string.Format("BatchPublish: Error: Multiple files member in position {0} is null or empty", x), Global.DebugMessageLevel.Error);
                        throw new ArgumentException(string.Format(_rmT.GetString("MultipleFilesMemberEmptry"), x));
                    }
                    members.Add(multi.Member);
                    if (multi.Distribution != null)
                    {
                        try
                        {
                            PublishDistribution pd = new PublishDistribution(multi.Distribution, publishVariant);
                            _publishDistributionsSepFiles.Add(multi.Member, pd);
                            _someSepFilesHaveDistribution = true;
                        }
                        catch (Exception ex)
                        {
                            Global.DebugMessage("BatchPublish: Error: CreateSeparateFiles Member " + multi.Member, Global.DebugMessageLevel.Error);
                            throw new ArgumentException(_rmT.GetString("MultipleFileDistMemberError") + multi.Member + ex.Message);
                        }

                    }
                    else
                    {
                        _allSepFilesHaveDistribution = false;
                    }
                }
                // The separate-files hierarchy is added before any HierarchyAndMembers entries.
                dimensionToMembers.Add(dimension, members);
            }

            //1 or more dimension and member elements
            if (batchPublish.HierarchyAndMembers == null || batchPublish.HierarchyAndMembers.Length == 0)
            {

                // With nothing configured at all, the method logs and returns, leaving the member
                // map empty; validQHMSD then passes.
                if (dimensionToMembers.Count <= 0)
                {
                    Global.DebugMessage("BatchPublish: Error: Error reading XML for batch publishing, no Dimensions and Members", Global.DebugMessageLevel.Error);
                    return;
                }
            }

            // Runs even when the separate-files hierarchy was added, so both sources are merged
            // into one map.
            if (batchPublish.HierarchyAndMembers != null)
            {
                foreach (Model.BatchPublishHierarchyAndMembers hierarchyAndMembers in batchPublish.HierarchyAndMembers)
                {
                    dimension = hierarchyAndMembers.HierarchyName;
                    members = new List<string>();
                    // Each listed hierarchy must name at least one member.
                    if (hierarchyAndMembers.Member == null || hierarchyAndMembers.Member.Length == 0)
                    {
                        Global.DebugMessage("BatchPublish: Error: Members not configured for " + dimension, Global.DebugMessageLevel.Error);
                        throw new ArgumentException(_rmT.GetString("memberNotConfigured") + dimension);
                    }
                    members.AddRange(hierarchyAndMembers.Member);
                    dimensionToMembers.Add(dimension, members);
                }
            }

            //Validate batch publish is configured correctly, convert to _queryHierarchyMemberStyleDict
            bool firstTable = true;
            // Tables whose query has no slicers are skipped. Every table with slicers must carry
            // every configured hierarchy as a slicer, or the method throws. Only the first such
            // table fills the member map and becomes the source table and query.
            foreach (Table table in _tablesInReportRange)
            {
                Query q = table.getQuery();
                if (q.hasSlicers)
                {
                    QueryHierarchy qh = null;
                    Hierarchy h = null;
                    foreach (KeyValuePair<string, List<string>> pair in dimensionToMembers)
                    {
                        qh = null;
                        foreach (QueryHierarchy qhC in q.slicerQueryChunk.hierarchies)
                        {
                            h = qhC.getMetaDataHierarchy(q.cube, q);
                            // Matches the configured name against the hierarchy's
                            // dimensionTypeCode, ignoring case.
                            if (String.Compare(pair.Key, h.dimensionTypeCode, true) == 0)
                            {
                                qh = qhC;
                                break;
                            }
                        }
                        if (qh == null)
                        {
                            Global.DebugMessage("BatchPublish: Error: Table " + table.name + " does not have " + pair.Key + " as a slicer", Global.DebugMessageLevel.Error);
                            throw new ArgumentException(string.Format(_rmT.GetString("TableMissingSlicer"), table.name, pair.Key));
                        }
                        List<Member> validMembers = new List<Member>();
                        foreach (string member in pair.Value)
                        {
                            Member m = h.getMember(member);
                            // Non-navigable members are logged and dropped instead of failing. If
                            // all are dropped, the bundle is empty and validQHMSD rejects it.
                            if (!qh.isMemberNavigable(m, q.cube, q))
                            {
                                Global.DebugMessage("BatchPublish: Error: Table " + table.name + " Member " + member + " is not navigable", Global.DebugMessageLevel.Error);
                                continue;
                            }
                            validMembers.Add(m);
                        }
                        // Later tables are checked above, but their members are not stored.
                        if (firstTable)
                        {
                            List<Table.MemberStyleBundle> mbl = new List<Table.MemberStyleBundle>();
                            Table.MemberStyleBundle msb = new Table.MemberStyleBundle();
                            msb.members = validMembers.ToArray();
                            mbl.Add(msb);
                            _queryHierarchyMemberStyleDict.Add(qh, mbl);
                            sourceTable = table;
                            sourceQuery = q;
                        }
                    }
                    // Set only after a table with slicers, so a leading table without slicers does
                    // not use up the first slot.
                    firstTable = false;
                }
            }
        }//end getHierarchyAndMembers

        private bool _statusLogWanted;
        private string _localStatusFile = "";
        public bool statusLogWanted
        {
            get { return _statusLogWanted; }
            set { _statusLogWanted = value; }
        }
        public string localStatusFile
        {
            get { return _localStatusFile; }
            set { _localStatusFile = value; }
        }

        private EmailInfo _emailStatus;
        /// <summary>
        /// Returns the same object for these calls, (not a clone).
        /// </summary>
        public EmailInfo emailStatus
        {
            get { return _emailStatus; }
            set { _emailStatus = value; }
        }

        private bool _saveXML;
        public bool saveXML
        {
            get { return _saveXML; }
            set { _saveXML = value; }
        }
        private bool _saveXMLEmbedded;
        public bool saveXMLEmbedded
        {
            get { return _saveXMLEmbedded; }
            set { _saveXMLEmbedded = value; }
        }
        private string _saveXMLLocal = "";
        public string saveXMLLocal
        {
            get { return _saveXMLLocal; }
            set { _saveXMLLocal = value; }
        }

        private bool _runPublishNow;
        public bool runPublishNow
        {
            get { return _runPublishNow; }
            set { _runPublishNow = value; }
        }

        public static string covertEmailArrayToString(string[] emailTo)
        {
            if (emailTo == null || emailTo.Length == 0)
            {
                return "";
            }
            StringBuilder sBuilder = new StringBuilder();
            foreach (string s in emailTo)
            {
                sBuilder.Append(s);
                sBuilder.Append(";");
            }
            string retval = sBuilder.ToString();
            retval = retval.Substring(0, retval.LastIndexOf(";"));
            return retval;
        }
        public static string[] convertStringToEmailAddresses(string emailTo)
        {
            if (String.IsNullOrEmpty(emailTo))
            {
                return null;
            }
            return emailTo.Split(';', ',');
        }
        /// <summary>
        /// Every entry must pass isValidEmail; a null or empty array is invalid.
        /// </summary>
        public static bool isValidEmailArray(string[] emailTo)
        {
            if (emailTo == null || emailTo.Length == 0)
            {
                return false;
            }
            foreach (string email in emailTo)
            {
                if (!isValidEmail(email))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Rules are checked in order and the first failure returns false. Allowed characters are
        /// letters, digits, hyphen, underscore, @, dot and apostrophe.
        /// </summary>
        public static bool isValidEmail(string strEmail)
        {
            if (strEmail == null || strEmail.Length == 0)
            {
                return false;
            }
            // Check for whitespace
            if (strEmail.IndexOf(" ") > -1)
            {
                return false;
            }

            // Check for dot before @.
            if (strEmail.IndexOf(".@") > -1)
            {
                return false;
            }

            // Check for dod at end.
            if (strEmail.Substring(strEmail.Length - 1, 1) == ".")
            {
                return false;
            }

            // Check for invalid characters.
            string validAddrSpecCharsPat = "^[-A-Za-z0-9_@.']+$";

            if (!System.Text.RegularExpressions.Regex.IsMatch(strEmail, validAddrSpecCharsPat))
            {
                return false;
            }
            // Check for valid format.
            // Ensure there is something before the @.
            int atSign = strEmail.IndexOf("@");
            if (atSign <= 0 || atSign >= strEmail.Length - 3)
            {
                return false;
            }

            // Ensure there are not 2 at signs
            if (strEmail.IndexOf("@", atSign + 1) >= 0)
            {
                return false;
            }

            // No dots immediately before or after @.
            if (strEmail.IndexOf(".@") >= 0 || strEmail.IndexOf("@.") >= 0)
            {
                return false;
            }

            // Find last dot.
            int lastDot = strEmail.LastIndexOf(".");

            // No dot? bad!
            if (lastDot < 0)
            {
                return false;
            }

            // Something between @ and last dot.
            if (lastDot <= atSign + 1)
            {
                return false;
            }
            return true;
        }
    }
}
