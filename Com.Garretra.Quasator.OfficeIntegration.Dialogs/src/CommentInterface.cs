/*
 * Declares what a cell comment control calls on its table: showing or refreshing comments for an
 * Excel cell, switching contributing comments on or off, and creating, replying to, editing and
 * deleting comment threads, plus a display snapshot and moving to a contributing crossing and
 * back.
 */
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// What the cell comment control asks of the table it shows comments for.
    /// </summary>
    public interface CommentInterface
    {
        bool showContributingComments { get; }
        bool doesTableHaveFilterOrRankProperty { get; }

        void updateAndShowComments(int row_Excel, int column_Excel, bool refresh);
        void setContributingComments(bool show);
        void commentSelected(Com.Garretra.Quasator.OfficeIntegration.Model.Crossing crossing);

        /// <summary>
        /// Besides the new thread, it returns through out lists the texts for the row members,
        /// column members, crossing dimensions and crossing members.
        /// </summary>
        CommentThread addComment(string text, TupleHM[] tupleHM, bool isChecked,
            out List<string> rowMemberListText, out List<string> colMemberListText,
            out List<string> crossingDimensionListText, out List<string> crossingMemberListText);
        CommentThread replyToComment(string text, TupleHM[] tupleHM, int commentId);
        CommentThread replyToContributingComment(string text, Com.Garretra.Quasator.OfficeIntegration.Model.Crossing contributingCrossing, int commentId);
        CommentThread changeComment(CommentThread thread, int replyId, string text);
        void deleteThread(CommentThread thread);
        CommentThread deleteReply(CommentThread thread, int replyId);

        void createDisplaySnapshot();
        void navigateToActualCrossing(ContributingCommentThread contributing);
        void navigateBack();
    }
}
