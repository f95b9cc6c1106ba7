using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace GARRETRA.EC.Directory {

    /// <summary>HTTP methods of the REST services.</summary>
    public enum WebRequestMethod {
        GET,
        POST,
        PUT,
        DELETE
    }

    /// <summary>How an alert is delivered; sent to the server as its number.</summary>
    public enum AlertDeliveryTypes {
        Email = 0,
        Notification = 1
    }

    /// <summary>A comment's priority; sent to the server as its number.</summary>
    public enum CommentPriority : byte {
        Low = 0,
        Normal = 1,
        High = 2
    }

    /// <summary>
    /// An element of a REST service's answer: the text of its child elements by name, and its
    /// &lt;link rel="" href="" method=""/&gt; children (directly or inside &lt;links&gt;) by rel.
    /// </summary>
    public abstract class RESTElement {

        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.Ordinal);
        private readonly Dictionary<string, RESTLinkElement> links = new Dictionary<string, RESTLinkElement>(StringComparer.Ordinal);

        protected RESTElement(XmlNode node) {
            if (node == null) throw new ArgumentNullException("node");
            foreach (XmlNode child in node.ChildNodes) {
                if (!(child is XmlElement)) continue;
                if (child.Name == "link") {
                    AddLink(child);
                }
                else if (child.Name == "links") {
                    foreach (XmlNode l in child.ChildNodes) {
                        if (l is XmlElement && l.Name == "link") AddLink(l);
                    }
                }
                else {
                    values[child.Name] = child.InnerText;
                }
            }
        }

        private void AddLink(XmlNode node) {
            var link = new RESTLinkElement(node.Attributes);
            if (link.Name != null) links[link.Name] = link;
        }

        /// <summary>The link with this rel; throws InvalidOperationException when the element has none.</summary>
        public RESTLinkElement GetLinkElement(string rel) {
            RESTLinkElement link;
            if (!links.TryGetValue(rel, out link)) {
                throw new InvalidOperationException("The element has no '" + rel + "' link.");
            }
            return link;
        }

        protected bool HasLink(string rel) {
            return links.ContainsKey(rel);
        }

        protected string Text(string name) {
            string value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        protected long Number(string name) {
            string value = Text(name);
            return string.IsNullOrEmpty(value) ? 0 : long.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A comment on an object; replies are kept in Children by comment id.</summary>
    public class CommentElement : RESTElement {

        private readonly Dictionary<long, CommentElement> children = new Dictionary<long, CommentElement>();
        private readonly Dictionary<long, AttachmentItemMetadata> attachments = new Dictionary<long, AttachmentItemMetadata>();

        public CommentElement(XmlNode node) : base(node) {
        }

        public long CommentId { get { return Number("id"); } }

        /// <summary>0 for a comment that is no reply.</summary>
        public long ParentId { get { return Number("parentId"); } }

        public string ObjectId { get { return Text("objectId"); } }

        /// <summary>The server gives a comment with attachments a "get-attachments" link.</summary>
        public bool HasAttachments { get { return HasLink("get-attachments"); } }

        public Dictionary<long, CommentElement> Children { get { return children; } }

        public Dictionary<long, AttachmentItemMetadata> AttachmentItemsMetadata { get { return attachments; } }

        public void AddToAttachmentItemsMetadata(AttachmentItemMetadata item) {
            attachments[item.AttachmentId] = item;
        }

        public void AddToAttachmentItemsMetadata(Dictionary<long, AttachmentItemMetadata> items) {
            if (items == null) return;
            foreach (var item in items.Values) {
                AddToAttachmentItemsMetadata(item);
            }
        }
    }

    /// <summary>An attachment of a comment: its name and the content type of its contents.</summary>
    public class AttachmentItemMetadata : RESTElement {
        public AttachmentItemMetadata(XmlNode node) : base(node) {
        }

        public long AttachmentId { get { return Number("id"); } }

        public string DocumentType { get { return Text("documentType"); } }
    }

    /// <summary>An alert registered on an object.</summary>
    public class AlertElement : RESTElement {
        public AlertElement(XmlNode node) : base(node) {
        }

        public long AlertId { get { return Number("id"); } }
    }

    /// <summary>One alert to register: how it is delivered, on which event, under which name.</summary>
    public class AlertRegistrationCreationRequestElement {
        public AlertRegistrationCreationRequestElement(string alertName, string eventName, AlertDeliveryTypes deliveryType) {
            AlertName = alertName;
            EventName = eventName;
            DeliveryType = deliveryType;
        }

        public string AlertName { get; private set; }

        public string EventName { get; private set; }

        public AlertDeliveryTypes DeliveryType { get; private set; }
    }

    /// <summary>An application known to the configuration service.</summary>
    public class ApplicationElement : RESTElement {
        public ApplicationElement(XmlNode node) : base(node) {
        }

        public string Name { get { return Text("name"); } }
    }

    /// <summary>The comment summary of one object.</summary>
    public class CommentSummaryInfoElement : RESTElement {
        public CommentSummaryInfoElement(XmlNode node) : base(node) {
        }

        public long ObjectTypeId { get { return Number("objectTypeId"); } }

        public string ObjectId { get { return Text("objectId"); } }
    }

    /// <summary>An object by type and id; equal when both are.</summary>
    public class ObjectElement {
        public ObjectElement(long objectTypeId, string objectId) {
            ObjectTypeId = objectTypeId;
            ObjectId = objectId;
        }

        public long ObjectTypeId { get; private set; }

        public string ObjectId { get; private set; }

        public override bool Equals(object obj) {
            var other = obj as ObjectElement;
            return other != null && other.ObjectTypeId == ObjectTypeId && other.ObjectId == ObjectId;
        }

        public override int GetHashCode() {
            return ObjectTypeId.GetHashCode() ^ (ObjectId == null ? 0 : ObjectId.GetHashCode());
        }
    }

    /// <summary>A notification for a user.</summary>
    public class NotificationElement : RESTElement {
        public NotificationElement(XmlNode node) : base(node) {
        }

        public long Id { get { return Number("id"); } }
    }

    /// <summary>A kind of notification the service sends.</summary>
    public class NotificationType : RESTElement {
        public NotificationType(XmlNode node) : base(node) {
        }

        public string Name { get { return Text("name"); } }
    }

    /// <summary>A kind of object comments can be made on.</summary>
    public class ObjectType : RESTElement {
        public ObjectType(XmlNode node) : base(node) {
        }

        public string Name { get { return Text("name"); } }
    }

    /// <summary>A service listed by the REST service registry.</summary>
    public class ServiceMetadata : RESTElement {
        public ServiceMetadata(XmlNode node) : base(node) {
        }

        public string Name { get { return Text("name"); } }
    }
}
