// Stands in for the planning server's MDX reader (part of the planning-server stand-in, see Program.cs): the
// statements the add-in writes for a table, read into column and row tuples, a slicer tuple and the cube:
//   [with set <name> as {<set>} ...] select {<set>} on columns, {<set>} on rows from <cube> [where <tuple>]
//   [exclude {<set>}]
// A set lists tuples, sets, named sets, CrossJoin(<set>, <set>), TopCount/BottomCount/TopPercent/BottomPercent(<set>,
// <n>, <tuple>) and Filter(<set>, <condition>) (comparisons of [-1 *] tuples and numbers joined by AND, OR); a tuple
// is <member> or (<member>, ...);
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
            /// <summary>Whether a rank or filter chose the axis's tuples (the answer then names them).</summary>
            public bool ColumnsChosen, RowsChosen;
            public Tuple Where = new Tuple();
        }

        private class Reader
        {
            private readonly List<string> m_Tokens = new List<string>();
            private int m_At;
            public readonly Dictionary<string, List<Tuple>> Sets = new Dictionary<string, List<Tuple>>(StringComparer.OrdinalIgnoreCase);
            public PlanningModel Model;
            /// <summary>The cube and where tuple, known on the second reading, that ranks and filters are computed in.</summary>
            public Query Context;
            /// <summary>Set when a rank or filter was read.</summary>
            public bool Chosen;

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
                foreach (string f in new[] { "TopCount", "BottomCount", "TopPercent", "BottomPercent" })
                    if (IsWord(f) && Peek(1) == "(")
                    {
                        Next();
                        Next();
                        List<Tuple> ranked = Set();
                        Expect(",");
                        double n = double.Parse(Next(), System.Globalization.CultureInfo.InvariantCulture);
                        Expect(",");
                        Tuple measure = TupleOf();
                        Expect(")");
                        Chosen = true;
                        return Rank(ranked, f.StartsWith("Top"), f.EndsWith("Percent"), n, measure);
                    }
                if (IsWord("Filter") && Peek(1) == "(")
                {
                    Next();
                    Next();
                    List<Tuple> filtered = Set();
                    Expect(",");
                    int condition = m_At;
                    List<Tuple> kept = new List<Tuple>();
                    foreach (Tuple t in filtered.DefaultIfEmpty(new Tuple()))
                    {
                        m_At = condition;
                        bool keep = Condition(t);
                        if (filtered.Count > 0 && (Context == null || keep))
                            kept.Add(t);
                    }
                    Expect(")");
                    Chosen = true;
                    return kept;
                }
                if (IsWord("CrossJoin") && Peek(1) == "(")
                {
                    Next();
                    Next();
                    List<Tuple> left = Set();
                    Expect(",");
                    List<Tuple> right = Set();
                    Expect(")");
                    // The add-in crosses an axis with {} when it has no other hierarchy: the set itself.
                    if (left.Count == 0 || right.Count == 0)
                        return left.Count == 0 ? right : left;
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

            /// <summary>The value of a tuple crossed with the where tuple and the given members (null when no value).</summary>
            private double? Value(Tuple t, Tuple measure)
            {
                return Model.Value(Context.Cube, Context.Cube.Crossing(Context.Where.Members.Concat(t.Members).Concat(measure.Members)));
            }

            /// <summary>
            /// The n tuples with the highest (top) or lowest values of the measure, or those that make up
            /// the first n percent of its total; tuples without a value last. Unranked until the cube is known.
            /// </summary>
            private List<Tuple> Rank(List<Tuple> set, bool top, bool percent, double n, Tuple measure)
            {
                if (Context == null)
                    return set;
                List<Tuple> ordered = set.OrderBy(t => Value(t, measure).HasValue ? 0 : 1)
                    .ThenBy(t => (top ? -1 : 1) * (Value(t, measure) ?? 0)).ToList();
                if (!percent)
                    return ordered.Take((int)n).ToList();
                double total = ordered.Sum(t => Value(t, measure) ?? 0), sum = 0;
                return ordered.TakeWhile(t => (sum += Value(t, measure) ?? 0) - (Value(t, measure) ?? 0) < total * n / 100).ToList();
            }

            /// <summary>A filter condition: comparisons of [-1 *] tuples or numbers, joined by AND and OR, in parentheses.</summary>
            private bool Condition(Tuple t)
            {
                bool result = Comparison(t);
                while (IsWord("AND") || IsWord("OR"))
                {
                    bool and = IsWord("AND");
                    Next();
                    bool next = Comparison(t);
                    result = and ? result && next : result || next;
                }
                return result;
            }

            private bool Comparison(Tuple t)
            {
                int start = m_At;
                if (Peek() == "(")
                {
                    // A parenthesised condition, unless it is a tuple.
                    Next();
                    bool inner = Condition(t);
                    if (Peek() == ")")
                    {
                        Next();
                        if (!IsOperator(Peek()))
                            return inner;
                    }
                    m_At = start;
                }
                double left = Operand(t);
                string op = Next();
                double right = Operand(t);
                switch (op)
                {
                    case "=": return left == right;
                    case "<>": return left != right;
                    case ">": return left > right;
                    case ">=": return left >= right;
                    case "<": return left < right;
                    case "<=": return left <= right;
                    default: throw new FaultException("soap:Client", "MDX: no comparison " + op + ".");
                }
            }

            private static bool IsOperator(string token)
            {
                return token == "=" || token == "<>" || token == ">" || token == ">=" || token == "<" || token == "<=";
            }

            private double Operand(Tuple t)
            {
                double factor = 1, number;
                if (Peek(1) == "*")
                {
                    factor = double.Parse(Next(), System.Globalization.CultureInfo.InvariantCulture);
                    Next();
                }
                if (double.TryParse(Peek(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
                {
                    Next();
                    return factor * number;
                }
                Tuple measure = TupleOf();
                return Context == null ? 0 : factor * (Value(t, measure) ?? 0);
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

        /// <summary>Reads a statement twice: ranks and filters are computed once its cube and where tuple are known.</summary>
        public static Query Parse(PlanningModel model, string text)
        {
            return Parse(model, text, Parse(model, text, null));
        }

        private static Query Parse(PlanningModel model, string text, Query context)
        {
            if (string.IsNullOrEmpty(text))
                throw new FaultException("soap:Client", "No MDX statement.");
            Reader r = new Reader(text) { Model = model, Context = context };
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
            q.ColumnsChosen = r.Chosen;
            r.Chosen = false;
            r.Expect("on");
            r.Expect("columns");
            r.Expect(",");
            q.Rows = r.Set();
            q.RowsChosen = r.Chosen;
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
