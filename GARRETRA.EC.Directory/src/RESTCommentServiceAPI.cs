using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using GARRETRA.BI.Utilities.Wip;

namespace GARRETRA.EC.Directory {
    /// <summary>
    /// Defines REST services call APIs.
    /// </summary>
    public static class RESTCommentServiceAPI {
        /// <summary>
        /// Registers one alert on an object and returns the server's copy of it. Only the first
        /// contentAlert element of the reply is wrapped; any further ones are ignored.
        /// </summary>
        public static AlertElement CreateAlertRegistration(
            Uri contentAlertRegistrationServiceUri,
            long objectTypeId,
            string objectId,
            string alertName,
            IRequestAdapter requestAdapter,
            AlertDeliveryTypes deliveryType = AlertDeliveryTypes.Email,
            string eventName = "GARRETRA.CommentAdded") {
            // OriginalString keeps the template's placeholders exactly as the caller wrote them,
            // so the Replace calls below can find them.
            StringBuilder sb = new StringBuilder(contentAlertRegistrationServiceUri.OriginalString);
            // InvariantCulture keeps the numeric id free of culture-specific formatting. The
            // objectId string is inserted as given, with no URL escaping.
            sb.Replace("{object-type-id}", objectTypeId.ToString(CultureInfo.InvariantCulture));
            sb.Replace("{object-id}", objectId);
            var requestBody = new StringBuilder();

            requestBody.Append("<contentAlerts><contentAlert>");
            // The enum goes out as its underlying integer, not its name: a member whose value is 1
            // is written as <deliveryType>1</deliveryType>.
            requestBody.AppendFormat("<deliveryType>{0}</deliveryType>", ((int)deliveryType).ToString(CultureInfo.InvariantCulture));
            // The CDATA section lets the event and alert names hold characters such as < or &
            // without entity escaping.
            requestBody.AppendFormat("<eventName><![CDATA[{0}]]></eventName>", eventName);
            requestBody.AppendFormat("<name><![CDATA[{0}]]></name>", alertName);
            requestBody.Append("</contentAlert></contentAlerts>");

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.POST,
                            requestBody.ToString(),
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            // The whole body is parsed before the response is closed, because the stream cannot be
            // read after closing.
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("contentAlert");

            // If the reply holds no contentAlert element, XmlNodeList's indexer yields null and
            // that null is handed to the AlertElement constructor.
            return new AlertElement(nodeList[0]);

        }

        /// <summary>
        /// Batch form that sends every request in one contentAlerts body. It returns null, not an
        /// empty dictionary, for a null or empty array, so callers must test for null.
        /// </summary>
        public static Dictionary<long, AlertElement> CreateAlertRegistration(
            Uri contentAlertRegistrationServiceUri,
            long objectTypeId,
            string objectId,
            AlertRegistrationCreationRequestElement[] alertCreationRequests,
            IRequestAdapter requestAdapter) {
            // nothing to do - contractually (to the caller) return null
            if (alertCreationRequests == null || alertCreationRequests.LongLength == 0) return null;

            var alertsCreated = new Dictionary<long, AlertElement>();

            StringBuilder sb = new StringBuilder(contentAlertRegistrationServiceUri.OriginalString);
            sb.Replace("{object-type-id}", objectTypeId.ToString(CultureInfo.InvariantCulture));
            sb.Replace("{object-id}", objectId);
            var requestBody = new StringBuilder("<contentAlerts>");

            // One contentAlert element is written per request, in array order, inside the single
            // contentAlerts wrapper opened above.
            foreach (var alert in alertCreationRequests) {
                requestBody.Append("<contentAlert>");
                requestBody.AppendFormat("<deliveryType>{0}</deliveryType>", ((int)alert.DeliveryType).ToString(CultureInfo.InvariantCulture));
                requestBody.AppendFormat("<eventName><![CDATA[{0}]]></eventName>", alert.EventName);
                requestBody.AppendFormat("<name><![CDATA[{0}]]></name>", alert.AlertName);
                requestBody.Append("</contentAlert>");
            }

            requestBody.Append("</contentAlerts>");

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.POST,
                            requestBody.ToString(),
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            // Update read data with the new alert record
            XmlNodeList nodeList = xDoc.GetElementsByTagName("contentAlert");

            // The dictionary mirrors the reply, not the request array. Each returned contentAlert
            // is keyed by its AlertId, and two elements with the same AlertId make Add throw
            // ArgumentException.
            foreach (XmlNode n in nodeList) {
                var alice = new AlertElement(n);
                alertsCreated.Add(alice.AlertId, alice);
            }

            return alertsCreated;
        }

