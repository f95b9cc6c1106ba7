/*
 * Manages comments and attachments on directory objects through a REST comment service, with all
 * state held in static fields shared by every instance. The constructor checks the middle tier and
 * service versions, builds the service endpoint, opens a session and reads refresh settings. Each
 * public method either hands its packed arguments to the AsyncObject base or runs the matching
 * private object[] overload at once. Those overloads take the write lock, call the service and
 * record the comments and attachments it returns in two id-keyed caches. On a WebException they
 * may open a new session and retry, and after releasing the lock they raise RefreshNeeded. Update,
 * reply, delete and attachment calls find their ids only in these caches, so the ids must first
 * come from an add or from GetComments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

using GARRETRA.EC.Directory.Metadata;
using GARRETRA.EC.Directory.Model;
using GARRETRA.EC.Utilities;
using GARRETRA.EC.Utilities.RMP;
using log4net;

namespace GARRETRA.EC.Directory
{
    public class CommentManager : AsyncObject
    {
        #region Events
        /// <summary>
        /// Backing delegates for the static events below. They are swapped atomically in the add
        /// and remove accessors, not through a field-like event.
        /// </summary>
        private static EventHandler<CommentEventArgs> s_RefreshNeeded;
        private static EventHandler<WebCredentialsEventArgs> s_CredentialsNeeded;
        #endregion Events

        #region Private Fields

        /// <summary>
        /// Serializes reinitialization in the constructor and session creation in CreateSession,
        /// apart from s_Lock.
        /// </summary>
        private static object s_Sync = new object();
        private static OMSProvider s_Provider;
        private static Broker s_Broker;
        private static string s_Endpoint;
        /// <summary>
        /// Recursion is required because the write lock is re-entered while held. AddComment calls
        /// AddAttachment, and each retry in a catch block calls its method again before the finally
        /// releases the outer lock.
        /// </summary>
        private static ReaderWriterLockSlim s_Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Cached comments keyed by server CommentId. Filled by create, update, reply and
        /// ExtractComments/ExtractReplies, and read by UpdateComment, ReplyToComment,
        /// DeleteComment, AddAttachment and DeleteAttachment.
        /// </summary>
        private static Dictionary<long, CommentElement> s_CommentMap = new Dictionary<long, CommentElement>();
        /// <summary>
        /// Cached attachment metadata keyed by AttachmentId. Filled by AddAttachment and
        /// ExtractAttachments, and required by GetAttachment and DeleteAttachment.
        /// </summary>
        private static Dictionary<long, AttachmentItemMetadata> s_AttachmentMap = new Dictionary<long, AttachmentItemMetadata>();
        /// <summary>
        /// Refresh settings read by GetOptions. They stay null if the application entry or the key
        /// is absent.
        /// </summary>
        private static string s_CommentRefresh;
        private static string s_GadgetRefresh;
        private static RESTCommentService s_CS;
        private static Dictionary<string, string> s_Settings;
        private static readonly ILog s_Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Constructors

        /// <summary>
        /// Double-checked initialization. The shared state is rebuilt only when there is no session
        /// or when the broker's provider name differs from the stored one. Otherwise construction
        /// leaves everything as it is.
        /// </summary>
        internal CommentManager(Broker broker)
        {
            if (s_CS == null || s_Broker.OMSProvider.ProviderName != broker.OMSProvider.ProviderName)
            {
                lock (s_Sync)
                {
                    if (s_CS == null || s_Broker.OMSProvider.ProviderName != broker.OMSProvider.ProviderName)
                    {
                        s_Broker = broker;
                        s_Provider = broker.OMSProvider;
                        // Clearing the session first means a failure in any check below leaves
                        // s_CS null. IsAvailable then reports false, and the next construction
                        // runs the whole setup again.
                        s_CS = null;
                        s_CommentMap.Clear();
                        s_AttachmentMap.Clear();

                        if (!s_Provider.HasWIP)
                            throw new InvalidOperationException("GARRETRA middle tier is required for Comment Service.");

                        bool _validWipVer = true;

                        // requires WIP 9.3M1
                        string _configVersion = s_Provider.GetServicePublicConfigurationProperty("webinfpltfm", "webinfpltfm.configobj.version");
                        // Captures major, minor and an optional number after "M". For example
                        // "9.3_M1" gives 9, 3 and 1, and "10.2" gives 10, 2 and an empty third
                        // group, read as 0. If nothing matches, all three stay 0 and the check
                        // below fails.
                        Regex _format = new Regex("(\\d+)\\.(\\d+)_?[M]?\\s?(\\d*)");
                        Match _match = _format.Match(_configVersion);
                        int _releaseVersion = 0;
                        if (_match.Groups[1].Success && !string.IsNullOrWhiteSpace(_match.Groups[1].Value))
                            _releaseVersion = int.Parse(_match.Groups[1].Value);
                        int _minorVersion = 0;
                        if (_match.Groups[2].Success && !string.IsNullOrWhiteSpace(_match.Groups[2].Value))
                            _minorVersion = int.Parse(_match.Groups[2].Value);
                        int _mVersion = 0;
                        if (_match.Groups[3].Success && !string.IsNullOrWhiteSpace(_match.Groups[3].Value))
                            _mVersion = int.Parse(_match.Groups[3].Value);

                        // Traced cases: 8.x fails, 9.2 fails, 9.3 without an M number fails (0 <
                        // 1), 9.3M1 passes, and 9.4 or 10.0 pass.
                        if (_releaseVersion < 9)
                            _validWipVer = false;
                        if (_releaseVersion == 9 && _minorVersion < 3)
                            _validWipVer = false;
                        if (_releaseVersion == 9 && _minorVersion == 3 && _mVersion < 1)
                            _validWipVer = false;

                        if (_validWipVer == false)
                            throw new InvalidOperationException("GARRETRA middle tier requires version 9.3M1 or greater of the WIP");

                        Uri _uri = s_Provider.GetSoftwareComponentURI("Web Infra Platfrm ClntAccss", true);
                        if (_uri == null)
                            throw new InvalidOperationException("GARRETRA middle tier client access software component is not configured.");
                        // UriBuilder appends to the existing path. A component URI with path
                        // "/app" yields ".../app/rest/services", which every later service call
                        // uses.
                        UriBuilder _builder = new UriBuilder(_uri);
                        _builder.Path += "/rest/services";
                        s_Endpoint = _builder.ToString();

                        // Forwards GUIDProxy's credential requests to this class's static
                        // CredentialsNeeded event. GUIDProxy.GetVersion below may raise them.
                        GUIDProxy.CredentialsNeeded += new EventHandler<WebCredentialsEventArgs>(GUIDProxy_CredentialsNeeded);
                        var _version = GUIDProxy.GetVersion(broker);
                        // A returned version below 4.3101 rejects the service before any session
                        // is opened.
                        if (_version < 4.3101)
                            throw new InvalidOperationException("GARRETRA middle tier requires version 4.31M1 or greater of the Comment Service");
                        // Both calls need s_Endpoint from above. GetOptions queries the endpoint
                        // directly and does not use the new session.
                        CreateSession();
                        GetOptions();
                    }
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Becomes false again when ProcessException clears s_CS after a 401, until CreateSession
        /// runs.
        /// </summary>
        public static bool IsAvailable
        {
            get
            {
                return (s_CS != null);
            }
        }

        /// <summary>
        /// s_Provider is set only in the constructor, so this needs a CommentManager to have been
        /// built first.
        /// </summary>
        public static string Author
        {
            get
            {
                return s_Provider.UserName;
            }
        }

        public static string CommentRefresh
        {
            get
            {
                return s_CommentRefresh;
            }
        }

        public static string GadgetRefresh
        {
            get
            {
                return s_GadgetRefresh;
            }
        }

        #endregion

        #region Public Events
        /// <summary>
        /// Lock-free subscription. The current delegate is read, a combined one is built, and
        /// CompareExchange stores it only if the field is unchanged. Otherwise the loop retries
        /// with the newer value. Delegates are immutable, so no subscriber is lost.
        /// </summary>
        public static event EventHandler<CommentEventArgs> RefreshNeeded
        {
            add
            {
                EventHandler<CommentEventArgs> _eventHandler = s_RefreshNeeded, _newHandler;
                do
                {
                    _newHandler = _eventHandler;
                    _eventHandler = System.Threading.Interlocked.CompareExchange(ref s_RefreshNeeded, _newHandler + value, _newHandler);
                } while (!object.ReferenceEquals(_eventHandler, _newHandler));
            }
            remove
            {
                EventHandler<CommentEventArgs> _eventHandler = s_RefreshNeeded, _newHandler;
                do
                {
                    _newHandler = _eventHandler;
                    _eventHandler = System.Threading.Interlocked.CompareExchange(ref s_RefreshNeeded, _newHandler - value, _newHandler);
                } while (!object.ReferenceEquals(_eventHandler, _newHandler));
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern. The event is raised from GUIDProxy_CredentialsNeeded with
        /// GUIDProxy's own event args.
        /// </summary>
        public static event EventHandler<WebCredentialsEventArgs> CredentialsNeeded
        {
            add
            {
                EventHandler<WebCredentialsEventArgs> _eventHandler = s_CredentialsNeeded, _newHandler;
                do
                {
                    _newHandler = _eventHandler;
                    _eventHandler = System.Threading.Interlocked.CompareExchange(ref s_CredentialsNeeded, _newHandler + value, _newHandler);
                } while (!object.ReferenceEquals(_eventHandler, _newHandler));
            }
            remove
            {
                EventHandler<WebCredentialsEventArgs> _eventHandler = s_CredentialsNeeded, _newHandler;
                do
                {
                    _newHandler = _eventHandler;
                    _eventHandler = System.Threading.Interlocked.CompareExchange(ref s_CredentialsNeeded, _newHandler - value, _newHandler);
                } while (!object.ReferenceEquals(_eventHandler, _newHandler));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each public method follows this pattern. When AsyncNeeded is set, the private overload
        /// runs through base.Execute and null is returned here. Otherwise it runs synchronously and
        /// returns the new comment id as an invariant-culture string, or null after a 404.
        /// </summary>
        [Asynchronous]
        public string AddComment(string sbip, string subject, string text, string attachmentPath = null)
        {
            object[] _args = new object[] { sbip, subject, text, attachmentPath };
            if (AsyncNeeded)
            {
                // The method group binds to the private object[] overload, because its string
                // return converts to the object result of the delegate.
                Func<object[], object> _d = AddComment;
                base.Execute(_d, _args);
                return null;
            }

            return AddComment(_args);
        }

        /// <summary>
        /// parentID, when given, replaces the comment's parent. Otherwise the cached ParentId is
        /// kept.
        /// </summary>
        [Asynchronous]
        public string UpdateComment(string commentID, string subject, string text, string parentID = null)
        {
            object[] _args = new object[] { commentID, subject, text, parentID };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = UpdateComment;
                base.Execute(_d, _args);
                return null;
            }

            return UpdateComment(_args);
        }

        /// <summary>
        /// Returns the new reply's id. The parent comment must already be in the cache.
        /// </summary>
        [Asynchronous]
        public string ReplyToComment(string commentID, string text)
        {
            object[] _args = new object[] { commentID, text };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = ReplyToComment;
                base.Execute(_d, _args);
                return null;
            }

            return ReplyToComment(_args);
        }

        /// <summary>
        /// Returns an XML document of the object's comments and replies, or null when the object
        /// has no GUID or the service answers 404.
        /// </summary>
        [Asynchronous]
        public string GetComments(string sbip)
        {
            object[] _args = new object[] { sbip };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = GetComments;
                base.Execute(_d, _args);
                return null;
            }

            return GetComments(_args);
        }

        /// <summary>
        /// Returns XML with one Object element per sbip, giving the id sent and the comment count.
        /// </summary>
        [Asynchronous]
        public string GetCommentCount(string[] sbiplist)
        {
            object[] _args = new object[] { sbiplist };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = GetCommentCount;
                base.Execute(_d, _args);
                return null;
            }

            return GetCommentCount(_args);
        }

        /// <summary>
        /// Returns the new attachment id. The comment id must already be cached.
        /// </summary>
        [Asynchronous]
        public string AddAttachment(string commentID, string path, string description)
        {
            object[] _args = new object[] { commentID, path, description };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = AddAttachment;
                base.Execute(_d, _args);
                return null;
            }

            return AddAttachment(_args);
        }

        /// <summary>
        /// Downloads the attachment to a temporary file and returns that file's path.
        /// </summary>
        [Asynchronous]
        public string GetAttachment(string attachmentID)
        {
            object[] _args = new object[] { attachmentID };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = GetAttachment;
                base.Execute(_d, _args);
                return null;
            }

            return GetAttachment(_args);
        }

        /// <summary>
        /// Both ids must already be cached or an ArgumentException is thrown.
        /// </summary>
        [Asynchronous]
        public void DeleteAttachment(string commentID, string attachmentID)
        {
            object[] _args = new object[] { commentID, attachmentID };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = DeleteAttachment;
                base.Execute(_d, _args);
                return;
            }

            DeleteAttachment(_args);
        }

        /// <summary>
        /// The comment id must already be cached. Its replies remain in the cache.
        /// </summary>
        [Asynchronous]
        public void DeleteComment(string commentID)
        {
            object[] _args = new object[] { commentID };
            if (AsyncNeeded)
            {
                Func<object[], object> _d = DeleteComment;
                base.Execute(_d, _args);
                return;
            }

            DeleteComment(_args);
        }
        #endregion

        #region Private Methods

        private string AddComment(object[] args)
        {
            // grab args
            string _sbip = args[0] as string;
            string _subject = args[1] as string;
            string _text = args[2] as string;
            string _attachPath = args[3] as string;

            // grab data
            if (string.IsNullOrEmpty(_sbip))
                throw new ArgumentNullException("sbip");

            // _refresh is set only after the service has created the comment. A failing call
            // therefore raises no event from this frame.
            bool _refresh = false;
            string _csID = null;

            // The path is normalized before lookup so that different forms of the same file path
            // resolve to one object.
            _sbip = OMBase.NormalizeFileSBIP(_sbip);
            var _object = s_Broker.GetObject(_sbip) as OMBase;
            if (_object == null)
                throw new ArgumentException("Object does not exist", "sbip");

            try
            {
                s_Lock.EnterWriteLock();
                // The comment service keys comments on the object's GUID. Stamping failures are
                // wrapped in MetadataException, and the finally still releases the lock.
                _csID = _object.GUID;    // CS Object Id must exist
                if (string.IsNullOrEmpty(_csID)) // stamp it
                {
                    try
                    {
                        _csID = GUIDProxy.GetGUID(s_Broker, _sbip);
                        s_Broker.Refresh();  // flush _Broker cache
                    }
                    catch (Exception ex)
                    {
                        throw new MetadataException(Metadata.eErrorCode.ProviderCall, "Comment could not be added.", ex);
                    }
                }
                long _objType = OM2CSType(_object);

                // create comment
                var _comment = s_CS.CreateComment(_objType, _csID, 0, CommentPriority.Normal, _subject, _text);
                // CreateComment is passed 0 as the parent where ReplyToComment passes the parent's
                // id. The result is cached so later calls can find it by CommentId.
                s_CommentMap[_comment.CommentId] = _comment;
                var _csCommentId = _comment.CommentId.ToString(CultureInfo.InvariantCulture);
                _refresh = true;
                // This goes through the public overload, so it follows the same AsyncNeeded
                // choice. Running synchronously, it re-enters the write lock.
                if(!string.IsNullOrEmpty(_attachPath))
                {
                    AddAttachment(_csCommentId, _attachPath, null);
                }

                return _csCommentId;
            }
            catch (WebException wex)
            {
                // A 401 makes ProcessException clear s_CS. A fresh session is then opened and the
                // whole call is repeated while this frame still holds the lock. A 404 yields null,
                // and other failures surface as SDSException.
                if (ProcessException(wex))
                {
                    CreateSession();
                    return AddComment(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                // The lock is released before the event fires, so handlers can call back into this
                // class. After a retry, the inner call raises its own event and this frame's
                // _refresh stays false.
                s_Lock.ExitWriteLock();
                if (_refresh)
                    FireRefreshNeeded(_csID);
            }
        }

        private string UpdateComment(object[] args)
        {
            // grab argument
            string _csCommentID = args[0] as string;
            string _subject = args[1] as string;
            string _text = args[2] as string;
            string _parentID = args[3] as string;

            if (string.IsNullOrEmpty(_csCommentID))
                throw new ArgumentNullException("commentID");
            if (string.IsNullOrEmpty(_subject))
                throw new ArgumentNullException("subject");

            // pull out comment
            bool _refresh = false;
            string _csID = null;
            try
            {
                s_Lock.EnterWriteLock();
                var _ID = long.Parse(_csCommentID, CultureInfo.InvariantCulture);
                // An id missing from the cache throws KeyNotFoundException, which is not caught
                // here. The parent is taken from _parentID when given, for example "42" becomes
                // 42, and otherwise stays the cached comment's ParentId.
                var _comment = s_CommentMap[_ID];

                // pull out parentID
                var _cmntID = (!string.IsNullOrEmpty(_parentID)) ? long.Parse(_parentID, CultureInfo.InvariantCulture) : _comment.ParentId;

                // update comment
                _comment = s_CS.UpdateComment(s_CommentMap[_ID], _cmntID, CommentPriority.Normal, _subject, _text);
                // The updated comment's ObjectId is the GUID reported in RefreshNeeded, and the
                // cache entry is replaced with the returned element.
                _csID = _comment.ObjectId;
                s_CommentMap[_comment.CommentId] = _comment;
                var _csCommentId = _comment.CommentId.ToString(CultureInfo.InvariantCulture);
                _refresh = true;
                return _csCommentId;
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    return UpdateComment(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_Lock.ExitWriteLock();
                if (_refresh)
                    FireRefreshNeeded(_csID);
            }
        }

        private string ReplyToComment(object[] args)
        {
            string _csID = args[0] as string;
            string _text = args[1] as string;

            bool _refresh = false;
            string _objID = null;

            if (string.IsNullOrEmpty(_csID))
                throw new ArgumentNullException("commentID");

            try
            {
                s_Lock.EnterWriteLock();
                var _id = long.Parse(_csID, CultureInfo.InvariantCulture);
                // The parent must be cached, since its type, object id and subject are copied into
                // the reply.
                if (!s_CommentMap.ContainsKey(_id))
                    throw new ArgumentException("Comment not found.", "commentID");

                var _comment = s_CommentMap[_id];
                var _reply = s_CS.CreateComment(_comment.ObjectTypeId, _comment.ObjectId, _id, CommentPriority.Normal, _comment.Subject, _text);
                s_CommentMap[_reply.CommentId] = _reply;
                // The event carries the parent's ObjectId, so listeners refresh the object the
                // thread belongs to.
                _objID = _comment.ObjectId;
                _refresh = true;

                var _csCommentId = _reply.CommentId.ToString(CultureInfo.InvariantCulture);
                return _csCommentId;
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    return ReplyToComment(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_Lock.ExitWriteLock();
                if (_refresh)
                    FireRefreshNeeded(_objID);
            }
        }

        private string GetCommentCount(object[] args)
        {
            string[] _sbiplist = args[0] as string[];

            // grab args
            if (_sbiplist == null)
                throw new ArgumentNullException("sbiplist");

            // -1 marks "not yet set". With an empty array it stays -1, and an empty id array is
            // sent to the service.
            long _objType = -1;
            List<string> _objIdList = new List<string>();

            // grab data
            foreach (var sbip in _sbiplist)
            {
                // Every sbip is resolved before the lock is taken. One missing object aborts the
                // whole request with ArgumentException.
                string _sbip = OMBase.NormalizeFileSBIP(sbip);
                var _object = s_Broker.GetObject(_sbip) as OMBase;
                if (_object == null)
                    throw new ArgumentException("Object does not exist", "sbip");
                string _cs = _object.GUID;
                // A placeholder keeps the id list the same length as _sbiplist, which the
                // positional labelling below depends on.
                _objIdList.Add(string.IsNullOrEmpty(_cs) ? "has no comments" : _cs);    // for comment count of 0. something should be put here
                // The type is taken from the first object only.
                if (_objType < 0)
                    _objType = OM2CSType(_object);
            }

            try
            {
                s_Lock.EnterWriteLock();

                // get comment count
                var _countList = s_CS.RetrieveCommentSummaryInfoFor(_objType, _objIdList.ToArray());
                // The sbip attribute is chosen by position through i. The nth entry of _countList
                // is labelled with the nth input sbip, and the XElement constructor enumerates the
                // query exactly once.
                int i = 0;
                var _count = new XDocument(
                    new XDeclaration("1.0", "utf-8", "yes"),
                    new XElement("CommentInfo",
                        from x in _countList select new XElement("Object",
                            new XAttribute("sbip", _sbiplist[i++]),
                            new XAttribute("objectID", x.Value.ObjectId),
                            new XAttribute("count", x.Value.NumberOfComments))));
                return _count.ToString();
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    return GetCommentCount(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_Lock.ExitWriteLock();
            }
        }

        private string GetComments(object[] args)
        {
            // grab argument
            string _sbip = args[0] as string;

            // grab data
            if (string.IsNullOrEmpty(_sbip))
                throw new ArgumentNullException("sbip");

            // Resolution happens before the lock, so a missing object throws without touching the
            // service.
            _sbip = OMBase.NormalizeFileSBIP(_sbip);
            var _object = s_Broker.GetObject(_sbip) as OMBase;
            if (_object == null)
                throw new ArgumentException("Object does not exist", "sbip");

            try
            {
                s_Lock.EnterWriteLock();
                long _objType = OM2CSType(_object);
                string _objID = _object.GUID;
                // An object without a GUID returns null here without a service call. The finally
                // still releases the lock.
                if (string.IsNullOrEmpty(_objID))
                    return null;

                // retrieving all comments
                var _commentList = s_CS.RetrieveComments(_objType, _objID);
                // ExtractComments builds the Comments element and also refreshes both caches from
                // the returned tree.
                var _data = new XDocument(
                            new XDeclaration("1.0", "utf-8", "yes"),
                        ExtractComments(_commentList));

                return _data.ToString();
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    return GetComments(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_Lock.ExitWriteLock();
            }
        }

        private string AddAttachment(object[] args)
        {
            string _csID = args[0] as string;
            string _path = args[1] as string;
            string _desc = args[2] as string;

            if (string.IsNullOrEmpty(_csID))
                throw new ArgumentNullException("commentID");
            if (string.IsNullOrEmpty(_path))
                throw new ArgumentNullException("path");

            bool _refresh = false;
            string _objID = null;

            // long.Parse throws FormatException for a non-numeric id. The cache check runs before
            // the write lock is taken.
            var _id = long.Parse(_csID, CultureInfo.InvariantCulture);
            if (!s_CommentMap.ContainsKey(_id))
                throw new ArgumentException("Comment not found.", "commentID");

            try
            {
                s_Lock.EnterWriteLock();
                var _comment = s_CommentMap[_id];
                // The attachment is created against the cached comment element. Its metadata is
                // stored so GetAttachment and DeleteAttachment can find it by AttachmentId.
                var _md = s_CS.CreateAttachmentFor(_comment, _path, _desc);
                s_AttachmentMap[_md.AttachmentId] = _md;
                _objID = _comment.ObjectId;
                _refresh = true;

                var _csATTID = _md.AttachmentId.ToString(CultureInfo.InvariantCulture);
                return _csATTID;
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    return AddAttachment(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_Lock.ExitWriteLock();
                if (_refresh)
                    FireRefreshNeeded(_objID);
            }
        }

        private string GetAttachment(object[] args)
        {
            string _csATTID = args[0] as string;
            // There is no separate null check. long.Parse throws for a null or non-numeric id, and
            // the id must be in the attachment cache.
            var _ID = long.Parse(_csATTID, CultureInfo.InvariantCulture);
            if (!s_AttachmentMap.ContainsKey(_ID))
                throw new ArgumentException("Attachment not found.", "attID");

            try
            {
                s_Lock.EnterWriteLock();
                var _md = s_AttachmentMap[_ID];

                // cache file locally
                var _session = Util.CurrentSession;
                // The file gets a random name in the current session's temp folder. The extension
                // is copied from DocumentName, so "plan.pdf" gives "<key>.pdf", and a name without
                // an extension leaves the key bare.
                string _file = Path.Combine(_session.TempFolderPath, Util.GetUniqueKey(8, true));
                string _ext = Path.GetExtension(_md.DocumentName);
                if (!string.IsNullOrEmpty(_ext))
                    _file = Path.ChangeExtension(_file, _ext);

                // The content is written to _file, and its path is returned to the caller.
                s_CS.SaveAttachmentContentTo(_file, _md);
                return _file;
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    return GetAttachment(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_Lock.ExitWriteLock();
            }
        }

        private object DeleteAttachment(object[] args)
        {
            string _csCommentID = args[0] as string;
            string _csID = args[1] as string;
            string _objID = null;
            bool _refresh = false;

            try
            {
                s_Lock.EnterWriteLock();
                // No null checks here. Parsing and both cache lookups happen under the lock, and
                // the comment is checked before the attachment.
                var _id = long.Parse(_csCommentID, CultureInfo.InvariantCulture);
                if (!s_CommentMap.ContainsKey(_id))
                    throw new ArgumentException("Comment not found.", "commentID");

                var _atmID = long.Parse(_csID, CultureInfo.InvariantCulture);
                if (!s_AttachmentMap.ContainsKey(_atmID))
                    throw new ArgumentException("Attachment not found.", "attachmentID");

                var _comment = s_CommentMap[_id];
                s_CS.DeleteAttachmentItemOnServer(_comment, _atmID);
                // Only the attachment cache entry is removed after the server delete succeeds.
                s_AttachmentMap.Remove(_atmID);
                _objID = _comment.ObjectId;
                _refresh = true;

                return null;
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    return DeleteAttachment(args);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_Lock.ExitWriteLock();
                if (_refresh)
                    FireRefreshNeeded(_objID);
            }
        }

        private object DeleteComment(object[] args)
        {
            string _csID = args[0] as string;

            if (string.IsNullOrEmpty(_csID))
                throw new ArgumentNullException("commentID");
            string _objID = null;
            bool _refresh = false;

            try
            {
                s_Lock.EnterWriteLock();
                // The comment is removed from the cache only after the server delete succeeds. Its
                // replies remain cached.
                var _id = long.Parse(_csID, CultureInfo.InvariantCulture);
                if (!s_CommentMap.ContainsKey(_id))
                    throw new ArgumentException("Comment not found.", "commentID");

                var _comment = s_CommentMap[_id];
                s_CS.DeleteCommentOnServer(_comment);
                s_CommentMap.Remove(_id);
                _objID = _comment.ObjectId;
                _refresh = true;
                return null;
            }
            catch (WebException wex)
            {
                if (ProcessException(wex))
                {
                    CreateSession();
                    // The retry's result is not used. The method returns null in every path, and
                    // the retried call raises its own refresh.
                    DeleteComment(args);
                }
                return null;
            }
            finally
            {
                s_Lock.ExitWriteLock();
                if (_refresh)
                    FireRefreshNeeded(_objID);
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Every path returns 0. Report, Dashboard, Indicator and any other type name all yield the
        /// same value.
        /// </summary>
        private static long OM2CSType(OMBase omObject)
        {
            // type conversion Directory to CS
            Type _type = omObject.GetType();
            switch (_type.Name)
            {
                case "Report":
                case "Dashboard":
                case "Indicator":
                    return 0;
            }

            return 0;
        }

        /// <summary>
        /// Decides the retry path for callers. A 404 returns false and the caller returns null. A
        /// 401 clears the session and returns true so the caller reconnects and retries. Any other
        /// HTTP status, or a failure without a protocol response, is rethrown as SDSException.
        /// </summary>
        internal static bool ProcessException(WebException ex)
        {
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                var status = ((HttpWebResponse)ex.Response).StatusCode;
                switch (status)
                {
                    case HttpStatusCode.NotFound:
                        return false;
                    case HttpStatusCode.Unauthorized:
                        s_CS = null;
                        return true;
                }
            }

            throw new SDSException(Model.eErrorCode.GARRETRAOperation, ex);
        }

        /// <summary>
        /// Double-checked under s_Sync, so concurrent callers after a 401 open only one session.
        /// The retry paths call this while holding s_Lock.
        /// </summary>
        private static void CreateSession()
        {
            if (s_CS == null)
            {
                lock (s_Sync)
                {
                    if (s_CS == null)
                    {
                        // get software account and password
                        string _account, _password;

                        // With OTP authentication, a one-time token is requested for each new
                        // session. Otherwise the provider's stored user id and password are sent.
                        if (s_Provider.AuthType == eAuthType.OTP)
                        {
                            AuthToken _token = s_Broker.AuthenticationManager.GetOTP(null);
                            _account = _token.User;
                            _password = _token.Password;
                        }
                        else
                        {
                            _account = s_Provider.Userid;
                            _password = s_Provider.Password;
                        }

                        s_CS = RESTCommentService.CreateSession(s_Endpoint, _account, _password, s_Provider.UserName);
                    }
                }
            }
        }

        /// <summary>
        /// Uses s_Endpoint, not a session. If the application entry or a key is missing, the
        /// matching field keeps its previous value, because nothing resets it on reinitialization.
        /// </summary>
        private static void GetOptions()
        {
            var _apps = RESTCommentService.RetrieveAvailableApplications(new Uri(s_Endpoint));
            if (_apps.ContainsKey(c_AppID))
            {
                var _app = _apps[c_AppID];
                s_Settings = _app.GetSettings();
                if (s_Settings.ContainsKey(c_CommentRefresh))
                    s_CommentRefresh = s_Settings[c_CommentRefresh];
                if (s_Settings.ContainsKey(c_GadgetRefresh))
                    s_GadgetRefresh = s_Settings[c_GadgetRefresh];
            }
        }

        /// <summary>
        /// Called under the write lock from GetComments. XElement skips the null returned for empty
        /// replies or attachments, and each top-level comment is cached by id for later update,
        /// reply or delete.
        /// </summary>
        private XElement ExtractComments(Dictionary<long, CommentElement> comments)
        {
            var _result = new XElement("Comments");
            foreach (var comment in comments.Values)
            {
                var _comment = new XElement("Comment",
                    new XAttribute("id", comment.CommentId),
                    new XAttribute("author", comment.Author),
                    new XAttribute("priority", comment.Priority),
                    new XAttribute("subject", comment.Subject),
                    new XAttribute("createdOn", comment.CreatedOn),
                    comment.CommentBody,
                    ExtractReplies(comment.Children),
                    ExtractAttachments(comment.AttachmentItemsMetadata));
                _result.Add(_comment);
                s_CommentMap[comment.CommentId] = comment;
            }
            return _result;
        }

        /// <summary>
        /// Recurses through Children to any depth and caches every reply. It returns null for none,
        /// so no empty Replies element appears.
        /// </summary>
        private XElement ExtractReplies(Dictionary<long, CommentElement> replies)
        {
            if (replies.Values.Count == 0)
                return null;
            var _result = new XElement("Replies");
            foreach (var reply in replies.Values)
            {
                var _reply = new XElement("Comment",
                    new XAttribute("id", reply.CommentId),
                    new XAttribute("author", reply.Author),
                    new XAttribute("priority", reply.Priority),
                    new XAttribute("subject", reply.Subject),
                    new XAttribute("createdOn", reply.CreatedOn),
                    reply.CommentBody,
                    ExtractReplies(reply.Children),
                    ExtractAttachments(reply.AttachmentItemsMetadata));
                _result.Add(_reply);
                s_CommentMap[reply.CommentId] = reply;
            }
            return _result;
        }

        /// <summary>
        /// Returns null for an empty dictionary. Otherwise it caches each metadata entry so
        /// attachments listed by GetComments can be fetched or deleted.
        /// </summary>
        private static XElement ExtractAttachments(Dictionary<long, AttachmentItemMetadata> attachments)
        {
            if (attachments.Count == 0)
                return null;
            var _result = new XElement("Attachments");
            foreach (var attachment in attachments.Values)
            {
                var _attachment = new XElement("Attachment",
                    new XAttribute("id", attachment.AttachmentId),
                    new XAttribute("name", attachment.DocumentName),
                    attachment.Description);
                _result.Add(_attachment);
                s_AttachmentMap[attachment.AttachmentId] = attachment;
            }
            return _result;
        }

        /// <summary>
        /// The sender is this instance. csID is the GUID of the object whose comments changed.
        /// </summary>
        private void FireRefreshNeeded(string csID)
        {
            if (s_RefreshNeeded != null)
                s_RefreshNeeded(this, new CommentEventArgs(csID));
        }

        /// <summary>
        /// The same event args object is passed on, with this manager as sender.
        /// </summary>
        private void GUIDProxy_CredentialsNeeded(object sender, WebCredentialsEventArgs e)
        {
            if (s_CredentialsNeeded != null)
                s_CredentialsNeeded(this, e);
        }
        #endregion

        #region Constants

        /// <summary>
        /// Name of the application whose settings GetOptions reads. The two keys below name its
        /// refresh-rate settings.
        /// </summary>
        private static string c_AppID = "Add-In 7.1 for Microsoft Office";
        private static string c_CommentRefresh = "CommentPaneRefreshRate";
        private static string c_GadgetRefresh = "GadgetPaneRefreshRate";
        #endregion
    }
}
