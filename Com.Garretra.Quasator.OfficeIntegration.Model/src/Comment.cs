using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GARRETRA.FM;

using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;

/// <summary> 
/// A Comment in FM
/// </summary>
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    /// <summary>
    /// A class representation of FM Cell Comments
    /// </summary>
    public class Comment
    {
        // Private variable so _author cannot be changed by other objects
        protected string _author;                     // A author of the comment
        /// <summary>
        /// Holds the numeric timestamp exactly as the server sent it; this class never converts it.
        /// </summary>
        protected long _date;                         // The creation time of the comment
        protected string _theComment;                 // The text of the comment
        protected int _commentID;                     // The FM database ID for the comment
        /// <summary>
        /// Comments built by CellCommentManager.toCommentThreadA put the cube Id here.
        /// </summary>
        protected int _factSetID;

        /// <summary>
        /// Public, and the userID property also has a setter, so this value can change after
        /// construction, unlike author, text or ID.
        /// </summary>
        public string _userID;                       // The user ID associated with the comment
        private bool _isPrivate;                      // Boolean: Is the comment visible to other users
        private CommentScope _scope;                  // Scope of Comment

        /// <summary>
        /// The default constructor
        /// </summary>
        public Comment()
        {
        }

        /// <summary>
        /// A constructor that takes all the data. This is created from Comment.cs
        /// </summary>
        /// <param name="comment">The text of the comment</param>
        /// <param name="author">The author of the comment</param>
        /// <param name="date">The date represented in numeric form</param>
        /// <param name="commentID">The comment's commentID</param>
        /// <param name="factSetID">The commment's factsetID</param>
        public Comment(string comment,
                       string author,
                       long date,
                       int commentID,
                       int factSetID,
                       string userID,
                       CommentScope commentScope,
                       bool isPrivate)
        {
            // Every field is copied as given, with no null or range checks, so a null text or
            // author stays null.
            this._theComment = comment;
            this._author = author;
            this._date = date;
            this._commentID = commentID;
            this._factSetID = factSetID;
            this._userID = userID;
            this._scope = commentScope;
            // isPrivate and scope are the only values besides userID that can change after
            // construction.
            this._isPrivate = isPrivate;
        }
       
        #region properties

        /// <summary>
        /// The name of the person who created this Comment
        /// </summary>
        [XmlElement(ElementName = "Author")]
        public String author
        {
            // Read-only, so XmlSerializer writes Author but cannot set it when deserializing.
            get { return _author; }
        }

        /// <summary>
        /// The date timestamp of when the Comment was created
        /// </summary>
        [XmlElement(ElementName = "Date")]
        public long date
        {
            get { return _date; }
        }
                
        /// <summary>
        /// The actual comment that was typed in to the Comment Thread
        /// </summary>
        [XmlElement(ElementName = "Text")]
        public String theComment
        {
            get { return _theComment; }
        }

        /// <summary>
        /// The unique ID (in the database) of the given comment
        /// </summary>
        [XmlElement(ElementName = "ID")]
        public int commentID
        {
            // Equality and hashing use only this ID, so it must not change while a Comment sits in
            // a hash set or dictionary.
            get { return _commentID; }
        }

        /// <summary>
        /// The unique ID that represents a set of metadata (such as a report, cross)
        /// </summary>
        [XmlElement(ElementName = "FactsetID")]
        public int factSetID
        {
            get { return _factSetID; }
        }

        /// <summary>
        /// The User who created this comment
        /// </summary>
        [XmlElement(ElementName = "UserID")]
        public String userID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// If this particular comment should be public to all readers or not
        /// </summary>
        [XmlElement(ElementName = "IsPrivate")]
        public bool isPrivate
        {
            // Changing this does not reach the server; privacy is only sent when a comment is
            // created.
            get { return _isPrivate; }
            set { _isPrivate = value; }
        }

        /// <summary>
        /// The scope.  
        /// </summary>
        public CommentScope scope
        {
            // Not tagged for XML, so it is serialized under the property name as an enum name.
            get { return _scope; }
            set { _scope = value; }
        }

        #endregion properties

        #region equals

        /// <summary>
        /// Implments the Equals operator for 
        /// </summary>
        /// <param name="o">Any object</param>
        /// <returns>Returns true if o is a Comment and its CommentID field matches the CommentID field of this Comment</returns>
        public override bool Equals(Object o)
        {
            if (o == null)
            {
                return false;
            }

            // Only the ID is compared. Two Comment objects with different text or authors are
            // equal when their IDs match, and a reply and a top comment with the same ID also
            // count as equal.
            if ((o is Comment) && ((Comment)o)._commentID == this._commentID)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Implements the GetHashCode function
        /// </summary>
        /// <returns>Returns this.CommentID</returns>
        public override int GetHashCode()
        {
            // Returns the ID itself, which keeps equal comments in the same hash bucket, as Equals
            // requires.
            return _commentID;
        }

        /// <summary>
        /// Implements the equals operator for Comment to Comment comparison
        /// </summary>
        /// <param name="x">Any Comment</param>
        /// <param name="y">Any Comment</param>
        /// <returns>Returns true if x and y both reference the same Comment OR if the CommentID's of x and y are equal to one another</returns>
        public static bool operator ==(Comment x, Comment y)
        {
            // The casts to object force reference comparison. Without them the check would call
            // this operator again and recurse until the stack overflows.
            if (((object)x == null) && ((object)y == null))
            {
                return true;
            }

            // Exactly one side is null here, so the two cannot be equal.
            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }

            return x._commentID == y._commentID;
        }

        /// <summary>
        /// Implements the not equals operator
        /// </summary>
        /// <param name="x">Any Comment</param>
        /// <param name="y">Any Comment</param>
        /// <returns>Returns true if x and y are equal. This value is the opposite of what is returned if you call == on x and y</returns>
        public static bool operator !=(Comment x, Comment y)
        {
            // Mirrors operator ==. Every branch must stay the exact negation of it, or x != y and
            // !(x == y) will disagree.
            if (((object)x == null) && ((object)y == null))
            {
                return false;
            }

            if ((object)x == null)
            {
                return true;
            }

            if ((object)y == null)
            {
                return true;
            }

            // Both sides are non-null here, so only the IDs decide.
            return !(x._commentID == y._commentID);
        }

        #endregion equals


        /**
         * Defines the scope of a comment
         */
        public enum CommentScope
        {
            /// <summary>
            /// The numbers must match the server's scope values, because toCommentThreadA maps them
            /// with Enum.ToObject, which accepts any integer without checking it. A value of 2
            /// would give an unnamed CommentScope and not an error.
            /// </summary>
            FORMSET = 0,
            CYCLE = 1
        }
    }

   
    /// <summary>
    /// A CommentThread has one top level Comment and its possibly related replies to it. It may
    /// have the contributing crossing attached to it if this thread was grabbed from a contributing.
    /// </summary>
    public class CommentThread : IEquatable<CommentThread>, IEquatable<ContributingCommentThread>
    {
        // Private variable so _comment cannot be changed by other objects
        private Comment _comment;

        // Private variable so _replies cannot be changed by other objects
        private Comment[] _replies;

        // Private variable so _replyCount cannot be changed by other objects
        private int _replyCount;

        /// <summary>
        /// Null when the thread came from the three-argument constructor; tableLocation then falls
        /// back to its fixed text.
        /// </summary>
        protected Crossing _crossing;           // Gets the crossing of the comment thread, may be null
        /// <summary>
        /// Cache for tableLocation; it stays null until the first successful read or until it is
        /// set.
        /// </summary>
        protected String _tableLocation;

        /// <summary>
        /// A default constructor
        /// </summary>
        public CommentThread()
        {
        }

        /// <summary>
        /// Takes a comment, an array of replies, and the size of the replyArray
        /// </summary>
        /// <param name="comment">The comment to be grabbed from the thread</param>
        /// <param name="replies">The replies in the comment thread</param>
        /// <param name="replyCount">The size of the replies array</param>
        public CommentThread(Comment comment,
                             Comment[] replies,
                             int replyCount) : this(comment, replies, replyCount, null)
        {
        }

        /// <summary>
        /// Constructs a comment thread with a comment, replies, the size of the replies array, and
        /// is necessary for crossing intersections. This crossing is either the cell the comment block
        /// is part of or, if this is a contributing, a contributing cell.
        /// </summary>
        /// <param name="comment">The comment to be grabbed from the thread</param>
        /// <param name="replies">The replies in the comment thread</param>
        /// <param name="replyCount">The size of the replies array</param>
        /// <param name="crossing">The crossing that is the source of the comment block</param>
        public CommentThread(Comment comment,
                             Comment[] replies,
                             int replyCount,
                             Crossing crossing)
        {
            // The replies array is stored by reference and is not checked against replyCount.
            _comment = comment;
            _replies = replies;
            // This may be larger than replies.Length, or replies may be null while this is
            // positive. Read replies.Length before indexing, not this count.
            _replyCount = replyCount;
            _crossing = crossing;
        }

        #region properties

        /// <summary>
        /// The top level Comment in the Thread
        /// </summary>
        [XmlElement(ElementName = "Comment")]
        public Comment comment
        {
            get { return _comment; }
        }

        /// <summary>
        /// The Replies that are attached to the comment
        /// </summary>
        [XmlArray(ElementName = "Replies")]
        [XmlArrayItem(ElementName = "Reply", Type = typeof(Comment))]
        public Comment[] replies
        {
            // Null when replies were not loaded, or when the server's count and array length
            // disagreed.
            get { return _replies; }
        }

        /// <summary>
        /// The number of replies there are. Note: this is not the size of the array if this CommentThread 
        /// does not have all of its replies attached to it; it is a constant representing how many replies
        /// there actually are in the database.
        /// </summary>
        [XmlElement(ElementName = "ReplyCount")]
        public int replyCount
        {
            // Comes from the server's count, which toCommentThreadA keeps even when it drops the
            // replies array.
            get { return _replyCount; }
        }


        /// <summary>
        /// Gets the crossing of the Comment Thread
        /// </summary>
        [XmlElement(ElementName = "Crossing")]
        public Crossing crossing
        {
            get { return this._crossing; }
            set { this._crossing = value; }
        }

        /// <summary>
        /// used to get the location of the source table in string format
        /// </summary>
        [XmlElement(ElementName = "TableLocation")]
        public String tableLocation
        {
            get
            {
                // Any exception in building the text, including a null _crossing, returns the
                // fallback string below.
                try
                {
                    // Computed once and cached. Later changes to crossing do not change the cached
                    // text unless this property is set again.
                    if (_tableLocation == null)
                    {
                        String rows = null;
                        String cols = null;

                        // If this call throws, the cache stays null and the next read tries again.
                        this._crossing.getInnerQueryCrossingMember(out rows, out cols);

                        // Example: rows "Sales" and cols "2019" give "Sales" followed by
                        // Constants.Character_CommaSpace and "2019".
                        this._tableLocation = rows + Constants.Character_CommaSpace + cols;
                    }

                    return this._tableLocation;
                }
                catch
                {
                    // The fallback is returned but not cached, so every later read rebuilds the
                    // text again.
                    return "Table Location Not Found";
                }
            }
            // Setting null clears the cache, so the next read rebuilds the text from the crossing.
            set { this._tableLocation = value;  }
        }
        #endregion properties

        #region equals

        /// <summary>
        /// Compares two CommentThread's
        /// </summary>
        /// <param name="obj">A comment thread to be compared</param>
        /// <returns>True iff the thread's commentID's are equal</returns>
        public override bool Equals(object obj)
        {
            // Equality needs a non-null comment on both threads; only the top comment's ID is
            // compared, not replies or crossing.
            if (obj == null)
            {
                return false;
            }

            // If the types don't match return false
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            // Checks the comment against the new comment, that allows for those who only have
            // audits to be tested as well.
            CommentThread thread = (CommentThread) obj;
            // Replies, reply count and crossing are ignored; two threads for the same comment at
            // different cells are equal.
            if (this.comment.commentID != thread.comment.commentID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method necessary to the override the Equals function
        /// </summary>
        /// <returns>The comments' commentID number</returns>
        public override int GetHashCode()
        {
            // Throws when comment is null, so threads without a top comment must not be put in
            // hashed collections.
            return comment.commentID;
        }

        /// <summary>
        /// Unlike Equals(object), this compares IDs regardless of subclass. A
        /// ContributingCommentThread passed in here can equal a plain CommentThread with the same
        /// comment ID.
        /// </summary>
        public bool Equals(CommentThread other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.comment.commentID == this.comment.commentID)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Same rule as the CommentThread overload: only the top comment IDs are compared.
        /// </summary>
        public bool Equals(ContributingCommentThread other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.comment.commentID == this.comment.commentID)
            {
                return true;
            }

            return false;
        }

        #endregion
    }

    // A CommentStructure is a class that lets comments be created inside the 
    // spreadsheet without having to double the database delete to how the comments
    // are stored
    public class ContributingCommentThread : CommentThread, IEquatable<CommentThread>, IEquatable<ContributingCommentThread>
    {
        /// <summary>
        /// The contributing cell the comment came from. The base _crossing holds the table cell,
        /// which tableLocation uses.
        /// </summary>
        private Crossing _contributingCrossing;

        /// <summary>
        /// The table crossing goes to the base class, so tableLocation describes the table cell and
        /// not the contributing one.
        /// </summary>
        public ContributingCommentThread(Comment comment,
                                          Comment[] replies,
                                          int replyCount,
                                          Crossing contributingCrossing,
                                          Crossing tableCrossing) : base(comment, replies, replyCount, tableCrossing)
        {
            // Not read by Equals or GetHashCode, so two contributing threads from different source
            // cells with the same comment ID are equal.
            this._contributingCrossing = contributingCrossing;
        }

        public Crossing contributingCrossing
        {
            get { return this._contributingCrossing; }
            set { this._contributingCrossing = value; }
        }


        /// <summary>
        /// Compares two CommentThread's
        /// </summary>
        /// <param name="obj">A comment thread to be compared</param>
        /// <returns>True iff the thread's commentID's are equal</returns>
        public override bool Equals(object obj)
        {
            // Same rule as CommentThread.Equals(object); the exact type check keeps this from ever
            // equalling a plain CommentThread.
            if (obj == null)
            {
                return false;
            }

            // If the types don't match return false
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            // Checks the comment against the new comment, that allows for those who only have
            // audits to be tested as well.
            CommentThread thread = (CommentThread)obj;
            if (this.comment.commentID != thread.comment.commentID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides the base overload rather than overriding it. Which method runs depends on the
        /// static type of the reference, but both compare the same IDs.
        /// </summary>
        public new bool Equals(CommentThread other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.comment.commentID == this.comment.commentID)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Hides the base overload rather than overriding it; the result is the same because both
        /// compare only top comment IDs.
        /// </summary>
        public new bool Equals(ContributingCommentThread other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.comment.commentID == this.comment.commentID)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method necessary to the override the Equals function
        /// </summary>
        /// <returns>The comments' commentID number</returns>
        public override int GetHashCode()
        {
            // Must match the base hash so sets holding both kinds of thread stay consistent with
            // the ID-only typed Equals.
            return comment.commentID;
        }
    }


    /** This represents the reliable data needed to update the 
      * server's comment instance.
      */ 
    public class CommentDetails
    {
        /// <summary>
        /// Fields set by callers and turned into a ReportDTO by CellCommentManager.createReportDTO.
        /// </summary>
        public bool commentsAllowed;                        // Flag whether or report has comments allowed
        /// <summary>
        /// Only FORMSET maps to the form-set scope; every other value becomes cycle scope in
        /// createReportDTO.
        /// </summary>
        public Comment.CommentScope scope;                  // Scope of reports cell comments
        public bool cycleScope;                             // Scope of report's cell comments
        public bool deleteComments;                         // Boolean if the comments should be deleted or not
        /// <summary>
        /// Sent as the report id in create, update and remove report requests.
        /// </summary>
        public int reportID;                                // The FM reportID

        public CommentDetails()
        {
          
        }
    }
/// <summary> 
/// A class for managing cell comments sample data. 
/// </summary>
public class CellCommentManager
    {
        /// <summary>
        /// Source of the cube, axes and query cookie. Both crossing queries read it, so it must not
        /// be null.
        /// </summary>
        private Query _query;                                   // Holds cell comment query 
        /// <summary>
        /// Query cookie from the last successful cell comment query; 0 until the first run.
        /// </summary>
        private int _cellCommentQueryCookie;                    // Gets the cell comments query cookie
        /// <summary>
        /// When true, the next contributing query runs even if the cookie has not changed; it is
        /// cleared after a successful run.
        /// </summary>
        private bool _regetContribComments;                     // Get contributing comment when format date set so can reindex comments
        /// <summary>
        /// Tracked separately from the cell comment cookie, so the two caches can be stale
        /// independently.
        /// </summary>
        private int _contributingCommentQueryCookie;            // cookie for contributing comments
        private ServerProviderInterface _spi;                   // the SPI


        /// <summary>
        /// Filled by getCellCommentQueryCrossings. getContributingCommentCrossings loops over it,
        /// so that method must run first or this stays null.
        /// </summary>
        private SingleDimAxis[] _SDAs;    // holds the axes that are collapsed into more rows like the the slicers.
        private Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] _odcsSDAs;
        /// <summary>
        /// Result of the last cell comment query, returned again while the cookie matches.
        /// </summary>
        private CellCommentCrossingsDTO _cellCommentCrossings;
        /// <summary>
        /// Result of the last contributing query, returned again while the cookie matches.
        /// </summary>
        private CellCommentContributingCrossingsDTO[] _cccdto;
        /// <summary>
        /// 0 means not yet known; updateSPI then takes the id from the TPI.
        /// </summary>
        private int _formSetID;
       

        public bool regetContribComments
        {
            set
            {
                this._regetContribComments = value;
            }
        }

        /// <summary>
        /// Looked up on every use, so a later updateSPI call takes effect at once.
        /// </summary>
        private FMExcelServiceInterface _fmExcelService
        {
            get { return this._spi.getFMExcelService(); }
        }

        public SingleDimAxis[] SDAs
        {
            get { return _SDAs; }
        }

        /// <summary>
        /// If the caller wants to refresh the comments then it pokes this.
        /// </summary> 
        public bool forceRefreshComments
        {
            // Starts true, so the first call to getCellCommentQueryCrossings always queries the
            // server.
            get { return _refreshComments; }
            set { _refreshComments = value; }
        }

        private bool _refreshComments = true;   // Cap Input will set this to false because the qc gets refreshed in its resolve query event. 

        public Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] odcsSDAs
        {
            get { return _odcsSDAs; }
        }

        public int FormSetType
        {
            get
            {
                return _formSetType;
            }
        }

        /// <summary>
        /// Report type until updateSPI finds a form set id above 0 on the TPI.
        /// </summary>
        private int _formSetType = Constants.FM_REPORT_TYPE;

        /// <summary>
        /// gets SPI from cell comment manager.
        /// </summary>
        /// <param name="query">The query</param>
        public CellCommentManager(Query query, ServerProviderInterface spi, int reportID)
        {
            _query = query;
            // Runs the private overload, so a positive reportID wins over the TPI's form set id.
            this.updateSPI(spi, reportID);
        }


        /// <summary>
        /// Meant to update the spi reference when the viking in new report is invoked. This is because one viking is used for all reports
        /// using different contexts. Meant to help remove Cap Input errors.
        /// </summary>
        /// <param name="spi">The ServerProviderInterface</param>
        /// <param name="reportID">The ID of the report.</param>
        
        private void updateSPI(ServerProviderInterface spi, int reportID)
        {
            // With a null spi nothing changes, including the report id passed with it.
            if (spi == null)
            {
                return;
            }

            this._spi = spi;
            TargetProviderInterface tpi = spi.getTPI();

            // Zero or negative ids leave _formSetID as it was, so the public overload may then
            // fill it from the TPI.
            if (reportID > 0)
            {
                this._formSetID = reportID;
            }

            // Runs after _formSetID is set, so the TPI value is used only when no positive
            // reportID was given.
            this.updateSPI(spi);
        }

        public void updateSPI(ServerProviderInterface spi)
        {
            if (spi == null)
            {
                return;
            }

            this._spi = spi;
            TargetProviderInterface tpi = spi.getTPI();

            Boolean isFormSet = false;

            if (tpi != null)
            {
                // The TPI id fills _formSetID only while it is still 0; an id set earlier is never
                // replaced here.
                if (this._formSetID == 0)
                {
                    this._formSetID = tpi.getFormSetId();
                }
                // The type follows the TPI's own id, not _formSetID. A report id from setReportID
                // can therefore still be paired with FM_FORMSET_TYPE.
                if (tpi.getFormSetId() > 0)
                {
                    isFormSet = true;
                }
            }

            if (isFormSet == true)
            {
                this._formSetType = Constants.FM_FORMSET_TYPE;
            }
            else if (isFormSet == false)
            {
                // A null TPI or a TPI id of 0 or less always gives the report type.
                this._formSetType = Constants.FM_REPORT_TYPE;
            }
        }
        

        public void setReportID(int reportID)
        {
            // Sets the id without changing _formSetType or the cached query results; a different
            // id is only sent on the next server call.
            this._formSetID = reportID;
        }


        /// <summary>
        /// Checks to see if formset allows comments
        /// </summary>
        /// <param name="formSetID"></param>
        /// <returns></returns>
        public bool doesFormSetAllowComments(int formSetID)
        {
            bool fsac = false;

            getCellCommentFormSetRequest ccfsr = new getCellCommentFormSetRequest();
            ccfsr.formSetId = formSetID;

            // A null response counts as comments not allowed.
            CellCommentFormSetDTO ccfsto = this._fmExcelService.getCellCommentFormSet(ccfsr).response;

            if (ccfsto != null)
            {
                fsac = ccfsto.allowCellComments;
            }

            return fsac;
        }

         /// <summary>
        /// Runs the cell comment query if the query cookie has changed
        /// </summary>
        /// <param name="tupleHMA">The tuples to run on</param>
        /// <param name="dpq">The data protection query</param>
        /// <returns>The results of the server call</returns>
        public CellCommentCrossingsDTO getCellCommentQueryCrossings(TupleHM[] tupleHMA, DataProtectionQuery dpq)
        {
            // Runs only when the query cookie changed or a refresh was asked for; otherwise the
            // cached crossings are returned with no server call.
            if ((this._cellCommentQueryCookie != this._query.queryCookie) || _refreshComments == true)
            {
               

                //as per 1.5 we need to convert the fake meta data query chunk yes that what we're dealing with >:(
                this._odcsSDAs = _query.cubeSDAs;

                // HACK FOR MISSING CUBE SDAS
                if (this._odcsSDAs == null)
                {
                    // Fallback when the query has no cube axes, so the loop below still has axes
                    // to match against.
                    this._odcsSDAs = _query.getSingleDimAxes(false);
                }

                // the fake query chunk taken from query only has dimensions from the wildcard, so legacy sdas which are all the rows, and columns, and Slicers (if Slicers are open.) are missing.
                List<Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis> l_sdas = new List<Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis>();
                Hierarchy currencyHier = this._query.cube.getCurrencyHierarchy();
                Hierarchy freqHier = this._query.cube.getFrequencyHierarchy();

                // Axes are added in tuple order, so the request axis order follows tupleHMA and
                // not _odcsSDAs.
                foreach (TupleHM th in tupleHMA)
                {
                    bool add = false;
                    int dimid = th.hierarchy.dimensionDTO.ID;
                    //  we dont care about currency members for anything we will write it in on the server
                    if ((currencyHier == null || dimid != currencyHier.dimensionDTO.ID) && (freqHier == null || dimid != freqHier.dimensionDTO.ID))
                    {
                        foreach(Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis sda in this._odcsSDAs)
                        {
                            // Only the first axis with this dimension is taken.
                            if (th.hierarchy.dimensionDTO.ID == sda.dimensionID)
                            {
                                l_sdas.Add(sda);
                                add = true;
                                break;
                            }
                        }

                        // if we got down here then we need to add a sda for the cet.
                        if (!add)
                        {
                            Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis mySDA = new Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis();
                            Hierarchy hier = th.hierarchy;
                            Member mem = th.member;

                            mySDA.dimensionID = hier.dimensionDTO.ID;
                            mySDA.hierarchyID = hier.Id;
                            // The comment on this call says true forces the single member so
                            // children are filtered out.
                            mySDA.setMemberIDs(new int[] { mem.Id }, true); // true force this single member as a null to filter out the children.
                            l_sdas.Add(mySDA);
                        }
                    }
                }

                // Replaces the cube axes with the filtered list; odcsSDAs and SDAs now hold only
                // the tuple dimensions.
                this._odcsSDAs = l_sdas.ToArray();
                // getContributingCommentCrossings reuses these converted axes.
                this._SDAs = Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.ODCSWrapper.toFMExcelServiceSingleDimAxis(this._odcsSDAs);


                getCellCommentCrossingsDPQRequest gcccr = new getCellCommentCrossingsDPQRequest();
                gcccr.vcubeId = _query.cube.Id;
                gcccr.axisList = this._SDAs;
                gcccr.formSetId = this._formSetID;
                gcccr.formSetType = this._formSetType;
                gcccr.dataProtectionQuery = dpq;
                this._cellCommentCrossings = this._fmExcelService.getCellCommentCrossingsDPQ(gcccr).cellCommentCrossings;


                // Cookie and flag are updated only after the server call returns. If the call
                // throws, the next call runs the query again.
                this._cellCommentQueryCookie = this._query.queryCookie;
                this._refreshComments = false;

            }

            return this._cellCommentCrossings;
           
        }



        /// <summary>
        /// Runs the contributing comments query if it hasn't been ran yet this query cycle
        /// </summary>
        /// <param name="tupleHM">The tuples to run query upon</param>
        /// <param name="cccdto">The contributing crossings</param>
        /// <param name="dpq">The data protection query</param>
        /// <returns>False if there are no tuples to query; otherwise true</returns>
        public bool getContributingCommentCrossings(TupleHM[] tupleHM, out CellCommentContributingCrossingsDTO[] cccdto, DataProtectionQuery dpq)
        {
            // Set before any check, so the early false return still hands back the previous
            // results.
            cccdto = this._cccdto;

            if ((this._contributingCommentQueryCookie != this._query.queryCookie) || _regetContribComments == true)
            {
                // An empty grid returns false and leaves the cookie alone, so the next call checks
                // again.
                if (tupleHM == null || tupleHM.Length == 0)
                {
                    // if the grid is blank then of course there are no comments.
                    Global.DebugMessage("Adding new table getContributingComments tupleHM is null", Global.DebugMessageLevel.Info);

                    return false;
                }



                Hierarchy currencyHier = this._query.cube.getCurrencyHierarchy();
                Hierarchy freqHier = this._query.cube.getFrequencyHierarchy();

                

                List<int> dimIDs = new List<int>();
                // Slicer dimensions go first, then rows, then columns; currency and frequency are
                // skipped throughout.
                if (this._query.hasSlicers)
                {
                    for (int i = 0; i < this._query.slicerQueryChunk.hierarchies.Length; i++)
                    {
                        Hierarchy hier = this._query.slicerQueryChunk.hierarchies[i].getMetaDataHierarchy(this._query.cube, this._query);
                        // we don't care about currency comments, since they are currrently not supported.
                        if (currencyHier.dimensionDTO.ID != hier.dimensionDTO.ID && freqHier.dimensionDTO.ID != hier.dimensionDTO.ID)
                        {
                            dimIDs.Add(hier.dimensionDTO.ID);
                        }
                    }
                }
            
                for (int i = 0; i < this._query.rowQueryChunk.hierarchies.Length; i++)
                {
                    Hierarchy hier = this._query.rowQueryChunk.hierarchies[i].getMetaDataHierarchy(this._query.cube, this._query);

                    // we don't care about currency comments, since they are currrently not supported.
                    if (currencyHier.dimensionDTO.ID != hier.dimensionDTO.ID && freqHier.dimensionDTO.ID != hier.dimensionDTO.ID)
                    {
                        dimIDs.Add(hier.dimensionDTO.ID);
                    }

                }

                for (int i = 0; i < this._query.columnQueryChunk.hierarchies.Length; i++)
                {
                    Hierarchy hier = this._query.columnQueryChunk.hierarchies[i].getMetaDataHierarchy(this._query.cube, this._query);

                    // we don't care about currency comments, since they are currrently not supported.
                    if (currencyHier.dimensionDTO.ID != hier.dimensionDTO.ID && freqHier.dimensionDTO.ID != hier.dimensionDTO.ID)
                    {
                        dimIDs.Add(hier.dimensionDTO.ID);
                    }
                    
                }

                // Throws if _SDAs is still null, so getCellCommentQueryCrossings must have run
                // first. Only axis dimensions are checked for duplicates; the slicer, row and
                // column lists above are added without that check.
                foreach (SingleDimAxis axis in this._SDAs)
                {
                    if (!dimIDs.Contains(axis.dimensionID))
                    {
                        dimIDs.Add(axis.dimensionID);
                    }
                }

                getContributingCellCommentsDPQRequest gcccr = new getContributingCellCommentsDPQRequest();
                gcccr.vcubeId = _query.cube.Id;
                gcccr.axisList = this._SDAs;
                gcccr.wildCardDimensionIdList = dimIDs.ToArray();
                gcccr.formSetId = this._formSetID;
                gcccr.formSetType = this._formSetType;
                gcccr.dataProtectionQuery = dpq;
   
                
                // The out value and cache are updated only after the call returns. An exception
                // leaves the old results and the old cookie.
                this._cccdto = this._fmExcelService.getContributingCellCommentsDPQ(gcccr);
                
                cccdto = this._cccdto;
                _regetContribComments = false;

                this._contributingCommentQueryCookie = this._query.queryCookie;

                return true;
            }

            // A cached result also returns true, even when the cache is null from a run that never
            // happened.
            return true;
         }
       

        /// <summary>
        /// Loads all comment threads associated with the commentIDs
        /// </summary>
        /// <param name="commentIDs">CommentIDs to fetch</param>
        /// <param name="getReplies">Whether the replies should be loaded</param>
        /// <param name="commentThreadA">Returns the comment threads</param>
        public void getComments(int[] commentIDs,
                                  bool getReplies,
                                  out CommentThread[] commentThreadA)
        {
            // Null or empty IDs give null without a server call; callers must handle a null array.
            commentThreadA = null;
            // The top comment is always requested here; getReplies only decides about replies.
            bool returnTopComments = true;
            if (commentIDs != null && commentIDs.Length > 0)
            {
                commentThreadA =  this.getCellComments(commentIDs, returnTopComments, getReplies);
            }

        }

        /// <summary>
        /// Grabs the parameters from a range instead of a series of strings and vectors
        /// </summary>
        /// <param name="commentText">The text of the comment</param>
        /// <param name="formsetType">The formset type</param>
        /// <param name="parentCommentID">The commentID of the parent comment if this is a reply</param>
        /// <param name="privateComment">Whether the comment is private</param>
        /// <returns>The comment ID value</returns>
        public int addNewComment(String commentText, TupleHM[] tupleHM, int formsetID, int formsetType, int parentCommentID, bool privateComment)
        {
            // The two arrays are filled in parallel, so index i in both describes the same tuple.
            // Unlike the crossing query, currency and frequency tuples are sent too.
            int[] dimensionIDs = new int[tupleHM.Length];
            int[] memberIDs = new int[tupleHM.Length];

            for (int index = 0; index < tupleHM.Length; index++)
            {

                TupleHM t = tupleHM[index];
                int dimid = t.hierarchy.dimensionDTO.ID;
                int memid = t.member.Id;
                dimensionIDs[index] = dimid;
                memberIDs[index] = memid;
            }

            // The cube comes from the current query, not from any argument.
            return addCellComment(dimensionIDs, memberIDs, formsetID, formsetType, commentText, parentCommentID, privateComment);
        }
        
        private ReportDTO createReportDTO(CommentDetails commentDetails)
        {
            ReportDTO reportDTO = new ReportDTO();
            
            // set whether cell comments are allowed or not for the formset (and all its the cregion members).
            reportDTO.allowCellComments = commentDetails.commentsAllowed;

            // Any scope except FORMSET, including unnamed enum values, is sent as cycle.
            if (commentDetails.scope == Comment.CommentScope.FORMSET)
            {
                reportDTO.cellCommentScope = CellCommentScopeDTO.formSet;
            }
            else
            {
                reportDTO.cellCommentScope = CellCommentScopeDTO.cycle;
            }
            reportDTO.id = commentDetails.reportID;

            return reportDTO;

        }

        public int createReport(CommentDetails commentDetails)
        {
            ReportDTO reportDTO = createReportDTO(commentDetails);
            createReportRequest reportRequest = new createReportRequest();
            reportRequest.report = reportDTO;
                       
            // Returns the id the server gave the new report.
            return this._fmExcelService.createReport(reportRequest).report.id;

        }
        public ReportDTO getReport(int reportID)
        {

            getReportRequest reportRequest = new getReportRequest();
            reportRequest.reportId = reportID;

            return this._fmExcelService.getReport(reportRequest).report;

        }


        public ReportDTO updateReport(CommentDetails commentDetails)
        {
            ReportDTO reportDTO = createReportDTO(commentDetails);
            updateReportRequest reportRequest = new updateReportRequest();
            reportRequest.report = reportDTO;

            // The whole DTO is sent, so allowCellComments and scope are always overwritten with
            // the values in commentDetails.
            return this._fmExcelService.updateReport(reportRequest).report;

        }

        public int removeCellComments(int reportId, bool removeCycleScopedComments)
        {
            removeCellCommentsRequest removeCCs_Req = new removeCellCommentsRequest();
            removeCCs_Req.removeCycleScopedComments = removeCycleScopedComments;
            removeCCs_Req.formSetId = reportId;

            // Returns the count the server reports for the removal.
            return this._fmExcelService.removeCellComments(removeCCs_Req).cellCommentCount;
        }

        
        public int removeReport(CommentDetails commentDetails)
        {
            // The server gets a full DTO built from commentDetails, not just the id.
            ReportDTO reportDTO = createReportDTO(commentDetails);
            removeReportRequest reportRequest = new removeReportRequest();
            reportRequest.report = reportDTO;
            return this._fmExcelService.removeReport(reportRequest).response;

        }

        /// <summary>
        /// Loads all comment threads associated with the commentIDs
        /// </summary>
        /// <param name="commentIDs">The array of comment IDs to fetch</param>
        /// <param name="returnTopComments">
        /// Whether the comment thread should include the top level comment
        /// </param>
        /// <param name="returnReplyComments">
        /// Whether the comment threads should include the replies 
        /// </param>
        /// <returns>The comment threads</returns>
        public CommentThread[] getCellComments(int[] commentIDs,
                                               bool returnTopComments,
                                               bool returnReplyComments)
        {
            // An array's ToString prints its type name, not the IDs; commentIDs must not be null
            // or this line throws.
            Global.DebugMessage("CellCommentManager:getCellComments [commentIDs:" + commentIDs.ToString() + "][returnTopComments:" + returnTopComments.ToString() + "][returnReplyComments" + returnReplyComments.ToString(), Global.DebugMessageLevel.Info);

            getCellCommentsRequest request = new getCellCommentsRequest();
            // The request field name is spelled as the service defines it.
            request.comentIdList = commentIDs;
            request.returnTopComments = returnTopComments;
            request.returnReplyComments = returnReplyComments;

            CellCommentsDTO[] ccdtos = this._fmExcelService.getCellComments(request);

            // The result has one thread per DTO, in server order.
            return this.toCommentThreadA(ccdtos);
        }
                
        #region client server comment calls
        private int createCellComment(int vcubeID,
                                      int[] dimensionIDs,
                                      int[] memberIDs,
                                      int formsetID,
                                      int formsetType,
                                      int parentCommentID,
                                      String commentText,
                                      bool privateComment)
        {
            createCellCommentRequest cccr = new createCellCommentRequest();
            cccr.vcubeId = vcubeID;
            // Must line up with dimensionIdList index for index, as addNewComment builds it.
            cccr.memberIdList = memberIDs;
            cccr.formsetId = formsetID;
            cccr.formsetType = formsetType;
            // Used as the parent comment id when the new comment is a reply.
            cccr.parentCommentId = parentCommentID; 
            cccr.commentText = commentText;
            cccr.privateComment = privateComment;
            cccr.dimensionIdList = dimensionIDs;
           
            // Returns the server's response value, which addNewComment passes back as the new
            // comment ID.
            return this._fmExcelService.createCellComment(cccr).response;

        }

        /// <summary>
        /// Removes a cell comment and all its replies from the server
        /// </summary>
        /// <param name="cellCommentID">The comment id of the top level comment</param>
        /// <param name="formsetID">The fsid associated with the comment</param>
        /// <returns>True if the comment is removed successfully, false otherwise</returns>
        public bool removeCommentThread(int cellCommentID,
                                        int formsetID)
        {
            // Only the top comment id is sent; replies are removed only as far as the server
            // removes them with it.
            if (this.removeCellComment(cellCommentID, formsetID))
            {
                return true;
            }

            return false;
        }

        public bool removeCellComment(int cellCommentID,
                                      int formsetID)
        {
            removeCellCommentRequest rccr = new removeCellCommentRequest();
            rccr.cellCommentId = cellCommentID;

            // Only a response of exactly 1 counts as success; any other number gives false.
            return this._fmExcelService.removeCellComment(rccr).response == 1;
        }

        private int addCellComment(int[] dimensionIDs,
                                   int[] memberIDs,
                                   int formsetID,
                                   int formsetType,
                                   String commentText,
                                   int parentCommentID,
                                   bool privateComment)
        {
            // The cube Id is taken from the current query when the comment is created.
            return this.createCellComment(this._query.cube.Id, dimensionIDs, memberIDs, formsetID, formsetType, parentCommentID, commentText, privateComment);
        }

        public bool updateCellComment(int cellCommentID,
                                      int formsetID,
                                      String commentText)
        {
            updateCellCommentRequest uccr = new updateCellCommentRequest();
            uccr.cellCommentId = cellCommentID;
            uccr.commentText = commentText;

            // Only the id and text are sent; privacy and scope are not changed here. Only a
            // response of 1 is success.
            return this._fmExcelService.updateCellComment(uccr).response == 1;
        }

        /// <summary>
        /// Converts CCDTOs into CommentThreads
        /// </summary>
        /// <param name="ccDTOs">The Cell Comment DTOs that contain the comments</param>
        /// <returns>One comment thread per DTO</returns>
        private CommentThread[] toCommentThreadA(CellCommentsDTO[] ccDTOs)
        {
            // One slot per DTO, filled in the same order; ccDTOs must not be null.
            CommentThread[] commentThreadA = new CommentThread[ccDTOs.Length];
            for (int ccIndex = 0; ccIndex < ccDTOs.Length; ccIndex++ )
            {
                CellCommentsDTO ccDTO = ccDTOs[ccIndex];
                Comment topComment = null;
                // A thread can have a null top comment when only replies were requested, which
                // breaks its Equals and GetHashCode.
                if (ccDTO.topComment != null)
                {
                    topComment = new Comment(ccDTO.topComment.commentText,
                                                ccDTO.topComment.authorName,
                                                ccDTO.topComment.creationDateTime,
                                                ccDTO.topComment.commentID,
                                                this._query.cube.Id,
                                                ccDTO.topComment.userID,
                                                (Comment.CommentScope)Enum.ToObject(typeof(Comment.CommentScope), ccDTO.topComment.scope),
                                                ccDTO.topComment.privateComment);
                }

                Comment[] replies = null;
                // Replies are kept only when the array length matches replyCount exactly. For
                // example, a count of 3 with 2 replies gives null replies but still keeps
                // replyCount 3.
                if (ccDTO.replyCount > 0 && ccDTO.commentReplies != null && ccDTO.commentReplies.Length == ccDTO.replyCount)
                {
                    replies = new Comment[ccDTO.replyCount];
                    for (int replyIndex = 0; replyIndex < ccDTO.commentReplies.Length; replyIndex++)
                    {
                        CellCommentDTO replyDTO = ccDTO.commentReplies[replyIndex];
                        Comment replyComment = new Comment(replyDTO.commentText,
                                                           replyDTO.authorName,
                                                           replyDTO.creationDateTime,
                                                           replyDTO.commentID,
                                                           this._query.cube.Id,
                                                           replyDTO.userID,
                                                           (Comment.CommentScope)Enum.ToObject(typeof(Comment.CommentScope), replyDTO.scope),
                                                           replyDTO.privateComment);
                        replies[replyIndex] = replyComment;
                    }
                }

                
                    // Always a plain CommentThread with no crossing, so tableLocation returns its
                    // fallback text unless it is set.
                    CommentThread cct = new CommentThread(topComment,
                                                      replies,
                                                      ccDTO.replyCount);

                commentThreadA[ccIndex] = cct;
            }

            return commentThreadA;
        }

        #endregion client server comment calls

        /// <summary>
        /// Converts a CellCommentCrossingsDTO into an array of Comment Threads. This may be optimized in the future
        /// but it is unlikely
        /// </summary>
        /// <param name="ccqr">Cell Comment DTO/Query Return value</param>
        /// <param name="commentIds">The commentId's we need to grab</param>
        /// <param name="fetchTopLevelComment">Whether or not to fetch the top level comment</param>
        /// <param name="fetchReplies">Whether or not to fetch the replies</param>
        /// <param name="commentThreads">The array of comment threads</param>
        public void getCommentThreads(CellCommentCrossingsDTO ccqr,
                                      int[] commentIds,
                                      bool fetchTopLevelComment,
                                      bool fetchReplies,
                                      Query query,
                                      out CommentThread[] commentThreads)
        {
            // Always returns null whatever the arguments are.
            commentThreads = null;
        }

    }
}
