/*
 * A WinForms control that shows hierarchies in a list, lets the user reorder them with up and down
 * buttons, and lets them check or uncheck each one. The control keeps _hierarchyPrecedenceList in
 * the same order as the list view items, and both are swapped together whenever an item moves.
 * getHierarchies reads back that order along with each item's check state. Checking or unchecking
 * an item adds or removes the query hierarchies whose dimension type matches, through the
 * AddRemoveQueryHierarchy callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class HierarchyOrderSelector : BaseControl
	{
		private Panel panel3;
		private Hierarchy.DimensionDisplayMode _displayMode;

		private QueryHierarchy[] _queryHierarchies;
		private AddRemoveQueryHierarchy _removeQueryHierarchy;
		private Query _query;

		/// <summary>
		/// Same as the full constructor, with ordering allowed.
		/// </summary>
		public HierarchyOrderSelector(Hierarchy[] hierarchies, QueryHierarchy[] queryHierarchies, bool[] isCheckedA, bool displayCheckBoxes, Hierarchy.DimensionDisplayMode displayMode, AddRemoveQueryHierarchy removeQueryHierarchy, Query query)
			: this(hierarchies, queryHierarchies, isCheckedA, displayCheckBoxes, displayMode, removeQueryHierarchy, query, true) { }

		/// <summary>
		/// Index i here always refers to the same hierarchy as list view item i; getHierarchies,
		/// drawing and both move buttons depend on this.
		/// </summary>
		private List<Hierarchy> _hierarchyPrecedenceList = new List<Hierarchy>();
		private ListView _hierarchyListView;
		private Panel panel2;
		private Button _downButton;
		private Button _upButton;
		private Panel panel1;

		public HierarchyOrderSelector(Hierarchy[] hierarchies, QueryHierarchy[] queryHierarchies, bool[] isCheckedA, bool displayCheckBoxes, Hierarchy.DimensionDisplayMode displayMode, AddRemoveQueryHierarchy removeQueryHierarchy, Query query, bool allowOrdering)
		{
			InitializeComponent();
			_displayMode = displayMode;
			_hierarchyListView.ItemChecked -= new ItemCheckedEventHandler(hierarchyListView_ItemChecked);
			HierarchyListNode[] items = new HierarchyListNode[hierarchies.Length];
			_queryHierarchies = queryHierarchies;
			_query = query;
			if (!displayCheckBoxes)
				_hierarchyListView.CheckBoxes = false;
			else
				_hierarchyListView.CheckBoxes = true;
		   
			for (int i = 0; i < hierarchies.Length; i++)
			{
				Hierarchy h = hierarchies[i];

				HierarchyListNode node = createHierarchyListNode(h);
				_hierarchyPrecedenceList.Add(h);
				items[i] = node;
				// isCheckedA is read in step with hierarchies, so it needs at least
				// hierarchies.Length entries.
				node.Checked = isCheckedA[i];
			}

			_hierarchyListView.Items.AddRange(items);

			if (allowOrdering == false)
			{
				_upButton.Visible = false;
				_upButton.Enabled = false;
				_downButton.Visible = false;
				_downButton.Enabled = false;
			}
			_removeQueryHierarchy = removeQueryHierarchy;
			// The handler is attached only after AddRange, so the starting check states set above
			// are not passed to the add/remove callback.
			_hierarchyListView.ItemChecked += new ItemCheckedEventHandler(hierarchyListView_ItemChecked);
		}

		public void orderingAllowed(bool allowed)
		{
			if (allowed == false)
			{
				_upButton.Visible = false;
				_upButton.Enabled = false;
				_downButton.Visible = false;
				_downButton.Enabled = false;
				return;
			}
			_upButton.Visible = true;
			_upButton.Enabled = true;
			_downButton.Visible = true;
			_downButton.Enabled = true;
		}

		/// <summary>
		/// When checkboxes are hidden, every hierarchy is reported as checked.
		/// </summary>
		public void getHierarchies(out Hierarchy[] hierarchies, out bool[] checkedA)
		{
			hierarchies = _hierarchyPrecedenceList.ToArray();
			checkedA = new bool[_hierarchyPrecedenceList.Count];
			if (!_hierarchyListView.CheckBoxes)
			{
				for (int i = 0; i < checkedA.Length; i++)
					checkedA[i] = true;
				return;
			}
			// Check states are read by list position, which matches the precedence list order.
			for (int i = 0; i < _hierarchyListView.Items.Count; i++)
			{
				HierarchyListNode node = (HierarchyListNode)_hierarchyListView.Items[i];
				checkedA[i] = node.Checked;
			}
		}

		private HierarchyListNode createHierarchyListNode(Hierarchy h)
		{
			HierarchyListNode toAdd = new HierarchyListNode(h);
			toAdd.ImageIndex = getDimensionIconFromTypeRole(h);
			toAdd.Text = h.getDimensionDisplayString(_displayMode);
			return toAdd;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HierarchyOrderSelector));
			this._hierarchyListView = new System.Windows.Forms.ListView();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this._upButton = new System.Windows.Forms.Button();
			this._downButton = new System.Windows.Forms.Button();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ilDimensions
			// 
			this.ilDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDimensions.ImageStream")));
			this.ilDimensions.Images.SetKeyName(0, "");
			this.ilDimensions.Images.SetKeyName(1, "");
			this.ilDimensions.Images.SetKeyName(2, "");
			this.ilDimensions.Images.SetKeyName(3, "");
			this.ilDimensions.Images.SetKeyName(4, "");
			this.ilDimensions.Images.SetKeyName(5, "");
			this.ilDimensions.Images.SetKeyName(6, "");
			this.ilDimensions.Images.SetKeyName(7, "");
			this.ilDimensions.Images.SetKeyName(8, "");
			this.ilDimensions.Images.SetKeyName(9, "");
			this.ilDimensions.Images.SetKeyName(10, "");
			this.ilDimensions.Images.SetKeyName(11, "");
			this.ilDimensions.Images.SetKeyName(12, "");
			this.ilDimensions.Images.SetKeyName(13, "");
			this.ilDimensions.Images.SetKeyName(14, "");
			this.ilDimensions.Images.SetKeyName(15, "");
			this.ilDimensions.Images.SetKeyName(16, "");
			this.ilDimensions.Images.SetKeyName(17, "");
			this.ilDimensions.Images.SetKeyName(18, "");
			this.ilDimensions.Images.SetKeyName(19, "");
			this.ilDimensions.Images.SetKeyName(20, "");
			this.ilDimensions.Images.SetKeyName(21, "");
			this.ilDimensions.Images.SetKeyName(22, "");
			this.ilDimensions.Images.SetKeyName(23, "");
			this.ilDimensions.Images.SetKeyName(24, "");
			this.ilDimensions.Images.SetKeyName(25, "");
			this.ilDimensions.Images.SetKeyName(26, "");
			// 
			// ilMemberDimensions
			// 
			this.ilMemberDimensions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMemberDimensions.ImageStream")));
			this.ilMemberDimensions.Images.SetKeyName(0, "blank.png");
			this.ilMemberDimensions.Images.SetKeyName(1, "mdata.bmp");
			this.ilMemberDimensions.Images.SetKeyName(2, "chmeasure.bmp");
			this.ilMemberDimensions.Images.SetKeyName(3, "role_other.png");
			this.ilMemberDimensions.Images.SetKeyName(4, "role_other_ds_1_16.png");
			this.ilMemberDimensions.Images.SetKeyName(5, "role_other_ds_0_16.png");
			this.ilMemberDimensions.Images.SetKeyName(6, "hier.png");
			this.ilMemberDimensions.Images.SetKeyName(7, "chdate.bmp");
			this.ilMemberDimensions.Images.SetKeyName(8, "CHSTAT.BMP");
			this.ilMemberDimensions.Images.SetKeyName(9, "time.png");
			this.ilMemberDimensions.Images.SetKeyName(10, "theme.png");
			this.ilMemberDimensions.Images.SetKeyName(11, "worldmap.png");
			this.ilMemberDimensions.Images.SetKeyName(12, "chgeog.bmp");
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.panel1);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this._hierarchyListView);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// _hierarchyListView
			// 
			this._hierarchyListView.BackColor = System.Drawing.SystemColors.Window;
			this._hierarchyListView.CheckBoxes = true;
			resources.ApplyResources(this._hierarchyListView, "_hierarchyListView");
			this._hierarchyListView.FullRowSelect = true;
			this._hierarchyListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._hierarchyListView.HideSelection = false;
			this._hierarchyListView.Name = "_hierarchyListView";
			this._hierarchyListView.SmallImageList = this.ilDimensions;
			this._hierarchyListView.UseCompatibleStateImageBehavior = false;
			this._hierarchyListView.View = System.Windows.Forms.View.Details;
			this._hierarchyListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.DrawItem_HierarchyListView);
			this._hierarchyListView.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged_HierarchyListView);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._upButton);
			this.panel1.Controls.Add(this._downButton);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// _upButton
			// 
			resources.ApplyResources(this._upButton, "_upButton");
			this._upButton.Name = "_upButton";
			this._upButton.Click += new System.EventHandler(this.Click_UpButton);
			// 
			// _downButton
			// 
			resources.ApplyResources(this._downButton, "_downButton");
			this._downButton.Name = "_downButton";
			this._downButton.Click += new System.EventHandler(this.Click_DownButton);
			// 
			// HierarchyOrderSelector
			// 
			this.Controls.Add(this.panel2);
			this.Name = "HierarchyOrderSelector";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.Load_HierarchyOrder);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Details view shows no items without a column, so one headerless column is added that
		/// spans the list's client width.
		/// </summary>
		private void Load_HierarchyOrder(object sender, System.EventArgs e)
		{
			int width = _hierarchyListView.ClientRectangle.Width;
			ColumnHeader dummyHeader = new ColumnHeader();
			dummyHeader.Width = width;
			dummyHeader.Text = "";
			_hierarchyListView.Columns.Add(dummyHeader);
		}

		/// <summary>
		/// Selected indices are handled in ascending order, and each selected item swaps with the
		/// one above it. For example, selecting C and D in A B C D gives A C D B. Index 0 is never
		/// moved, because the Up button is disabled when it is selected.
		/// </summary>
		private void Click_UpButton(object sender, System.EventArgs e)
		{
			for (int i = 0; i < _hierarchyListView.SelectedIndices.Count; i++)
			{
				int index = _hierarchyListView.SelectedIndices[i];
				Hierarchy h = _hierarchyPrecedenceList[index];
				_hierarchyPrecedenceList[index] = _hierarchyPrecedenceList[index - 1];
				_hierarchyPrecedenceList[index - 1] = h;
				HierarchyListNode curItem = (HierarchyListNode)_hierarchyListView.Items[index];
				HierarchyListNode newItem = (HierarchyListNode)_hierarchyListView.Items[index - 1];
				// The item above is moved below the selected item, so curItem keeps its object
				// identity.
				_hierarchyListView.Items.RemoveAt(index - 1);
				_hierarchyListView.Items.Insert(index, newItem);
				// Turning the selection off and back on raises selection changes, so the button
				// states are recomputed for the new positions.
				curItem.Selected = false;
				curItem.Selected = true;
			}
		}

		private void Click_DownButton(object sender, System.EventArgs e)
		{
			// The loop runs from the last selected index backward, so lower items move first and
			// each swap's target is still unselected. The Down button is disabled when the last
			// item is selected, so index + 1 stays in range.
			for (int i = _hierarchyListView.SelectedIndices.Count - 1; i >= 0; i--)
			{
				int index = _hierarchyListView.SelectedIndices[i];
				Hierarchy h = _hierarchyPrecedenceList[index + 1];
				_hierarchyPrecedenceList[index + 1] = _hierarchyPrecedenceList[index];
				_hierarchyPrecedenceList[index] = h;
				HierarchyListNode curItem = (HierarchyListNode)_hierarchyListView.Items[index];
				HierarchyListNode newItem = (HierarchyListNode)_hierarchyListView.Items[index + 1];
				_hierarchyListView.Items.RemoveAt(index + 1);
				_hierarchyListView.Items.Insert(index, newItem);
				curItem.Selected = false;
				curItem.Selected = true;
			}
		}

		private void SelectedIndexChanged_HierarchyListView(object sender, System.EventArgs e)
		{
			if (_hierarchyListView.SelectedIndices.Count <= 0)
			{
				_downButton.Enabled = false;
				_upButton.Enabled = false;
				return;
			}
			// Up stays enabled only if no selected item is already at the top.
			if (_hierarchyListView.SelectedIndices[0] == 0)
				_upButton.Enabled = false;
			else
				_upButton.Enabled = true;
			// SelectedIndices are ascending, so the last one decides whether any selection sits at
			// the bottom.
			if (_hierarchyListView.SelectedIndices[_hierarchyListView.SelectedIndices.Count - 1] == _hierarchyListView.Items.Count - 1)
				_downButton.Enabled = false;
			else
				_downButton.Enabled = true;
		}

		private void DrawItem_HierarchyListView(object sender, System.Windows.Forms.DrawListViewItemEventArgs e)
		{
			if (e.ItemIndex >= 0)
			{
				// The icon comes from the precedence list at the item's index, which relies on the
				// two lists staying in step.
				Hierarchy h = _hierarchyPrecedenceList[e.ItemIndex];
				int index = getDimensionIconFromTypeRole(h);
				e.DrawBackground();
				ilDimensions.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, index);
				// The text is drawn just right of the icon, offset by the image width.
				e.Graphics.DrawString(_hierarchyListView.Items[e.ItemIndex].Text, this.Font, new SolidBrush(Color.Black), e.Bounds.X + ilDimensions.ImageSize.Width, e.Bounds.Y);
				e.DrawFocusRectangle();
			}
		}

		private void hierarchyListView_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			ListViewItem li = e.Item;
			HierarchyListNode h = (HierarchyListNode)li;
			// Each query hierarchy among the first _hierarchyPrecedenceList.Count entries whose
			// dimension type id matches the toggled node's is added if the node is now checked, or
			// removed otherwise.
			for (int i = 0; i < _hierarchyPrecedenceList.Count; i++)
			{
				if (h.hierarchy.dimensionTypeId == _queryHierarchies[i].getDimTypeId(_query))
				{
					if (li.Checked == true)
					{
						_removeQueryHierarchy.addQueryHierarchy(_queryHierarchies[i]);
					}
					else
					{
						_removeQueryHierarchy.removeQueryHierarchy(_queryHierarchies[i]);
					}
				}

			}

		}

	}
}
