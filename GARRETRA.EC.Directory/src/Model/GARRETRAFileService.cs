/*
 * Lists, builds paths for, deletes, renames and creates files and folders on one server through an
 * IFileService, and hands file copies to a binary or text transfer object built for each call.
 * Populate keeps the last listing in a ListFilesData and reuses it while the same path is asked
 * for again, until Clear drops it. Bound library lists go into a static cache that every instance
 * shares. The progress handler and data must be set before a transfer method is called, because
 * each call passes their current values to the transfer object it builds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using log4net;

namespace GARRETRA.EC.Directory.Model
{
    /// <summary>
    /// Wraps one server's IFileService, picks the path delimiter from its file system, and converts
    /// every server failure into an SDSException with code GARRETRAOperation.
    /// </summary>
    public class GARRETRAFileService
    {
        #region Constructor

        /// <summary>
        /// Chooses the one delimiter MakePath joins with: '/' for MVS and Unix, and a backslash for
        /// Windows. Any other file system value throws before anything is logged, so no instance
        /// exists with an unset delimiter.
        /// </summary>
        internal GARRETRAFileService(IFileService iFS, Server.eFileSystem fileSystem, TimeSpan offset)
        {
            m_IOMFileService = iFS;
            m_FileSystem = fileSystem;
            m_TimeOffset = offset;

            switch (m_FileSystem)
            {
                case Server.eFileSystem.MVS:
                case Server.eFileSystem.Unix:
                    m_Delimiter = '/';
                    break;

                case Server.eFileSystem.Windows:
                    m_Delimiter = '\\';
                    break;

                default:
                    throw new InvalidOperationException("Unsupported server machine OS type");
            }
            
            s_Logger.Info(String.Format(CultureInfo.InvariantCulture, "FileSystem = {0}, Delimiter = {1}", m_FileSystem, m_Delimiter));
        }
        #endregion

        #region Populate

        /// <summary>
        /// Fills collection with either the folders or the files of path, depending on
        /// collection.ItemType, from one cached listing. The server is asked again only when the
        /// cached listing is missing, belongs to another path, or has no names. m_ListFilesData is
        /// replaced before ListFiles runs, so a failed listing leaves m_Names null and the next
        /// call retries. The cache key is the caller's path, taken before PrepareListFilesCall can
        /// append a backslash.
        /// </summary>
        public void Populate (String path, Collection collection)
        {
            if (m_ListFilesData == null || m_ListFilesData.m_Path != path || m_ListFilesData.m_Names == null)
            {
                m_ListFilesData = new ListFilesData(path);
                FileServiceListFilesMode callMode = PrepareListFilesCall(ref path);

                try   
                {
                    ListFiles(m_IOMFileService, path, callMode, ref m_ListFilesData.m_Mask,
                        out m_ListFilesData.m_ListedPath, out m_ListFilesData.m_Names, out m_ListFilesData.m_TypeNames, out m_ListFilesData.m_TypeCategories,
                        out m_ListFilesData.m_Sizes, out m_ListFilesData.m_ModTimes, out m_ListFilesData.m_Engines);
                }
                catch (Exception oEx)
                {
                    throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
                }

            }
            // The result arrays are parallel: index i in the names, type categories, sizes and
            // modification times describes the same entry.
            int cnt = m_ListFilesData.m_Names.Length;

            for (int i = 0; i < cnt; i++)
            {
                // Skips the current and parent directory entries so they never appear as folders.
                if ((string)m_ListFilesData.m_Names.GetValue(i) != "." && (string)m_ListFilesData.m_Names.GetValue(i) != "..")
                {
                    try
                    {
                        Base item;
                        // A folder entry is added only to a folder collection, and any other entry
                        // only to a file collection, so one call yields one kind of item. An entry
                        // whose construction or Add throws is dropped by the empty catch, and the
                        // loop goes on.
                        if ((FileServiceTypeCategory)m_ListFilesData.m_TypeCategories.GetValue(i) == FileServiceTypeCategory.Folder && collection.ItemType == typeof(Folder))
                        {
                            // Folders get a full path built from the listed path the server
                            // reported. Every modification time is shifted by m_TimeOffset, e.g.
                            // 10:00 with an offset of -2 hours becomes 08:00.
                            item = new Folder(m_ListFilesData.m_Names.GetValue(i) as string, collection.Parent, 
                                MakePath(m_ListFilesData.m_ListedPath, m_ListFilesData.m_Names.GetValue(i) as string),
                                (DateTime)m_ListFilesData.m_ModTimes.GetValue(i) + m_TimeOffset);
                            collection.Add(item.Name, item);
                        }
                        else if ((FileServiceTypeCategory)m_ListFilesData.m_TypeCategories.GetValue(i) != FileServiceTypeCategory.Folder && collection.ItemType == typeof(File))
                        {
                            // Files get no path here, only name, parent, shifted time and the size
                            // from the long array.
                            item = new File(m_ListFilesData.m_Names.GetValue(i) as string, collection.Parent, 
                                (DateTime)m_ListFilesData.m_ModTimes.GetValue(i) + m_TimeOffset, m_ListFilesData.m_Sizes[i]);
                            collection.Add(item.Name, item);
                        }
                    }
                    catch {}
                }
            }
        }

        /// <summary>
        /// Joins a parent and child path in the server's style. An empty or null parent returns the
        /// child unchanged. "A.B.*" with "C" drops only the '*' and gives "A.B.C". "/u/data/" with
        /// "f" loses every trailing slash or backslash and gives "/u/data/f" with a '/' delimiter.
        /// A parent of just "/" trims to empty and yields "/f".
        /// </summary>
        public string MakePath(string parent, string child)
        {
            if (String.IsNullOrEmpty(parent))
                return child;
            if (parent.EndsWith(".*", StringComparison.OrdinalIgnoreCase))
                return parent.Substring(0, parent.Length - 1) + child;    //strip wildcard and concatenate
            parent = parent.TrimEnd('/', '\\');
            return String.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", parent, m_Delimiter, child);
        }

        #endregion

        #region Mutators

        /// <summary>
        /// On MVS the path is rewritten by ConvertPathToPDS before deletion, e.g. "A.B/C" is sent
        /// as "A.B(C)". Any server failure reaches the caller as an SDSException.
        /// </summary>
        public void Delete(File file)
        {
            try
            {
                string path = (m_FileSystem == Server.eFileSystem.MVS) ? ConvertPathToPDS(file.Path) : file.Path;
                m_IOMFileService.DeleteFile(path);
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }
        }

        /// <summary>
        /// Works like Delete(File) but takes a raw path. Passing fCheckForPDS false sends the path
        /// unchanged even on MVS.
        /// </summary>
        public void Delete(string path, bool fCheckForPDS = true)
        {
            try
            {
                path = (fCheckForPDS && m_FileSystem == Server.eFileSystem.MVS) ? ConvertPathToPDS(path) : path;
                m_IOMFileService.DeleteFile(path);
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }
        }

        /// <summary>
        /// Refresh runs first so folder.Files reflects the server before its files are removed one
        /// by one. The folder path itself is then deleted without PDS conversion. A failure on any
        /// file stops the loop, and the SDSException from Delete(File) is wrapped again in a second
        /// SDSException.
        /// </summary>
        public void Delete(Folder folder)
        {
            try
            {
                folder.Refresh();
                foreach (File i in folder.Files)
                {
                    Delete(i);
                }
                m_IOMFileService.DeleteFile(folder.Path);
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }
        }

        /// <summary>
        /// On MVS both paths are converted, so renaming "A.B/X" to "A.B/Y" is sent as "A.B(X)" to
        /// "A.B(Y)". On other systems the paths pass unchanged.
        /// </summary>
        public void RenameFile(string oldPath, string newPath)
        {
            try
            {
                if (m_FileSystem == Server.eFileSystem.MVS)
                {
                    m_IOMFileService.RenameFile(ConvertPathToPDS(oldPath), ConvertPathToPDS(newPath));
                }
                else
                {
                    m_IOMFileService.RenameFile(oldPath, newPath);
                }
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }
        }

        /// <summary>
        /// Folder paths are sent as given on every file system.
        /// </summary>
        public void RenameFolder(string oldPath, string newPath)
        {
            try
            {
                m_IOMFileService.RenameFile(oldPath, newPath);
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }
        }

        /// <summary>
        /// Returns the string the server's MakeDirectory gives back.
        /// </summary>
        public string CreateDirectory(string parentPath, string name)
        {
            try 
            {
                return m_IOMFileService.MakeDirectory(parentPath, name);
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }
        }

        /// <summary>
        /// Builds a plain transfer object with the current progress handler and data. Exceptions
        /// are not wrapped here, so the caller sees whatever GARRETRAFileTransfer.CreateFile
        /// throws.
        /// </summary>
        public void CreateFile(string remotePath)
        {
            bool fMVS = m_FileSystem == Server.eFileSystem.MVS;

            GARRETRAFileTransfer oFile = new GARRETRAFileTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            oFile.CreateFile(remotePath);
        }

        /// <summary>
        /// Drops the cached listing so the next Populate asks the server again, even for the same
        /// path.
        /// </summary>
        public void Clear()
        {
            m_ListFilesData = null;
            // The bound library cache is static, so this clears it for every GARRETRAFileService
            // instance, not just this one.
            s_BLCache.Clear();
        }

        #endregion

        #region Public Properties

        public Server.eFileSystem FileSystem
        {
            get
            {
                return m_FileSystem;
            }
        }

        /// <summary>
        /// Read when each transfer object is built, so a new handler affects only transfers started
        /// after it is set.
        /// </summary>
        internal TransferProgressEventHandler TransferProgressEventHandler
        {
            get { return m_TransferProgressEventHandler; }
            set 
            {
                if (m_TransferProgressEventHandler != value)
                {
                    m_TransferProgressEventHandler = value;
                }
            }
        }

        /// <summary>
        /// Passed with the handler to each new transfer object; the inequality test on object
        /// compares references.
        /// </summary>
        internal object TransferProgressData
        {
            get { return m_TransferProgressData; }
            set
            {
                if (m_TransferProgressData != value)
                {
                    m_TransferProgressData = value;
                }
            }
        }
        #endregion

        #region GARRETRAFileTransferMethods

        /// <summary>
        /// Runs one listing with the same mode rules as Populate and returns only the listed path
        /// it reports. Every returned array is discarded, the mask passed has all six entries
        /// false, and the Populate cache is left untouched.
        /// </summary>
        public string ResolveRootPath(string path)
        {
            FileServiceListFilesMode callMode = PrepareListFilesCall(ref path);
            Array names;
            Array typeNames;
            Array typeCategories;
            long[] sizes;
            Array modTimes;
            Array engines;
            Array m_Mask = Array.CreateInstance(typeof(Boolean),6);
            for (int i = 0;i<6;i++)
            {
                m_Mask.SetValue(false,i);
            }
            string listedPath;
            try
            {
                ListFiles(m_IOMFileService, path, callMode, ref m_Mask,
                    out listedPath, out names, out typeNames, out typeCategories,
                    out sizes, out modTimes, out engines);
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }
            return listedPath;
        }
  
        /// <summary>
        /// Binary mode picks the binary transfer and every other mode the text one; the mode is
        /// also passed on to GetFile.
        /// </summary>
        public void GetFile(string remotePath, string localPath, Server.eTransferMode mode)
        {
            bool fMVS = (m_FileSystem == Server.eFileSystem.MVS);

            GARRETRAFileTransfer oFile;
            if (mode == Server.eTransferMode.Binary)
            {
                oFile = new GARRETRABinaryTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }
            else
            {
                oFile = new GARRETRATextTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }
            
            oFile.GetFile(remotePath, localPath, mode);
        }
        /// <summary>
        /// Returns the name that the transfer's PutFile reports. For text mode that is the assigned
        /// fileref name, which is null after a cancelled upload.
        /// </summary>
        public string PutFile(string remotePath, string localPath, Server.eTransferMode mode)
        {
            bool fMVS = (m_FileSystem == Server.eFileSystem.MVS);

            GARRETRAFileTransfer oFile;

            if (mode == Server.eTransferMode.Binary)
            {
                oFile = new GARRETRABinaryTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }
            else
            {
                oFile = new GARRETRATextTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }

            return oFile.PutFile(remotePath, localPath);
        }

        /// <summary>
        /// Copies from srcFS into this service. The transfer object is built on this destination
        /// service, and the source's service and MVS flag are read from srcFS's private fields and
        /// passed in separately.
        /// </summary>
        public void TransferFile(GARRETRAFileService srcFS, string srcPath, string destPath, Server.eTransferMode mode)
        {
            bool fMVS = (m_FileSystem == Server.eFileSystem.MVS);

            GARRETRAFileTransfer oFile;
            if (mode == Server.eTransferMode.Binary)
            {
                oFile = new GARRETRABinaryTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }
            else
            {
                oFile = new GARRETRATextTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }

            bool fSrcMVS = (srcFS.m_FileSystem == Server.eFileSystem.MVS);
            
            oFile.TransferFile(srcFS.m_IOMFileService, fSrcMVS, srcPath, destPath);
        }

        /// <summary>
        /// Always uses the text transfer, whatever the file's content.
        /// </summary>
        public void PutText(string remotePath, string text)
        {
            bool fMVS = (m_FileSystem == Server.eFileSystem.MVS);

            GARRETRATextTransfer oFile = new GARRETRATextTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            
            oFile.PutText(remotePath, text);
        }
        /// <summary>
        /// count is passed on unchanged; the text transfer treats it as a number of lines and
        /// clamps it to Int32.MaxValue.
        /// </summary>
        public void GetPartialFile(string remotePath, string localPath, Server.eTransferMode mode, long count)
        {
            bool fMVS = (m_FileSystem == Server.eFileSystem.MVS);

            GARRETRAFileTransfer oFile;
            if (mode == Server.eTransferMode.Binary)
            {
                oFile = new GARRETRABinaryTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }
            else
            {
                oFile = new GARRETRATextTransfer(m_IOMFileService, fMVS, this.m_TransferProgressEventHandler, this.m_TransferProgressData);
            }

            oFile.GetPartialFile(remotePath, localPath, count);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Lists path in PDS file mode and keeps the names of entries whose category is File and
        /// whose type name is exactly "SASBOUND". Results are cached by path alone in s_BLCache
        /// across all instances. The list returned is the cached object itself, so later calls for
        /// the same path see any change a caller makes to it. A failed listing caches nothing.
        /// </summary>
        public List<String> GetBoundLibraries(String path)
        {
            if (m_FileSystem != Server.eFileSystem.MVS)
            {
                throw new InvalidOperationException("Bound Libraries only valid for classic MVS filesystem");
            }

            // A cache hit returns without contacting the server.
            if (s_BLCache.ContainsKey(path))
            {
                return s_BLCache[path];
            }


            const FileServiceListFilesMode callMode = FileServiceListFilesMode.ListFilesModePDSFile;
            Array names;
            Array typeNames;
            Array typeCategories;
            long[] sizes;
            Array modTimes;
            Array engines;
            // The mask has its first five entries true and the sixth false, the same shape
            // ListFilesData builds.
            Array m_Mask = Array.CreateInstance(typeof(Boolean), 6);
            for (int i = 0; i < 5; i++)
            {
                m_Mask.SetValue(true, i);
            }
            m_Mask.SetValue(false, 5);

            String unused;
            try
            {
                ListFiles(m_IOMFileService, path, callMode, ref m_Mask,
                          out unused, out names, out typeNames, out typeCategories,
                          out sizes, out modTimes, out engines);
            }
            catch (Exception oEx)
            {
                throw new SDSException(eErrorCode.GARRETRAOperation, oEx);
            }

            List<string> bounds = new List<string>();

            // i holds names.Length; typeCategories and typeNames are read at the same index.
            for (int i = names.Length, index = 0; index < i; index++)
            {
                if ((FileServiceTypeCategory)typeCategories.GetValue(index) == FileServiceTypeCategory.File &&
                    (string)typeNames.GetValue(index) == "SASBOUND")
                {
                    bounds.Add((string)names.GetValue(index));
                }
            }
            s_BLCache[path] = bounds;

            return bounds;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the requested path to a list mode: "." gives path mode, "$" root mode, and anything
        /// else PDS file mode. In that last case a path ending in ':' gains a backslash, so "C:"
        /// becomes "C:\" while "C:\data" is left as is. path must not be null, since EndsWith is
        /// called on it.
        /// </summary>
        private static FileServiceListFilesMode PrepareListFilesCall(ref string path)
        {
            FileServiceListFilesMode callMode;
            switch (path)
            {
                case ".":
                    callMode = FileServiceListFilesMode.ListFilesModePath;
                    break;
                case "$":
                    callMode = FileServiceListFilesMode.ListFilesModeRoot;
                    break;
                default:
                    callMode = FileServiceListFilesMode.ListFilesModePDSFile;
                    path = path.EndsWith(":", StringComparison.OrdinalIgnoreCase) ? path + "\\" : path;
                    break;
            }
            return callMode;
        }

        /// <summary>
        /// Turns only the first '/' into a member in parentheses: "A.B/C" becomes "A.B(C)" and
        /// "A/B/C" becomes "A(B/C)". A path without '/' is returned unchanged.
        /// </summary>
        private static string ConvertPathToPDS(string inPath)
        {
            int index = inPath.IndexOf('/');
            if ( index != -1 )
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}({1})", inPath.Substring(0, index),
                    inPath.Substring(index + 1));
            }
            return inPath;
        }

        /// <summary>
        /// Keyed by the path given to GetBoundLibraries, with no per-server part in the key.
        /// </summary>
        private static readonly SortedList<String, List<String>> s_BLCache = new SortedList<string, List<string>>(); 

        /// <summary>
        /// One logger for the class, named after its declaring type.
        /// </summary>
        private static readonly ILog s_Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constants

        private const int c_MVSBufferSize = 27994;

        #endregion

        #region Private Fields

        GARRETRA.IFileService m_IOMFileService;

        private Server.eFileSystem m_FileSystem;
        private char m_Delimiter;
        /// <summary>
        /// Added to every modification time Populate reads from a listing.
        /// </summary>
        private TimeSpan m_TimeOffset;
        /// <summary>
        /// The last listing Populate used; null until the first call and again after Clear.
        /// </summary>
        private ListFilesData m_ListFilesData;
        private TransferProgressEventHandler m_TransferProgressEventHandler;
        private object m_TransferProgressData;
  
        #endregion
    }

    /// <summary>
    /// Holds one listing: the caller's path, the path the server reports, and arrays indexed per
    /// entry. The mask starts with five true entries and a false sixth. It is passed by ref, so
    /// ListFiles may replace it.
    /// </summary>
    internal class ListFilesData
    {
        /// <summary>
        /// The caller's path before PrepareListFilesCall rewrites it; Populate compares against
        /// this value.
        /// </summary>
        internal string m_Path;
        internal string m_ListedPath;
        internal Array m_Names;
        internal Array m_TypeNames;
        internal Array m_TypeCategories;
        internal long[] m_Sizes;
        internal Array m_ModTimes;
        internal Array m_Engines;
        internal Array m_Mask;

        internal ListFilesData(string path)
        {
            m_Path = path;
            m_Mask = Array.CreateInstance(typeof(Boolean),6);
            for (int i = 0;i<5;i++)
            {
                m_Mask.SetValue(true,i);
            }
            m_Mask.SetValue(false,5);
        }
    }

    /// <summary>
    /// Copies files line by line through GARRETRA text streams with a "\r\n" separator, so line endings
    /// can change in transit; on MVS an overlong line becomes a MaxTextLineLengthExceeded error.
    /// </summary>
    class GARRETRATextTransfer : GARRETRAFileTransfer
    {
        public GARRETRATextTransfer(GARRETRA.IFileService fs, bool isMVS, TransferProgressEventHandler transferProgressEventHandler, object transferProgressData)
            : base(fs, isMVS, transferProgressEventHandler, transferProgressData)
        {
        }

        /// <summary>
        /// Uploads a local file as text. base.PutFile runs first because m_FileStream, m_Fileref
        /// and m_AssignedName are read after it. The local file is decoded with the system default
        /// encoding unless a byte order mark says otherwise.
        /// </summary>
        public override string PutFile(string remotePath, string localPath)
        {
            base.PutFile(remotePath, localPath);

            System.IO.StreamReader textStream = null;
            ITextStream oFileStream = null;
            int count = 0;
            // lineCount starts at 1, rises once per block written, and feeds only the over-length
            // message.
            int lineCount = 1;
            // MVS gets a buffer size of 0 for the remote stream; other systems get
            // c_DefaultBufferSize.
            int remoteBufferSize = m_fMVS ? 0 : c_DefaultBufferSize;

            try
            {
                textStream = new System.IO.StreamReader(this.m_FileStream, System.Text.Encoding.Default, true);
                oFileStream = m_Fileref.OpenTextStream(StreamOpenMode.ForWriting, remoteBufferSize);
                oFileStream.Separator = "\r\n";
                long ulTotalSize;
                // Length throws for streams that cannot seek; -1 then marks an unknown total in
                // progress reports.
                try
                {
                    ulTotalSize = this.m_FileStream.Length;
                }
                catch
                {
                    ulTotalSize = -1;
                }

                long ulBytesTransfered = 0;
                IOMTextBuffer oBuf = new IOMTextBuffer(this.m_BufferSize);

                bool fCancel = false;
                // fCanceled starts true, and FireTransferProgress may change both flags. fCancel
                // ends the loop, and fCanceled decides whether the partial remote file is deleted.
                bool fCanceled = true;

                while (!fCancel)
                {
                    // ReadBlock fills the buffer's free space from its insert position and returns
                    // 0 only at the end of input.
                    if ((count = textStream.ReadBlock(oBuf.Buffer, oBuf.InsertPos, oBuf.FreeSpace)) == 0)
                        break;
                    oBuf.AmountAdded = count;
                    oFileStream.Write(oBuf.ToString());
                    lineCount += 1;
                    ulBytesTransfered += count;
                    FireTransferProgress(ulBytesTransfered, ulTotalSize, ref fCancel, ref fCanceled);
                }

                // On cancel the stream is closed and the fileref released here, and both
                // references are nulled so the finally block does not repeat the work. PutFile
                // then returns null.
                if (fCancel)
                {
                    if (oFileStream != null)
                    {
                        oFileStream.Close();
                        oFileStream = null;
                    }
                    if (m_AssignedName != null && remotePath != null)
                    {
                        m_FS.DeassignFileref(m_AssignedName);
                        m_AssignedName = null;
                    }
                    if (fCanceled)
                    {
                        DeleteRemoteOutputFile(remotePath);
                    }
                }
                else
                {
                    // Writes whatever the buffer still reports as held after the last block.
                    if (oBuf.Count > 0)
                    {
                        oFileStream.Write(oBuf.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // An SDSException passes through as is. Otherwise, on MVS, if the last block read
                // held more than 27994 characters, the error becomes MaxTextLineLengthExceeded.
                // For example, a failed write of a 30000-character third block reports "Line #3
                // contains 30000 characters."
                if(ex is SDSException)
                    throw;
                else if (m_fMVS && count > 27994)
                {
                    string msg = String.Format(CultureInfo.InvariantCulture, "Maximum line length exceeded. Line #{0} contains {1} characters.", lineCount, count);
                    throw new SDSException(eErrorCode.MaxTextLineLengthExceeded, msg);
                }
                else
                {
                    throw new SDSException(eErrorCode.GARRETRAOperation, ex);
                }
            }
            finally
            {
                // Runs on every exit: closes the remote stream, releases the fileref if it is
                // still assigned, then closes the reader and the local stream.
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
                if (m_AssignedName != null && remotePath != null)
                {
                    m_FS.DeassignFileref(m_AssignedName);
                }
                if (textStream != null)
                {
                    textStream.Close();
                }
                if (m_FileStream != null)
                {
                    m_FileStream.Close();
                }
            }
            return m_AssignedName;
        }

        /// <summary>
        /// Copies a text file from srcFS into this destination service. base.TransferFile runs
        /// before the streams are opened because m_SrcFileref, m_Fileref and their assigned names
        /// are read after it. Whichever side is MVS gets buffer size 0.
        /// </summary>
        public override void TransferFile(GARRETRA.IFileService srcFS, bool isSrcMVS, string srcPath, string destPath)
        {
            ITextStream oSrcFileStream = null;
            ITextStream oDestFileStream = null;
            int lineCount = 1;
            int srcBufferSize = isSrcMVS ? 0 : c_DefaultBufferSize;
            int destBufferSize = m_fMVS ? 0 : c_DefaultBufferSize;

            string outStr = "";
            
            base.TransferFile(srcFS, isSrcMVS, srcPath, destPath);

            try
            {
                oSrcFileStream = m_SrcFileref.OpenTextStream(StreamOpenMode.ForReading, srcBufferSize);
                oSrcFileStream.Separator = "\r\n";
                oDestFileStream = m_Fileref.OpenTextStream(StreamOpenMode.ForWriting, destBufferSize);
                oDestFileStream.Separator = "\r\n";

                long ulTotalSize;
                IFileInfo oFileInfo;
                try
                {
                    // The total size comes from the source fileref viewed as IFileInfo; if the
                    // cast or the conversion throws, -1 marks the total as unknown.
                    oFileInfo = (IFileInfo)this.m_SrcFileref;
                    ulTotalSize = Convert.ToInt64(oFileInfo.Filesize);
                }
                catch
                {
                    ulTotalSize = -1;
                }

                long ulBytesTransfered = 0;
                IOMTextBuffer oBuf = new IOMTextBuffer(this.m_BufferSize);

                bool fCancel = false;
                bool fCanceled = true;
                while (!fCancel)
                {
                    // Read returns at most the buffer's free space, and an empty string ends the
                    // copy.
                    outStr = oSrcFileStream.Read(oBuf.FreeSpace);
                    if (outStr.Length == 0)
                        break;
                    // The chunk is copied into the buffer at its insert position before the
                    // buffer's text is written out.
                    outStr.CopyTo(0,oBuf.Buffer, oBuf.InsertPos, outStr.Length);
                    oBuf.AmountAdded = outStr.Length;
                    oDestFileStream.Write(oBuf.ToString());
                    lineCount += 1;
                    ulBytesTransfered = ulBytesTransfered + outStr.Length;
                    FireTransferProgress(ulBytesTransfered, ulTotalSize, ref fCancel, ref fCanceled);
                }

                if (fCancel)
                {
                    if (oDestFileStream != null)
                    {
                        oDestFileStream.Close();
                        oDestFileStream = null;
                    }
                    // The destination fileref is released early and nulled so finally skips it;
                    // the source fileref is always released in finally through srcFS.
                    if (m_AssignedName != null)
                    {
                        m_FS.DeassignFileref(m_AssignedName);
                        m_AssignedName = null;
                    }
                    if (fCanceled)
                    {
                        DeleteRemoteOutputFile(destPath);
                    }
                }
                else
                {
                    if (oBuf.Count > 0)
                    {
                        oDestFileStream.Write(oBuf.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is SDSException)
                    throw;
                else if (m_fMVS && outStr.Length > 27994)
                {
                    string msg = String.Format(CultureInfo.InvariantCulture, "Maximum line length exceeded. Line #{0} contains {1} characters.", lineCount, outStr.Length);
                    throw new SDSException(eErrorCode.MaxTextLineLengthExceeded, msg);
                }
                else
                {
                    throw new SDSException(eErrorCode.GARRETRAOperation, ex);
                }
            }
            finally
            {
                if (oSrcFileStream != null)
                {
                    oSrcFileStream.Close();
                }
                if (oDestFileStream != null)
                {
                    oDestFileStream.Close();
                }
                if (m_SrcAssignedName != null)
                {
                    srcFS.DeassignFileref(m_SrcAssignedName);
                }
                if (m_AssignedName != null)
                {
                    m_FS.DeassignFileref(m_AssignedName);
                }
            }
        }

        /// <summary>
        /// Clamps to the int range, so 5000000000 becomes 2147483647. The cast selects the int
        /// overload below, so this call does not recurse.
        /// </summary>
        public override void GetPartialFile(string remotePath, string localPath, long count)
        {
            GetPartialFile(remotePath, localPath, (int)(count > Int32.MaxValue ? Int32.MaxValue : count));
        }

        /// <summary>
        /// Writes a string as a remote text file, with no progress reports and no cancel. On MVS,
        /// PrepareMVSFileref may adjust the fileref, the options and remotePath first. A null
        /// remotePath assigns a "TEMP" fileref, otherwise "DISK", and the remote stream always uses
        /// buffer size 0.
        /// </summary>
        public void PutText(string remotePath, string text)
        {
            string fileref = "";
            string filenameOptions = "";
            System.IO.StringReader textStream = null;
            ITextStream oFileStream = null;
            int count = 0;
            int lineCount = 1;

            try
            {
                if (m_fMVS)
                {
                    PrepareMVSFileref(true, ref fileref, ref filenameOptions, ref remotePath);
                }
                m_Fileref = m_FS.AssignFileref(fileref, remotePath == null ? "TEMP" : "DISK", remotePath, filenameOptions, out m_AssignedName);

                textStream = new System.IO.StringReader(text);
                oFileStream = m_Fileref.OpenTextStream(StreamOpenMode.ForWriting, 0);
                oFileStream.Separator = "\r\n";
                IOMTextBuffer oBuf = new IOMTextBuffer(this.m_BufferSize);

                while (true)
                {
                    if ((count = textStream.ReadBlock(oBuf.Buffer, oBuf.InsertPos, oBuf.FreeSpace)) == 0)
                        break;
                    oBuf.AmountAdded = count;
                    oFileStream.Write(oBuf.ToString());
                    lineCount += 1;
                }

                if (oBuf.Count > 0)
                {
                    oFileStream.Write(oBuf.ToString());
                }
            }
            catch (Exception ex)
            {
                if (ex is SDSException)
                    throw;
                else if (m_fMVS && count > 27994)
                {
                    string msg = String.Format(CultureInfo.InvariantCulture, "Maximum line length exceeded. Line #{0} contains {1} characters.", lineCount, count);
                    throw new SDSException(eErrorCode.MaxTextLineLengthExceeded, msg);
                }
                else
                {
                    throw new SDSException(eErrorCode.GARRETRAOperation, ex);
                }
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
                if (m_AssignedName != null)
                {
                    m_FS.DeassignFileref(m_AssignedName);
                }
                if (textStream != null)
                {
                    textStream.Close();
                }
                if (m_FileStream != null)
                {
                    m_FileStream.Close();
                }
            }
        }
        /// <summary>
        /// Downloads only the first nLines lines of a remote text file into localPath as UTF-8.
        /// base.GetFile runs first because m_FileStream and m_Fileref are read after it. lineCount
        /// carries across chunks, and within each chunk every "\r\n" counts one line until nLines
        /// is reached.
        /// </summary>
        public void GetPartialFile(string remotePath, string localPath, int nLines)
        {
            base.GetFile(remotePath, localPath, Server.eTransferMode.Text);

            System.IO.StreamWriter textStream = null;
            ITextStream oFileStream = null;
            int bufSize = m_fMVS ? 0 : Server.TransferBufferSize;

            try
            {
                textStream = new System.IO.StreamWriter(this.m_FileStream, System.Text.Encoding.UTF8);
                oFileStream = m_Fileref.OpenTextStream(StreamOpenMode.ForReading, bufSize);
                oFileStream.Separator = "\r\n";

                // The total is never known here, so every progress report gives -1 as the size.
                long ulTotalSize = -1;
                long ulBytesTransfered = 0;
                string outStr;
                int lineCount = 0;
                bool fCancel = false;
                bool fCanceled = true;
                bool fStop = false;
                while (!(fCancel || fStop))
                {
                    outStr = oFileStream.Read(m_BufferSize);
                    if (outStr.Length == 0)
                        break;
                    int nIndex = outStr.IndexOf("\r\n", 0, StringComparison.OrdinalIgnoreCase);
                    // Example with nLines 2 and the chunk "a\r\nb\r\nc": the separator at index 1
                    // makes lineCount 1, the one at 4 makes it 2, and the loop ends with nIndex 4.
                    while (nIndex != -1 && lineCount < nLines)
                    {
                        lineCount += 1;
                        if (lineCount < nLines)
                            nIndex = outStr.IndexOf("\r\n", nIndex + 2, StringComparison.OrdinalIgnoreCase);
                    }
                    // Fewer than nLines lines so far, so the whole chunk is written and reading
                    // goes on.
                    if (lineCount < nLines)
                    {
                        textStream.Write(outStr.ToCharArray());
                    }
                    else
                    {
                        // Limit reached: the text is written up to but not including the nLines-th
                        // separator, which gives "a\r\nb" in the example, and the loop stops after
                        // this chunk. If the chunk holds no separator, the whole chunk is written.
                        if (nIndex != -1)
                        {
                            textStream.Write(outStr.ToCharArray(), 0, nIndex);
                        }
                        else
                        {
                            textStream.Write(outStr.ToCharArray());
                        }
                        fStop = true;
                    }
                    ulBytesTransfered = ulBytesTransfered + outStr.Length;
                    FireTransferProgress(ulBytesTransfered, ulTotalSize, ref fCancel, ref fCanceled);
                }

                // On cancel the local writer and file stream are closed and nulled so finally
                // skips them. The partial local file is deleted only if fCanceled stayed true.
                if (fCancel)
                {
                    if (textStream != null)
                    {
                        textStream.Close();
                        textStream = null;
                    }
                    if (m_FileStream != null)
                    {
                        m_FileStream.Close();
                        m_FileStream = null;
                    }
                    if (fCanceled)
                    {
                        DeleteLocalOutputFile(localPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, an SDSException included, is wrapped in a new SDSException with
                // code GARRETRAOperation.
                throw new SDSException(eErrorCode.GARRETRAOperation, ex);
            }
            finally
            {
                if (oFileStream != null)
                {
                    oFileStream.Close();
                }
                if (m_AssignedName != null)
                {
                    m_FS.DeassignFileref(m_AssignedName);
                }
                if (textStream != null)
                {
                    textStream.Close();
                }
                if (m_FileStream != null)
                {
                    m_FileStream.Close();
                }
            }
        }
    }
}
