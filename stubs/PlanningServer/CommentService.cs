// Stands in for the planning server's cell comments (part of the planning-server stand-in, see Program.cs):
// comments on crossings of a cube and their replies, kept for the run. The FM Excel service creates,
// reads, changes and removes them, and finds the comments that lie on a table's axes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal class CellComment
    {
        public int Id;
        public int ParentId;
        public Cube Cube;
        public List<Member> Crossing;
        public string Text;
        public User Author;
        public long Created;
        public bool Private;
    }

    internal static class CommentService
    {
        private static readonly XNamespace Svc = FmExcelService.Svc;
        private static readonly Dictionary<PlanningModel, List<CellComment>> s_Comments = new Dictionary<PlanningModel, List<CellComment>>();

        public static XElement Answer(SoapCall c, string op)
        {
            User user = c.RequireUser();
            XElement b = c.Body;
            List<CellComment> comments;
            if (!s_Comments.TryGetValue(c.Model, out comments))
                s_Comments[c.Model] = comments = new List<CellComment>();
            switch (op)
            {
                case "createCellCommentRequest":
                    {
                        int parentId = OdcsService.Int(b, "parentCommentId");
                        CellComment parent = comments.FirstOrDefault(x => x.Id == parentId && x.ParentId == 0);
                        Cube cube = c.Model.FindCube(OdcsService.Int(b, "vcubeId"));
                        CellComment comment = new CellComment
                        {
                            Id = comments.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1,
                            ParentId = parent == null ? 0 : parent.Id,
                            Cube = cube,
                            Crossing = parent != null ? parent.Crossing : OdcsService.Ints(b, "memberIdList").Select(c.Model.FindMember).ToList(),
                            Text = Soap.Text(b, "commentText") ?? "",
                            Author = user,
                            Created = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds,
                            Private = OdcsService.Bool(b, "privateComment")
                        };
                        comments.Add(comment);
                        return new XElement(Svc + "createCellCommentResponse", new XElement("response", comment.Id));
                    }
                case "getCellCommentsRequest":
                    {
                        bool top = OdcsService.Bool(b, "returnTopComments"), replies = OdcsService.Bool(b, "returnReplyComments");
                        return new XElement(Svc + "getCellCommentsResponse", OdcsService.Ints(b, "comentIdList")
                            .Select(id => comments.FirstOrDefault(x => x.Id == id && x.ParentId == 0)).Where(x => x != null)
                            .Select(x =>
                            {
                                List<CellComment> thread = comments.Where(r => r.ParentId == x.Id).ToList();
                                return new XElement(Svc + "cellCommentList",
                                    replies ? thread.Select(r => Dto("commentReplies", r)) : null,
                                    new XElement("replyCount", thread.Count),
                                    top ? Dto("topComment", x) : null);
                            }));
                    }
                case "updateCellCommentRequest":
                    {
                        CellComment comment = comments.FirstOrDefault(x => x.Id == OdcsService.Int(b, "cellCommentId"));
                        if (comment != null)
                            comment.Text = Soap.Text(b, "commentText") ?? "";
                        return new XElement(Svc + "updateCellCommentResponse", new XElement("response", comment == null ? 0 : 1));
                    }
                case "removeCellCommentRequest":
                    {
                        int id = OdcsService.Int(b, "cellCommentId");
                        int removed = comments.RemoveAll(x => x.Id == id || x.ParentId == id);
                        return new XElement(Svc + "removeCellCommentResponse", new XElement("response", removed > 0 ? 1 : 0));
                    }
                case "getCellCommentCrossingsDPQRequest":
                    return new XElement(Svc + "getCellCommentCrossingsDPQResponse", new XElement("cellCommentCrossings", Crossings(c.Model, comments, b)));
                default:
                    throw new FaultException("soap:Client", "No comment operation " + op + ".");
            }
        }

        private static XElement Dto(string name, CellComment comment)
        {
            return new XElement(name,
                new XElement("authorName", comment.Author.Name),
                new XElement("commentID", comment.Id),
                new XElement("commentText", comment.Text),
                new XElement("creationDateTime", comment.Created),
                new XElement("objectTypeName", "CellComment"),
                new XElement("privateComment", comment.Private),
                new XElement("scope", 0),
                new XElement("userID", comment.Author.Id));
        }

        /// <summary>
        /// The comments (threads) of the cube whose crossing lies on the axes: for each, its flat index over
        /// the axes (row-major, the last axis fastest) and its id.
        /// </summary>
        private static object[] Crossings(PlanningModel model, List<CellComment> comments, XElement b)
        {
            int cubeId = OdcsService.Int(b, "vcubeId");
            List<XElement> axes = Soap.Children(b, "axisList").ToList();
            List<int[]> members = axes.Select(a => Codec.Uncompress(Soap.Text(a, "compressedMemberIDs"))).ToList();
            int[] cards = members.Select(m => m.Length).ToArray();
            int[] mults = new int[cards.Length];
            for (int i = cards.Length - 1, m = 1; i >= 0; m *= cards[i], i--)
                mults[i] = m;
            List<int> indices = new List<int>(), ids = new List<int>();
            foreach (CellComment comment in comments.Where(x => x.ParentId == 0 && x.Cube.Id == cubeId))
            {
                int flat = 0;
                for (int i = 0; i < axes.Count && flat >= 0; i++)
                {
                    int dimId = OdcsService.Int(axes[i], "dimensionID");
                    Member m = comment.Crossing.FirstOrDefault(x => x.Hierarchy.Dimension.Id == dimId);
                    int pos = m == null ? -1 : Array.IndexOf(members[i], m.Id);
                    flat = pos < 0 ? -1 : flat + pos * mults[i];
                }
                if (flat >= 0)
                {
                    indices.Add(flat);
                    ids.Add(comment.Id);
                }
            }
            return new object[]
            {
                cards.Select(x => new XElement("cardinalities", x)),
                new XElement("commentIDsString", Codec.Compress(ids, 0)),
                new XElement("flatCubeIndicesWithCommentsString", Codec.Compress(indices, 0)),
                mults.Select(x => new XElement("multipliers", x)),
                new XElement("numberOfComments", ids.Count)
            };
        }
    }
}
