/*
 * Provides the abstract base for views in a book: it stores sheet placement and naming as XML
 * attributes and, when a ViewInterface is attached, prefers its live values over the stored ones.
 * It also validates user-assigned names before committing them through the attached interface.
 * Views link to their source views by subscribing ViewDependencyAttributeChanged to each source's
 * ViewDependencyAttributeChange event, and linkUnlinkViewRelationships keeps those subscriptions
 * in step with getSources. viewNeedsRefresh and viewOnDelete notify those listeners, and
 * write-back records reported to a view collect in wbdRefreshList until onRefresh clears them.
 * Most write-back and selection hooks here do nothing until a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using static Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackData;
using static Com.Garretra.Quasator.OfficeIntegration.Model.WriteBackResponseHandler;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public abstract class View : Rendered, WriteBackConsumerInterface, IComparable
    {
        //properties
        string _sheet = null;
        /// <summary>
        /// Serialized as the sheet attribute. When vi is attached, the live sheet name wins, so a
        /// moved sheet is reflected; a null or throwing vi.getSheet falls back to the stored
        /// _sheet. The setter only updates the stored value and never pushes it to vi.
        /// </summary>
        [XmlAttribute(AttributeName = "sheet")]
        public string sheet
        {
            get
            {
                if (vi == null)
                {
                    return _sheet;
                }
                else
                {
                    //test in case the user dragged the sheet
                    string s = null;
                    // A failure reading from vi is traced and swallowed, so callers, including XML
                    // serialization reading this getter, still get the stored name.
                    try
                    {
                        s = vi.getSheet();
                    }
                    catch (Exception e)
                    {
                        Global.TraceException(e, "Failure getting vi.getSheet()");
                    }
                    if (s != null)
                    {
                        return s;
                    }
                    else
                    {
                        return _sheet;
                    }
                }
            }
            set
            {
                _sheet = value;
            }
        }

        bool _forcedRefresh = false;
        /// <summary>
        /// When vi is attached, each read copies the live flag into _forcedRefresh before returning
        /// it, so reading also overwrites the stored value. Unlike the position getters, there is
        /// no fallback.
        /// </summary>
        [XmlAttribute(AttributeName = "forcedRefresh")]
        public bool forcedRefresh
        {
            get
            {
                if (vi != null)
                {
                    _forcedRefresh = vi.forcedRefresh();
                }
                return _forcedRefresh;
            }
            set
            {
                _forcedRefresh = value;
            }
        }

        bool _isSelected = false;
        /// <summary>
        /// Uses the same read-through as forcedRefresh: a live vi value replaces the stored flag on
        /// every read.
        /// </summary>
        [XmlAttribute(AttributeName = "isSelected")]
        public bool isSelected
        {
            get
            {
                if (vi != null)
                {
                    _isSelected = vi.isSelected();
                }
                return _isSelected;
            }
            set
            {
                _isSelected = value;
            }
        }

        int _row = 0;
        /// <summary>
        /// The live value from vi is used only when it is positive; 0 or a negative value falls
        /// back to the stored _row. For example, vi.getRow() returning 0 with _row 5 yields 5.
        /// </summary>
        [XmlAttribute(AttributeName = "row")]
        public int row
        {
            get
            {
                if (vi == null)
                {
                    return _row;
                }
                else
                {
                    int r = vi.getRow();
                    if (r > 0)
                    {
                        return r;
                    }
                    else
                    {
                        return _row;
                    }
                }
            }
            set
            {
                _row = value;
            }
        }

        int _column = 0;
        /// <summary>
        /// Follows the same rule as row: a positive vi.getColumn() wins, otherwise the stored
        /// _column is returned.
        /// </summary>
        [XmlAttribute(AttributeName = "column")]
        public int column
        {
            get
            {
                if (vi == null)
                {
                    return _column;
                }
                else
                {
                    int c = vi.getColumn();

                    if (c > 0)
                    {
                        return c;
                    }
                    else
                    {
                        return _column;
                    }
                }
            }
            set
            {
                _column = value;
            }
        }

        int _height = 0;
        /// <summary>
        /// Follows the same positive-or-stored rule as row, applied to vi.getHeight().
        /// </summary>
        [XmlAttribute(AttributeName = "height")]
        public int height
        {
            get
            {
                if (vi == null)
                {
                    return _height;
                }
                else
                {
                    int h = vi.getHeight();
                    if (h > 0)
                    {
                        return h;
                    }
                    else
                    {
                        return _height;
                    }
                }
            }
            set
            {
                _height = value;
            }
        }

        int _width = 0;
        /// <summary>
        /// Follows the same positive-or-stored rule as row, applied to vi.getWidth().
        /// </summary>
        [XmlAttribute(AttributeName = "width")]
        public int width
        {
            get
            {
                if (vi == null)
                {
                    return _width;
                }
                else
                {
                    int w = vi.getWidth();
                    if (w > 0)
                    {
                        return w;
                    }
                    else
                    {
                        return _width;
                    }
                }
            }
            set
            {
                _width = value;
            }
        }


        string _userName = null;
        [XmlAttribute(AttributeName = "userName")]
        public string userName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        string _clientName = null;
        /// <summary>
        /// Not serialized. setUserName sets it from the value vi.updateClientName returns, and
        /// validateUserName compares new names against it for every view.
        /// </summary>
        [XmlIgnore]
        public string clientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                _clientName = value;
            }
        }

        ViewInterface _vi = null;
        /// <summary>
        /// Not serialized. While it is null, every placement getter returns its stored field; while
        /// it is set, they prefer its live values.
        /// </summary>
        [XmlIgnore]
        public ViewInterface vi
        {
            get
            {
                return _vi;
            }
            set
            {
                _vi = value;
            }
        }

        public delegate void ViewDependencyAttributeEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised through invokedViewDependencyAttributeChangeEvent with ViewRefreshEventArgs or
        /// ViewDeleteEventArgs in this class. Dependent views subscribe to it through
        /// linkUnlinkViewRelationships.
        /// </summary>
        public event  ViewDependencyAttributeEventHandler ViewDependencyAttributeChange;

        /// <summary>
        /// This is the handler linkUnlinkViewRelationships attaches to each source's event. It is
        /// empty here, so a view reacts to source changes only if a subclass overrides it.
        /// </summary>
        protected virtual void ViewDependencyAttributeChanged(object sender, EventArgs e)
        {
        }

        protected bool _isDeleting = false;

        [XmlIgnore]
        public bool isDeleting
        {
            get
            {
                return _isDeleting;
            }
            set
            {
                _isDeleting = value;
            }
        }

        /// <summary>
        /// Read-only to callers; only subclasses can assign the protected field, and otherwise it
        /// stays null.
        /// </summary>
        protected string _diagnosticsString = null;
        [XmlIgnore]
        public string diagnosticsString
        {
            get
            {
                return _diagnosticsString;
            }
        }

        //PIVOT OPERATIONS - Required by the Silverlight Table View to save the source view if it is located on another worksheet,
        // and the user performed a pivot operation. Since Office will not persist views on hidden worksheets, we do not
        // need it for FV.
        string _sourceViewName = null;
        [XmlAttribute(AttributeName = "sourceViewName")]
        public string sourceViewName
        {
            get
            {
                return _sourceViewName;
            }
            set
            {
                _sourceViewName = value;
            }
        }

        /// <summary>
        /// Cache for getSourceView.
        /// </summary>
        View _sourceView = null;

        /// <summary>
        /// Return the source view object for this view / table.  Returns null
        /// if the _sourceViewName is missing or can't find the actual View object
        /// inside the given book.
        /// </summary>
        /// <param name="book"></param>
        /// <returns></returns>
        public View getSourceView(Book book)
        {
            if (book == null)
            {
                return null;
            }

            if (_sourceViewName == null || _sourceViewName.Length <= 0)
            {
                return null;
            }

            // Use cached result
            if (_sourceView != null)
            {
                return _sourceView;
            }

            // A null lookup is not cached, so the book is searched again on the next call. A found
            // view stays cached even if sourceViewName is later changed.
            _sourceView = book.getView(sourceViewName);
            return _sourceView;
        }

        /// <summary>
        /// Check to see if 'newUserName' is unique.
        /// In order to be unique it is not allowed to be:
        /// - reserved ("Table", "Chart"...)
        /// - formatted like a reserved name ("Table1", "Chart3"...)
        /// - the same as any previously registered View.userName.
        /// </summary>
        /// <param name="newUserName"></param>
        /// <returns></returns>
        public Constants.UserNameReturnCode validateUserName(string newUserName)
        {
            // Null or empty names are rejected before any comparison.
            if (newUserName == null || newUserName.Length < 1)
            {
                return Constants.UserNameReturnCode.NoNameSupplied;
            }

            //same name can be used
            if (this.userName != null && this.userName.ToUpper().CompareTo(newUserName.ToUpper()) == 0)
            {
                return Constants.UserNameReturnCode.SameName;
            }

            //cannot use the current name, or a current view's name, as a userName, but must be able to set
            //userName to the one it already has
            String[] names = Enum.GetNames(typeof(Constants.ViewTypes));
            // Rejects names made of a view-type enum name followed by text that Int32.Parse
            // accepts, matching the prefix case-insensitively. For a type name X, "x12" is
            // NameReserved unless it is exactly this view's name, which returns NameOk. A bare "X"
            // leaves an empty remainder; Int32.Parse throws on it, the throw is caught and the
            // loop moves on. The first prefix that parses decides the result.
            foreach (String name in names)
            {
                if (newUserName.ToUpper().StartsWith(name.ToUpper()))
                {
                    String m = newUserName.Remove(0, name.Length);
                    try
                    {
                        if (m != null)
                        {
                            Int32.Parse(m);
                            if (newUserName.CompareTo(this.name) != 0)
                            {
                                return Constants.UserNameReturnCode.NameReserved;
                            }
                            else
                            {
                                return Constants.UserNameReturnCode.NameOk;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // A case-insensitive clash with any view's userName, clientName or name is rejected as
            // NameAlreadyUsed. The scan includes this view itself.
            if (book.views != null && book.views.Length != 0)
            {
                String newNameUC = newUserName.ToUpper();
                foreach (View view in book.views)
                {
                    if ((view.userName != null && view.userName.ToUpper().CompareTo(newNameUC) == 0) || (view.clientName != null && view.clientName.ToUpper().CompareTo(newNameUC) == 0) ||
                        (view.name.ToUpper().CompareTo(newNameUC) == 0))
                    {
                        return Constants.UserNameReturnCode.NameAlreadyUsed;
                    }
                }
            }
            // Names that pass every local check get their final verdict from the attached vi.
            return vi.clientNameValidation(newUserName);
        }

        public View()
        {
        }

        /// <summary>
        /// Commits only on NameOk: clientName takes whatever vi.updateClientName returns, then
        /// userName is stored. SameName and every error code leave both fields unchanged.
        /// </summary>
        public Constants.UserNameReturnCode setUserName(string userName)
        {
            Constants.UserNameReturnCode retCode = validateUserName(userName);
            if (retCode == Constants.UserNameReturnCode.NameOk)
            {
                this.clientName = vi.updateClientName(userName);
                this.userName = userName;
            }
            return retCode;
        }

        /// <summary>
        /// Raises ViewDependencyAttributeChange synchronously to every current subscriber; nothing
        /// happens when there are none.
        /// </summary>
        public void invokedViewDependencyAttributeChangeEvent(object sender, EventArgs e)
        {
            if (null != ViewDependencyAttributeChange)
            {
                ViewDependencyAttributeChange(sender, e);
            }
        }

        /// <summary>
        /// The base routes write-back writes to the view's book.
        /// </summary>
        public virtual WriteBackProviderWriteConsumerInterface getWriteBackProviderWriteConsumerInterface()
        {
            return this.book;
        }

        /// <summary>
        /// Unless overridden, every request reports FailedUnknown with wbci set to null.
        /// </summary>
        public virtual CommonUtils.WriteBackReturn getWriteBackConsumerInformation(CrossingWriteBack cwb, WriteBackResponseHandler wbrh, out WriteBackConsumerInformation wbci)
        {
            wbci = null;
            return CommonUtils.WriteBackReturn.FailedUnknown;
        }

        public virtual void completeWriteBackRecords(WriteBackResponseHandler wbrh, List<WriteBackData> wbRecords)
        {
        }

        /// <summary>
		/// Provides an opportunity to return a connection and garretra name for
		/// a WriteBack operation that will include only the caches relevant to
		/// this View.
		/// </summary>
		/// <returns></returns>
		public WriteBackContext getWriteBackContext()
        {
            // Without a book there is no context. Otherwise the base returns the book-wide context
            // from generateBookWriteBackContext.
            if (book == null)
            {
                return null;
            }
            return book.generateBookWriteBackContext();
        }

        /// <summary>
        /// Identity in the base: it returns originalValue whatever the tuples are.
        /// </summary>
        public virtual double getValueForWriteback(TupleHM[] tuples, double originalValue)
        {
            return originalValue;
        }

        /// <summary>
        /// Collects records for the next refresh. The list is created on first use, and a record
        /// already present by List.Contains equality is not added twice. onRefresh empties the list
        /// when clearWBDInfo allows it.
        /// </summary>
        public void notifyConsumerOfWriteBackDataRecord(WriteBackData wbd)
        {
            if (_wbdRefreshList == null)
            {
                _wbdRefreshList = new List<WriteBackData>();
            }
            if (!wbdRefreshList.Contains(wbd))
            {
                wbdRefreshList.Add(wbd);
            }
        }

        protected List<WriteBackData> _wbdRefreshList;

        /// <summary>
        /// Null until the first notifyConsumerOfWriteBackDataRecord call, so readers must handle
        /// null.
        /// </summary>
        [XmlIgnore]
        public List<WriteBackData> wbdRefreshList
        {
            get
            {
                return _wbdRefreshList;
            }
        }

        //Only the Native View will implement this method.
        public virtual void recurseAddDependentViewsForRefresh(List<string> newlyAddedViewNames)
        {
        }

        /// <summary>
        /// The base ordering treats every pair of views as equal.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            return 0;
        }

        /// <summary>
        /// Goes through the sheet property, so an attached vi supplies the live sheet name.
        /// </summary>
        public virtual string getSheetName()
        {
            return sheet;
        }

        public virtual void selectionChangeOnView(ViewCoordinate vcoord)
        {
        }

        /// <summary>
        /// Does nothing without a book. Otherwise the book's refresh manager is told first, by this
        /// view's name with the four flags passed through unchanged. Only then are listeners
        /// notified with a ViewRefreshEventArgs, with this view as sender.
        /// </summary>
        public void viewNeedsRefresh(Boolean listeningSlicersImpacted = false, Boolean viewOnHiddenWorksheet = false,
                                    bool quickRender = false, bool noQuery = false)
        {
            if (book == null)
            {
                return;
            }

            book.refreshManager.viewNeedsRefresh(name, listeningSlicersImpacted, viewOnHiddenWorksheet, quickRender, noQuery);

            ViewRefreshEventArgs VDCEA = new ViewRefreshEventArgs();
            invokedViewDependencyAttributeChangeEvent(this, VDCEA);
        }

        public virtual bool shouldViewBeForcedRefreshOnOpen()
        {
            // Too expensive to calculate ShouldViewBeFullRefreshAfterOpen() right here,
            // because we need to examine all the source tables that this view listens to.
            return false;
        }

        /// <summary>
        /// Asks the book's refresh manager about the given viewName, which need not be this view.
        /// Returns false when the book or its refresh manager is missing.
        /// </summary>
        internal bool forceViewRefreshOnOpen(String viewName)
        {
            if (book == null || book.refreshManager == null)
            {
                return false;
            }
            return book.refreshManager.forceViewRefreshOnOpen(viewName);
        }

        /// <summary>
        /// Sends this view's name to listeners in a ViewDeleteEventArgs. Unlike viewNeedsRefresh,
        /// it needs no book and does not touch the refresh manager.
        /// </summary>
        public void viewOnDelete()
        {
            ViewDeleteEventArgs VDCEA = new ViewDeleteEventArgs(name);
            invokedViewDependencyAttributeChangeEvent(this, VDCEA);

        }

        //Only do clearing if the below property is returned as True.

        //required SO WBD's don't get cleared twice: Native View could listen to both a Table and a source View that was supporting HNOD (ex: CCE), in which case
        //it would end up with a graph that HNOD treated elsewhere.

        public virtual bool clearWBDInfo()
        {
            return true;
        }

        /// <summary>
        /// Empties the collected write-back records on refresh unless clearWBDInfo returns false.
        /// The list object itself is kept for reuse.
        /// </summary>
        public override void onRefresh()
        {
            if (this.clearWBDInfo() && this.wbdRefreshList != null && this.wbdRefreshList.Count > 0)
            {
                this.wbdRefreshList.Clear();
            }
        }

        /// <summary>
        /// The base list holds zero or one view: the resolved source view, if there is one.
        /// linkUnlinkViewRelationships calls this to learn the current sources.
        /// </summary>
        internal virtual List<View> getSources()
        {
            var sources = new List<View>();
            View source = this.getSourceView(this.book);
            if (source != null)
            {
                sources.Add(source);
            }
            return sources;
        }

        /// <summary>
		/// Deals with linking views
		/// 1) default implementation is to listen to the sourceView if it exists
		/// 2) TableViews listen to their datachunks and/or hilite proxycrossings
		/// </summary>
        private List<View> _existingSources = new List<View>();
        /// <summary>
        /// Diffs getSources against _existingSources. For example, previous {A, B} and new {B, C}
        /// unsubscribes this view's handler from A, subscribes it to C, and leaves B alone. A
        /// repeat call with unchanged sources changes no subscriptions, so this method never
        /// attaches a handler twice. _existingSources is replaced only after the diff, so the next
        /// call compares against the sources actually subscribed.
        /// </summary>
        public void linkUnlinkViewRelationships()
        {
            // based on this view, the new list of source tables or HiliteProxyCrossings
            List<View> newSources = this.getSources();

            // find the difference in the sources generically
            List<View> noLongerSources = new List<View>();
            // Membership is tested with List.Contains, which uses the views' Equals.
            if (!_existingSources.isNullOrEmpty())
                noLongerSources = _existingSources.Where(v => !newSources.Contains(v)).ToList();

            List<View> newlySources = new List<View>();
            if (!newSources.isNullOrEmpty())
                newlySources = newSources.Where(v => !_existingSources.Contains(v)).ToList(); ;

            foreach (View noLongerSource in noLongerSources)
            {
                Global.DebugMessage("Destroying listener " + this.name + " from source " + noLongerSource.name, Global.DebugMessageLevel.Dev);
                noLongerSource.ViewDependencyAttributeChange -= this.ViewDependencyAttributeChanged;
            }

            foreach (View newlySource in newlySources)
            {
                Global.DebugMessage("Creating listener " + this.name + " to source " + newlySource.name, Global.DebugMessageLevel.Dev);
                newlySource.ViewDependencyAttributeChange += this.ViewDependencyAttributeChanged;
            }

            // update the sources
            _existingSources = newSources;
        }
    }
}
