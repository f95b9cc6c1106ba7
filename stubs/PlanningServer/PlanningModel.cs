// Stands in for the planning server's repository (part of the planning-server stand-in, see Program.cs):
// environments and their users, dimensions with hierarchies of members and their properties, cubes with
// their leaf cell values and protection rules, all read from PlanningModel.xml. Values of non-leaf crossings
// are summed from the leaves; write-backs change the leaf values for the rest of the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PlanningServer
{
    internal class User
    {
        public string Id;
        public string Password;
        public string Name;
    }

    internal class PlanningEnvironment
    {
        public string Name;
        public readonly List<User> Users = new List<User>();
        public ContentItem Content;
    }

    internal class Member
    {
        public int Id;
        public string Code;
        public string Name;
        public string Description;
        public double Weight = 1;
        public Member Parent;
        public Hierarchy Hierarchy;
        public readonly List<Member> Children = new List<Member>();
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool IsLeaf
        {
            get { return Children.Count == 0; }
        }

        public int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        /// <summary>The member and all below it, parents before children.</summary>
        public IEnumerable<Member> SelfAndDescendants()
        {
            yield return this;
            foreach (Member child in Children)
                foreach (Member m in child.SelfAndDescendants())
                    yield return m;
        }

        public bool IsSelfOrAncestorOf(Member m)
        {
            for (; m != null; m = m.Parent)
                if (m == this)
                    return true;
            return false;
        }
    }

    internal class Hierarchy
    {
        public int Id;
        public string Code;
        public string Name;
        public Dimension Dimension;
        public readonly List<Member> Roots = new List<Member>();

        public IEnumerable<Member> Members
        {
            get { return Roots.SelectMany(r => r.SelfAndDescendants()); }
        }
    }

    internal class Dimension
    {
        public int Id;
        public int TypeId;
        public string Code;
        public string Name;
        public string Type;
        public readonly List<Hierarchy> Hierarchies = new List<Hierarchy>();

        /// <summary>The role of the dimension type: account 1, organization 7, time 11, currency 5, source 14, frequency 18, else analysis 3.</summary>
        public int Role
        {
            get
            {
                switch (Type)
                {
                    case "ACCOUNT": return 1;
                    case "ORGANIZATION": return 7;
                    case "TIME": return 11;
                    case "CURRENCY": return 5;
                    case "SOURCE": return 14;
                    case "FREQUENCY": return 18;
                    default: return 3;
                }
            }
        }

        /// <summary>The member read where a query names none of this dimension: the first top member.</summary>
        public Member DefaultMember
        {
            get { return Hierarchies[0].Roots[0]; }
        }

        /// <summary>A member of any of the dimension's hierarchies by code (in any case), or null.</summary>
        public Member TryMember(string code)
        {
            return Hierarchies.SelectMany(h => h.Members).FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Measures are told apart, never added together.</summary>
        public bool RollsUp
        {
            get { return !string.Equals(Type, "MEASURE", StringComparison.OrdinalIgnoreCase); }
        }
    }

    internal class ProtectionRule
    {
        public int Id;
        public string Reason;
        /// <summary>The scope bits (model 0x1, form set 0x2, form 0x4, visibility 0x8..0x40, held 0x100/0x200).</summary>
        public int Level = 0x1;
        /// <summary>0 blocks (protects, hides, holds) the crossings it covers; 1 allows them again.</summary>
        public int RuleType;
        /// <summary>The form or form set a form (set) level rule belongs to; -1 for the model.</summary>
        public int TargetObjectId = -1;
        public readonly List<Member> Members = new List<Member>();

        /// <summary>
        /// A rule covers every crossing that has, in each dimension the rule names, one of its members
        /// there or a member below one.
        /// </summary>
        public bool Covers(IEnumerable<Member> crossing)
        {
            return Members.GroupBy(m => m.Hierarchy.Dimension).All(g => crossing.Any(c => g.Any(m => m.IsSelfOrAncestorOf(c))));
        }
    }

    internal class Cube
    {
        public int Id;
        public string Code;
        public string Name;
        public string Description;
        public readonly List<Dimension> Dimensions = new List<Dimension>();
        public readonly List<ProtectionRule> Rules = new List<ProtectionRule>();
        /// <summary>The cube's data validation rules as the model gives them (read by ValidationService).</summary>
        public readonly List<XElement> Validations = new List<XElement>();
        /// <summary>Leaf values by crossing key (member ids in dimension order).</summary>
        public readonly Dictionary<string, double> Cells = new Dictionary<string, double>();

        /// <summary>
        /// The crossing of the given members, each in its dimension's place (members of dimensions the cube
        /// lacks are left out); the cube's other dimensions read their default member.
        /// </summary>
        public List<Member> Crossing(IEnumerable<Member> members)
        {
            List<Member> crossing = Dimensions.Select(d => d.DefaultMember).ToList();
            foreach (Member m in members)
            {
                int pos = Dimensions.IndexOf(m.Hierarchy.Dimension);
                if (pos >= 0)
                    crossing[pos] = m;
            }
            return crossing;
        }

        public static string Key(IList<Member> crossing)
        {
            return string.Join(",", crossing.Select(m => m.Id.ToString(CultureInfo.InvariantCulture)));
        }
    }

    internal class PlanningModel
    {
        public readonly List<PlanningEnvironment> Environments = new List<PlanningEnvironment>();
        public readonly List<Dimension> Dimensions = new List<Dimension>();
        public readonly List<Cube> Cubes = new List<Cube>();
        public readonly Dictionary<int, Member> MembersById = new Dictionary<int, Member>();
        /// <summary>Member property codes, numbered in the order first met (ids from 1).</summary>
        public readonly List<string> PropertyCodes = new List<string>();

        private readonly Dictionary<string, Tuple<PlanningEnvironment, User>> m_Tickets = new Dictionary<string, Tuple<PlanningEnvironment, User>>();

        public static PlanningModel Load(string file)
        {
            PlanningModel model = new PlanningModel();
            XElement root = XDocument.Load(file).Root;
            foreach (XElement e in root.Elements("environment"))
            {
                PlanningEnvironment env = new PlanningEnvironment { Name = (string)e.Attribute("name") };
                foreach (XElement u in e.Elements("user"))
                    env.Users.Add(new User { Id = (string)u.Attribute("id"), Password = (string)u.Attribute("password"), Name = (string)u.Attribute("name") });
                env.Content = ContentStore.Read(e);
                model.Environments.Add(env);
            }
            foreach (XElement d in root.Elements("dimension"))
            {
                Dimension dim = new Dimension { Id = (int)d.Attribute("id"), TypeId = (int)d.Attribute("typeId"), Code = (string)d.Attribute("code"), Name = (string)d.Attribute("name"), Type = (string)d.Attribute("type") };
                foreach (XElement h in d.Elements("hierarchy"))
                {
                    Hierarchy hier = new Hierarchy { Id = (int)h.Attribute("id"), Code = (string)h.Attribute("code"), Name = (string)h.Attribute("name"), Dimension = dim };
                    foreach (XElement m in h.Elements("member"))
                        hier.Roots.Add(model.ReadMember(m, hier, null));
                    dim.Hierarchies.Add(hier);
                }
                model.Dimensions.Add(dim);
            }
            int ruleId = 0;
            foreach (XElement c in root.Elements("cube"))
            {
                Cube cube = new Cube { Id = (int)c.Attribute("id"), Code = (string)c.Attribute("code"), Name = (string)c.Attribute("name"), Description = (string)c.Attribute("description") };
                foreach (string code in ((string)c.Attribute("dimensions")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    cube.Dimensions.Add(model.Dimensions.First(d => d.Code == code));
                foreach (XElement p in c.Elements("protect"))
                {
                    ProtectionRule rule = new ProtectionRule { Id = ++ruleId, Reason = (string)p.Attribute("reason") };
                    foreach (XElement m in p.Elements("member"))
                        rule.Members.Add(model.FindMember(cube, (string)m.Attribute("code")));
                    cube.Rules.Add(rule);
                }
                cube.Validations.AddRange(c.Elements("validate"));
                foreach (XElement cell in c.Elements("cell"))
                {
                    List<Member> crossing = cube.Dimensions.Select(d => cell.Attribute(d.Code) == null ? d.DefaultMember : model.FindMember(d, (string)cell.Attribute(d.Code))).ToList();
                    cube.Cells[Cube.Key(crossing)] = double.Parse((string)cell.Attribute("value"), CultureInfo.InvariantCulture);
                }
                model.Cubes.Add(cube);
            }
            return model;
        }

        private Member ReadMember(XElement e, Hierarchy hier, Member parent)
        {
            Member m = new Member
            {
                Id = (int)e.Attribute("id"),
                Code = (string)e.Attribute("code"),
                Name = (string)e.Attribute("name"),
                Description = (string)e.Attribute("description") ?? string.Empty,
                Weight = e.Attribute("weight") == null ? 1 : double.Parse((string)e.Attribute("weight"), CultureInfo.InvariantCulture),
                Parent = parent,
                Hierarchy = hier
            };
            foreach (XElement p in e.Elements("property"))
            {
                string code = (string)p.Attribute("code");
                m.Properties[code] = (string)p.Attribute("value");
                if (!PropertyCodes.Contains(code))
                    PropertyCodes.Add(code);
            }
            foreach (XElement c in e.Elements("member"))
                m.Children.Add(ReadMember(c, hier, m));
            MembersById[m.Id] = m;
            return m;
        }

        public Member FindMember(Dimension dim, string code)
        {
            Member m = dim.Hierarchies.SelectMany(h => h.Members).FirstOrDefault(x => x.Code == code);
            if (m == null)
                throw new ArgumentException("No member " + code + " in dimension " + dim.Code + ".");
            return m;
        }

        public Member FindMember(Cube cube, string code)
        {
            foreach (Dimension d in cube.Dimensions)
            {
                Member m = d.Hierarchies.SelectMany(h => h.Members).FirstOrDefault(x => x.Code == code);
                if (m != null)
                    return m;
            }
            throw new ArgumentException("No member " + code + " in cube " + cube.Code + ".");
        }

        public PlanningEnvironment FindEnvironment(string name)
        {
            return Environments.FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Cube FindCube(int id)
        {
            Cube cube = Cubes.FirstOrDefault(c => c.Id == id);
            if (cube == null)
                throw new ArgumentException("No cube with id " + id + ".");
            return cube;
        }

        public Hierarchy FindHierarchy(int id)
        {
            Hierarchy h = Dimensions.SelectMany(d => d.Hierarchies).FirstOrDefault(x => x.Id == id);
            if (h == null)
                throw new ArgumentException("No hierarchy with id " + id + ".");
            return h;
        }

        /// <summary>A dimension by its id or its dimension type id, or null.</summary>
        public Dimension FindDimension(int id)
        {
            return Dimensions.FirstOrDefault(d => d.Id == id) ?? Dimensions.FirstOrDefault(d => d.TypeId == id);
        }

        public Dimension FindDimension(string code)
        {
            return Dimensions.FirstOrDefault(d => string.Equals(d.Code, code, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A member by id, or null.</summary>
        public Member TryMember(int id)
        {
            Member m;
            return MembersById.TryGetValue(id, out m) ? m : null;
        }

        public Member FindMember(int id)
        {
            Member m;
            if (!MembersById.TryGetValue(id, out m))
                throw new ArgumentException("No member with id " + id + ".");
            return m;
        }

        // ---- users and tickets

        /// <summary>A new ticket for the user, or null when the environment has no such user with that password.</summary>
        public string Logon(PlanningEnvironment env, string userId, string password)
        {
            User user = env.Users.FirstOrDefault(u => string.Equals(u.Id, userId, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != password)
                return null;
            string ticket = "TGT-" + Guid.NewGuid().ToString("N");
            m_Tickets[ticket] = Tuple.Create(env, user);
            return ticket;
        }

        /// <summary>The user a ticket was granted to in this environment, or null.</summary>
        public User TicketUser(PlanningEnvironment env, string ticket)
        {
            Tuple<PlanningEnvironment, User> t;
            if (ticket == null || !m_Tickets.TryGetValue(ticket, out t) || t.Item1 != env)
                return null;
            return t.Item2;
        }

        public void Logoff(string ticket)
        {
            if (ticket != null)
                m_Tickets.Remove(ticket);
        }

        // ---- values

        /// <summary>
        /// The value of a crossing (one member per cube dimension, in order): the stored value for leaves;
        /// otherwise the weighted sum over the children of the first non-leaf member. Null when no leaf below
        /// holds a value.
        /// </summary>
        public double? Value(Cube cube, IList<Member> crossing)
        {
            for (int i = 0; i < crossing.Count; i++)
            {
                Member m = crossing[i];
                if (m.IsLeaf || !cube.Dimensions[i].RollsUp)
                    continue;
                double? sum = null;
                foreach (Member child in m.Children)
                {
                    List<Member> sub = new List<Member>(crossing);
                    sub[i] = child;
                    double? v = Value(cube, sub);
                    if (v.HasValue)
                        sum = (sum ?? 0) + child.Weight * v.Value;
                }
                return sum;
            }
            double value;
            return cube.Cells.TryGetValue(Cube.Key(crossing), out value) ? value : (double?)null;
        }

        /// <summary>
        /// The cell type of a crossing: 'L' when all its members are leaves; a rollup over a flow
        /// account (revenue, expense) is 'F', any other rollup 'O'.
        /// </summary>
        public char CellType(Cube cube, IList<Member> crossing)
        {
            if (crossing.All(m => m.IsLeaf))
                return 'L';
            for (int i = 0; i < crossing.Count; i++)
            {
                string type;
                if (cube.Dimensions[i].Type == "ACCOUNT" && crossing[i].Properties.TryGetValue("ACCOUNT_TYPE", out type))
                    return type == "BALANCE" ? 'B' : 'F';
            }
            return 'O';
        }

        /// <summary>Rule levels that refuse input: model, form set and form protection, form set and form holds.</summary>
        public const int WriteBlockingLevels = 0x7 | 0x300;

        /// <summary>A crossing can take input when it is all leaves and no protection or hold rule covers it.</summary>
        public string WhyReadOnly(Cube cube, IList<Member> crossing)
        {
            if (crossing.Any(m => !m.IsLeaf))
                return "The crossing holds a parent member; its value is calculated.";
            ProtectionRule rule = cube.Rules.FirstOrDefault(r => r.RuleType == 0 && (r.Level & WriteBlockingLevels) != 0 && r.Covers(crossing));
            return rule == null ? null : rule.Reason;
        }

        /// <summary>Stores a leaf value (null clears it); throws when the crossing can take no input.</summary>
        public void Write(Cube cube, IList<Member> crossing, double? value)
        {
            string why = WhyReadOnly(cube, crossing);
            if (why != null)
                throw new InvalidOperationException(why);
            if (value.HasValue)
                cube.Cells[Cube.Key(crossing)] = value.Value;
            else
                cube.Cells.Remove(Cube.Key(crossing));
        }
    }
}
