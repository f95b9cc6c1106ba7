/*
 * Tests the static RESTCommentServiceAPI calls without a network. RecordingAdapter stands in for
 * the HTTP layer: it writes each request as one line of method, address and body, and answers in
 * turn from a queue of prepared XML bodies. Each test queues the answers its call needs and makes
 * one API call against a templated service address. It then checks the parsed comment objects and
 * the exact request lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using GARRETRA.BI.Utilities.Wip;
using GARRETRA.EC.Directory;
using Xunit;

namespace Garretra.Tests.Directory
{
    public class RESTCommentServiceAPITests
    {
        /// <summary>Records each request and answers it with the next prepared body.</summary>
        private class RecordingAdapter : IRequestAdapter
        {
            public readonly List<string> Requests = new List<string>();
            public readonly Queue<string> Answers = new Queue<string>();

            /// <summary>
            /// Dequeue throws InvalidOperationException on an empty queue, so a call that makes
            /// more requests than the test prepared fails at once.
            /// </summary>
            public WebResponse MakeHttpWebRequest(Uri uri, WebRequestMethod method, string body, string contentType, string accept, IDictionary<string, string> headers)
            {
                Requests.Add(method + " " + uri + (body == null ? "" : " " + body));
                return new Answer(Answers.Dequeue());
            }

            /// <summary>
            /// The stream upload form records the content type in angle brackets and answers with
            /// an empty body without taking anything from Answers.
            /// </summary>
            public WebResponse MakeHttpWebRequest(Uri uri, WebRequestMethod method, Stream content, string contentType)
            {
                Requests.Add(method + " " + uri + " <" + contentType + ">");
                return new Answer("");
            }
        }

        /// <summary>
        /// A minimal WebResponse: each GetResponseStream call returns a fresh stream over the body
        /// in UTF-8, and Close has nothing to release.
        /// </summary>
        private class Answer : WebResponse
        {
            private readonly string m_Body;

            public Answer(string body)
            {
                m_Body = body;
            }

            public override Stream GetResponseStream()
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(m_Body));
            }

            public override void Close()
            {
            }
        }

        /// <summary>
        /// The two placeholders are filled from the call's arguments: 7 and A5.B6 give the address
        /// ending in /comments/7/A5.B6.
        /// </summary>
        private static readonly Uri s_CommentService = new Uri("http://comments.example/rest/comments/{object-type-id}/{object-id}");

        [Fact]
        public void CreateCommentPostsTheCommentToTheObjectsAddress()
        {
            RecordingAdapter adapter = new RecordingAdapter();
            adapter.Answers.Enqueue("<comments><comment><id>42</id><parentId>0</parentId><objectId>A5.B6</objectId></comment></comments>");

            // Subject and text contain < and &; the expected body carries them inside CDATA
            // sections, and priority High is written as 2.
            CommentElement comment = RESTCommentServiceAPI.CreateComment(s_CommentService, 7, "A5.B6", 0, CommentPriority.High, "alice", "Q3 <plan>", "Looks & feels fine", adapter);

            Assert.Equal(42, comment.CommentId);
            Assert.Equal("A5.B6", comment.ObjectId);
            Assert.Equal(
                "POST http://comments.example/rest/comments/7/A5.B6 <comments><comment><author><![CDATA[alice]]></author>" +
                "<objectId><![CDATA[A5.B6]]></objectId><objectTypeId>7</objectTypeId><parentId>0</parentId><priority>2</priority>" +
                "<subject><![CDATA[Q3 <plan>]]></subject><text><![CDATA[Looks & feels fine]]></text></comment></comments>",
                Assert.Single(adapter.Requests));
        }

        [Fact]
        public void RetrieveCommentsNestsRepliesAndFetchesAttachmentsOfCommentsThatHaveThem()
        {
            RecordingAdapter adapter = new RecordingAdapter();
            // Comment 2 has parentId 1, so it is expected under comment 1 and not among the roots;
            // only comment 1 has a get-attachments link.
            adapter.Answers.Enqueue(
                "<comments>" +
                "<comment><id>1</id><parentId>0</parentId><link rel=\"get-attachments\" href=\"http://comments.example/rest/comments/1/attachments\" method=\"GET\"/></comment>" +
                "<comment><id>2</id><parentId>1</parentId></comment>" +
                "<comment><id>3</id><parentId>0</parentId></comment>" +
                "</comments>");
            adapter.Answers.Enqueue("<attachments><attachment><id>9</id><documentType>text/plain</documentType></attachment></attachments>");

            Dictionary<long, CommentElement> roots = RESTCommentServiceAPI.RetrieveComments(s_CommentService, 7, "A5.B6", adapter);

            Assert.Equal(new long[] { 1, 3 }, new List<long>(roots.Keys));
            Assert.Equal(new long[] { 2 }, new List<long>(roots[1].Children.Keys));
            Assert.Equal("text/plain", roots[1].AttachmentItemsMetadata[9].DocumentType);
            Assert.Empty(roots[3].AttachmentItemsMetadata);
            Assert.Equal("GET http://comments.example/rest/comments/1/attachments", adapter.Requests[1]);
            // There are two requests in all, the list and one attachments fetch for comment 1;
            // comment 3 has no link, so it causes no request and its attachment map stays empty.
            Assert.Equal(2, adapter.Requests.Count);
        }

        [Fact]
        public void SummariesOfSeveralObjectsAreAskedInOneQuery()
        {
            RecordingAdapter adapter = new RecordingAdapter();
            adapter.Answers.Enqueue("<summaries><summary><objectTypeId>7</objectTypeId><objectId>a</objectId></summary><summary><objectTypeId>7</objectTypeId><objectId>b</objectId></summary></summaries>");

            var summaries = RESTCommentServiceAPI.RetrieveCommentSummaryInfoFor(s_CommentService, 7, new[] { "a", "b" }, adapter);

            // Both ids go into one GET as repeated id parameters on the object type's address, and
            // the object-id segment is dropped.
            Assert.Equal("GET http://comments.example/rest/comments/7?id=a&id=b", adapter.Requests[0]);
            Assert.True(summaries.ContainsKey(new ObjectElement(7, "b")));
            // An empty id list gives null; Answers is empty by now, so any request made here would
            // throw from Dequeue.
            Assert.Null(RESTCommentServiceAPI.RetrieveCommentSummaryInfoFor(s_CommentService, 7, new string[0], adapter));
        }
    }
}
