// Stands in for the planning server's MDX reader (part of the planning-server stand-in, see Program.cs): the
// statements the add-in writes for a table, read into column and row tuples, a slicer tuple and the cube:
//   [with set <name> as {<set>} ...] select {<set>} on columns, {<set>} on rows from <cube> [where <tuple>]
//   [exclude {<set>}]
// A set lists tuples, sets, named sets and CrossJoin(<set>, <set>); a tuple is <member> or (<member>, ...);
// a member is <dimension code>.<member code> (names in [] when they need it), ".Ignore" marks a member only
// the client knows (its cells are not read), ".VC" a virtual child (read as the member).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PlanningServer
{
    internal static class Mdx
    {
        internal class Tuple
        {
            public readonly List<Member> Members = new List<Member>();
            public bool Ignored;
        }

        internal class Query
        {
            public Cube Cube;
            public List<Tuple> Columns;
            public List<Tuple> Rows;
            public Tuple Where = new Tuple();
        }

        private class Reader
        {
            private readonly List<string> m_Tokens = new List<string>();
            private int m_At;
            public readonly Dictionary<string, List<Tuple>> Sets = new Dictionary<string, List<Tuple>>(StringComparer.OrdinalIgnoreCase);
            public PlanningModel Model;

            public Reader(string text)
            {
                for (int i = 0; i < text.Length;)
                {
                    char c = text[i];
                    if (char.IsWhiteSpace(c))
                        i++;
                    else if ("{}(),.".IndexOf(c) >= 0)
                    {
                        m_Tokens.Add(c.ToString());
                        i++;
                    }
                    else if (c == '[')
                    {
                        StringBuilder sb = new StringBuilder("[");
                        for (i++; i < text.Length; i++)
                        {
                            if (text[i] == ']' && i + 1 < text.Length && text[i + 1] == ']')
                            {
                                sb.Append(']');
                                i++;
                            }
                            else if (text[i] == ']')
                                break;
                            else
                                sb.Append(text[i]);
                        }
                        i++;
                        m_Tokens.Add(sb.ToString());
                    }
                    else
                    {
                        int start = i;
                        while (i < text.Length && !char.IsWhiteSpace(text[i]) && "{}(),.[".IndexOf(text[i]) < 0)
                            i++;
                        m_Tokens.Add(text.Substring(start, i - start));
                    }
                }
            }

            public string Peek(int ahead = 0)
            {
                return m_At + ahead < m_Tokens.Count ? m_Tokens[m_At + ahead] : null;
            }

            public bool IsWord(string word, int ahead = 0)
            {
                string t = Peek(ahead);
                return t != null && !t.StartsWith("[") && string.Equals(t, word, StringComparison.OrdinalIgnoreCase);
            }

            public string Next()
            {
                if (m_At >= m_Tokens.Count)
                    throw new FaultException("soap:Client", "The MDX statement ends early.");
                return m_Tokens[m_At++];
            }

            public void Expect(string token)
            {
                string t = Next();
                if (!string.Equals(t, token, StringComparison.OrdinalIgnoreCase))
                    throw new FaultException("soap:Client", "MDX: expected " + token + " but found " + t + ".");
            }

            public static string Name(string token)
            {
                return token.StartsWith("[") ? token.Substring(1) : token;
            }

            /// <summary>A set: {items}, CrossJoin(set, set), a named set or a single tuple.</summary>
            public List<Tuple> Set()
            {
                if (Peek() == "{")
                {
                    Next();
                    List<Tuple> list = new List<Tuple>();
                    while (Peek() != "}")
                    {
                        list.AddRange(Set());
                        if (Peek() == ",")
                            Next();
                    }
                    Next();
                    return list;
                }
                if (IsWord("CrossJoin") && Peek(1) == "(")
                {
                    Next();
                    Next();
                    List<Tuple> left = Set();
                    Expect(",");
                    List<Tuple> right = Set();
                    Expect(")");
                    List<Tuple> list = new List<Tuple>();
                    foreach (Tuple l in left)
                        foreach (Tuple r in right)
                        {
                            Tuple t = new Tuple { Ignored = l.Ignored || r.Ignored };
                            t.Members.AddRange(l.Members);
                            t.Members.AddRange(r.Members);
                            list.Add(t);
                        }
                    return list;
                }
                if (Peek() != "(" && Peek(1) != ".")
                {
                    string name = Name(Next());
                    List<Tuple> set;
                    if (!Sets.TryGetValue(name, out set))
                        throw new FaultException("soap:Client", "MDX: no set " + name + ".");
                    return set;
                }
                return new List<Tuple> { TupleOf() };
            }

            public Tuple TupleOf()
            {
                Tuple t = new Tuple();
                if (Peek() == "(")
                {
                    Next();
                    while (Peek() != ")")
                    {
                        MemberOf(t);
                        if (Peek() == ",")
                            Next();
                    }
                    Next();
                }
                else
                    MemberOf(t);
                return t;
            }

            private void MemberOf(Tuple t)
            {
                string dimCode = Name(Next());
                Expect(".");
                string code = Name(Next());
                while (Peek() == "." && (IsWord("Ignore", 1) || IsWord("VC", 1)))
                {
                    Next();
                    if (string.Equals(Next(), "Ignore", StringComparison.OrdinalIgnoreCase))
                        t.Ignored = true;
                }
                if (t.Ignored)
                    return;
                Dimension dim = Model.FindDimension(dimCode);
                Member m = dim == null ? null : dim.TryMember(code);
                if (m == null)
                    t.Ignored = true;
                else
                    t.Members.Add(m);
            }
        }

        public static Query Parse(PlanningModel model, string text)
        {
            if (string.IsNullOrEmpty(text))
                throw new FaultException("soap:Client", "No MDX statement.");
            Reader r = new Reader(text) { Model = model };
            Query q = new Query();
            if (r.IsWord("with"))
            {
                r.Next();
                while (r.IsWord("set"))
                {
                    r.Next();
                    string name = Reader.Name(r.Next());
                    r.Expect("as");
                    r.Sets[name] = r.Set();
                }
            }
            r.Expect("select");
            q.Columns = r.Set();
            r.Expect("on");
            r.Expect("columns");
            r.Expect(",");
            q.Rows = r.Set();
            r.Expect("on");
            r.Expect("rows");
            r.Expect("from");
            string cube = Reader.Name(r.Next());
            q.Cube = model.Cubes.FirstOrDefault(c => string.Equals(c.Code, cube, StringComparison.OrdinalIgnoreCase));
            if (q.Cube == null)
                throw new FaultException("soap:Client", "MDX: no cube " + cube + ".");
            if (r.IsWord("where"))
            {
                r.Next();
                q.Where = r.TupleOf();
            }
            return q;
        }
    }
}
