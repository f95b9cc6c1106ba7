/*
 * Builds a modal form for choosing a cube, the row and column hierarchies, and one member for each
 * hierarchy, then turns those choices into query hierarchies. Picking a cube rebuilds both
 * hierarchy lists and one member drop-down per hierarchy. The query methods later read those
 * controls back, matching each hierarchy to its controls by dimension type code. A hierarchy's
 * axis is worked out from the two list selections alone, so the controls hold all of the user's
 * choices.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The table a user inserts: its cube, which of the cube's hierarchies go on the rows and the
    /// columns (accounts and time by default; the others are slicers), and each hierarchy's member
    /// (its read default at first). A row or column hierarchy shows its member and the member's
    /// descendants, a slicer its member.
    /// </summary>
    public class InsertTableDialog : Form
    {
        /// <summary>
        /// An axis is not stored for each hierarchy; axisOf works it out from the two list boxes
        /// every time it is asked.
        /// </summary>
        public enum Axis { Rows, Columns, Slicers }

        /// <summary>
        /// Kept in the same order as the cube drop-down's items, so the selected index picks the
        /// matching cube.
        /// </summary>
        private readonly Cube[] _cubes;
        private readonly ComboBox _cube = new ComboBox { Name = "Cube", DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
        /// <summary>
        /// MultiSimple lets several hierarchies share the rows or the columns, and each click
        /// toggles one item.
        /// </summary>
        private readonly ListBox _rows = new ListBox { Name = "Rows", SelectionMode = SelectionMode.MultiSimple, Width = 145, Height = 120 };
        private readonly ListBox _columns = new ListBox { Name = "Columns", SelectionMode = SelectionMode.MultiSimple, Width = 145, Height = 120 };
        /// <summary>
        /// Holds a label and a drop-down for each hierarchy, side by side in its two columns; each
        /// drop-down is named by the hierarchy's dimension type code, which memberOf uses to find
        /// it.
        /// </summary>
        private readonly TableLayoutPanel _members = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Location = new Point(10, 210) };

        public InsertTableDialog(Cube[] cubes)
        {
            _cubes = cubes;
            Text = "Insert Table";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(320, 420);
            Button ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 385) };
            Button cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 385) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Cube", Location = new Point(10, 10), AutoSize = true }, _cube,
                new Label { Text = "Rows", Location = new Point(10, 60), AutoSize = true }, _rows,
                new Label { Text = "Columns", Location = new Point(165, 60), AutoSize = true }, _columns,
                _members, ok, cancel });
            _cube.Location = new Point(10, 28);
            _rows.Location = new Point(10, 80);
            _columns.Location = new Point(165, 80);
            AcceptButton = ok;
            CancelButton = cancel;
            _cube.Items.AddRange(cubes.Select(c => c.Code).ToArray());
            // The handler is attached before the first cube is selected, so that selection already
            // fills the lists and member drop-downs; with no cubes nothing is selected and cube
            // stays null.
            _cube.SelectedIndexChanged += delegate { showHierarchies(); };
            if (cubes.Length > 0)
            {
                _cube.SelectedIndex = 0;
            }
        }

        public Cube cube
        {
            get { return _cube.SelectedIndex < 0 ? null : _cubes[_cube.SelectedIndex]; }
        }

        /// <summary>The cube's hierarchies, member properties (filters) left out.</summary>
        private IEnumerable<Hierarchy> hierarchies
        {
            get { return cube.hierarchies.Where(h => !h.isFilter()); }
        }

        private void showHierarchies()
        {
            _rows.Items.Clear();
            _columns.Items.Clear();
            _members.Controls.Clear();
            // Every hierarchy is added to both lists, so the user may pick it for either axis.
            foreach (Hierarchy h in hierarchies)
            {
                _rows.Items.Add(h.dimensionTypeCode);
                _columns.Items.Add(h.dimensionTypeCode);
                ComboBox member = new ComboBox { Name = h.dimensionTypeCode, DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
                member.Items.AddRange(h.getMembers(true, false).Where(m => m != null).Select(m => m.Code).ToArray());
                Member top = h.getReadDefault();
                // With no read default the first member is chosen; a default whose code is not
                // among the items gives index -1, which leaves the drop-down with no selection.
                member.SelectedIndex = top == null ? 0 : member.Items.IndexOf(top.Code);
                _members.Controls.Add(new Label { Text = h.dimensionTypeCode, AutoSize = true });
                _members.Controls.Add(member);
            }
            // Accounts start on the rows and time on the columns, which makes every other
            // hierarchy a slicer until the user changes the lists.
            Hierarchy accounts = cube.getAccountHierarchy(), time = cube.getTimeHierarchy();
            if (accounts != null)
            {
                _rows.SelectedItems.Add(accounts.dimensionTypeCode);
            }
            if (time != null)
            {
                _columns.SelectedItems.Add(time.dimensionTypeCode);
            }
        }

        private Axis axisOf(Hierarchy h)
        {
            // Rows win over columns: a hierarchy selected in both lists counts as a row hierarchy,
            // and one selected in neither is a slicer.
            if (_rows.SelectedItems.Contains(h.dimensionTypeCode))
            {
                return Axis.Rows;
            }
            return _columns.SelectedItems.Contains(h.dimensionTypeCode) ? Axis.Columns : Axis.Slicers;
        }

        /// <summary>The member each slicer shows, in the order of the slicers' query hierarchies.</summary>
        public List<Member[][]> slicerMembers()
        {
            // Each slicer becomes a one-by-one array holding its chosen member, in the order
            // hierarchies yields them.
            return hierarchies.Where(h => axisOf(h) == Axis.Slicers).Select(h => new[] { new[] { memberOf(h) } }).ToList();
        }

        private Member memberOf(Hierarchy h)
        {
            // The control collection's string indexer finds the drop-down by its name, and the
            // selected code is then looked up on the hierarchy.
            return h.getMember((string)((ComboBox)_members.Controls[h.dimensionTypeCode]).SelectedItem);
        }

        /// <summary>The query hierarchies of an axis, with the members they show.</summary>
        public List<QueryHierarchy> queryHierarchies(Axis axis)
        {
            List<QueryHierarchy> qhs = new List<QueryHierarchy>();
            foreach (Hierarchy h in hierarchies.Where(h => axisOf(h) == axis))
            {
                Member top = memberOf(h);
                List<Member> members = new List<Member> { top };
                if (axis != Axis.Slicers)
                {
                    // Row and column hierarchies add the chosen member's descendants after it,
                    // with a null result counting as none; for example, a top member with two
                    // descendants yields three query members, the top one first.
                    members.AddRange((h.getMembers(top, true, false) ?? new Member[0]).Where(m => m != null));
                }
                QueryHierarchy qh = new QueryHierarchy(h.dimensionTypeCode);
                // Every member is marked as included.
                qh.members = members.Select(m => new QueryMember(m.Code) { include = true }).ToArray();
                qhs.Add(qh);
            }
            return qhs;
        }
    }
}
