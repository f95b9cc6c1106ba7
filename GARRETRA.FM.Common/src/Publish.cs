/*
 * Publishes a local file to the content server. The file's full path and content type are first
 * checked with validateMetadataPaths to find an existing document ID. The file is then read into
 * memory and sent with addReportDocument, and the returned folder URL goes back to the caller.
 * addToDocManagerPushToDav wraps this with error reporting and always tries to delete the local
 * file afterwards, while uploadToDav sends a file through the server's DAV upload instead.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using GARRETRA.Shared.MSOffice;


namespace GARRETRA.FM.Common
{
	public class Publish
	{
        /// <summary>
        /// Resource strings for the error messages shown to the user.
        /// </summary>
        private static System.Resources.ResourceManager _resources = new System.Resources.ResourceManager(typeof(Translate));
        /// <summary>
        /// One server answer for a checked path: the path, its parent folder ID, the matched
        /// document ID and the document type.
        /// </summary>
        public class PathData
        {
            public string pathString;
            public string parentFolderId; 
            public string documentId;
            public string docType;

            public PathData(string pathString, string parentFolderId, string documentId, string docType)
            {
                this.pathString = pathString;
                this.parentFolderId = parentFolderId;
                this.documentId = documentId;
                this.docType = docType;
            }
        }

        /// <summary>
        /// Sends the paths and types as two parallel arrays and converts each returned transfer
        /// object. A null or empty response gives an empty array, never null.
        /// </summary>
        public static PathData[] validateMetadataPaths(string[] fullPathsOfFiles, string[] fileTypes)
        {
            CommonGlobal.DebugMessage(">>>>>> Inside validateMetadataPaths () 7 Nov 2024<<<<<<", CommonGlobal.DebugMessageLevel.Info);

            List<PathData> returnPaths = new List<PathData>();
            
            FMContentManagerService.validateMetadataPathsRequest vmp = new FMContentManagerService.validateMetadataPathsRequest();
            vmp.pathList = fullPathsOfFiles;
            vmp.pathTypeList = fileTypes;

            FMContentManagerService.PathDataTO[] vmpResponse = Addin.Server().ServerInformation.getContentManagerService().validateMetadataPaths(vmp);

            if (vmpResponse != null && vmpResponse.Length > 0)
            {
                foreach(FMContentManagerService.PathDataTO pdTO in vmpResponse)
                {
                    PathData pd = new PathData(pdTO.path, pdTO.parentFolderID, pdTO.documentID, pdTO.documentType);
                    returnPaths.Add(pd);
                }
            }

            return returnPaths.ToArray();
        }

		/// <summary>
		/// Returns true when the server returned folder data. Any exception is shown in a message
		/// box and gives false. The local file is deleted in every case, so callers should not pass
		/// a file they still need.
		/// </summary>
		public static bool addToDocManagerPushToDav(string localFileName, string davFileName,
													string contentType, 
                                                    string parentFolderId,
													string description, bool displayPromptIfDuplicateFound,
                                                    string fullPathOfFile, out string sbipURL)
		{
			bool rc = true;

			// No document ID is passed in here; addReportToContentServer looks it up from the full
			// path.
			string documentID = null;

            sbipURL = "";

			// A null description is sent as an empty string.
			if (description == null)
			{
				description = "";
			}
			try
			{
                rc = addReportToContentServer(localFileName, davFileName, contentType,
												documentID,
                                                parentFolderId,
												description, fullPathOfFile, out sbipURL);
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex,"", CommonGlobal.DebugMessageLevel.Error);
				AppMessageBox.Show(
					string.Format(_resources.GetString("Msg.Error.AddDocProblem"), davFileName, " " + ex.Message),
					_resources.GetString("Msg.Error.Caption.UploadProblem"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Stop);
				 rc = false;
			}
			finally
			{
				try
				{
					System.IO.File.Delete(localFileName);
				}
				catch (Exception ex)
				{
					// if the file doesn't delete, who cares.
					CommonGlobal.TraceException(ex,"", CommonGlobal.DebugMessageLevel.Error);
				}
			}

			return rc;
		}

		/// <summary>
		/// Returns false without calling the server when davFileName is null or empty; otherwise it
		/// returns the server's upload result.
		/// </summary>
		public static bool uploadToDav(string localFileName, string davFileName, string davPath, string davType)
		{
			bool rc = true;
			if (davFileName != null && davFileName.Length > 0) {
				if (!Addin.Server().UploadDAVFile(localFileName, davFileName, davPath, davType)) {
					rc = false;
				}
			} else {
				rc = false;
			}
			return rc;
		}

		private static bool addReportToContentServer(string localFileName, string davFileName, string contentType, 
														string documentID, string parentFolderID, string documentDescription, string fullFilePath, out string sbipURL)
		{
            CommonGlobal.DebugMessage(">>>>>> Inside addReportToContentServer () 7 Nov 2024<<<<<<", CommonGlobal.DebugMessageLevel.Info);

			MemoryStream ms = null;
			FileStream fileStream = null;

            /* Add-in BF */
            FMContentManagerService.FolderDAVTo folderDAVTo = null;
            /* Add-in EF */
            sbipURL = "";

            /* Add-in BF */
            string[] alreadyKnownPaths = new string[] { fullFilePath };
            // Only one path is checked, the file's full path with its content type.
            string[] typesOfThings = new string[] { contentType };

            PathData[] v = validateMetadataPaths(alreadyKnownPaths, typesOfThings);

            if (v!= null && v.Length > 0)
            {
                // The last non-empty document ID in the answer becomes reportID; when there is
                // none, reportID stays null.
                foreach (PathData pd in v)
                {
                    if (!String.IsNullOrEmpty(pd.documentId))
                    {
                        documentID = pd.documentId;
                    }
                }
            }
            /* Add-in EF */

			try
			{
				ms = new MemoryStream();
				fileStream = File.OpenRead(localFileName);

				// The request carries the whole file as one byte array, so the file is copied into
				// memory in 4 KB chunks. A 10,000-byte file takes reads of 4096, 4096 and 1808
				// bytes.
				int bufferSize = 4 * 1024;

				byte[] buffer = new byte[bufferSize];
				int bytesRead = -1;

				while((bytesRead = fileStream.Read(buffer, 0, bufferSize)) > 0)
				{
					ms.Write(buffer,0,bytesRead);
				}
	
				fileStream.Close();
				ms.Flush();

                /* Add-in BF */
                #region Add Report to content server

                FMContentManagerService.addReportDocumentRequest adrd = new FMContentManagerService.addReportDocumentRequest();
                
                adrd.data = ms.ToArray(); 
                adrd.parentFolderID = parentFolderID; 
                adrd.publicType = contentType; 
                adrd.description=documentDescription; 
                adrd.name = davFileName; 
                adrd.reportID = documentID;
                
                FMContentManagerService.addReportDocumentResponse response = new FMContentManagerService.addReportDocumentResponse();

                // The folder data in the server's response provides the URL handed back through
                // sbipURL.
                folderDAVTo = Addin.Server().ServerInformation.getContentManagerService().addReportDocument(adrd).folderDAVTo;

                sbipURL = folderDAVTo.pathUrl;

                #endregion
                /* Add-in EF */
			}
			catch (Exception ex1)
			{
				throw ex1;
			}
			finally
			{
				if(ms != null)
				{
					ms.Close();
				}
			}

			// True when the response carried folder data.
			return folderDAVTo != null;
		}
	}
}
