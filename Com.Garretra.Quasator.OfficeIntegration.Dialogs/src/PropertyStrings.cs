/*
 * Shows a multi-select list of property string values. Values already chosen elsewhere stay in the
 * list but are drawn in gray, tracked by their index in _alreadyChosenIndices.
 * selectedStringsUnavailable moves the current selection into that set and returns the strings.
 * itemUnavailable and selectedStringsAvailable add or remove values by text. The selected count is
 * reported to PropertMemberSelectionAdd, and pressing the mouse on an item starts a copy drag. The
 * Find button opens a modeless FindDialog that searches through goToMember.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
  public class PropertyStrings : UserControl, FindSourceInterface
  {
    /// <summary>
    /// These are positions in listBox1.Items, so they stay correct only while the item list keeps
    /// the order it was given at construction.
    /// </summary>
    private List<int> _alreadyChosenIndices = new List<int>();
    private PropertMemberSelectionAdd _propertyMemberSelectionAdd;
    private FindDialog _fDlg;
    private IContainer components;
    private ListBox listBox1;
    private Panel panel1;
    private Button btnFind;
    private ToolTip toolTip1;
    private ToolTip toolTip2;
    private Label label1;

    /// <summary>
    /// The order of theChoosable fixes every index used later. Each string in theChosenOnes that
    /// matches an item is marked gray.
    /// </summary>
    public PropertyStrings(string[] theChoosable, List<string> theChosenOnes, PropertMemberSelectionAdd propertyMemberSelectionAdd)
    {
      this.InitializeComponent();
      this._propertyMemberSelectionAdd = propertyMemberSelectionAdd;
      foreach (string str in theChoosable)
        this.listBox1.Items.Add((object) str);
      if (theChosenOnes == null || theChosenOnes.Count <= 0)
        return;
      foreach (string propValue in theChosenOnes)
        this.itemUnavailable(propValue);
      this.listBox1.Invalidate();
    }

    /// <summary>
    /// Returns the selected strings in SelectedIndices order and adds their indices to the gray set
    /// without duplicates. The indices are collected first and deselected afterwards, so the
    /// selection being enumerated is not altered during the loop.
    /// </summary>
    public List<string> selectedStringsUnavailable()
    {
      List<string> stringList = new List<string>();
      List<int> intList = new List<int>();
      IEnumerator enumerator = this.listBox1.SelectedIndices.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          int current = (int) enumerator.Current;
          string str = (string) this.listBox1.Items[current];
          if (!this._alreadyChosenIndices.Contains(current))
            this._alreadyChosenIndices.Add(current);
          stringList.Add(str);
          intList.Add(current);
        }
      }
      finally
      {
        if (enumerator is IDisposable disposable)
          disposable.Dispose();
      }
      foreach (int index in intList)
        this.listBox1.SetSelected(index, false);
      return stringList;
    }

    /// <summary>
    /// Marks only the first item equal to propValue (a case-sensitive comparison). If nothing
    /// matches, the list is only repainted.
    /// </summary>
    public void itemUnavailable(string propValue)
    {
      for (int index = 0; index < this.listBox1.Items.Count; ++index)
      {
        if (((string) this.listBox1.Items[index]).Equals(propValue))
        {
          if (!this._alreadyChosenIndices.Contains(index))
          {
            this._alreadyChosenIndices.Add(index);
            break;
          }
          break;
        }
      }
      this.listBox1.Refresh();
    }

    /// <summary>
    /// For each value, removes the index of the first matching item from the gray set. A value that
    /// is not in the list, or not marked, changes nothing.
    /// </summary>
    public void selectedStringsAvailable(List<string> values)
    {
      foreach (string propValue in values)
      {
        int count = this.listBox1.Items.Count;
        for (int index = 0; index < count; ++index)
        {
          if (this.listBox1.Items[index].Equals((object) propValue))
          {
            this._alreadyChosenIndices.Remove(index);
            break;
          }
        }
      }
      this.listBox1.Refresh();
    }

    /// <summary>
    /// Gray items are drawn bold when selected; other selected items use the highlight text colour.
    /// Every draw re-measures all items. If the list is not more than 20 pixels wider than the
    /// widest item, a horizontal scrollbar is enabled with an extent of that width plus 30. For
    /// example, a widest item of 180 in a list 190 wide gives an extent of 210.
    /// </summary>
    private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
    {
      Size size = new Size(0, 0);
      if (e.Index < 0)
        return;
      e.DrawBackground();
      Brush controlText = SystemBrushes.ControlText;
      Font font = e.Font;
      if (this._alreadyChosenIndices.Contains(e.Index))
      {
        controlText = Brushes.Gray;
        if ((e.State & DrawItemState.Selected) > DrawItemState.None)
          font = new Font(font.FontFamily, font.Size, FontStyle.Bold);
      }
      else if ((e.State & DrawItemState.Selected) > DrawItemState.None)
        controlText = SystemBrushes.HighlightText;
      foreach (object obj in this.listBox1.Items)
      {
        Size stringSize = TextRenderer.MeasureText((string) obj, this.listBox1.Font);
        if (stringSize.Width > size.Width)
          size = stringSize;
      }
      if (this.listBox1.Width <= size.Width + 20)
      {
        this.listBox1.HorizontalScrollbar = true;
        this.listBox1.HorizontalExtent = size.Width + 30;
      }
      e.Graphics.DrawString(this.listBox1.Items[e.Index].ToString(), font, controlText, (RectangleF) e.Bounds);
    }

    private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.updateNumItemsSelected();
    }

    private void updateNumItemsSelected()
    {
      this._propertyMemberSelectionAdd.updateNumSelectedItems(this.listBox1.SelectedIndices.Count);
    }

    /// <summary>
    /// A drop coming from this same list is ignored. A drop from another list calls dragLeft and
    /// clears the selection.
    /// </summary>
    private void listBox1_DragDrop(object sender, DragEventArgs e)
    {
      ListBoxTransferObject data = (ListBoxTransferObject) e.Data.GetData(typeof (ListBoxTransferObject));
      if (data.listbox == this.listBox1)
        return;
      this._propertyMemberSelectionAdd.dragLeft();
      this.listBox1.SelectedIndex = -1;
    }

    private void listBox1_DragEnter(object sender, DragEventArgs e)
    {
      e.Effect = e.Data.GetDataPresent(typeof (ListBoxTransferObject)) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    /// <summary>
    /// Every press on an item starts a copy drag carrying the item and this list. The selected
    /// count is reported after DoDragDrop returns.
    /// </summary>
    private void listBox1_MouseDown(object sender, MouseEventArgs e)
    {
      int index = this.listBox1.IndexFromPoint(e.X, e.Y);
      if (index >= 0 && index < this.listBox1.Items.Count)
        this.listBox1.DoDragDrop((object) new ListBoxTransferObject(this.listBox1.Items[index], this.listBox1), DragDropEffects.Copy);
      this.updateNumItemsSelected();
    }

    /// <summary>
    /// Each click creates a new dialog, which is owned by the top-level form when there is one.
    /// _fDlg keeps only the most recent dialog, and that is the one closeFindDialog closes.
    /// </summary>
    private void btnFind_Click(object sender, EventArgs e)
    {
      FindDialog control = new FindDialog((FindSourceInterface) this);
      if (this.TopLevelControl is Form topLevelControl)
        topLevelControl.AddOwnedForm((Form) control);
      this._fDlg = control;
      control.Show();
    }

    public void closeFindDialog()
    {
      if (this._fDlg == null)
        return;
      this._fDlg.Close();
    }

    public bool goToMember(string member, bool matchWholeWord, bool ignoreCase)
    {
      return this.goToMember(member, matchWholeWord, ignoreCase, this.listBox1);
    }

    /// <summary>
    /// Clears the whole selection and searches forward from just after the previously selected
    /// index, or from the top if nothing was selected, then selects the first match. The search
    /// does not wrap. For example, with index 3 selected and matches at 1 and 5, it selects 5;
    /// calling it again finds nothing and returns false.
    /// </summary>
    protected bool goToMember(string member, bool matchWholeWord, bool ignoreCase, ListBox treeViewSrc)
    {
      bool memberFound = false;
      int num1 = treeViewSrc.SelectedIndex;
      int num2 = this.listBox1.Items.Count;
      for (int index = 0; index < num2; ++index)
        this.listBox1.SetSelected(index, false);
      treeViewSrc.BeginUpdate();
      if (num1 < 0 || num1 > treeViewSrc.Items.Count - 1)
        this.DrillTree(-1, treeViewSrc, member, matchWholeWord, ignoreCase, ref memberFound);
      else
        this.DrillTree(num1, treeViewSrc, member, matchWholeWord, ignoreCase, ref memberFound);
      treeViewSrc.EndUpdate();
      return memberFound;
    }

    /// <summary>
    /// Whole-word mode compares the entire string, honouring ignoreCase. Otherwise it does a
    /// substring search: through ToUpper on both sides when ignoreCase is set, or a case-sensitive
    /// Contains when it is not.
    /// </summary>
    private void DrillTree(int startIndex, ListBox treeViewSrc, string member, bool matchWholeWord, bool ignoreCase, ref bool memberFound)
    {
      string upper = member.ToUpper();
      for (int index = 0; index < this.listBox1.Items.Count; ++index)
      {
        if (index > startIndex)
        {
          string indexString = (string) this.listBox1.Items[index];
          if (matchWholeWord)
          {
            if (string.Compare(indexString, member, ignoreCase) == 0)
            {
              treeViewSrc.SelectedIndex = index;
              memberFound = true;
              break;
            }
          }
          else if (ignoreCase)
          {
            if (indexString.ToUpper().Contains(upper))
            {
              treeViewSrc.SelectedIndex = index;
              memberFound = true;
              break;
            }
          }
          else if (indexString.Contains(member))
          {
            treeViewSrc.SelectedIndex = index;
            memberFound = true;
            break;
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Owner-draw fixed mode makes listBox1_DrawItem paint every row. MultiExtended mode allows
    /// shift and ctrl selection, and AllowDrop enables the drag handlers.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new Container();
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (PropertyStrings));
      this.listBox1 = new ListBox();
      this.panel1 = new Panel();
      this.btnFind = new Button();
      this.toolTip1 = new ToolTip(this.components);
      this.toolTip2 = new ToolTip(this.components);
      this.label1 = new Label();
      this.SuspendLayout();
      this.listBox1.AllowDrop = true;
      componentResourceManager.ApplyResources((object) this.listBox1, "listBox1");
      this.listBox1.DrawMode = DrawMode.OwnerDrawFixed;
      this.listBox1.FormattingEnabled = true;
      this.listBox1.Name = "listBox1";
      this.listBox1.SelectionMode = SelectionMode.MultiExtended;
      this.listBox1.DrawItem += new DrawItemEventHandler(this.listBox1_DrawItem);
      this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
      this.listBox1.DragDrop += new DragEventHandler(this.listBox1_DragDrop);
      this.listBox1.DragEnter += new DragEventHandler(this.listBox1_DragEnter);
      this.listBox1.MouseDown += new MouseEventHandler(this.listBox1_MouseDown);
      componentResourceManager.ApplyResources((object) this.panel1, "panel1");
      this.panel1.Name = "panel1";
      componentResourceManager.ApplyResources((object) this.btnFind, "btnFind");
      this.btnFind.Name = "btnFind";
      this.toolTip1.SetToolTip((Control) this.btnFind, componentResourceManager.GetString("btnFind.ToolTip"));
      this.btnFind.Click += new EventHandler(this.btnFind_Click);
      componentResourceManager.ApplyResources((object) this.label1, "label1");
      this.label1.Name = "label1";
      componentResourceManager.ApplyResources((object) this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add((Control) this.label1);
      this.Controls.Add((Control) this.btnFind);
      this.Controls.Add((Control) this.listBox1);
      this.Controls.Add((Control) this.panel1);
      this.Name = nameof (PropertyStrings);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
