using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Contract for the repository open/save dialog. Getters such as folderPath, description and
    /// getParentFolderId describe the file chosen in the dialog, so read them after showDialog
    /// returns and after checking closeReason.
    /// </summary>
    public interface DocumentManagerInterface
    {
        /**
         * Shows the document manager dialog.
         **/
        void showDialog();

        /**
         * Gets the report name of the file currently referenced by the document manager.
         **/
        string getFileName();

        /**
         * Sets the name for the file referenced by the document manager.
         * @param fileName the file name or report name to be set
         **/
        void setFileName(string fileName);

        /**
         * Checks if the fileName is valid. The file name may be the name of the document for Excel or Word or
         * the report name for Stored Process WebAnalytics.
         * @param fileName - the name of the file or the name of the report
         * @param displayAlertMessage whether to display an alert message if the file name is invalid
         * @return true the if the file name is valid
         **/
        bool validateFileName(string fileName, bool displayAlertMessage);

        /**
         * Gets the close reason for this dialog.
         * @return DialogResult enum - one of OK, Cancel, etc
         **/
        System.Windows.Forms.DialogResult closeReason();

        /**
         * Gets the name of the repository (ie: CAP) for this document.
         * @return the name of the repository where this document is stored
         **/
        String repository();

        /**
         * Gets the full path and name of the selected file.
         * @return the full path and name of this file
         **/
        string fileNameWithFolderPath();

        /**
         * Gets the path of this file.
         * @return the folder path where this file is stored in the repository (without the file name)
         **/
        string folderPath();

        /// <summary>
        /// Returns the folder the dialog starts in. Unlike folderPath, it does not need a file to
        /// be selected first.
        /// </summary>
        string defaultFolder();

        /**
         * Gets the description of this file.
         * @return the description of this file (used during the save as operation)
         **/
        string description();

        /**
         * Gets the parent folder id of this file.
         * @return the content server folder ID of the folder where this file is stored
         **/
        string getParentFolderId();

        /** 
         * Gets the content type of the current file
         * @return the content type of this file (ie: application/xml)
         **/
        string contentType();

        /**
         * Called into to save a document to the selected repository.
         * @param fileName the name of the file to save
         * @param destFileName the name of the destination file (If doing a Save As operation)
         * @param contentType the content type of the file
         * @param parentFolderId the parent folder where to save the file
         * @param displayPromptIfDuplicateFound whether to display an overwrite prompt if the file already exists
         * @param sbipURL The sbipURL of the asset that is saved
         *
         * @return true if the file was successfully saved, false otherwise
         */
        bool saveDocument(string fileName, string destFileName, string contentType, string parentFolderId,
            string description, bool displayPromptIfDuplicateFound, string fullPathOfFile, out string sbipURL);

        /**
         * Collects various pieces of information about specified reports in the CAP. The information includes
         * - whether the reports exist
         * - if the reports are part of many-to-one mappings
         * - parent folder information of the reports
         *
         * This method can be used when we want to validate a set reports in the CAP
         * We pass to this method the array of report paths and report content types as the input. This method
         * returns an array of ContentPathInfo objects in the order in which the input report paths were specified.
         * @param paths an array of report paths
         * @param contentTypes an array of report content types
         * @return an array representing aggregate information about the reports
         */
        ContentPathInfo[] verifyContentServerPaths(string[] paths, string[] contentTypes);

        /**
         * Specifies whether a Save As attempt for an existing file should prompt for overwrite.
         * @param promptForOverwrite toggle for whether we prompt for overwrite of a Save As operation if a
         * file exists
         */
        void overwritePrompt(bool promptForOverwrite);

        /**
         * Sets the output format for the report preparation update operation.
         * @param fileFormat an integer representing the file format. Possible values include: FORMAT_SRX,
         * FORMAT_PDF, FORMAT_EXCEL_STATIC, and FORMAT_EXCEL_DYNAMIC
         */
        void setFileFormat(int fileFormat);

        /**
         * Specifies that the GARRETRA report extension should be .srx. Use this setting for GARRETRA library (SLD) and
         * WebAnalytics (.soar) reports. Specifying that the report should be .srx does not imply anything about
         * what output format will produce.
         */
        void setSrxReport();

        /**
         * Specifies that the GARRETRA report extension should be .pdf and the desired output should be a .pdf document.
         * Use this setting for GARRETRA library (SLD) and WebAnalytics (.soar) reports.
         */
        void setPdfReport();

        /**
         * Specifies that the GARRETRA report extension should be .xls and that the desired output should be a Microsoft
         * Excel document with no links to the GARRETRA server. Use this setting for GARRETRA library (SLD) and WebAnalytics
         * (.soar) reports.
         */
        void setExcelStaticReport();

        /**
         * Specifies that the GARRETRA report extension should be .xls and that the desired output should be a Microsoft
         * Excel document with links to the GARRETRA server. Use this setting for GARRETRA library (SLD) and WebAnalytics
         * (.soar) reports.
         */
        void setExcelDynamicReport();

        /**
         * Sets the extension that is accepted for the file to be saved.
         */
        void setValidExtension(string validExtension);
    }
}
