using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The table a user inserts: its cube, and which of the cube's hierarchies go on the rows and
    /// the columns (accounts and time by default); the others are slicers. A row or column
    /// hierarchy shows its read default member and that member's descendants, a slicer its read
    /// default member.
    /// </summary>
    public class InsertTableDialog : Form
    {
        public enum Axis { Rows, Columns, Slicers }

        private readonly Cube[] _cubes;
        private readonly ComboBox _cube = new ComboBox { Name = "Cube", DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
        private readonly ListBox _rows = new ListBox { Name = "Rows", SelectionMode = SelectionMode.MultiSimple, Width = 145, Height = 120 };
        private readonly ListBox _columns = new ListBox { Name = "Columns", SelectionMode = SelectionMode.MultiSimple, Width = 145, Height = 120 };

        public InsertTableDialog(Cube[] cubes)
        {
            _cubes = cubes;
            Text = "Insert Table";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(320, 250);
            Button ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 215) };
            Button cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 215) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Cube", Location = new Point(10, 10), AutoSize = true }, _cube,
                new Label { Text = "Rows", Location = new Point(10, 60), AutoSize = true }, _rows,
                new Label { Text = "Columns", Location = new Point(165, 60), AutoSize = true }, _columns,
                ok, cancel });
            _cube.Location = new Point(10, 28);
            _rows.Location = new Point(10, 80);
            _columns.Location = new Point(165, 80);
            AcceptButton = ok;
            CancelButton = cancel;
            _cube.Items.AddRange(cubes.Select(c => c.Code).ToArray());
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

        private void showHierarchies()
        {
            _rows.Items.Clear();
            _columns.Items.Clear();
            foreach (Hierarchy h in cube.hierarchies)
            {
                _rows.Items.Add(h.dimensionTypeCode);
                _columns.Items.Add(h.dimensionTypeCode);
            }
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
            if (_rows.SelectedItems.Contains(h.dimensionTypeCode))
            {
                return Axis.Rows;
            }
            return _columns.SelectedItems.Contains(h.dimensionTypeCode) ? Axis.Columns : Axis.Slicers;
        }

        /// <summary>The query hierarchies of an axis, with the members they show.</summary>
        public List<QueryHierarchy> queryHierarchies(Axis axis)
        {
            List<QueryHierarchy> qhs = new List<QueryHierarchy>();
            foreach (Hierarchy h in cube.hierarchies.Where(h => axisOf(h) == axis))
            {
                Member top = h.getReadDefault() ?? h.getMembers(false, false).FirstOrDefault();
                List<Member> members = new List<Member> { top };
                if (axis != Axis.Slicers)
                {
                    members.AddRange((h.getMembers(top, true, false) ?? new Member[0]).Where(m => m != null));
                }
                QueryHierarchy qh = new QueryHierarchy(h.dimensionTypeCode);
                qh.members = members.Select(m => new QueryMember(m.Code) { include = true }).ToArray();
                qhs.Add(qh);
            }
            return qhs;
        }
    }
}