        /// <summary>
        /// Creates an attachment in two requests. First it posts the metadata to the comment's
        /// "add-attachment" link. Then it uploads the file bytes to the "update-contents" link
        /// found in the returned metadata. It returns that metadata, which has also been added to
        /// the comment.
        /// </summary>
        public static AttachmentItemMetadata CreateAttachmentFor(CommentElement comment, string pathname, string description, IRequestAdapter requestAdapter) {
            var attachmentCreationLink = comment.GetLinkElement("add-attachment");
            var pathFi = new FileInfo(pathname);

            // The file is opened before any request, so a missing or unreadable file fails before
            // the server creates metadata. FileShare.ReadWrite lets other handles keep reading or
            // writing the file. The using block keeps the stream open through the upload and
            // disposes it at the end.
            using (var fs = File.Open(pathname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {

                var requestBody = new StringBuilder();
                requestBody.Append("<attachments><attachment>");
                requestBody.AppendFormat("<description><![CDATA[{0}]]></description>", description);
                // Only the bare file name is sent, with no directory part; FileInfo serves just to
                // split it off the pathname.
                requestBody.AppendFormat("<name><![CDATA[{0}]]></name>", pathFi.Name);
                requestBody.Append("</attachment></attachments>");

                var response = requestAdapter.MakeHttpWebRequest(
                                    attachmentCreationLink.Uri,
                                    attachmentCreationLink.Method,
                                    requestBody.ToString(),
                                    "text/xml;charset=UTF-8",
                                    "application/xml",
                                    null);

                XmlDocument xDoc = new XmlDocument();
                using (var s = response.GetResponseStream()) {
                    xDoc.Load(s);
                }
                response.Close();

                var nodeList = xDoc.GetElementsByTagName("attachment");
                var aiMeta = new AttachmentItemMetadata(nodeList[0]);
                // The metadata is recorded on the comment before the upload. If the upload request
                // throws, the comment still lists this attachment.
                comment.AddToAttachmentItemsMetadata(aiMeta);

                var uploadBinaryContentLink = aiMeta.GetLinkElement("update-contents");
                // The open file stream is passed as the body, and the attachment's DocumentType is
                // given as the content type.
                var cdnResponse = requestAdapter.MakeHttpWebRequest(
                                    uploadBinaryContentLink.Uri,
                                    uploadBinaryContentLink.Method,
                                    fs,
                                    aiMeta.DocumentType);

                // The upload reply is closed without reading its body.
                cdnResponse.Close();
                return aiMeta;
            }
        }

        /// <summary>
        /// Posts a new comment on an object and returns the server's version of it.
        /// RetrieveComments treats a ParentId of 0 as a root comment. Unlike UpdateComment, this
        /// method does not fetch attachment metadata.
        /// </summary>
        public static CommentElement CreateComment(
            Uri commentServiceUri, 
            long objectTypeId, 
            string objectId, 
            long parentId,
            CommentPriority priority, 
            string author, 
            string subject, 
            string commentBody,
            IRequestAdapter requestAdapter) {

            StringBuilder sb = new StringBuilder(commentServiceUri.OriginalString);
            sb.Replace("{object-type-id}", objectTypeId.ToString(CultureInfo.InvariantCulture));
            sb.Replace("{object-id}", objectId);

            var requestBody = new StringBuilder();
            requestBody.Append("<comments><comment>");
            requestBody.AppendFormat("<author><![CDATA[{0}]]></author>", author);
            // The object id and type id go both into the URI path and into the body.
            requestBody.AppendFormat("<objectId><![CDATA[{0}]]></objectId>", objectId);
            requestBody.AppendFormat("<objectTypeId>{0}</objectTypeId>", objectTypeId);
            requestBody.AppendFormat("<parentId>{0}</parentId>", parentId);
            // The priority is sent as its byte value, formatted with the invariant culture.
            requestBody.AppendFormat("<priority>{0}</priority>", ((byte)priority).ToString(CultureInfo.InvariantCulture));
            requestBody.AppendFormat("<subject><![CDATA[{0}]]></subject>", subject);
            requestBody.AppendFormat("<text><![CDATA[{0}]]></text>", commentBody);
            requestBody.Append("</comment></comments>");

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.POST,
                            requestBody.ToString(),
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("comment");

            // Only the first comment element of the reply is used.
            return new CommentElement(nodeList[0]);
        }

        /// <summary>
        /// Follows the alert's "delete" link with the method the link declares.
        /// RESTLinkElement.Method throws InvalidOperationException when the link had no method
        /// attribute. No body is sent, and the caller's AlertElement and any dictionary holding it
        /// are left unchanged.
        /// </summary>
        public static void DeleteAlertRegistrationOnServer(AlertElement alert, IRequestAdapter requestAdapter) {
            var deletionLink = alert.GetLinkElement("delete");
            var response = requestAdapter.MakeHttpWebRequest(
                                deletionLink.Uri, 
                                deletionLink.Method,
                                null,
                                "text/xml;charset=UTF-8", 
                                "application/xml",
                                null);
            response.Close();
        }

        /// <summary>
        /// Deletes one attachment through its "delete" link, then drops it from the comment's local
        /// metadata. attachmentId must be a key in that metadata.
        /// </summary>
        public static void DeleteAttachmentItemOnServer(CommentElement comment, long attachmentId, IRequestAdapter requestAdapter) {
            var deletionLink = comment.AttachmentItemsMetadata[attachmentId].GetLinkElement("delete");
            var response = requestAdapter.MakeHttpWebRequest(
                                deletionLink.Uri, 
                                deletionLink.Method,
                                null,
                                "text/xml;charset=UTF-8", 
                                "application/xml",
                                null);
            response.Close();
            // The local entry is removed only after the request returns. If the request throws,
            // the comment still lists the attachment.
            comment.AttachmentItemsMetadata.Remove(attachmentId);
        }

        /// <summary>
        /// Deletes a comment through its "delete" link. The local CommentElement, its children and
        /// its attachment metadata are not touched.
        /// </summary>
        public static void DeleteCommentOnServer(
            CommentElement comment,
            IRequestAdapter requestAdapter) {
            var deletionLink = comment.GetLinkElement("delete");
            var response = requestAdapter.MakeHttpWebRequest(
                            deletionLink.Uri,
                            deletionLink.Method,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);
            response.Close();
        }

        /// <summary>
        /// Lists every alert registered to a user by filling {user-id}. This reply uses elements
        /// named alert, while the object-scoped overload reads contentAlert. The dictionary is
        /// keyed by AlertId.
        /// </summary>
        public static Dictionary<long, AlertElement> RetrieveAlertRegistrations(
            Uri alertRegistrationServiceUri,
            string userid,
            IRequestAdapter requestAdapter) {
            var retval = new Dictionary<long, AlertElement>();

            StringBuilder sb = new StringBuilder(alertRegistrationServiceUri.OriginalString);
            sb.Replace("{user-id}", userid);

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("alert");

            foreach (XmlNode n in nodeList) {
                var alice = new AlertElement(n);
                retval.Add(alice.AlertId, alice);
            }

            return retval;
        }

        /// <summary>
        /// Lists the alerts registered on one object, keyed by AlertId. A repeated AlertId in the
        /// reply makes Add throw.
        /// </summary>
        public static Dictionary<long, AlertElement> RetrieveAlertRegistrations(
            Uri contentAlertRegistrationServiceUri,
            long objectTypeId,
            string objectId,
            IRequestAdapter requestAdapter) {
            var retval = new Dictionary<long, AlertElement>();

            StringBuilder sb = new StringBuilder(contentAlertRegistrationServiceUri.OriginalString);
            sb.Replace("{object-type-id}", objectTypeId.ToString(CultureInfo.InvariantCulture));
            sb.Replace("{object-id}", objectId);

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("contentAlert");

            foreach (XmlNode n in nodeList) {
                var alice = new AlertElement(n);
                retval.Add(alice.AlertId, alice);
            }

            return retval;
        }

        /// <summary>
        /// Reads an application's settings from its "self" link through WebRequestUtil, not through
        /// an adapter. Each setting element becomes one key/value entry.
        /// </summary>
        public static Dictionary<string, string> RetrieveApplicationSettings(ApplicationElement application) {
            var retval = new Dictionary<string, string>();

            var response = WebRequestUtil.MakeHttpWebRequest(
                               application.GetLinkElement("self").Uri,
                               WebRequestMethod.GET,
                               null,
                               "text/xml;charset=UTF-8",
                               "application/xml",
                               null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("setting");

            foreach (XmlNode node in nodeList) {
                string key = null, value = null;
                // Child elements are matched by name; children other than key and value are
                // ignored.
                foreach (XmlNode n in node.ChildNodes) {
                    switch (n.Name) {
                        case "key":
                            // InnerXml keeps markup as written. A value sent as a&amp;b is stored
                            // as a&amp;b, not a&b.
                            key = n.InnerXml;
                            break;
                        case "value":
                            value = n.InnerXml;
                            break;
                        default: break;
                    }
                }
                // A setting with no key child is skipped, and one with no value child maps to
                // null. The indexer lets a repeated key keep its last value instead of throwing.
                if (key != null) retval[key] = value;
            }

            return retval;
        }

        /// <summary>
        /// Get all attachment metadata for a given comment.
        /// </summary>
        /// <param name="comment"></param>
        /// <param name="requestAdapter"></param>
        /// <returns></returns>
        public static Dictionary<long, AttachmentItemMetadata> RetrieveAttachmentMetadataCollection(
            CommentElement comment,
            IRequestAdapter requestAdapter) {

            // Returns null for a null comment or one without attachments. RetrieveComments and
            // UpdateComment call this method only when HasAttachments is true.
            if (comment == null || !comment.HasAttachments) return null;
            var retval = new Dictionary<long, AttachmentItemMetadata>();

            var getAttachmentsLink = comment.GetLinkElement("get-attachments");
            var response = requestAdapter.MakeHttpWebRequest(
                            getAttachmentsLink.Uri,
                            getAttachmentsLink.Method,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("attachment");

            foreach (XmlNode n in nodeList) {
                var aiMeta = new AttachmentItemMetadata(n);
                // Entries are keyed by AttachmentId; a repeated id throws.
                retval.Add(aiMeta.AttachmentId, aiMeta);
            }

            return retval;
        }

        /// <summary>
        /// Retrieve existing application entries in Web or Server tier configuration database.
        /// </summary>
        /// <param name="configurationServiceUri"></param>
        /// <returns></returns>
        public static Dictionary<string, ApplicationElement> RetrieveAvailableApplications(
            Uri configurationServiceUri) {

            // Lists the configured applications through WebRequestUtil, keyed by application Name.
            // A repeated name in the reply makes Add throw.
            var retval = new Dictionary<string, ApplicationElement>();
            var response = WebRequestUtil.MakeHttpWebRequest(
                            configurationServiceUri,
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("application");

            foreach (XmlNode n in nodeList) {
                var app = new ApplicationElement(n);
                retval.Add(app.Name, app);
            }

            return retval;
        }

        /// <summary>
        /// Fetches all comments on an object and returns only the root comments. Replies are nested
        /// into each parent's Children dictionary, and attachment metadata is loaded for every
        /// comment that has any.
        /// </summary>
        public static Dictionary<long, CommentElement> RetrieveComments(
            Uri commentServiceUri,
            long objectTypeId,
            string objectId,
            IRequestAdapter requestAdapter) {

            var retval = new Dictionary<long, CommentElement>();

            // Flat lookup of every comment at any depth, keyed by CommentId. It is used to find
            // parents while the tree is built, whereas retval receives only roots.
            var commentTree = new Dictionary<long, CommentElement>();
            
            StringBuilder sb = new StringBuilder(commentServiceUri.OriginalString);
            sb.Replace("{object-type-id}", objectTypeId.ToString(CultureInfo.InvariantCulture));
            sb.Replace("{object-id}", objectId);

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("comment");

            foreach (XmlNode n in nodeList) {
                var comment = new CommentElement(n);
                commentTree.Add(comment.CommentId, comment);

                // If comment has attachments, fetch the attachment metadata and include them with the comment
                if (comment.HasAttachments) {
                    // This costs one extra request for each comment that has attachments.
                    comment.AddToAttachmentItemsMetadata(RetrieveAttachmentMetadataCollection(comment, requestAdapter));
                }
            }

            // Build the comments tree
            foreach (var comment in commentTree.Values) {
                // Linking happens only after every comment is parsed, so a reply may appear before
                // its parent. For example, with comments 5 (parent 0) and 7 (parent 5), retval
                // holds 5 and comment 5's Children holds 7.
                if (comment.ParentId == 0) {
                    // This a root comment for us, include it in the retval Dictionary
                    retval.Add(comment.CommentId, comment);
                }
                else {
                    // The parent must appear in the same reply; otherwise the lookup throws
                    // KeyNotFoundException.
                    commentTree[comment.ParentId].Children.Add(comment.CommentId, comment);
                }
            }

            return retval;
        }

        /// <summary>
        /// Gets the comment summary for one object. A template ending in
        /// /{object-type-id}/{object-id}, with type 70 and id ABC, becomes .../70?id=ABC.
        /// </summary>
        public static CommentSummaryInfoElement RetrieveCommentSummaryInfoFor(
            Uri commentServiceUri,
            long objectTypeId,
            string objectId,
            IRequestAdapter requestAdapter) {

            StringBuilder sb = new StringBuilder(commentServiceUri.OriginalString);
            // Both placeholders, together with the slash between them, are replaced by the type id
            // alone. The object id moves into the query string below.
            sb.Replace("{object-type-id}/{object-id}", objectTypeId.ToString(CultureInfo.InvariantCulture));
            sb.AppendFormat("?id={0}", objectId);

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("summary");

            // Only the first summary element is wrapped.
            return new CommentSummaryInfoElement(nodeList[0]);
        }

        /// <summary>
        /// Gets summaries for objects of mixed types in one request. It returns null for a null or
        /// empty array.
        /// </summary>
        public static Dictionary<ObjectElement, CommentSummaryInfoElement> RetrieveCommentSummaryInfoFor(
            Uri commentServiceUri,
            ObjectElement[] objectElements,
            IRequestAdapter requestAdapter
            ) {

            // nothing to do - contractually (to the caller) return null
            if (objectElements == null || objectElements.LongLength == 0) return null; 
            
            var retval = new Dictionary<ObjectElement, CommentSummaryInfoElement>();

            // The first id is preceded by '?' and each later id by '&'.
            char idBoundary = '?';

            StringBuilder sb = new StringBuilder(commentServiceUri.OriginalString);
            // The placeholders are removed along with their leading slash. Objects (70, A) and
            // (71, B) then give ...?id=70_A&id=71_B.
            sb.Replace("/{object-type-id}/{object-id}", "");
            foreach (var odata in objectElements) {
                sb.Append(idBoundary);
                sb.AppendFormat("id={0}_{1}", odata.ObjectTypeId, odata.ObjectId);
                idBoundary = '&';
            }

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("summary");

            foreach (XmlNode n in nodeList) {
                var commentSummaryInfo = new CommentSummaryInfoElement(n);
                // Each key is a new ObjectElement built from the type and id in the reply, not the
                // instance the caller passed in. A repeated pair throws on Add.
                retval.Add(new ObjectElement(commentSummaryInfo.ObjectTypeId, commentSummaryInfo.ObjectId), commentSummaryInfo);
            }

            return retval;
        }

        /// <summary>
        /// Gets summaries for many objects of one type. Type 70 with ids A and B gives
        /// .../70?id=A&amp;id=B. It returns null for a null or empty array.
        /// </summary>
        public static Dictionary<ObjectElement, CommentSummaryInfoElement> RetrieveCommentSummaryInfoFor(
            Uri commentServiceUri,
            long objectTypeId, 
            string[] objectIds,
            IRequestAdapter requestAdapter) {

            // nothing to do - contractually (to the caller) return null
            if (objectIds == null || objectIds.LongLength == 0) return null; 

            var retval = new Dictionary<ObjectElement, CommentSummaryInfoElement>();

            char idBoundary = '?';

            StringBuilder sb = new StringBuilder(commentServiceUri.OriginalString);
            // The type id goes into the path in place of both placeholders, as in the
            // single-object overload.
            sb.Replace("{object-type-id}/{object-id}", objectTypeId.ToString(CultureInfo.InvariantCulture));
            foreach(var id in objectIds){
                sb.Append(idBoundary);
                sb.AppendFormat("id={0}", id);
                idBoundary = '&';
            }

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("summary");

            foreach (XmlNode n in nodeList) {
                var commentSummaryInfo = new CommentSummaryInfoElement(n);
                retval.Add(new ObjectElement(commentSummaryInfo.ObjectTypeId, commentSummaryInfo.ObjectId), commentSummaryInfo);
            }

            return retval;
        }

        /// <summary>
        /// Lists a user's notifications, keyed by Id, and can filter them by type.
        /// </summary>
        public static Dictionary<long, NotificationElement> RetrieveNotifications(
            Uri notificationServiceUri,
            string userid,
            IRequestAdapter requestAdapter, 
            short[] notificationTypesOfInterest = null) {
            var retval = new Dictionary<long, NotificationElement>();

            StringBuilder sb = new StringBuilder(notificationServiceUri.OriginalString);
            sb.Replace("{user-id}", userid);

            // A null or empty filter adds no query, so no filter is sent. Types 1, 4 and 7 produce
            // ?types=1,4,7: '=' comes before the first value and ',' before each later one.
            if (notificationTypesOfInterest != null && notificationTypesOfInterest.Length > 0) {
                char queryBoundDelim = '=';
                sb.Append("?types");
                foreach (var item in notificationTypesOfInterest) {
                    sb.Append(queryBoundDelim);
                    sb.Append(item);
                    queryBoundDelim = ',';
                }
            }

            var response = requestAdapter.MakeHttpWebRequest(
                            new Uri(sb.ToString()),
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("notification");

            foreach (XmlNode n in nodeList) {
                var notification = new NotificationElement(n);
                retval.Add(notification.Id, notification);
            }

            return retval;
        }

        /// <summary>
        /// Lists notification types through WebRequestUtil, keyed by Name; a repeated name throws.
        /// </summary>
        public static Dictionary<string, NotificationType> RetrieveNotificationTypes(Uri notificationTypeServiceUri) {
            var retval = new Dictionary<string, NotificationType>();

            var response = WebRequestUtil.MakeHttpWebRequest(
                                notificationTypeServiceUri,
                                WebRequestMethod.GET,
                                null,
                                "text/xml;charset=UTF-8",
                                "application/xml",
                                null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("type");

            foreach (XmlNode n in nodeList) {
                var notificationType = new NotificationType(n);
                retval.Add(notificationType.Name, notificationType);
            }

            return retval;
        }

        /// <summary>
        /// Retrieve existing object type names and their associated IDs.
        /// </summary>
        /// <param name="objectTypeIdentifierServiceUri"></param>
        /// <returns></returns>
        public static Dictionary<string, ObjectType> RetrieveObjectTypes(Uri objectTypeIdentifierServiceUri) {
            // Reads elements named type, like RetrieveNotificationTypes, but wraps them as
            // ObjectType and keys them by Name.
            var retval = new Dictionary<string, ObjectType>();

            var response = WebRequestUtil.MakeHttpWebRequest(
                                objectTypeIdentifierServiceUri,
                                WebRequestMethod.GET,
                                null,
                                "text/xml;charset=UTF-8",
                                "application/xml",
                                null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("type");

            foreach (XmlNode n in nodeList) {
                var objectType = new ObjectType(n);
                retval.Add(objectType.Name, objectType);
            }

            return retval;
        }

        /// <summary>
        /// Lists the registered services, keyed by ServiceMetadata.Name; a repeated name throws.
        /// </summary>
        public static Dictionary<string, ServiceMetadata> RetrieveServicesRegistry(Uri serviceRegistryUri, IRequestAdapter requestAdapter) {
            var retval = new Dictionary<string, ServiceMetadata>();

            // The suffix ?types=REST is appended to the template as written, and the invariant
            // culture keeps the formatting fixed.
            var queryUri = new Uri(string.Format(CultureInfo.InvariantCulture, "{0}?types=REST", serviceRegistryUri.OriginalString));

            var response = requestAdapter.MakeHttpWebRequest(
                            queryUri,
                            WebRequestMethod.GET,
                            null,
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            var xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            var nodeList = xDoc.GetElementsByTagName("service");

            ServiceMetadata svcData;
            foreach (XmlNode n in nodeList) {
                svcData = new ServiceMetadata(n);
                retval.Add(svcData.Name, svcData);
            }

            return retval;
        }

        /// <summary>
        /// Downloads an attachment's bytes from its "contents" link into a local file. The
        /// attachment's DocumentType is passed where other calls in this class pass
        /// application/xml.
        /// </summary>
        public static void SaveAttachmentContentTo(string pathname, AttachmentItemMetadata attachmentItem, IRequestAdapter requestAdapter) {
            var contentsRequestLink = attachmentItem.GetLinkElement("contents");
            var response = requestAdapter.MakeHttpWebRequest(
                contentsRequestLink.Uri,
                contentsRequestLink.Method,
                null,
                "text/xml;charset=UTF-8",
                attachmentItem.DocumentType,
                null);

            Stream s = response.GetResponseStream();
            // FileMode.Create makes a new file or truncates an existing one, so a file already at
            // pathname is overwritten.
            using (Stream fs = File.Open(pathname, FileMode.Create)) {
                s.CopyTo(fs);
            }
            // The response stream is closed after the copy, and the response is closed after that.
            s.Close();
            response.Close();
        }

        /// <summary>
        /// Sends new field values to the comment's "update" link and returns a fresh CommentElement
        /// parsed from the reply. The originalComment object is not modified.
        /// </summary>
        public static CommentElement UpdateComment(
            CommentElement originalComment, 
            long parentId, 
            CommentPriority priority, 
            string author, 
            string subject, 
            string commentBody,
            IRequestAdapter requestAdapter) {
            
            var updateLink = originalComment.GetLinkElement("update");

            var requestBody = new StringBuilder();
            // The body is a single comment element, not wrapped in comments, and it carries no
            // objectId or objectTypeId; the target comes from the update link.
            requestBody.Append("<comment>");
            requestBody.AppendFormat("<author><![CDATA[{0}]]></author>", author);
            requestBody.AppendFormat("<parentId>{0}</parentId>", parentId);
            requestBody.AppendFormat("<priority>{0}</priority>", ((byte)priority).ToString(CultureInfo.InvariantCulture));
            requestBody.AppendFormat("<subject><![CDATA[{0}]]></subject>", subject);
            requestBody.AppendFormat("<text><![CDATA[{0}]]></text>", commentBody);
            requestBody.Append("</comment>");

            var response = requestAdapter.MakeHttpWebRequest(
                            updateLink.Uri,
                            updateLink.Method,
                            requestBody.ToString(),
                            "text/xml;charset=UTF-8",
                            "application/xml",
                            null);

            XmlDocument xDoc = new XmlDocument();
            using (Stream s = response.GetResponseStream()) {
                xDoc.Load(s);
            }
            response.Close();

            XmlNodeList nodeList = xDoc.GetElementsByTagName("comment");

            var updatedComment = new CommentElement(nodeList[0]);
            // Attachment metadata is fetched again for the new element, so the returned comment
            // carries its attachments as RetrieveComments would provide them.
            if (updatedComment.HasAttachments) {
                updatedComment.AddToAttachmentItemsMetadata(RetrieveAttachmentMetadataCollection(updatedComment, requestAdapter));
            }

            return updatedComment;
        }

    }
}
