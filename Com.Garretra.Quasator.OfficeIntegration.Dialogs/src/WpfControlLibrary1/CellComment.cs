using System;
using System.Runtime.Versioning;
using System.ComponentModel;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using System.Resources;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace WpfControlLibrary1
{
    /// <summary>
    /// A single comment or reply as shown in a comment thread
    /// </summary>
    public class CellComment : INotifyPropertyChanged, IComparable<CellComment>
    {
        private string _author;
        private string _userID;
        private string _timeStamp;
        private bool _reply;
        private long _date;
        private int _threadId;
        private string _cmtText = "New Comment";

        public CellComment()
        {
        }

        public CellComment(string cmtText, string author, string userID, string timeStamp, long date, int threadId, bool reply)
        {
            _cmtText = cmtText;
            _author = author;
            _userID = userID;
            _timeStamp = timeStamp;
            _reply = reply;
            _date = date;
            _threadId = threadId;
        }

        public string CommentText
        {
            get { return _cmtText; }
            set { _cmtText = value; FirePropertyChanged("CommentText"); }
        }

        public string Author
        {
            get { return _author; }
            set { _author = value; FirePropertyChanged("Author"); }
        }

        public string UserID
        {
            get { return _userID; }
            set { _userID = value; FirePropertyChanged("UserID"); }
        }

        public string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; FirePropertyChanged("TimeStamp"); }
        }

        public bool Reply
        {
            get { return _reply; }
            set { _reply = value; FirePropertyChanged("Reply"); }
        }

        /// <summary>
        /// Read-only after construction. formatDate treats the value as milliseconds since
        /// 1970-01-01 UTC.
        /// </summary>
        public long Date
        {
            get { return _date; }
        }

        /// <summary>
        /// buildCellCommentThreadText passes the root comment's id here for the root and for every
        /// reply, so all entries of one thread share one Id.
        /// </summary>
        public int Id
        {
            get { return _threadId; }
        }

        /// <summary>
        /// Orders by the formatted TimeStamp text with culture-sensitive string comparison, not by
        /// Date. CellCommentComparer is what orders by Date.
        /// </summary>
        public int CompareTo(CellComment obj)
        {
            return _timeStamp.CompareTo(obj.TimeStamp);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    
    /// <summary>
    /// This is the CellCommentThread Class.
    /// </summary>
    public class CellCommentThread : INotifyPropertyChanged
    {
        /// <summary>
        /// Resource manager for Dialogs
        /// </summary>
        private static ResourceManager _rm = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());
        private Com.Garretra.Quasator.OfficeIntegration.Model.CommentThread _thread;
        private ObservableCollection<Comment> _replies;
        private ObservableCollection<CellComment> _cellComments;
        private IList<string> _thdCrossingText;
        private bool _expanded = false;
        private bool _contributingComment = false;
        private Crossing _contributingCrossing;
        private string _headerText;
        private int _id;
        private string _headerImage;        

        //enumerated class used to decide if replies are sorted by date forward or backwards by default
        public enum ThreadSort { DateReverseChronological, DateChronological };
        /// <summary>
        /// Defaults to DateReverseChronological, the first enum member, so a new thread sorts
        /// newest first.
        /// </summary>
        private ThreadSort _sortOrder;

        //sizes used to cut off comment and header text that is too long
        static int MaxTextCommentLength = 90;
        /// <summary>
        /// A longer header keeps its first 54 characters (60 - 6), and FormatMoreString is
        /// appended.
        /// </summary>
        static int MaxTextHeaderLength = 60;
        

        //these are piped from the resources to allow for localization
        string FormatMoreString = _rm.GetString("CellCommentMoreString");

        /// <summary>
        /// Placed between the first and last member when a row or column spans two or more members.
        /// </summary>
        string FormatHeaderMoreString = _rm.GetString("CellCommentHeaderMoreString");
        /// <summary>
        /// Placed between the row part and the column part of the header.
        /// </summary>
        string FormatHeaderRowColumnJoinString = _rm.GetString("CellCommentHeaderRowColumnJoinString");

        public CellCommentThread()
        {
            //Gotta have a default constructor
        }

        /// <summary>
        /// Standard comment thread insert, do notuse contribCCT option
        /// </summary>
        /// <param name="ct">Comment Thread Object</param>
        /// <param name="rowMembers">row Collection list</param>
        /// <param name="columnMembers">column Collection list</param>
        /// <param name="crossingDimensions">crossing dimensions list</param>
        /// <param name="crossingMembers">crossing members collection</param>
        public CellCommentThread(Com.Garretra.Quasator.OfficeIntegration.Model.CommentThread ct, List<string> rowMembers, List<string> columnMembers, List<string> crossingDimensions, List<string> crossingMembers)
        {
            _thread = ct;
            // All four lists must be non-null, because ToArray is called on each of them.
            _headerText = buildHeaderText(rowMembers.ToArray(), columnMembers.ToArray());
            _thdCrossingText = buildThdCrossingText(crossingDimensions.ToArray(), crossingMembers.ToArray());
            // _replies stays null when the thread has no replies. HeaderText then reports 0.
            if (ct.replies != null)
            {
                _replies = new ObservableCollection<Comment>(ct.replies);
            }
        }

        /// <summary>
        /// Comment thread for Contributing Comments
        /// </summary>
        /// <param name="contribComment">the contributing comment object</param>
        /// <param name="rowMembers">the ordinal row position of this comment in the cube</param>
        /// <param name="columnMembers">the ordinal column position of this comment in the cube</param>
        /// <param name="crossingDimensions">the names of the dimensions that intersect in this cube in ordinal position</param>
        /// <param name="crossingMembers">the members that intersect in the cube in the same orindal positions as the above dimensions</param>
        public CellCommentThread(Com.Garretra.Quasator.OfficeIntegration.Model.ContributingCommentThread contribComment, List<string> rowMembers, List<string> columnMembers, List<string> crossingDimensions, List<string> crossingMembers)
        {
            _thread = contribComment;
            _headerText = buildHeaderText(rowMembers.ToArray(), columnMembers.ToArray());
            _thdCrossingText = buildThdCrossingText(crossingDimensions.ToArray(), crossingMembers.ToArray());
            if (contribComment.replies != null)
            {
                _replies = new ObservableCollection<Comment>(contribComment.replies);
            }
            // This flag is set by this constructor and the copy constructor. getHeaderImage
            // ignores it and tests the thread's type instead.
            _contributingComment = true;
            _contributingCrossing = contribComment.contributingCrossing;
        }

        /// <summary>
        /// Takes new thread data but keeps the display state of oldCct: expansion, sort order,
        /// header and crossings. The header is not rebuilt from ct.
        /// </summary>
        public CellCommentThread(Com.Garretra.Quasator.OfficeIntegration.Model.CommentThread ct, CellCommentThread oldCct)
        {
            _thread = ct;
            if (ct.replies != null)
            {
                _replies = new ObservableCollection<Comment>(ct.replies);
            }
            _contributingComment = oldCct._contributingComment;
            _contributingCrossing = oldCct._contributingCrossing;
            _expanded = oldCct._expanded;
            _headerText = oldCct._headerText;
            _id = oldCct._id;
            _thdCrossingText = oldCct._thdCrossingText;
            _sortOrder = oldCct._sortOrder;
        }

        public ObservableCollection<Comment> Replies
        {
            get { return _replies; }
            set { _replies = value; FirePropertyChanged("Replies"); }
        }

        /// <summary>
        /// Format the date of a comment posting
        /// </summary>
        /// <param name="ldate"></param>
        /// <returns></returns>
        private string formatDate(long ldate)
        {
            // 0 and -1 both mean "no date" and return a fixed, unlocalized string.
            if (ldate != 0 && ldate != -1)
            {
                // The parsed value has Kind Unspecified, so ToLocalTime treats it as UTC and
                // shifts it into the local time zone.
                DateTime old = DateTime.Parse("1970/1/1");
                // Integer division drops the milliseconds. For example, 1999 gives 1 second.
                DateTime time = old.AddSeconds(ldate / 1000);  
                string smalltime = time.ToLocalTime().ToShortDateString() + " " + time.ToLocalTime().ToShortTimeString();
                string longdate = time.ToLongDateString();                
                string shortdate = time.ToShortDateString();                
                return smalltime;
            }
            else
            {
                return "1970/1/1";
            }
        }

        /// <summary>
        /// Returns the final comment in an entire thread chain
        /// </summary>
        /// <returns></returns>
        private Comment getLastReply()
        {
            // Returns null when there are no replies. The public callers then fall back to the
            // root comment.
            if (_thread.replies == null || _thread.replies.Length == 0)
            {
                return null;
            }
            List<Comment> cmts = new List<Comment>(_thread.replies);
            CommentComparer sorter = new CommentComparer();
            // The "last" reply is the final element in CommentComparer's order, not in array
            // order.
            cmts.Sort(sorter.Compare);
            return cmts.Last();
        }

        /// <summary>
        /// Returns the last reply's id, or the root comment's id if there are no replies, or -1 if
        /// there is neither.
        /// </summary>
        public int getLastReplyId()
        {
            var ret = getLastReply();
            if (ret != null)
            {
                return ret.commentID;
            }
            else if (_thread.comment != null)
            {
                return _thread.comment.commentID;
            }
            return -1;
        }

        /// <summary>
        /// Returns null when there is neither a reply nor a root comment.
        /// </summary>
        public string getLastReplyText()
        {
            var ret = getLastReply();
            if (ret != null)
            {
                return ret.theComment;
            }
            else if (_thread.comment != null)
            {
                return _thread.comment.theComment;
            }
            return null;
        }        

        /// <summary>
        /// Build a comment thread display blurb
        /// </summary>
        /// <returns> a list of CellComments for binding to the UI</returns>
        private List<CellComment> buildCellCommentThreadText()
        {
            List<CellComment> coms = new List<CellComment>();
            // _thread.comment and its text must be non-null. string.Copy throws on null.
            string commentText = string.Copy((_thread.comment.theComment));
            string author = _thread.comment.author;
            string userID = _thread.comment.userID;
            string timeStamp = formatDate(_thread.comment.date);
            long date = _thread.comment.date;
            int threadId = _thread.comment.commentID;
            bool reply = false;
            //when not expanded, comments are limited to a certain number of characters
            //and the more string is appended to show that the text was cut off.
            if (commentText.Length > MaxTextCommentLength && !_expanded)
                commentText = commentText.Substring(0, MaxTextCommentLength) + FormatMoreString;
            CellComment cc = new CellComment(commentText, author, userID, timeStamp, date, threadId, reply);
            coms.Add(cc);        
 
            // When collapsed, only the latest reply is added next to the root. The trimming after
            // the sort keeps just one of the two.
            if (!_expanded && _thread.replies != null && _thread.replies.Length > 0)
            {
                Comment lastCmt = getLastReply();
                commentText = string.Copy((lastCmt.theComment));
                author = lastCmt.author;
                userID = lastCmt.userID;
                timeStamp = formatDate(lastCmt.date);
                date = lastCmt.date;
                // Replies carry the root comment's id, not their own commentID.
                threadId = _thread.comment.commentID;
                reply = true;
                if (commentText.Length > MaxTextCommentLength && !_expanded)
                    commentText = commentText.Substring(0, MaxTextCommentLength) + FormatMoreString;
                cc = new CellComment(commentText, author, userID, timeStamp, date, threadId, reply);
                coms.Add(cc);
            }

            // When expanded, every reply is added in full, untruncated.
            if (_expanded && _thread.replies != null && _thread.replies.Length > 0)
            {
                foreach (Comment reply2 in _thread.replies)
                {
                    timeStamp = formatDate(reply2.date);

                    cc = new CellComment(reply2.theComment, reply2.author, reply2.userID, timeStamp, reply2.date, _thread.comment.commentID, true);
                    coms.Add(cc);
                }
            }

            // The sort uses Date only. List.Sort is unstable, so entries with equal dates may come
            // out in any order.
            CellCommentComparer cct = new CellCommentComparer();
            cct.SortType = _sortOrder;
            coms.Sort(cct.Compare);
            // When collapsed, only the first entry in the current order survives. For example,
            // root at 100 and reply at 200: reverse order shows the reply, chronological order
            // shows the root.
            if (!_expanded && coms.Count > 1)
            {
                coms.RemoveAt(coms.Count - 1);
            }
            return coms;
        }

        /// <summary>
        /// Takes the 2 arrays of crossing text coming from the threads and converts them into strings
        /// to be worked will on its own
        /// </summary>
        /// <param name="dimensions">thread text to convert into strings</param>
        /// <param name="members">thread text to convert into strings</param>
        /// <returns>IList of strings of paired thread elements</returns>
        private IList<string> buildThdCrossingText(string[] dimensions, string[] members)
        {
            // A null result from formatCrossingText becomes an empty list, not null.
            CrossingText theCrossingText = new CrossingText(formatCrossingText(dimensions, members));
            return theCrossingText.CrossingTextItem;
        }

        /// <summary>
        /// Takes strings from comment threads and converts them into a form that can easily be used to display them
        /// as dimension-value pairs for display in headers and footers.
        /// </summary>
        /// <param name="dimensions">dimensions taken from thead to convert into display strings:ie region, year </param>
        /// <param name="members">dimension values taken from the thread to convert in display strings ie Northeast, 2013</param>
        /// <returns>list of strings with dimension values combined and in order ie Region-Northeast Year-2013</returns>
        private string[] formatCrossingText(string[] dimensions, string[] members)
        {
            // Returns null if either array is null or empty.
            if (dimensions == null || dimensions.Length < 1)
                return null;
            if (members == null || members.Length < 1)
                return null;

            List<string> ret = new List<string>();
            // Runs over dimensions. members must be at least as long, or indexing throws; extra
            // members are ignored.
            for (int x = 0; x < dimensions.Length; x++)
            {
                // For example, "Region" and "Northeast" give "Region-Northeast".
                ret.Add(string.Format("{0}-{1}", dimensions[x], members[x]));
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Select which comment icon to use for this thread
        /// </summary>
        /// <returns>icon identifier</returns>
        private string getHeaderImage()
        {
            bool isContrib = false;
            // The contributing icon depends on the runtime type of _thread, not on
            // _contributingComment.
            if ((_thread as ContributingCommentThread) != null)
            {
                isContrib = true;
            }
            // Privacy decides first, then contributing status, giving four possible icons.
            if (_thread.comment.isPrivate)
            {
                if (!isContrib)
                    return "PrivateCellLevelComment.gif";
                else
                    return "PrivateContributingCellComment.gif";
            }
            if (!isContrib)
                return "CellLevelComment.gif";
            else
                return "ContributingCellComment.gif";
        }

        /// <summary>
        /// identifies which way comments are sorted to return the correct sort order image
        /// </summary>
        /// <returns>string reference to the correct image</returns>
        public string getSortByDateImage()
        {
            if (!isSortChronological())
                return "TypeDateAscending.gif";
            else
                return "TypeDateDescending.gif";
        }

        /// <summary>
        /// is this thread of the same thread id, ie is this the thread?
        /// </summary>
        /// <param name="ct"></param>
        /// <returns>true if this thread has the same thread ID</returns>
        public bool IsEqual(CommentThread ct)
        {
            // Compares root comment ids only. Both threads must have a non-null comment.
            if (this._thread.comment.commentID == ct.comment.commentID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bind the UI to this.CellComments
        /// </summary>
        public ObservableCollection<CellComment> CellComments
        {
            // Every read rebuilds the list from the thread, Expanded and SortOrder. Raising a
            // change for "CellComments" makes bindings pick up new state.
            get { return new ObservableCollection<CellComment>(buildCellCommentThreadText() ); }
            set { _cellComments = value; FirePropertyChanged("CellComments"); }
        }

        /// <summary>
        /// Bind the UI to the crossing text elements
        /// </summary>
        public IList<string> ThdCrossingText
        {
            get { return _thdCrossingText; }
            set { _thdCrossingText = value; FirePropertyChanged("ThdCrossingText"); }
        }

        public bool Expanded
        {
            get { return _expanded; }
            // Raises only "Expanded". A bound CellComments list reflects the change only after
            // "CellComments" is raised.
            set { _expanded = value; FirePropertyChanged("Expanded"); }
        }

        /// <summary>
        /// Switch the comment from expanded view (showing all comments)
        /// to cut-off (showing only the first but of the thread)
        /// </summary>
        public void ToggleExpanded()
        {
            // Raises no PropertyChanged, so the caller has to refresh bindings.
            _expanded = !_expanded;
        }

        /// <summary>
        /// Is this a comment credited to another cube?
        /// </summary>
        public bool ContributingComment
        {
            get { return _contributingComment; }
            set { _contributingComment = value; }
        }

        /// <summary>
        /// Which crossing in this cube does this comment belong to, if it is a contributing comment?
        /// </summary>
        public Crossing ContributingCrossing
        {
            get { return _contributingCrossing; }
            set { _contributingCrossing = value; }
        }

        /// <summary>
        /// Create the Header to display on the tree, including reply count
        /// </summary>
        public string HeaderText
        {
            get
            {
                //get the reply count
                int rc = 0;
                // A null Replies counts as 0. For example, 3 replies give "<header> (3)".
                if (Replies != null && Replies.Count >-1)
                    rc = Replies.Count; 
                //if for some reason we dont get a header, something somewhere failed and as such, this is an un-known comment
                if (_headerText == null)
                    return "." + rc.ToString();
                //give them the nice header, along with reply count
                return String.Format("{0} ({1})", _headerText, rc.ToString());
            }
            set { _headerText = value; FirePropertyChanged("HeaderText"); }
        }

        /// <summary>
        /// build the header for the comment shown in the main comments tree UI
        /// </summary>
        /// <param name="rows">list of rows in the cube the comments are in</param>
        /// <param name="columns"> list of columns where the comments were input</param>
        /// <returns>a test string of the formatted rows and columns to easily scan the 
        /// comments across the cube for a given selection</returns>
        private string buildHeaderText(string[] rows, string[] columns)
        {            
            string rowHeader = "";
            string columnHeader = "";
            // No members leave that part empty, and one member shows alone. With rows A, B, C the
            // part is A + FormatHeaderMoreString + C.
            if (rows.Length < 2)
            {
                if (rows.Length == 1)
                    rowHeader = rows[0];
            }
            else
            {
                rowHeader = rows[0] + FormatHeaderMoreString + rows[rows.Length - 1];
            }
            if (columns.Length < 2)
            {
                if (columns.Length == 1)
                    columnHeader = columns[0];
            }
            else
            {
                columnHeader = columns[0] + FormatHeaderMoreString + columns[columns.Length - 1];
            }
            string retVal = rowHeader + FormatHeaderRowColumnJoinString + columnHeader;
            if (retVal.Length > MaxTextHeaderLength)
            {
                return retVal.Substring(0, MaxTextHeaderLength - 6) + FormatMoreString;
            }
            else
            {
                return retVal;
            }
        }

        /// <summary>
        /// The comment thread ID, taken from the thread's first comment
        /// </summary>
        public int Id
        {
            // Reads the root comment, so a thread without one throws here.
            get { return _thread.comment.commentID; }
            set { _id = value; FirePropertyChanged("Id"); }
        }

        /// <summary>
        /// need to graphically indicate the comment as a contributing comment, or a private one
        /// </summary>
        public string HeaderImage
        {
            // Recomputed from the thread on every read.
            get { return getHeaderImage(); }
            set { _headerImage = value; FirePropertyChanged("HeaderImage"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fire the property changed event up to observing UI methods that might need it
        /// </summary>
        /// <param name="propertyName">the property that changed</param>
        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// bind the UI to a comment thread
        /// </summary>
        public CommentThread CommentThread
        {
            get { return _thread; }
            // Raises "CellComments" so the displayed comment list is rebuilt from the new thread.
            set { _thread = value; FirePropertyChanged("CellComments"); }
        }

        public ThreadSort SortOrder
        {
            get { return _sortOrder; }
        }

        /// <summary>
        /// toggle between higest to lowest and lowest to highest sorting
        /// </summary>
        public void setSortOrder()
        {
            // Only flips the order and raises no event. Callers refresh CellComments and the sort
            // image themselves.
            if (_sortOrder == ThreadSort.DateReverseChronological)
                _sortOrder = ThreadSort.DateChronological;
            else
                _sortOrder = ThreadSort.DateReverseChronological;
        }

        /// <summary>
        /// true if this comment thread is sorted by date osrier(lowest to highest)
        /// </summary>
        /// <returns>true or false</returns>
        public bool isSortChronological()
        {
            if (_sortOrder == ThreadSort.DateReverseChronological)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Clas to decide how to sort comment threads
    /// </summary>
    public class CellCommentComparer : IComparer<CellComment>
    {
        private CellCommentThread.ThreadSort _sortType;
        public CellCommentThread.ThreadSort SortType
        {
            get { return _sortType; }
            set { _sortType = value; }
        }

        /// <summary>
        /// implmentation of the IComparer interface to sort cell comments
        /// </summary>
        /// <param name="a">cellComment obect in the collection</param>
        /// <param name="b">cell comment object in the collection to compare a with to sort a particular way</param>
        /// <returns>a comparison result (int) telling the sore routihne how the 2 objects should be sorted</returns>
        public int Compare(CellComment a, CellComment b)
        {
            // Chronological sorts by ascending Date, and the reverse order sorts descending.
            if (_sortType == CellCommentThread.ThreadSort.DateChronological)
                return a.Date.CompareTo(b.Date);
            else
                return b.Date.CompareTo(a.Date);            
        }
    }
}
