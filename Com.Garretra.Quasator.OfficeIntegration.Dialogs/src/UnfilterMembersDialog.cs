using System.Collections.Generic;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Lists a table's member filters (one line a filter, as the table describes its crossings),
    /// all checked: on OK the checked ones are removed.
    /// </summary>
    public class UnfilterMembersDialog : Form
    {
        private CheckedListBox _lbFilters;

        public UnfilterMembersDialog(string[] filters)
        {
            Text = "Filters";
            Width = 420;
            Height = 320;
            StartPosition = FormStartPosition.CenterParent;
            _lbFilters = new CheckedListBox();
            _lbFilters.Dock = DockStyle.Fill;
            _lbFilters.CheckOnClick = true;
            for (int i = 0; i < filters.Length; i++)
            {
                _lbFilters.Items.Add(filters[i], true);
            }
            Controls.Add(_lbFilters);
            Helper.addOKCancelButtons(this);
        }

        public CheckedListBox filterList
        {
            get { return _lbFilters; }
        }

        /// <summary>
        /// The indexes of the filters to remove.
        /// </summary>
        public int[] removed
        {
            get
            {
                List<int> indexes = new List<int>();
                foreach (int i in _lbFilters.CheckedIndices)
                {
                    indexes.Add(i);
                }
                return indexes.ToArray();
            }
        }
    }
}
