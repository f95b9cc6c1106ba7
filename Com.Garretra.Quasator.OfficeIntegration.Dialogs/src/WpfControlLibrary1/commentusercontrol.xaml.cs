/*
 * Shows the comment threads for a table cell in a list box that groups them by their HeaderText
 * property, and turns the user's actions into calls on a CommentInterface supplied by the host.
 * Show must be called first: it stores the interface and creates the _threads collection that the
 * list box displays, and nearly every other method reads or changes that collection. The host
 * fills the list through showCellComments or displayContributingComments, sets the current user
 * and role through updateUser, and sets the target cell through tableCellSelected. Those values
 * decide which private comments are shown, which menu actions are enabled and where new comments
 * and replies go. Add, reply, edit, delete and sort actions open overlay panels or confirmation
 * boxes, call the interface, and put each returned thread back at the same position in _threads.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Resources;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Dialogs.Constants;
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;
using GARRETRA.Shared.AddIn;

namespace WpfControlLibrary1
{
    /// <summary>
    /// Interaction logic for CommentUserControl.xaml
    /// </summary>
    public partial class CommentUserControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Looks up localized text in the "&lt;assembly name&gt;.Translate" resources of this
        /// assembly; every message box and overlay label in the control reads its text here by key.
        /// </summary>
        private ResourceManager _rm = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + @".Translate", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Set by Show and shared by the control's DataContext and _lbComment.ItemsSource. An
        /// updated thread replaces its old entry at the same index so it keeps its place in the
        /// list.
        /// </summary>
        public ObservableCollection<CellCommentThread> _threads;
        public ObservableCollection<CellComment> _junks;
        /// <summary>
        /// Current user set by updateUser. It is compared with comment authors to hide other users'
        /// private comments and to decide which edit and delete actions are enabled.
        /// </summary>
        private string _userID;
        /// <summary>
        /// When true, cb_PreviewMouseDown enables deleting the last reply and deleting the whole
        /// thread, whoever wrote them.
        /// </summary>
        private bool _paRole;
        private CommentInterface _commentInterface;
        /// <summary>
        /// Cell context stored by tableCellSelected and set to null by noTableCellSelected. It is
        /// passed to addComment for new threads and to replyToComment for replies that are not
        /// contributing.
        /// </summary>
        private TupleHM[] _tupleHM;

        /// <summary>
        /// Registered with a default of false. Show sets it from the interface's
        /// showContributingComments value so that XAML bound to it starts in the host's state.
        /// </summary>
        public static readonly DependencyProperty IsContributingCommentCheckedProperty =
        DependencyProperty.Register("IsContributingCommentChecked", typeof(bool),
            typeof(CommentUserControl), new UIPropertyMetadata(false));
        /// <summary>
        /// Registered with a default of false; the host or XAML bindings set it.
        /// </summary>
        public static readonly DependencyProperty IsNavBackEnabledProperty =
        DependencyProperty.Register("IsNavBackEnabled", typeof(bool),
            typeof(CommentUserControl), new UIPropertyMetadata(false));
        /// <summary>
        /// Registered as "IsAddCommentsButtonEnabled" with a capital I, so bindings must use that
        /// name. The CLR wrapper below is spelled with a lowercase i.
        /// </summary>
        public static readonly DependencyProperty IsAddCommentsButtonEnabledProperty =
        DependencyProperty.Register("IsAddCommentsButtonEnabled", typeof(bool),
            typeof(CommentUserControl), new UIPropertyMetadata(false));

        public bool IsContributingCommentChecked
        {
            get
            {
                return (bool)GetValue(IsContributingCommentCheckedProperty);
            }
            set
            {
                SetValue(IsContributingCommentCheckedProperty, value);
            }
        }

        public bool IsNavBackEnabled
        {
            get
            {
                return (bool)GetValue(IsNavBackEnabledProperty);
            }
            set
            {
                SetValue(IsNavBackEnabledProperty, value);
            }
        }

        /// <summary>
        /// okToAddDelete combines this value with its own flag to enable btnAddReply.
        /// </summary>
        public bool isAddCommentsButtonEnabled
        {
            get
            {
                return (bool)GetValue(IsAddCommentsButtonEnabledProperty);
            }
            set
            {
                SetValue(IsAddCommentsButtonEnabledProperty, value);
            }
        }

        /// <summary>
        /// Returns the instance itself, so bindings and callers can reach the control through a
        /// property path.
        /// </summary>
        public CommentUserControl Control
        {
            get
            {
                return this;
            }
        }

        public CommentUserControl()
        {
        
            BindingErrorTraceListener.SetTrace();
            InitializeComponent();

            // AddGrouping does nothing while the list box has no ItemsSource. It runs again from
            // showCellComments and from the list box's DataContextChanged handler, and it skips
            // the work once a grouping exists.
            AddGrouping();          
        }

        /// <summary>
        /// Builds a fresh WindowViewModel on each call, so calling Show again replaces the thread
        /// collection and drops any threads already displayed.
        /// </summary>
        public void Show(CommentInterface commentInterface)
        {
            _commentInterface = commentInterface;

            IsContributingCommentChecked = _commentInterface.showContributingComments;

            WindowViewModel vm = new WindowViewModel();

            _threads = vm.threads;
            // The control's DataContext and the list box's ItemsSource both point at the same
            // collection, so XAML bindings and the list see the same threads.
            this.DataContext = _threads;

            _lbComment.ItemsSource = _threads;
            _junks = vm.junks;

        }

        public void updateComments(int row_Excel, int column_Excel)
        {
            _commentInterface.updateAndShowComments(row_Excel, column_Excel, false);
        }


        public void updateUser(String userID, bool isPARole)
        {
            _userID = userID;
            _paRole = isPARole;
        }

        /// <summary>
        /// Empties the list. The group description stays on the collection view and applies again
        /// when threads are added.
        /// </summary>
        public void cellCommentDeselected()
        {
            _threads.Clear();
        }

        /// <summary>
        /// Selects the list item that matches each given thread. SelectedIndex holds only one
        /// value, so when several threads match, the last match wins: matches at items 1 and 3
        /// leave index 3 selected. Changing the selection raises _lbComment_SelectionChanged, which
        /// reports the crossing back to the interface.
        /// </summary>
        public void cellCommentsSelected(CommentThread[] commentThreads)
        {
            if (commentThreads == null)
            {
                return;
            }
            // If the list is empty there is nothing to select, so the method returns before doing
            // any matching.
            if (_lbComment.Items == null || _lbComment.Items.Count < 1)
            {
                return;
            }
            int length = _lbComment.Items.Count;
            foreach (CommentThread comment_thread in commentThreads)
            {
                for (int i = 0; i < length; i++)
                {
                    CellCommentThread ccti = (CellCommentThread)_lbComment.Items[i];
                    if (ccti.IsEqual(comment_thread))
                    {
                        _lbComment.SelectedIndex = i;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// The four member lists run parallel to commentThreadsAr and are read at the same index i.
        /// Each list needs at least as many entries as the array, or indexing throws
        /// ArgumentOutOfRangeException. addIfVisible drops other users' private comments, so
        /// _threads can end up shorter than the array.
        /// </summary>
        public void showCellComments(CommentThread[] commentThreadsAr, List<List<String>> crossingDimensions, List<List<String>> crossingMembers, List<List<String>> rowMembers,
                                                  List<List<String>> columnMembers)
        {
            _threads.Clear();
           
            for (int i=0;i<=commentThreadsAr.Length-1;i++)
            {
                CommentThread ct = commentThreadsAr[i];
                List<string> rowMemberList = rowMembers[i];
                List<String> colMemberList = columnMembers[i];
                List<String> crossingDimensionList = crossingDimensions[i];
                List<String> crossingMemberList = crossingMembers[i];
                CellCommentThread cct = new CellCommentThread(ct, rowMemberList, colMemberList, crossingDimensionList, crossingMemberList);

                addIfVisible(cct);
            }

            // Adds the HeaderText grouping only if the view has none yet, so calling this method
            // again does not nest the groups.
            AddGrouping();
        }



        /// <summary>
        /// Fills the list with the direct threads first and then the contributing threads, each set
        /// read from its own group of parallel member lists by index. The list is cleared first
        /// even when both thread lists are null or empty, which leaves the panel empty.
        /// </summary>
        public void displayContributingComments
                       (List<CommentThread> commentThreads,
                        List<List<String>> crossingDimensions,
                        List<List<String>> crossingMembers,
                        List<List<String>> rowMembers,
                        List<List<string>> columnMembers,
                        List<ContributingCommentThread> contributingCommentThreads,
                        List<List<String>> cRowMembers,
                        List<List<String>> cColumnMembers,
                        List<List<String>> contribCrossingDimensions,
                        List<List<String>> contribCrossingMembers,
                        bool inPagingMode)

        {
            _threads.Clear();
            if ((commentThreads != null) && (commentThreads.Count > 0))
            {
                int threadIdx = 0;

                foreach (CommentThread aThread in commentThreads)
                {
                    List<string> rowMemberList = rowMembers[threadIdx];
                    List<string> colMemberList = columnMembers[threadIdx];
                    List<string> crossingDimensionList = crossingDimensions[threadIdx];
                    List<string> crossingMemberList = crossingMembers[threadIdx];
                    CellCommentThread cct = new CellCommentThread(aThread, rowMemberList, colMemberList, crossingDimensionList, crossingMemberList);
                    addIfVisible(cct);
                    threadIdx++;

                }
            }


            // Read once before the loop, so every contributing thread added in one call gets the
            // same ContributingComment value.
            bool anyCommentsHaveFilterOrRank = _commentInterface.doesTableHaveFilterOrRankProperty;
            if ((contributingCommentThreads != null) && (contributingCommentThreads.Count > 0))
            {
                int cThreadIdx = 0;


                foreach (ContributingCommentThread aContributingThread in contributingCommentThreads)
                {
                    List<string> rowMemberList = cRowMembers[cThreadIdx];
                    List<string> colMemberList = cColumnMembers[cThreadIdx];
                    List<string> crossingDimensionList = contribCrossingDimensions[cThreadIdx];
                    List<string> crossingMemberList = contribCrossingMembers[cThreadIdx];
                    CellCommentThread cct = new CellCommentThread(aContributingThread, rowMemberList, colMemberList, crossingDimensionList, crossingMemberList);
                    // ContributingComment is true only when the table has no filter or rank
                    // property. When it is false, btnReplyOK_Click sends replies to these threads
                    // through replyToComment with _tupleHM instead of replyToContributingComment
                    // with the contributing crossing.
                    cct.ContributingComment = !anyCommentsHaveFilterOrRank;
                    addIfVisible(cct);
                    cThreadIdx++;


                }
            }
        }




        public void clearAllComments()
        {

            _threads.Clear();
        }






        /// <summary>
        /// Only tupleHM is stored. It becomes the target cell for later comments and for replies
        /// that are not contributing.
        /// </summary>
        public void tableCellSelected(Member rowMember, Member columnMember, TupleHM[] tupleHM)
        {
            _tupleHM = tupleHM;

        }

        /// <summary>
        /// After this call, btnOK_Click and btnReplyOK_Click pass a null cell context to the
        /// interface.
        /// </summary>
        public void noTableCellSelected()
        {
            _tupleHM = null;
        }

        public void okToAddDelete(bool ok)
        {

            // The button is enabled only when both the dependency property and ok are true.
            // cb_PreviewMouseDown also reads btnAddReply.IsEnabled to decide whether any thread
            // action is allowed.
            btnAddReply.IsEnabled = isAddCommentsButtonEnabled && ok;

        }

       

        //private comments only display for the person that submitted the comment
        private void addIfVisible(CellCommentThread cct)
        {
            // Public comments are always added. A private comment is added only when its author's
            // ID equals the current _userID.
            if (!cct.CommentThread.comment.isPrivate || cct.CommentThread.comment.userID.Equals(_userID))
            {
                _threads.Add(cct);
            }
        }

        /// <summary>
        /// Makes the default view sort and group its items again, for example after HeaderText
        /// values change.
        /// </summary>
        private void RefreshGrouping()
        {
            if (_lbComment.ItemsSource == null)
            {
                return;
            }
            // GetDefaultView returns the one view shared by everything bound to this collection,
            // so a grouping added here affects every such binding.
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(_lbComment.ItemsSource);
            view.Refresh();
        }

        private void AddGrouping()
        {
            if (_lbComment.ItemsSource == null)
            {
                return;
            }
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(_lbComment.ItemsSource);

            // Without this check, each call from showCellComments or DataContextChanged would add
            // another HeaderText level and nest the groups.
            if (view.GroupDescriptions.Count > 0)
            {
                //already has grouping
                return;
            }

            // Threads with equal HeaderText values share one group header in the list box.
            PropertyGroupDescription groupDescription
              = new PropertyGroupDescription("HeaderText");
            view.GroupDescriptions.Add(groupDescription);
           
        }

        private void RemoveGrouping()
        {
            if (_lbComment.ItemsSource == null)
            {
                return;
            }
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(_lbComment.ItemsSource);

           
            PropertyGroupDescription groupDescription
              = new PropertyGroupDescription("HeaderText");
            view.GroupDescriptions.Remove(groupDescription);

        }

        /// <summary>
        /// Searches the threads one by one by Id and returns the first match. It returns null when
        /// _threads is null or no thread has that Id.
        /// </summary>
        private CellCommentThread getCellCommentThread(int cmtThreadId)
        {
            if (_threads == null)
            {
                return (null);
            }
            foreach (CellCommentThread cct in _threads)
            {
                if (cct.Id == cmtThreadId)
                {
                    return (cct);
                }
            }
            return (null);
        }

        /// <summary>
        /// Switches the shared OK and Cancel area to the reply template and stores the thread Id in
        /// its OK button's Tag, which btnReplyOK_Click reads back later.
        /// </summary>
        private void actionReply(int cmtThreadId)
        {
            okCancelButtons.Template = (System.Windows.Controls.ControlTemplate)this.FindResource("ControlTemplateAddReply");
            okCancelButtons.ApplyTemplate();

            CellCommentThread cct = getCellCommentThread(cmtThreadId);
            if (cct == null)
            {
                AppMessageBox.Show(_rm.GetString("CellCommentReplyAddFailed"));
                return;
            }
            lblAddReply.Content = _rm.GetString("CellCommentReplyLabel");
            // The button exists only after the template has been applied. Without the
            // ApplyTemplate call above, FindName would return null and the cast result would be
            // unusable.
            Button btn = (Button)okCancelButtons.Template.FindName("btnReplyOK", okCancelButtons);
            btn.Tag = cmtThreadId;

            // The reply grid replaces the front grid. btnReplyOK_Click and btnReplyCancel_Click
            // switch them back.
            grdAddReply.Visibility = Visibility.Visible;
            txtAddReply.Focus();
            grdFront.Visibility = Visibility.Hidden;
            // Expands the thread and raises CellComments so that its comments stay visible while
            // the user types a reply.
            cct.Expanded = true;
            cct.FirePropertyChanged("CellComments");

        }
        
        /// <summary>
        /// Asks the thread to change its sort order, then raises CellComments so the bound list
        /// reads the comments again in the new order.
        /// </summary>
        private void actionSortReply(int cmtThreadId)
        {

            CellCommentThread cct = getCellCommentThread(cmtThreadId);
            if (cct == null)
            {
                Trace.WriteLine("Sort Failed. Null CellCommentThread");
                return;
            }
            cct.setSortOrder();
            cct.FirePropertyChanged("CellComments");
            
        }


        /// <summary>
        /// Uses the edit template, whose OK button btnEditLastReplyOK_Click reads the thread Id
        /// from, and fills the text box with the last reply so the user edits it in place.
        /// </summary>
        private void actionEditLastReply(int cmtThreadId)
        {
            okCancelButtons.Template = (System.Windows.Controls.ControlTemplate)this.FindResource("ControlTemplateEditLastReply");
            okCancelButtons.ApplyTemplate();

            CellCommentThread cct = getCellCommentThread(cmtThreadId);
            if (cct == null)
            {
                AppMessageBox.Show(_rm.GetString("CellCommentReplyEditFailed"));
                return;
            }
            lblAddReply.Content = _rm.GetString("CellCommentEditLabel");
            Button btn = (Button)okCancelButtons.Template.FindName("btnEditLastReplyOK", okCancelButtons);
            btn.Tag = cmtThreadId;
            txtAddReply.Text = cct.getLastReplyText();

            // If the thread returns no last-reply text, the editor is not opened and the front
            // grid stays visible.
            if (txtAddReply.Text == null)
            {
                return;
            }

            grdAddReply.Visibility = Visibility.Visible;
            grdFront.Visibility = Visibility.Hidden;
            txtAddReply.Focus();
            cct.Expanded = true;
            cct.FirePropertyChanged("CellComments");
        }
        /// <summary>
        /// The add-comment grid replaces the front grid until btnOK_Click or btnCancel_Click
        /// switches them back.
        /// </summary>
        private void actionAdd()
        {
            grdAddComment.Visibility = Visibility.Visible;
            grdFront.Visibility = Visibility.Hidden;
            txtComment.Focus();
        }

        private void actionDeleteThread(int cmtThreadId)
        {
            CellCommentThread cct = getCellCommentThread(cmtThreadId);
            if (cct == null)
            {
                AppMessageBox.Show(_rm.GetString("CellCommentThreadDeleteFailed"));
                return;
            }
            // The user must confirm with Yes. The thread is then removed from the list and deleted
            // through the interface.
            System.Windows.Forms.DialogResult result = AppMessageBox.Show(_rm.GetString("ConfirmDeleteComment"), _rm.GetString("FMSMessageBoxCaptionProduct"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            // A CompareTo result of 0 means the answer was Yes. Any other answer leaves the thread
            // and its data unchanged.
            if (result.CompareTo(System.Windows.Forms.DialogResult.Yes) == 0)
            {

                _threads.Remove(cct);
                _commentInterface.deleteThread(cct.CommentThread);



            }


        }
        /// <summary>
        /// Only the last reply of a thread can be deleted. The interface returns the updated
        /// thread, and the updated entry takes the old entry's place in the list.
        /// </summary>
        private void actionDeleteReply(int cmtThreadId)
        {
            
            CellCommentThread newCct = null;
            CellCommentThread cct = getCellCommentThread(cmtThreadId);
            CommentThread newThread = null;   
            if (cct == null)
            {
                AppMessageBox.Show(_rm.GetString("CellCommentsReplyDeleteFailed"));
                return;
            }
            System.Windows.Forms.DialogResult result = AppMessageBox.Show(_rm.GetString("ConfirmDeleteReply"), _rm.GetString("FMSMessageBoxCaptionProduct"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            if (result.CompareTo(System.Windows.Forms.DialogResult.Yes) == 0)
            {
                // The interface needs both the thread and the ID of its last reply. It returns the
                // updated thread, or null.
                newThread = _commentInterface.deleteReply(cct.CommentThread, cct.getLastReplyId());

                int index = _threads.IndexOf(cct);
                
                if (newThread != (CommentThread)null)
                {
                   
                    newCct = new CellCommentThread(newThread, cct);
                    // Inserting at the old index before removing the old entry keeps the position.
                    // For example, with the old entry at 2, the insert moves it to 3 and the
                    // Remove leaves the new entry at 2. If null is returned, the old entry is only
                    // removed and the thread disappears from the list.
                    _threads.Insert(index, newCct);
                    
                }

                _threads.Remove(cct);
                
            }
        }
        /// <summary>
        /// Reapplies the grouping when the list's data context changes; the guard in AddGrouping
        /// prevents a second group level.
        /// </summary>
        private void _lbComment_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AddGrouping();
        }


        /// <summary>
        /// Only the items named cbiAction6 or cbi6 open the add-comment panel. Every item is then
        /// deselected and the combo box reset, because an item that is already selected does not
        /// raise Selected again.
        /// </summary>
        private void cbi_Selected(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = e.Source as FrameworkElement;

            ComboBoxItem cbi = (ComboBoxItem)sender;
            if (fe != null)
            {
                string name = fe.Name;
                if (name == "cbiAction6" || name == "cbi6")
                {
                    actionAdd();

                }
            }
           
            cbi.IsSelected = false;
            // Closes the drop-down, redraws the combo box and moves focus back to the comment
            // list.
            if (cbi.Parent is ComboBox)
            {
                ComboBox cb = (ComboBox)cbi.Parent;
                if (cb != null)
                {
                    cb.SelectedIndex = -1;
                }

                cb.IsDropDownOpen = false;
                cbi.InvalidateVisual();

                cb.InvalidateVisual();
                _lbComment.Focus();
            }

        }

        /// <summary>
        /// Opens the help topic whose file name is built from the name, topic and extension
        /// constants.
        /// </summary>
        public void btnHelp_Click(object sender, EventArgs e)
        {

            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_WinCellComments + Constants.HelpFile_Extension);

        }



        /// <summary>
        /// Reports the clicked thread's crossing to the host. If the item's data is not a
        /// CellCommentThread, the exception is only written to the trace.
        /// </summary>
        private void ListViewItem_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                ListBoxItem lvi = (ListBoxItem)sender;

                CellCommentThread cti = (CellCommentThread)lvi.DataContext;
                _commentInterface.commentSelected(cti.CommentThread.crossing);

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Only the first selected item is reported to the host.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView lv = sender as ListView;

            if (lv != null) {
             if (lv.SelectedItems != null && lv.SelectedItems.Count > 0
                  && lv.SelectedItems[0] != null)
                {
                    CellCommentThread cti = (CellCommentThread)lv.SelectedItems[0];
                    _commentInterface.commentSelected(cti.CommentThread.crossing);
                }
            }
        }


        /// <summary>
        /// Adds a new thread for the current cell. The finally block clears the text and closes the
        /// panel in every case, so typed text is discarded even when adding fails.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            try
            {

                bool isChecked = false;
                bool? checkBoxChecked = PrivateCommentCheckbox.IsChecked;
                // An indeterminate checkbox (null) counts as not private.
                if (checkBoxChecked.HasValue)
                {
                    isChecked = checkBoxChecked.Value;
                } 
                List<string> thdRowMemberListText;
                List<string> thdColMemberListText;
                List<string> thdCrossingDimensionListText;
                List<string> thdCrossingMemberListText;

                // The interface returns the new thread together with its member texts as out
                // lists. These feed the same CellCommentThread constructor that showCellComments
                // uses.
                CommentThread ct = _commentInterface.addComment(txtComment.Text, this._tupleHM,
                                                                isChecked,
            out thdRowMemberListText, out thdColMemberListText,
            out thdCrossingDimensionListText, out thdCrossingMemberListText);

                if (ct == null)
                {
                    AppMessageBox.Show(_rm.GetString("CellCommentThreadAddFailed"));
                    return;
                }
                CellCommentThread cct = new CellCommentThread(ct, thdRowMemberListText, thdColMemberListText, thdCrossingDimensionListText, thdCrossingMemberListText);
                // Added directly rather than through addIfVisible, so the user's own private
                // comment shows at once. The existing HeaderText grouping places it in its group.
                _threads.Add(cct);
            }
            finally
            {
                // Resets the text box to the shared empty-text constant before the panel closes.
                txtComment.Text = Constants.Character_Null;
                grdAddComment.Visibility = Visibility.Collapsed;
                grdFront.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Closes the panel without clearing txtComment, so the text is still there the next time
        /// the panel opens.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

            grdAddComment.Visibility = Visibility.Collapsed;
            grdFront.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// The item's parent ComboBox carries the thread Id in its Tag, and the item's Name picks
        /// the action. If the parent is not a ComboBox, or there is no parent, nothing happens.
        /// </summary>
        private void cbiItemAction_Selected(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = e.Source as FrameworkElement;
            ComboBox cb = null;
            if (fe != null && fe.Parent != null)
            {
                if (fe.Parent is ComboBox)
                {
                    cb = (ComboBox)fe.Parent;

                }
                else
                {
                    return;
                }
            }

            if (fe != null && cb != null)
            {
                
                string name = fe.Name;
                if (name == "cbiItemActionReply")
                {
                    // The cast unboxes Tag and throws if it does not hold an int.
                    actionReply((int)cb.Tag);
  
                }
                else if (name == "cbiItemActionEditLast")
                {

                   actionEditLastReply((int)cb.Tag);
                }
                else if (name == "cbiItemActionSortByDate")
                {
                    actionSortReply((int)cb.Tag);
                }

                else if (name == "cbiItemActionDeleteLastReply")
                {
                    actionDeleteReply((int)cb.Tag);
                }
                else if (name == "cbiItemActionDeleteLastComment")
                {
                    actionDeleteThread((int)cb.Tag);
                }

            }
        }

        /// <summary>
        /// Tells the host which crossing the selected thread belongs to, using the first selected
        /// item.
        /// </summary>
        private void _lbComment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;

            if (lb != null) {
                if (lb.SelectedItems != null && lb.SelectedItems.Count > 0 && lb.SelectedItems[0] != null) {
                    CellCommentThread cct = (CellCommentThread)lb.SelectedItems[0];
                        
                    _commentInterface.commentSelected(cct.CommentThread.crossing);
                }
            }
        }






        /// <summary>
        /// Marks the thread as expanded, empties CellComments and raises its change notification so
        /// bindings read the property again under the new Expanded value.
        /// </summary>
        private void commentThreadExpand_Click(Object sender, RoutedEventArgs e)
        {
            Expander exp = (Expander)sender;

            int id = (int)exp.Tag;
            CellCommentThread cct = getCellCommentThread(id);
            if (cct == null)
            {
                return;
            }

            cct.Expanded = true;
            cct.CellComments.Clear();
            cct.FirePropertyChanged("CellComments");
        }
        /// <summary>
        /// Same steps as the expand handler, but with Expanded set to false.
        /// </summary>
        private void commentThreadCollapse(Object sender, RoutedEventArgs e)
        {
            Expander exp = (Expander)sender;

            int id = (int)exp.Tag;
            CellCommentThread cct = getCellCommentThread(id);
            if (cct == null)
            {
                return;
            }
            cct.Expanded = false;
            cct.CellComments.Clear();
            cct.FirePropertyChanged("CellComments");
        }

        /// <summary>
        /// Reads the thread Id that actionReply stored in the button's Tag. The finally block
        /// closes the reply panel and clears the text whether or not the reply succeeds.
        /// </summary>
        private void btnReplyOK_Click(object sender, RoutedEventArgs e)
        {
            Button btn;

            if (sender is Button)
            {
                btn = (Button)sender;
            }
            else
            {
                Trace.WriteLine("btnReplyOK_Click: sender not a button.");
                AppMessageBox.Show(_rm.GetString("CellCommentReplyAddFailed"));

                return;
            }
            CommentThread newThread = null;
            try
            {
                CellCommentThread cct = getCellCommentThread((int)btn.Tag);
                if (cct == null)
                {
                    AppMessageBox.Show(_rm.GetString("CellCommentReplyAddFailed"));
                    return;
                }
                int commentId = cct.CommentThread.comment.commentID;
                // Contributing threads are answered at their own contributing crossing. All other
                // threads are answered at the currently selected cell, _tupleHM.
                if (cct.ContributingComment)
                {
                    newThread = _commentInterface.replyToContributingComment(
                        txtAddReply.Text,
                        cct.ContributingCrossing, 
                        commentId);
                }
                else
                {
                    newThread =  _commentInterface.replyToComment(
                       txtAddReply.Text, 
                       this._tupleHM, 
                       commentId);
                }

                if (newThread == (CommentThread)null)
                {
                    AppMessageBox.Show(_rm.GetString("CellCommentReplyAddFailed"));
                    return;
                }
                // The index is taken before Remove. Inserting the new entry at that index after
                // the removal puts it back in the same place: an entry at 2 is removed and the new
                // one is inserted at 2.
                int index = _threads.IndexOf(cct);
                CellCommentThread newCct = new CellCommentThread(newThread, cct);

                _threads.Remove(cct);

                _threads.Insert(index, newCct);
            }
            finally
            {
                grdAddReply.Visibility = Visibility.Collapsed;
                txtAddReply.Text = Constants.Character_Null;
                grdFront.Visibility = Visibility.Visible;

            }

        }
        /// <summary>
        /// Unlike the reply handler, a failed change leaves the edit panel open with its text, so
        /// the user can try again or cancel.
        /// </summary>
        private void btnEditLastReplyOK_Click(object sender, RoutedEventArgs e)
        {

            Button btn = (Button)sender;

            CommentThread  newThread = null;
            CellCommentThread cct = getCellCommentThread((int)btn.Tag);
            int replyId = cct.getLastReplyId();
            // Only the last reply is changed, identified by getLastReplyId, and the interface
            // returns the updated thread.
            newThread = _commentInterface.changeComment(cct.CommentThread, replyId, txtAddReply.Text);
            if (newThread == (CommentThread)null)
            {
                AppMessageBox.Show(_rm.GetString("CellCommentReplyEditFailed"));
                return;
            }
            int index = _threads.IndexOf(cct);
            CellCommentThread newCct = new CellCommentThread(newThread, cct);

            _threads.Remove(cct);

            _threads.Insert(index, newCct);

            grdAddReply.Visibility = Visibility.Collapsed;
            txtAddReply.Text = Constants.Character_Null;
            grdFront.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the reply or edit panel and, unlike btnCancel_Click, also clears its text.
        /// </summary>
        private void btnReplyCancel_Click(object sender, RoutedEventArgs e)
        {
          
            grdAddReply.Visibility = Visibility.Collapsed;
            txtAddReply.Text = Constants.Character_Null;
            grdFront.Visibility = Visibility.Visible;
        }



        private void chkContribComments_Checked(object sender, RoutedEventArgs e)
        {

            // Passes the checkbox state to the host, which decides whether contributing comments
            // are shown.
            _commentInterface.setContributingComments(true);

        }

        private void chkContribComments_Unchecked(object sender, RoutedEventArgs e)
        {

            _commentInterface.setContributingComments(false);

        }





        /// <summary>
        /// An Up or Down press with no item selected that does not match the end-of-list test
        /// returns early. Every other key reaches base.OnPreviewKeyDown.
        /// </summary>
        private void cbiAction6_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            int currIndx = cb.SelectedIndex;
            ItemCollection items = cb.Items;
            if ((e.Key == Key.Up && currIndx == 0) ||
                (e.Key == Key.Down && currIndx == items.Count - 1))
            {
                cb.IsEnabled = true;
                currIndx = -1;
            }
            else if (e.Key == Key.Up || e.Key == Key.Down)
            {
                if (currIndx == -1)
                {
                    cb.IsEnabled = true;
                    if (e.Key == Key.Down)
                    {
                        currIndx = 0;
                        return;
                    }
                    else
                    {
                        currIndx = items.Count-1;
                        return;
                    }
                }
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Runs before a thread's action drop-down opens. It clears the selection so any item can
        /// raise Selected again, then enables items by permission. If btnAddReply is disabled, all
        /// four actions except sort are disabled. Otherwise Reply is always enabled. Edit needs the
        /// user to be the author of the last reply, or of the lead comment when no last reply
        /// matches. Deleting a reply needs a last reply and either its author or the PA role.
        /// Deleting the thread needs the PA role, or no replies and the user as lead author.
        /// </summary>
        private void cb_PreviewMouseDown(Object sender, MouseButtonEventArgs e)
        {
            CellCommentThread cct = (CellCommentThread)null;
            ComboBox cb = (ComboBox)sender;
            cb.SelectedIndex = -1;
            cb.SelectedItem = null;
            bool appEnabled = btnAddReply.IsEnabled;
            int tag = (int)cb.Tag;
            cct = getCellCommentThread(tag);
            if (cct == null)
            {
                Trace.WriteLine("No current thread related to combo box");
            }

            if (appEnabled == false)
            {
                ComboBoxItem replyItem = (ComboBoxItem)cb.FindName("cbiItemActionEditLast");
                replyItem.IsEnabled = false;
                ComboBoxItem deleteItem = (ComboBoxItem)cb.FindName("cbiItemActionDeleteLastReply");
                deleteItem.IsEnabled = false;
                ComboBoxItem deleteCommentItem = (ComboBoxItem)cb.FindName("cbiItemActionDeleteLastComment");
                deleteCommentItem.IsEnabled = false;
                ComboBoxItem addReplyItem = (ComboBoxItem)cb.FindName("cbiItemActionReply");
                addReplyItem.IsEnabled = false;
            }
            else
            {
                if (cct != null)
                {
                    int lastReplyID = cct.getLastReplyId();
                    ObservableCollection<Comment> comments = cct.Replies;
                    Comment lastReply = (Comment)null;
                    string lastReplyUser = "NO USER";
                    string leadUser = "NO USER";
                    if (comments != null)
                    {
                        // Finds the reply whose ID equals the last-reply ID. If none matches,
                        // lastReply stays null and the lead comment decides whether editing is
                        // allowed.
                        foreach (Comment comment in comments)
                        {
                            if (comment.commentID == lastReplyID)
                            {
                                lastReply = comment;
                                lastReplyUser = comment.userID;
                                break;
                            }
                        }
                    }
                    CommentThread lead = cct.CommentThread;
                    leadUser = lead.comment.userID;
                    bool currCanEdit = false;
                    bool currCanDeleteReply = false;
                    bool currCanDeleteCommentThread = false;
                    if (lastReply != (Comment)null)
                    {
                        if ((_userID.Equals(lastReplyUser)) || (_paRole == true))
                        {
                            currCanDeleteReply = true;
                        }
                        if (_userID.Equals(lastReplyUser))
                        {
                            currCanEdit = true;
                        }
                    }
                    else
                    {
                        if (_userID.Equals(lead.comment.userID))
                        {
                            currCanEdit = true;
                        }
                    }
                    // Example: user "a" without the PA role on a thread led by "a" with one reply
                    // by "b": editing, deleting the reply and deleting the thread are all
                    // disabled. With the PA role, both deletes are enabled but editing stays
                    // disabled.
                    if ((((comments == null) || (comments.Count == 0)) &&
                        _userID.Equals(leadUser)) || (_paRole == true))
                    {
                        currCanDeleteCommentThread = true;
                    }

                    ComboBoxItem replyItem = (ComboBoxItem)cb.FindName("cbiItemActionEditLast");
                    replyItem.IsEnabled = currCanEdit;
                    ComboBoxItem addReplyItem = (ComboBoxItem)cb.FindName("cbiItemActionReply");
                    addReplyItem.IsEnabled = true;
                    ComboBoxItem deleteItem = (ComboBoxItem)cb.FindName("cbiItemActionDeleteLastReply");
                    deleteItem.IsEnabled = currCanDeleteReply;
                    ComboBoxItem deleteComment = (ComboBoxItem)cb.FindName("cbiItemActionDeleteLastComment");
                    deleteComment.IsEnabled = currCanDeleteCommentThread;
                }

            }

            // Updates the sort item's icon from the relative image path the thread supplies.
            // BeginInit and EndInit bracket setting UriSource, as BitmapImage initialization
            // requires.
            ComboBoxItem cbi = (ComboBoxItem)cb.FindName("cbiItemActionSortByDate");
            Image visibleImg = (Image)cbi.FindName("imgCbiSortByDate");
            string uri = cct.getSortByDateImage();
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri(uri, UriKind.Relative);
            src.EndInit();
            visibleImg.Source = src;

            return;
        }

        /// <summary>
        /// Clears the selection before keyboard navigation so that choosing an item raises Selected
        /// even if it was chosen before.
        /// </summary>
        private void cb_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            cb.SelectedIndex = -1;
            cb.SelectedItem = null;
        }




        /// <summary>
        /// Rebuilds the crossing child items from ThdCrossingText on every expand. The items are
        /// cleared first so that expanding again does not duplicate them.
        /// </summary>
        private void tviCrossing_Expanded(Object sender, RoutedEventArgs e)
        {
            TreeViewItem tvi = (TreeViewItem)sender;
            tvi.Items.Clear();
            int id = (int)tvi.Tag;
            CellCommentThread cct = getCellCommentThread(id);
            if (cct == null)
            {
                return;
            }
            IList<String> oc = cct.ThdCrossingText;
            foreach (String text in oc)
            {
                TreeViewItem tviText = new TreeViewItem();
                tviText.Header = text;
                tvi.Items.Add(tviText);
            }

          

        }

        /// <summary>
        /// Opens the same add-comment panel as the cbiAction6 menu item.
        /// </summary>
        private void btnAddReply_Click(Object sender, RoutedEventArgs e)
        {

            actionAdd();

        }

        /// <summary>
        /// Builds a ContributingCommentThread from the thread's lead comment, replies, reply count,
        /// contributing crossing and own crossing. It asks the host for a display snapshot before
        /// navigating to that crossing.
        /// </summary>
        private void btnViewReport_Click(Object sender, RoutedEventArgs e)
        {

            Button btn = (Button)sender;
            int id = (int)btn.Tag;
            CellCommentThread cct = getCellCommentThread(id);
            if (cct == null)
            {
                return;
            }
            ContributingCommentThread contributing = new ContributingCommentThread(cct.CommentThread.comment, cct.CommentThread.replies,
                cct.CommentThread.replyCount, cct.ContributingCrossing, cct.CommentThread.crossing);
            _commentInterface.createDisplaySnapshot();
            _commentInterface.navigateToActualCrossing(contributing);

        }

        private void btnNavBack_Click(Object sender, RoutedEventArgs e)
        {
            // Asks the host to navigate back from a crossing reached through btnViewReport_Click.
            _commentInterface.navigateBack();
        }




    }
}
