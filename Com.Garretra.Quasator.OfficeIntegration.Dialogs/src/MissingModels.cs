/*
 * A dialog that lets the user choose a replacement cube for each cube the given tables' queries
 * refer to. The constructor records each table's cube, using the null-cube placeholder when a
 * query has none, and adds an empty replacement list to the shared dictionary for each new cube
 * id. Load builds one list row per distinct cube id plus one row per placeholder, and gives every
 * row the first available cube. Picking a row fills the combo box, and picking a combo item sets
 * that row's replacement. OK writes the choices back into the table queries and records each
 * replacement id in the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using GARRETRA.Shared.AddIn;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class MissingModels : Form
    {
        private Label lbDescription;
        private Label lbSplitter;
        private ListView lvModels;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label lbDescription2;
        private ComboBox cbModels;
        private Button btOk;
        private Button btCancel;
        private Button btHelp;

        private IContainer components;
        /// <summary>
        /// Holds a wrapper for each cube passed in. After the constructor it is an empty array
        /// rather than null when no cubes were given.
        /// </summary>
        AvailableCube[] _availableCubes;
        /// <summary>
        /// One entry per table, in table order, so the same cube can appear several times. Load
        /// removes duplicates by id.
        /// </summary>
        private Cube[] _oldCubes;
        private Table[] _tables;
        /// <summary>
        /// Placeholder for tables without a cube. Load tells it apart from real cubes by reference.
        /// </summary>
        private Cube _nullCube;
        private string _nullCubeName;

        /// <summary>
        ///        A dictionary of the missing and replaced tables as they were reported by Excel. The key is the missing
        ///         table's id and the value is a list containing the ids of any replacements.
        /// </summary>
        Dictionary<int, List<int>> _oldCubeNewCubeDict;

        public static System.Resources.ResourceManager ResMgr = new System.Resources.ResourceManager(
            "Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", Assembly.GetExecutingAssembly());

        //Set by btOk on success, checked in MissingModels.Closing. Needed due to the DialogHelpLocator
//dll which closes the form before we have a chance to check the dialog result in addin.cs.
        private bool _bClosingWithOK;
        /// <summary>
        /// Image 0 of this list is drawn in front of every combo item.
        /// </summary>
        private ImageList imageList1;

        public MissingModels(Table[] tables, Cube[] availableCubes, Cube nullCube, string nullCubeName,
            Dictionary<int, List<int>> oldCubeNewCubeDict)
        {
            InitializeComponent();
            _bClosingWithOK = false;
            _tables = tables;
            _nullCube = nullCube;
            _nullCubeName = nullCubeName;
            _oldCubeNewCubeDict = oldCubeNewCubeDict;
            ArrayList arrQuery = new ArrayList();
            foreach (Table t in tables)
            {
                if (t.getQuery().cube != null)
                {
                    arrQuery.Add(t.getQuery().cube);
                    // The caller's dictionary gets a key only if it lacks one. OK later appends
                    // replacement ids only to lists found by TryGetValue, so without this entry
                    // nothing would be recorded for that cube.
                    if ((_oldCubeNewCubeDict != null) && (!_oldCubeNewCubeDict.ContainsKey(t.getQuery().cube.Id)))
                    {
                        _oldCubeNewCubeDict.Add(t.getQuery().cube.Id, new List<int>());
                    }
                }
                else
                {
                    arrQuery.Add(_nullCube);
                }
            }
            _oldCubes = ((Cube[]) arrQuery.ToArray(typeof (Cube)));
            if (availableCubes != null && availableCubes.Length > 0)
            {
                _availableCubes = new AvailableCube[availableCubes.Length];
                for (int i = 0; i < availableCubes.Length; i++)
                {
                    _availableCubes[i] = new AvailableCube(availableCubes[i]);
                }
            }
            else
            {
                _availableCubes = new AvailableCube[0];
            }
            // The combo is set to OwnerDrawFixed, so its items are painted only through this
            // handler.
            this.cbModels.DrawItem += this.cbModels_DrawItem;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MissingModels));
            this.lbDescription = new System.Windows.Forms.Label();
            this.lvModels = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lbSplitter = new System.Windows.Forms.Label();
            this.lbDescription2 = new System.Windows.Forms.Label();
            this.cbModels = new System.Windows.Forms.ComboBox();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btHelp = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lbDescription
            // 
            this.lbDescription.AccessibleDescription = resources.GetString("lbDescription.AccessibleDescription");
            this.lbDescription.AccessibleName = resources.GetString("lbDescription.AccessibleName");
            this.lbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbDescription.Anchor")));
            this.lbDescription.AutoSize = ((bool)(resources.GetObject("lbDescription.AutoSize")));
            this.lbDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbDescription.Dock")));
            this.lbDescription.Enabled = ((bool)(resources.GetObject("lbDescription.Enabled")));
            this.lbDescription.Font = ((System.Drawing.Font)(resources.GetObject("lbDescription.Font")));
            this.lbDescription.Image = ((System.Drawing.Image)(resources.GetObject("lbDescription.Image")));
            this.lbDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDescription.ImageAlign")));
            this.lbDescription.ImageIndex = ((int)(resources.GetObject("lbDescription.ImageIndex")));
            this.lbDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbDescription.ImeMode")));
            this.lbDescription.Location = ((System.Drawing.Point)(resources.GetObject("lbDescription.Location")));
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbDescription.RightToLeft")));
            this.lbDescription.Size = ((System.Drawing.Size)(resources.GetObject("lbDescription.Size")));
            this.lbDescription.TabIndex = ((int)(resources.GetObject("lbDescription.TabIndex")));
            this.lbDescription.Text = resources.GetString("lbDescription.Text");
            this.lbDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDescription.TextAlign")));
            this.lbDescription.Visible = ((bool)(resources.GetObject("lbDescription.Visible")));
            // 
            // lvModels
            // 
            this.lvModels.AccessibleDescription = resources.GetString("lvModels.AccessibleDescription");
            this.lvModels.AccessibleName = resources.GetString("lvModels.AccessibleName");
            this.lvModels.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("lvModels.Alignment")));
            this.lvModels.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lvModels.Anchor")));
            this.lvModels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lvModels.BackgroundImage")));
            this.lvModels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvModels.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lvModels.Dock")));
            this.lvModels.Enabled = ((bool)(resources.GetObject("lvModels.Enabled")));
            this.lvModels.Font = ((System.Drawing.Font)(resources.GetObject("lvModels.Font")));
            this.lvModels.FullRowSelect = true;
            this.lvModels.HideSelection = false;
            this.lvModels.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lvModels.ImeMode")));
            this.lvModels.LabelWrap = ((bool)(resources.GetObject("lvModels.LabelWrap")));
            this.lvModels.Location = ((System.Drawing.Point)(resources.GetObject("lvModels.Location")));
            this.lvModels.MultiSelect = false;
            this.lvModels.Name = "lvModels";
            this.lvModels.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lvModels.RightToLeft")));
            this.lvModels.Size = ((System.Drawing.Size)(resources.GetObject("lvModels.Size")));
            this.lvModels.TabIndex = ((int)(resources.GetObject("lvModels.TabIndex")));
            this.lvModels.Text = resources.GetString("lvModels.Text");
            this.lvModels.View = System.Windows.Forms.View.Details;
            this.lvModels.Visible = ((bool)(resources.GetObject("lvModels.Visible")));
            this.lvModels.ItemActivate += new System.EventHandler(this.lvModels_ItemActivate);
            this.lvModels.SelectedIndexChanged += new System.EventHandler(this.lvModels_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = resources.GetString("columnHeader1.Text");
            this.columnHeader1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader1.TextAlign")));
            this.columnHeader1.Width = ((int)(resources.GetObject("columnHeader1.Width")));
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = resources.GetString("columnHeader2.Text");
            this.columnHeader2.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader2.TextAlign")));
            this.columnHeader2.Width = ((int)(resources.GetObject("columnHeader2.Width")));
            // 
            // lbSplitter
            // 
            this.lbSplitter.AccessibleDescription = resources.GetString("lbSplitter.AccessibleDescription");
            this.lbSplitter.AccessibleName = resources.GetString("lbSplitter.AccessibleName");
            this.lbSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbSplitter.Anchor")));
            this.lbSplitter.AutoSize = ((bool)(resources.GetObject("lbSplitter.AutoSize")));
            this.lbSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbSplitter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbSplitter.Dock")));
            this.lbSplitter.Enabled = ((bool)(resources.GetObject("lbSplitter.Enabled")));
            this.lbSplitter.Font = ((System.Drawing.Font)(resources.GetObject("lbSplitter.Font")));
            this.lbSplitter.Image = ((System.Drawing.Image)(resources.GetObject("lbSplitter.Image")));
            this.lbSplitter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSplitter.ImageAlign")));
            this.lbSplitter.ImageIndex = ((int)(resources.GetObject("lbSplitter.ImageIndex")));
            this.lbSplitter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbSplitter.ImeMode")));
            this.lbSplitter.Location = ((System.Drawing.Point)(resources.GetObject("lbSplitter.Location")));
            this.lbSplitter.Name = "lbSplitter";
            this.lbSplitter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbSplitter.RightToLeft")));
            this.lbSplitter.Size = ((System.Drawing.Size)(resources.GetObject("lbSplitter.Size")));
            this.lbSplitter.TabIndex = ((int)(resources.GetObject("lbSplitter.TabIndex")));
            this.lbSplitter.Text = resources.GetString("lbSplitter.Text");
            this.lbSplitter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbSplitter.TextAlign")));
            this.lbSplitter.Visible = ((bool)(resources.GetObject("lbSplitter.Visible")));
            // 
            // lbDescription2
            // 
            this.lbDescription2.AccessibleDescription = resources.GetString("lbDescription2.AccessibleDescription");
            this.lbDescription2.AccessibleName = resources.GetString("lbDescription2.AccessibleName");
            this.lbDescription2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbDescription2.Anchor")));
            this.lbDescription2.AutoSize = ((bool)(resources.GetObject("lbDescription2.AutoSize")));
            this.lbDescription2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbDescription2.Dock")));
            this.lbDescription2.Enabled = ((bool)(resources.GetObject("lbDescription2.Enabled")));
            this.lbDescription2.Font = ((System.Drawing.Font)(resources.GetObject("lbDescription2.Font")));
            this.lbDescription2.Image = ((System.Drawing.Image)(resources.GetObject("lbDescription2.Image")));
            this.lbDescription2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDescription2.ImageAlign")));
            this.lbDescription2.ImageIndex = ((int)(resources.GetObject("lbDescription2.ImageIndex")));
            this.lbDescription2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbDescription2.ImeMode")));
            this.lbDescription2.Location = ((System.Drawing.Point)(resources.GetObject("lbDescription2.Location")));
            this.lbDescription2.Name = "lbDescription2";
            this.lbDescription2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbDescription2.RightToLeft")));
            this.lbDescription2.Size = ((System.Drawing.Size)(resources.GetObject("lbDescription2.Size")));
            this.lbDescription2.TabIndex = ((int)(resources.GetObject("lbDescription2.TabIndex")));
            this.lbDescription2.Text = resources.GetString("lbDescription2.Text");
            this.lbDescription2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbDescription2.TextAlign")));
            this.lbDescription2.Visible = ((bool)(resources.GetObject("lbDescription2.Visible")));
            // 
            // cbModels
            // 
            this.cbModels.AccessibleDescription = resources.GetString("cbModels.AccessibleDescription");
            this.cbModels.AccessibleName = resources.GetString("cbModels.AccessibleName");
            this.cbModels.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbModels.Anchor")));
            this.cbModels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbModels.BackgroundImage")));
            this.cbModels.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbModels.Dock")));
            this.cbModels.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbModels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModels.Enabled = ((bool)(resources.GetObject("cbModels.Enabled")));
            this.cbModels.Font = ((System.Drawing.Font)(resources.GetObject("cbModels.Font")));
            this.cbModels.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbModels.ImeMode")));
            this.cbModels.IntegralHeight = ((bool)(resources.GetObject("cbModels.IntegralHeight")));
            this.cbModels.ItemHeight = ((int)(resources.GetObject("cbModels.ItemHeight")));
            this.cbModels.Location = ((System.Drawing.Point)(resources.GetObject("cbModels.Location")));
            this.cbModels.MaxDropDownItems = ((int)(resources.GetObject("cbModels.MaxDropDownItems")));
            this.cbModels.MaxLength = ((int)(resources.GetObject("cbModels.MaxLength")));
            this.cbModels.Name = "cbModels";
            this.cbModels.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbModels.RightToLeft")));
            this.cbModels.Size = ((System.Drawing.Size)(resources.GetObject("cbModels.Size")));
            this.cbModels.TabIndex = ((int)(resources.GetObject("cbModels.TabIndex")));
            this.cbModels.Text = resources.GetString("cbModels.Text");
            this.cbModels.Visible = ((bool)(resources.GetObject("cbModels.Visible")));
            this.cbModels.SelectedIndexChanged += new System.EventHandler(this.cbModels_SelectedIndexChanged);
            // 
            // btOk
            // 
            this.btOk.AccessibleDescription = resources.GetString("btOk.AccessibleDescription");
            this.btOk.AccessibleName = resources.GetString("btOk.AccessibleName");
            this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btOk.Anchor")));
            this.btOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btOk.BackgroundImage")));
            this.btOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btOk.Dock")));
            this.btOk.Enabled = ((bool)(resources.GetObject("btOk.Enabled")));
            this.btOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btOk.FlatStyle")));
            this.btOk.Font = ((System.Drawing.Font)(resources.GetObject("btOk.Font")));
            this.btOk.Image = ((System.Drawing.Image)(resources.GetObject("btOk.Image")));
            this.btOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btOk.ImageAlign")));
            this.btOk.ImageIndex = ((int)(resources.GetObject("btOk.ImageIndex")));
            this.btOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btOk.ImeMode")));
            this.btOk.Location = ((System.Drawing.Point)(resources.GetObject("btOk.Location")));
            this.btOk.Name = "btOk";
            this.btOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btOk.RightToLeft")));
            this.btOk.Size = ((System.Drawing.Size)(resources.GetObject("btOk.Size")));
            this.btOk.TabIndex = ((int)(resources.GetObject("btOk.TabIndex")));
            this.btOk.Text = resources.GetString("btOk.Text");
            this.btOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btOk.TextAlign")));
            this.btOk.Visible = ((bool)(resources.GetObject("btOk.Visible")));
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.AccessibleDescription = resources.GetString("btCancel.AccessibleDescription");
            this.btCancel.AccessibleName = resources.GetString("btCancel.AccessibleName");
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btCancel.Anchor")));
            this.btCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btCancel.BackgroundImage")));
            this.btCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btCancel.Dock")));
            this.btCancel.Enabled = ((bool)(resources.GetObject("btCancel.Enabled")));
            this.btCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btCancel.FlatStyle")));
            this.btCancel.Font = ((System.Drawing.Font)(resources.GetObject("btCancel.Font")));
            this.btCancel.Image = ((System.Drawing.Image)(resources.GetObject("btCancel.Image")));
            this.btCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancel.ImageAlign")));
            this.btCancel.ImageIndex = ((int)(resources.GetObject("btCancel.ImageIndex")));
            this.btCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btCancel.ImeMode")));
            this.btCancel.Location = ((System.Drawing.Point)(resources.GetObject("btCancel.Location")));
            this.btCancel.Name = "btCancel";
            this.btCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btCancel.RightToLeft")));
            this.btCancel.Size = ((System.Drawing.Size)(resources.GetObject("btCancel.Size")));
            this.btCancel.TabIndex = ((int)(resources.GetObject("btCancel.TabIndex")));
            this.btCancel.Text = resources.GetString("btCancel.Text");
            this.btCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancel.TextAlign")));
            this.btCancel.Visible = ((bool)(resources.GetObject("btCancel.Visible")));
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btHelp
            // 
            this.btHelp.AccessibleDescription = resources.GetString("btHelp.AccessibleDescription");
            this.btHelp.AccessibleName = resources.GetString("btHelp.AccessibleName");
            this.btHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btHelp.Anchor")));
            this.btHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btHelp.BackgroundImage")));
            this.btHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btHelp.Dock")));
            this.btHelp.Enabled = ((bool)(resources.GetObject("btHelp.Enabled")));
            this.btHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btHelp.FlatStyle")));
            this.btHelp.Font = ((System.Drawing.Font)(resources.GetObject("btHelp.Font")));
            this.btHelp.Image = ((System.Drawing.Image)(resources.GetObject("btHelp.Image")));
            this.btHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btHelp.ImageAlign")));
            this.btHelp.ImageIndex = ((int)(resources.GetObject("btHelp.ImageIndex")));
            this.btHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btHelp.ImeMode")));
            this.btHelp.Location = ((System.Drawing.Point)(resources.GetObject("btHelp.Location")));
            this.btHelp.Name = "btHelp";
            this.btHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btHelp.RightToLeft")));
            this.btHelp.Size = ((System.Drawing.Size)(resources.GetObject("btHelp.Size")));
            this.btHelp.TabIndex = ((int)(resources.GetObject("btHelp.TabIndex")));
            this.btHelp.Text = resources.GetString("btHelp.Text");
            this.btHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btHelp.TextAlign")));
            this.btHelp.Visible = ((bool)(resources.GetObject("btHelp.Visible")));
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList1.ImageSize")));
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            // 
            // MissingModels
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.btHelp);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.cbModels);
            this.Controls.Add(this.lbDescription2);
            this.Controls.Add(this.lbSplitter);
            this.Controls.Add(this.lvModels);
            this.Controls.Add(this.lbDescription);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "MissingModels";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MissingModels_Closing);
            this.Load += new System.EventHandler(this.MissingModels_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void cbModels_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to paint, and indexing Items with it would
            // throw.
            if (e.Index < 0) return;
            e.DrawBackground();
            imageList1.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, 0);
            // The text starts one image width to the right of the item bounds, after the icon
            // drawn above.
            e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), this.Font, new SolidBrush(e.ForeColor), e.Bounds.X + imageList1.ImageSize.Width, e.Bounds.Y);
            e.DrawFocusRectangle();
        }

        private void lvModels_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lvModels.SelectedItems == null || lvModels.SelectedItems.Count < 1)
                return;
            if (lvModels.SelectedItems[0] == null)
                return;
            // Every row is a MissingCubeListNode because Load is the only place that adds rows.
            MissingCubeListNode missingQueryNode = (MissingCubeListNode) lvModels.SelectedItems[0];
            // Reloading clears the old selection, so the loop below selects this row's own
            // replacement. The loop compares by reference, so a row whose replacement is not in
            // the list leaves the combo with nothing selected.
            loadCBModels();
            lbDescription2.Text = String.Format(ResMgr.GetString("FMSMissingModelsDialogDesc2"), missingQueryNode.Text);
            lbDescription2.Enabled = true;
            cbModels.Enabled = true;
            for (int j = 0; j < cbModels.Items.Count; j++)
            {
                Cube c = ((AvailableCube) cbModels.Items[j]).cube;
                if (missingQueryNode.newCube == c)
                {
                    // This raises cbModels_SelectedIndexChanged, which writes the same cube back
                    // onto the row.
                    cbModels.SelectedIndex = j;
                    break;
                }
            }
        }

        private void lvModels_ItemActivate(object sender, System.EventArgs e)
        {
        }

        private void loadCBModels()
        {
            cbModels.Items.Clear();
            if (_availableCubes != null && _availableCubes.Length > 0)
                cbModels.Items.AddRange(_availableCubes);
        }

        /// <summary>
        /// For each table, rows are scanned in list order and the first matching row wins. A row
        /// without an old cube, or a table without a cube, matches the first row reached; otherwise
        /// rows match on cube id.
        /// </summary>
        private void btOk_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < _tables.Length; i++)
            {
                Cube c = _tables[i].getQuery().cube;
                foreach (MissingCubeListNode fmsCube in lvModels.Items)
                {
                    if (fmsCube.oldCube == null || c == null)
                    {
                        _tables[i].getQuery().cube = fmsCube.newCube;
                        _tables[i].getQuery().reset(true);
                        break;
                    }
                    else if (fmsCube.oldCube.Id == c.Id)
                    {
                        _tables[i].getQuery().cube = fmsCube.newCube;
                        List<int> newTables;
                        // A replacement id is added only if the old id is a key and the new id is
                        // not listed yet. For example, two tables on cube 7 that both get cube 12
                        // leave the list for 7 as [12], not [12, 12].
                        if ((_oldCubeNewCubeDict != null) && (fmsCube.newCube != null) && (_oldCubeNewCubeDict.TryGetValue(fmsCube.oldCube.Id, out newTables)) && (!newTables.Contains(fmsCube.newCube.Id)))
                        {
                            newTables.Add(fmsCube.newCube.Id);
                        }
                        _tables[i].getQuery().reset(true);
                        break;
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
            // Set before Close so the Closing handler does not overwrite the OK result with
            // Cancel.
            _bClosingWithOK = true;
            this.Close();
        }

        private void MissingModels_Load(object sender, EventArgs e)
        {
            lbDescription.Text = ResMgr.GetString("FMSMissingModelsDialogDesc");
//Store the cube ids, skip duplicates.
            ArrayList arrOldCubeIds = new ArrayList();
            ArrayList arrOldCubes = new ArrayList();
            foreach (Cube c in _oldCubes)
            {
                // Placeholder entries are added every time, so each table without a cube gets its
                // own row, while real cubes are deduplicated by id. For example, [A(5),
                // placeholder, A(5), placeholder] gives the rows A, placeholder, placeholder.
                if (c == _nullCube)
//Null model object check first
                    arrOldCubes.Add(c);
                else if ((!(arrOldCubeIds.Contains(c.Id))))
                {
                    arrOldCubeIds.Add(c.Id);
                    arrOldCubes.Add(c);
                }
            }
            Cube[] tempOldCubes = ((Cube[]) arrOldCubes.ToArray(typeof (Cube)));
            MissingCubeListNode[] fmsCubeListItems = new MissingCubeListNode[tempOldCubes.Length];
            for (int i = 0; i < fmsCubeListItems.Length; i++)
            {
                fmsCubeListItems[i] = new MissingCubeListNode(tempOldCubes[i], _nullCubeName);
                // Every row starts on the first available cube, so pressing OK without changing
                // anything maps all rows to it.
                if (_availableCubes != null && _availableCubes.Length > 0)
                    fmsCubeListItems[i].newCube = _availableCubes[0].cube;
                else
                    fmsCubeListItems[i].newCube = null;
            }
            lvModels.Items.AddRange(fmsCubeListItems);
            if (_availableCubes != null && _availableCubes.Length > 0)
            {
                // Selecting the first row and setting the combo to index 0 makes the initial view
                // match the default replacement given to every row above.
                lvModels.Items[0].Selected = true;
                loadCBModels();
                if (cbModels.Items.Count > 0)
                {
                    cbModels.SelectedIndex = 0;
                }
            }
        }

        private void cbModels_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            AvailableCube availableCube = (AvailableCube) cbModels.SelectedItem;
            Cube cube = availableCube.cube;
            ((MissingCubeListNode) lvModels.SelectedItems[0]).newCube = cube;
            string selectedModelString = MetaDataEntity.getDisplayString(cube.DTO, MetaDataEntity.DisplayMode.Name,
                Constants.Character_Null);
            // The handler is detached while reloading. Clearing the items changes the selection,
            // and re-entering here with no selected item would fail on the cast result.
            cbModels.SelectedIndexChanged -= this.cbModels_SelectedIndexChanged;
            cbModels.BeginUpdate();
            loadCBModels();
            // On a DropDownList combo, setting Text selects the item whose text matches it, which
            // restores the chosen cube after the reload.
            cbModels.Text = selectedModelString;
            cbModels.EndUpdate();
            cbModels.SelectedIndexChanged += this.cbModels_SelectedIndexChanged;
        }

        private void btCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btHelp_Click(object sender, System.EventArgs e)
        {
            // The topic name is built by joining three constants.
            DialogHelpLocator.DisplayTopic(Constants.HelpFile_Name + Constants.HelpTopic_WinMissingModels +
                                           Constants.HelpFile_Extension);
        }

        /// <summary>
        /// Any close that does not come through OK, including the title bar or an outside caller,
        /// leaves the result as Cancel.
        /// </summary>
        private void MissingModels_Closing(object sender, CancelEventArgs e)
        {
            if (!_bClosingWithOK)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }
    }

    /// <summary>
    /// A list row that shows the missing cube's label in the first column and the chosen
    /// replacement's code in the second.
    /// </summary>
    class MissingCubeListNode : QUASATORWizardListNode
    {
        Cube _newCube;

        public Cube newCube
        {
            get { return _newCube; }
            set
            {
                // A null value only stores the null and leaves the row's columns unchanged.
                _newCube = value;
                if (_newCube != null)
                {
                    // The label is saved before SubItems is cleared and written back afterwards,
                    // so the first column keeps a label while the second shows the replacement
                    // code.
                    string oldref = this.Text;
                    SubItems.Clear();
                    SubItems.Add(_newCube.Code);
                    // When the old cube has a DTO, the first column switches from the display name
                    // set in the constructor to the cube's Code.
                    if ((_oldCube != null) && (_oldCube.DTO != null))
                        this.Text = _oldCube.Code;
                    else
                        this.Text = oldref;
                }
            }
        }

        public Cube oldCube
        {
            get { return _oldCube; }
        }

        Cube _oldCube;

        public MissingCubeListNode()
        {
        }

        public MissingCubeListNode(Cube c, string oldNameOverride)
        {
            _oldCube = c;
            _newCube = null;
            // The label comes from the override name when the cube or its DTO is missing, or from
            // the error text when there is no override either.
            if (c == null || c.DTO == null)
            {
                if (oldNameOverride == null)
                    Text = Constants.Dialogs_ErrorNoInfo;
                else
                    Text = oldNameOverride;
            }
            else
                Text = MetaDataEntity.getDisplayString(c.DTO, MetaDataEntity.DisplayMode.Name,
                    Constants.Character_Null);
        }

        public override QUASATORWizardTreeNode getAsTreeNode()
        {
            // These rows have no tree-node form, so this always returns null.
            return null;
        }
    }
}
