/*
 * Shows a table cell's comment threads in a WPF pane and carries out the pane's add, reply, change
 * and delete requests against the server. showComments builds a TableComments for the cell's table
 * and hosts the control in a Form. It wires the shown callback that fills the control, then asks
 * for the threads at the cell. TableComments reads threads through the table's cellCommentManager
 * and keeps those lying on the cell. After each change it reloads the affected thread from the
 * server and passes it to the table, and for new or deleted threads to the book's index too. A
 * display snapshot, taken by createDisplaySnapshot, is used once by navigateBack.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.FM.Common;
using WpfControlLibrary1;
using Constants = Com.Garretra.Quasator.OfficeIntegration.Model.Constants;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    public partial class ApplicationController
    {
        /// <summary>The comments pane of the active cell's table (WPF, in a window of its own).</summary>
        private void showComments(TableCell cell)
        {
            TableComments comments = new TableComments(this, cell.table);
            CommentUserControl control = new CommentUserControl();
            Form form = WPFDialog.GetWPFControlWithinContainer<Form>(control);
            // The callback is set before Show and the first updateAndShowComments call, so the
            // first result already reaches the control. Null threads mean the cell is not a data
            // cell of this table.
            comments.shown = (tuples, threads) =>
            {
                if (threads == null)
                {
                    control.noTableCellSelected();
                    return;
                }
                control.tableCellSelected(null, null, tuples);
                // One list per thread: the member names of that thread's crossing, read against
                // this table's query; the same lists fill the last three arguments below.
                List<List<string>> members = threads.Select(t => t.crossing.getTuples(cell.table.getQuery()).Select(th => th.member.Name).ToList()).ToList();
                List<List<string>> dimensions = threads.Select(t => t.crossing.getTuples(cell.table.getQuery()).Select(th => th.hierarchy.Name).ToList()).ToList();
                control.showCellComments(threads, dimensions, members, members, members);
                control.okToAddDelete(true);
            };
            control.updateUser(Addin.Server(cell.book.workbook).ServerInformation.UserId, false);
            control.Show(comments);
            form.Show();
            // refresh is true, so the first pane content is read again from the server rather than
            // from the manager's cache.
            comments.updateAndShowComments(cell.cell.Row, cell.cell.Column, true);
        }
    }

    /// <summary>
    /// What the comments pane asks of a table: its cells' comment threads (kept by the server,
    /// through the table's CellCommentManager and the Book's index by crossing), and adding,
    /// replying to, changing and deleting them.
    /// </summary>
    public class TableComments : CommentInterface
    {
        private readonly ApplicationController _application;
        private readonly Table _table;
        /// <summary>
        /// Set by createDisplaySnapshot and cleared by navigateBack after it is reactivated, so a
        /// second navigateBack does nothing.
        /// </summary>
        private DisplaySnapshot _snapshot;
        /// <summary>Shows a cell's crossing and threads in the pane (null threads: no data cell).</summary>
        public System.Action<TupleHM[], CommentThread[]> shown;

        public TableComments(ApplicationController application, Table table)
        {
            _application = application;
            _table = table;
        }

        /// <summary>
        /// Used with the thread's crossing as the key of the Book's comment index.
        /// </summary>
        private int cubeId
        {
            get { return _table.getQuery().cube.Id; }
        }

        private int formSetId
        {
            get { return ApplicationController.formSetId(_table.book.serverProvider); }
        }

        public bool showContributingComments
        {
            get { return _table.book.showContributingComments; }
        }

        public bool doesTableHaveFilterOrRankProperty
        {
            get { return _table.getQuery().activeFilter != null || _table.getQuery().activeRank != null; }
        }

        /// <summary>The threads on the cell at the sheet row and column (read again from the server when asked), shown in the pane.</summary>
        public void updateAndShowComments(int row_Excel, int column_Excel, bool refresh)
        {
            // The cell is looked up on the active sheet, which may belong to another table or
            // none; threadsAt then returns null and the pane shows no cell.
            TableCell cell = _application.locate((Microsoft.Office.Interop.Excel.Range)((Microsoft.Office.Interop.Excel.Worksheet)_application.application.ActiveSheet).Cells[row_Excel, column_Excel]);
            CommentThread[] threads = threadsAt(cell, refresh);
            if (shown != null)
            {
                // The crossing is computed only when threads is non-null, since only then is the
                // cell known to be a data cell of this table.
                shown(threads == null ? null : cell.table.getWriteCompleteCrossing(cell.vc, false), threads);
            }
        }

        /// <summary>The comment threads on a data cell of this table, or null for any other cell.</summary>
        public CommentThread[] threadsAt(TableCell cell, bool refresh)
        {
            // Null for no cell, a cell of another table, or a header or other non-data chunk.
            if (cell == null || cell.table != _table || !(_table.getChunk(cell.vc) is DataChunk))
            {
                return null;
            }
            CommentThread[] threads;
            if (refresh)
            {
                // The flag is set before refreshComments so that the manager reads the server
                // again instead of its cache.
                _table.cellCommentManager.forceRefreshComments = true;
            }
            _table.refreshComments(true, out threads);
            // A thread's crossing leaves out what comments are not kept by (currency, frequency):
            // it is on the cell when the cell's crossing has each of its members.
            HashSet<int> members = new HashSet<int>(_table.getWriteCompleteCrossing(cell.vc, false).Select(th => th.member.Id));
            // Example: the cell's crossing has member ids {5, 9, 12}; a thread on {5, 9} is kept,
            // one on {5, 7} is dropped, and one with no crossing is dropped. A data cell without
            // threads gives an empty array, not null.
            return (threads ?? new CommentThread[0]).Where(t => t.crossing != null && t.crossing.getTuples(_table.getQuery()).All(th => members.Contains(th.member.Id))).ToArray();
        }

        public void setContributingComments(bool show)
        {
            // The flag is book-wide; the refresh redraws this table with it.
            _table.book.showContributingComments = show;
            _table.refresh();
        }

        public void commentSelected(Crossing crossing)
        {
            _table.navigateToCrossing(crossing, Constants.CrossingQueryMode.WriteComplete, false);
        }

        /// <summary>A new thread on the crossing; the out lists describe it for the pane.</summary>
        public CommentThread addComment(string text, TupleHM[] tupleHM, bool isChecked,
            out List<string> rowMemberListText, out List<string> colMemberListText,
            out List<string> crossingDimensionListText, out List<string> crossingMemberListText)
        {
            Query q = _table.getQuery();
            // Parent id 0 starts a new thread; replyToComment passes the thread's id here instead.
            int id = _table.cellCommentManager.addNewComment(text, tupleHM, formSetId, _table.cellCommentManager.FormSetType, 0, isChecked);
            // The thread is read back from the server by its new id, so the pane gets server-side
            // fields.
            CommentThread thread = reload(id, new Crossing(tupleHM, q));
            _table.commentAdded(thread);
            _table.book.setCommentForCrossing(cubeId, thread.crossing, thread);
            // Dimension type ids of the query's row and column hierarchies; a tuple is listed as
            // row or column by its hierarchy's dimension type, and a tuple in neither appears only
            // in the crossing lists.
            HashSet<int> rowDims = new HashSet<int>(q.rowQueryChunk.hierarchies.Select(qh => qh.getDimTypeId(q)));
            HashSet<int> columnDims = new HashSet<int>(q.columnQueryChunk.hierarchies.Select(qh => qh.getDimTypeId(q)));
            rowMemberListText = tupleHM.Where(th => rowDims.Contains(th.hierarchy.dimensionTypeId)).Select(th => th.member.Name).ToList();
            colMemberListText = tupleHM.Where(th => columnDims.Contains(th.hierarchy.dimensionTypeId)).Select(th => th.member.Name).ToList();
            crossingDimensionListText = tupleHM.Select(th => th.hierarchy.Name).ToList();
            crossingMemberListText = tupleHM.Select(th => th.member.Name).ToList();
            return thread;
        }

        /// <summary>A thread as the server now keeps it, with its replies, on the crossing.</summary>
        private CommentThread reload(int commentId, Crossing crossing)
        {
            // If the server returns nothing, null is returned and the crossing is not set and the
            // table is not told.
            CommentThread thread = _table.cellCommentManager.getCellComments(new[] { commentId }, true, true).FirstOrDefault();
            if (thread != null)
            {
                thread.crossing = crossing;
                _table.commentThreadUpdated(thread);
            }
            return thread;
        }

        public CommentThread replyToComment(string text, TupleHM[] tupleHM, int commentId)
        {
            _table.cellCommentManager.addNewComment(text, tupleHM, formSetId, _table.cellCommentManager.FormSetType, commentId, false);
            // The parent thread is reloaded, so the returned thread holds the new reply.
            return reload(commentId, new Crossing(tupleHM, _table.getQuery()));
        }

        public CommentThread replyToContributingComment(string text, Crossing contributingCrossing, int commentId)
        {
            // The contributing crossing is turned into tuples of this table's query, so the reply
            // is stored on that crossing, not on the selected cell.
            return replyToComment(text, contributingCrossing.getTuples(_table.getQuery()), commentId);
        }

        public CommentThread changeComment(CommentThread thread, int replyId, string text)
        {
            _table.cellCommentManager.updateCellComment(replyId, formSetId, text);
            // Only the one reply is changed on the server, but the whole thread is reloaded by its
            // head comment id and keeps its current crossing.
            return reload(thread.comment.commentID, thread.crossing);
        }

        public void deleteThread(CommentThread thread)
        {
            // Server first, then the book's crossing index, then the table, so the index and the
            // table's threads drop the thread together.
            _table.cellCommentManager.removeCommentThread(thread.comment.commentID, formSetId);
            _table.book.removeCommentFromCrossing(cubeId, thread);
            _table.commentThreadDeleted(thread);
        }

        public CommentThread deleteReply(CommentThread thread, int replyId)
        {
            _table.cellCommentManager.removeCellComment(replyId, formSetId);
            return reload(thread.comment.commentID, thread.crossing);
        }

        public void createDisplaySnapshot()
        {
            _snapshot = DisplaySnapshot.create(_table);
        }

        public void navigateToActualCrossing(ContributingCommentThread contributing)
        {
            Crossing actual = _table.getActualCrossingFromMemidsForContributingCommentID(contributing.comment.commentID);
            // Falls back to the contributing crossing when no actual crossing is found for the
            // comment.
            _table.navigateToCrossing(actual ?? contributing.contributingCrossing, Constants.CrossingQueryMode.WriteComplete, false);
        }

        public void navigateBack()
        {
            if (_snapshot != null)
            {
                _snapshot.reactivate();
                _snapshot = null;
            }
        }
    }
}
