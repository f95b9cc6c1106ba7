// Stands in for the metadata server's query language: the XMLSelect search of GetMetadataObjects
// and the Templates that choose the attributes and associations each class is returned with.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

namespace SASOMI
{
    /// <summary>
    /// A search such as <c>Tree[@Id='a' or @Id='b']</c>, <c>*[@Name='x']</c>, <c>@Name contains 'x'</c>,
    /// <c>Type[@Name=:'x']</c> (any case) or <c>Type[Assoc/Class[@Attr='x']]</c>.
    /// </summary>
    internal sealed class XmlSelect
    {
        private static readonly Regex s_Search = new Regex("<XMLSelect\\s+search\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);
        private static readonly Regex s_Token = new Regex(@"\s*('[^']*'|=:|contains\b|and\b|or\b|@[\w.]+|[\w.*]+|[\[\]()/=])", RegexOptions.IgnoreCase);

        private readonly List<string> m_Tokens = new List<string>();
        private int m_Pos;
        private readonly Node m_Root;

        private XmlSelect(string search)
        {
            int at = 0;
            while (at < search.Length)
            {
                Match m = s_Token.Match(search, at);
                if (!m.Success || m.Index != at)
                {
                    if (search.Substring(at).Trim().Length == 0)
                    {
                        break;
                    }
                    throw new FormatException("Bad XMLSelect search: " + search);
                }
                m_Tokens.Add(m.Groups[1].Value);
                at = m.Index + m.Length;
            }
            m_Root = ParseTop();
            if (m_Pos != m_Tokens.Count)
            {
                throw new FormatException("Bad XMLSelect search: " + search);
            }
        }

        public static XmlSelect FromOptions(string options)
        {
            Match m = s_Search.Match(options ?? string.Empty);
            return m.Success ? new XmlSelect(System.Net.WebUtility.HtmlDecode(m.Groups[1].Value)) : null;
        }

        public bool Matches(XmlElement obj, MetadataServer server)
        {
            return m_Root.Matches(obj, server);
        }

        private string Peek()
        {
            return m_Pos < m_Tokens.Count ? m_Tokens[m_Pos] : null;
        }

        private string Next()
        {
            if (m_Pos >= m_Tokens.Count)
            {
                throw new FormatException("XMLSelect search ends early");
            }
            return m_Tokens[m_Pos++];
        }

        private void Expect(string token)
        {
            if (!string.Equals(Next(), token, StringComparison.OrdinalIgnoreCase))
            {
                throw new FormatException("XMLSelect search: '" + token + "' expected");
            }
        }

        // top := condition | step
        private Node ParseTop()
        {
            string t = Peek();
            if (t != null && t.StartsWith("@", StringComparison.Ordinal))
            {
                return ParseOr();
            }
            return ParseStep(null);
        }

        // step := (Type|*) ('[' or ']')*
        private Node ParseStep(string association)
        {
            string type = Next();
            List<Node> predicates = new List<Node>();
            while (Peek() == "[")
            {
                Next();
                predicates.Add(ParseOr());
                Expect("]");
            }
            return new StepNode(association, type, predicates);
        }

        private Node ParseOr()
        {
            Node left = ParseAnd();
            while (string.Equals(Peek(), "or", StringComparison.OrdinalIgnoreCase))
            {
                Next();
                left = new BoolNode(left, ParseAnd(), false);
            }
            return left;
        }

        private Node ParseAnd()
        {
            Node left = ParseCondition();
            while (string.Equals(Peek(), "and", StringComparison.OrdinalIgnoreCase))
            {
                Next();
                left = new BoolNode(left, ParseCondition(), true);
            }
            return left;
        }

        // condition := '(' or ')' | @Attr op 'value' | Assoc '/' step
        private Node ParseCondition()
        {
            string t = Next();
            if (t == "(")
            {
                Node inner = ParseOr();
                Expect(")");
                return inner;
            }
            if (t.StartsWith("@", StringComparison.Ordinal))
            {
                string op = Next().ToLowerInvariant();
                string value = Next();
                if (!value.StartsWith("'", StringComparison.Ordinal))
                {
                    throw new FormatException("XMLSelect search: quoted value expected");
                }
                return new AttributeNode(t.Substring(1), op, value.Substring(1, value.Length - 2));
            }
            Expect("/");
            return ParseStep(t);
        }

        private abstract class Node
        {
            public abstract bool Matches(XmlElement obj, MetadataServer server);
        }

        private sealed class BoolNode : Node
        {
            private readonly Node m_Left, m_Right;
            private readonly bool m_And;

            public BoolNode(Node left, Node right, bool and)
            {
                m_Left = left;
                m_Right = right;
                m_And = and;
            }

            public override bool Matches(XmlElement obj, MetadataServer server)
            {
                return m_And ? m_Left.Matches(obj, server) && m_Right.Matches(obj, server)
                             : m_Left.Matches(obj, server) || m_Right.Matches(obj, server);
            }
        }

        private sealed class AttributeNode : Node
        {
            private readonly string m_Name, m_Op, m_Value;

            public AttributeNode(string name, string op, string value)
            {
                m_Name = name;
                m_Op = op;
                m_Value = value;
            }

            public override bool Matches(XmlElement obj, MetadataServer server)
            {
                string actual = null;
                foreach (XmlAttribute a in obj.Attributes)
                {
                    if (a.Name.Equals(m_Name, StringComparison.OrdinalIgnoreCase))
                    {
                        actual = a.Value;
                    }
                }
                if (actual == null)
                {
                    return false;
                }
                switch (m_Op)
                {
                    case "=":
                        return actual == m_Value;
                    case "=:":
                        return actual.Equals(m_Value, StringComparison.OrdinalIgnoreCase);
                    case "contains":
                        return actual.IndexOf(m_Value, StringComparison.OrdinalIgnoreCase) >= 0;
                    default:
                        throw new FormatException("XMLSelect search: unknown operator " + m_Op);
                }
            }
        }

        /// <summary>Objects of a type (reached through an association when one is named) meeting all predicates.</summary>
        private sealed class StepNode : Node
        {
            private readonly string m_Association, m_Type;
            private readonly List<Node> m_Predicates;

            public StepNode(string association, string type, List<Node> predicates)
            {
                m_Association = association;
                m_Type = type;
                m_Predicates = predicates;
            }

            public override bool Matches(XmlElement obj, MetadataServer server)
            {
                if (m_Association == null)
                {
                    return Own(obj, server);
                }
                foreach (XmlElement target in server.Associated(obj, m_Association))
                {
                    if (Own(target, server))
                    {
                        return true;
                    }
                }
                return false;
            }

            private bool Own(XmlElement obj, MetadataServer server)
            {
                if (m_Type != "*" && obj.LocalName != m_Type)
                {
                    return false;
                }
                foreach (Node p in m_Predicates)
                {
                    if (!p.Matches(obj, server))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }

    /// <summary>The &lt;Templates&gt; of a request: per class, the attributes and associations to return.</summary>
    internal sealed class Templates
    {
        private static readonly Regex s_Templates = new Regex("<Templates>.*</Templates>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private readonly Dictionary<string, Entry> m_Entries = new Dictionary<string, Entry>(StringComparer.Ordinal);

        public Templates(string options)
        {
            Match m = s_Templates.Match(options ?? string.Empty);
            if (!m.Success)
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(m.Value);
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
            {
                XmlElement e = n as XmlElement;
                if (e == null)
                {
                    continue;
                }
                Entry entry;
                if (!m_Entries.TryGetValue(e.LocalName, out entry))
                {
                    entry = new Entry();
                    m_Entries[e.LocalName] = entry;
                }
                foreach (XmlAttribute a in e.Attributes)
                {
                    if (!entry.Attributes.Contains(a.Name))
                    {
                        entry.Attributes.Add(a.Name);
                    }
                }
                foreach (XmlNode c in e.ChildNodes)
                {
                    if (c is XmlElement && !entry.Associations.Contains(c.LocalName))
                    {
                        entry.Associations.Add(c.LocalName);
                    }
                }
            }
        }

        public Entry For(string className)
        {
            Entry entry;
            return m_Entries.TryGetValue(className, out entry) ? entry : null;
        }

        internal sealed class Entry
        {
            public readonly List<string> Attributes = new List<string>();
            public readonly List<string> Associations = new List<string>();
        }
    }
}
