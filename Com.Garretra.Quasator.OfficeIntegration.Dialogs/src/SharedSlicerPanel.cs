using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public class SharedSlicerPanel : UserControl
	{
		private System.ComponentModel.IContainer components = null;

		private Book _book;

		private Cube _sharedCube;

		private Table _sharedSlicerTable;

		private ColumnHeader columnHeader4;

		private GroupBox groupBox1;

		private GroupBox groupBox2;

		private Label label4;

		private Label label3;

		private Panel panel1;

		private NumericUpDown numSpacer;

		private Label label7;

		private Label label2;

		private Label label6;

		private ComboBox comboBox3;

		private NumericUpDown numThresh;

		private Label label5;

		private ComboBox comboBox4;

		private Panel panel3;

		private TableLayoutPanel OuterTable;

		private TableLayoutPanel InnerTable;

		private Panel panel2;

		private TableLayoutPanel tableLayoutPanel1;

		private TableLayoutPanel tableLayoutPanel2;

		public bool userEditMode;

		private int slicerCount = 0;

		private Button SaveDefault;
		private Panel panel5;
		private Panel panel4;

		private bool layoutenabled = false;

		public SharedSlicer[] sharedSlicerTable;

		public bool preTableUpdated;

		private Panel panel6;
		private SplitContainer sp;
		private ComboBox comboBox1;
		private Label label1;
		private ListView listView1;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SharedSlicerPanel));
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel6 = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.OuterTable = new System.Windows.Forms.TableLayoutPanel();
			this.InnerTable = new System.Windows.Forms.TableLayoutPanel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.comboBox4 = new System.Windows.Forms.ComboBox();
			this.numThresh = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.SaveDefault = new System.Windows.Forms.Button();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.numSpacer = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.sp = new System.Windows.Forms.SplitContainer();
			this.groupBox1.SuspendLayout();
			this.panel6.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.OuterTable.SuspendLayout();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numThresh)).BeginInit();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSpacer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sp)).BeginInit();
			this.sp.Panel1.SuspendLayout();
			this.sp.Panel2.SuspendLayout();
			this.sp.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.comboBox1, "comboBox1");
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// listView1
			// 
			this.listView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView1.CheckBoxes = true;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4});
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.HoverSelection = true;
			this.listView1.Name = "listView1";
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(this.columnHeader4, "columnHeader4");
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.listView1);
			this.groupBox1.Controls.Add(this.panel6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.comboBox1);
			this.panel6.Controls.Add(this.label1);
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Name = "panel6";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.panel3);
			this.groupBox2.Controls.Add(this.panel5);
			this.groupBox2.Controls.Add(this.panel4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.OuterTable);
			this.panel3.Name = "panel3";
			// 
			// OuterTable
			// 
			resources.ApplyResources(this.OuterTable, "OuterTable");
			this.OuterTable.Controls.Add(this.InnerTable, 0, 0);
			this.OuterTable.Name = "OuterTable";
			// 
			// InnerTable
			// 
			resources.ApplyResources(this.InnerTable, "InnerTable");
			this.InnerTable.Name = "InnerTable";
			// 
			// panel5
			// 
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Controls.Add(this.label7);
			this.panel5.Controls.Add(this.comboBox4);
			this.panel5.Controls.Add(this.numThresh);
			this.panel5.Controls.Add(this.label6);
			this.panel5.Name = "panel5";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// comboBox4
			// 
			this.comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox4.FormattingEnabled = true;
			this.comboBox4.Items.AddRange(new object[] {
            resources.GetString("comboBox4.Items"),
            resources.GetString("comboBox4.Items1")});
			resources.ApplyResources(this.comboBox4, "comboBox4");
			this.comboBox4.Name = "comboBox4";
			this.comboBox4.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
			// 
			// numThresh
			// 
			resources.ApplyResources(this.numThresh, "numThresh");
			this.numThresh.Name = "numThresh";
			this.numThresh.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numThresh.ValueChanged += new System.EventHandler(this.numThresh_ValueChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// panel4
			// 
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Controls.Add(this.SaveDefault);
			this.panel4.Controls.Add(this.comboBox3);
			this.panel4.Controls.Add(this.numSpacer);
			this.panel4.Controls.Add(this.label2);
			this.panel4.Controls.Add(this.label5);
			this.panel4.Name = "panel4";
			// 
			// SaveDefault
			// 
			resources.ApplyResources(this.SaveDefault, "SaveDefault");
			this.SaveDefault.Name = "SaveDefault";
			this.SaveDefault.UseVisualStyleBackColor = true;
			this.SaveDefault.Click += new System.EventHandler(this.SaveDefault_Click);
			// 
			// comboBox3
			// 
			this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox3.FormattingEnabled = true;
			this.comboBox3.Items.AddRange(new object[] {
            resources.GetString("comboBox3.Items"),
            resources.GetString("comboBox3.Items1"),
            resources.GetString("comboBox3.Items2"),
            resources.GetString("comboBox3.Items3"),
            resources.GetString("comboBox3.Items4")});
			resources.ApplyResources(this.comboBox3, "comboBox3");
			this.comboBox3.Name = "comboBox3";
			// 
			// numSpacer
			// 
			resources.ApplyResources(this.numSpacer, "numSpacer");
			this.numSpacer.Name = "numSpacer";
			this.numSpacer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numSpacer.ValueChanged += new System.EventHandler(this.numSpacer_ValueChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// sp
			// 
			resources.ApplyResources(this.sp, "sp");
			this.sp.Name = "sp";
			// 
			// sp.Panel1
			// 
			this.sp.Panel1.Controls.Add(this.groupBox2);
			// 
			// sp.Panel2
			// 
			this.sp.Panel2.Controls.Add(this.groupBox1);
			// 
			// SharedSlicerPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.sp);
			this.Name = "SharedSlicerPanel";
			this.Load += new System.EventHandler(this.SharedSlicerPanel_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.OuterTable.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numThresh)).EndInit();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSpacer)).EndInit();
			this.sp.Panel1.ResumeLayout(false);
			this.sp.Panel1.PerformLayout();
			this.sp.Panel2.ResumeLayout(false);
			this.sp.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sp)).EndInit();
			this.sp.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public void setSlicerCount(int count)
		{
			this.slicerCount = count;
			

			//Make sure we have plenty of columns and rows to work with.
			for (int i = 0 ; i < 25 ; i++)
			{
				this.InnerTable.RowStyles.Add(new RowStyle());
				this.InnerTable.ColumnStyles.Add(new ColumnStyle());
			}
		}

		public int Threshold
		{
			get{ return (int)this.numThresh.Value;}
			set{ this.numThresh.Value=value; this.recalculateTable();}
		}

		public int Spacer
		{
			get{ return (int)this.numSpacer.Value;}
			set{ this.numSpacer.Value = value; }
		}

		public SlicerChunk.DimensionsLoc dimLoc
		{
			get{ return (SlicerChunk.DimensionsLoc)this.comboBox3.SelectedIndex;}
			set{this.comboBox3.SelectedIndex = (int) value;}
		}

		public bool orientation
		{
			get
			{
				if (this.comboBox4.SelectedIndex == 0)
					return false;
				else return true;
			}
			set
			{
				if (value)
					this.comboBox4.SelectedIndex = 1;
				else this.comboBox4.SelectedIndex = 0;
			}
		}
		public SharedSlicerPanel()
		{
			this.InitializeComponent();
		}
		
		public void setSlicerPanelFields(Book book, Cube sharedCube, Table sharedSlicerTable, SharedSlicer[] sDimensionTable)
		{
			this._book = book;
			this._sharedCube = sharedCube;
			this.preTableUpdated = false;
			this.userEditMode = false;
			this._sharedSlicerTable = sharedSlicerTable;
			if (sDimensionTable == null)
			{
				this.sharedSlicerTable = new SharedSlicer[0];
			}
			else
			{
				this.sharedSlicerTable = new SharedSlicer[sDimensionTable.Length];
				int counter = 0;
				SharedSlicer[] array = sDimensionTable;
				for (int i = 0 ; i < array.Length ; i++)
				{
					SharedSlicer dt = array[i];
					this.sharedSlicerTable[counter++] = dt;
				}
			}
		}

		private static bool tableIsASource(string tableName, View.View[] candidates)
		{
			bool isaSource = false;
			View.View[] array = candidates;
			for (int i = 0; i < array.Length; i++)
			{
				View.View v = array[i];
				if (v is Table)
				{
					Table t = (Table)v;
					if (t.getSharedSlicers() != null && t.getSharedSlicers().Length != 0)
					{
						SharedSlicer[] array2 = t.getSharedSlicers();
						for (int j = 0; j < array2.Length; j++)
						{
							SharedSlicer s = array2[j];
							if (s.sourceTableName.CompareTo(tableName) == 0)
							{
								return true;
							}
						}
					}
				}
			}
			return isaSource;
		}

		public void EnableSlicerLayout()
		{
			this.groupBox2.Visible = true;
			this.layoutenabled = true;
			this.recalculateTable();
		}

		public void EnableSharedSlicers()
		{
			this.groupBox1.Visible = true;
			if (!this.layoutenabled)
			{
				this.groupBox1.Top = 0;
				this.groupBox1.Height = 346;
			}
			else
			{
				this.groupBox2.Height = 186;
			}
			this.recalculateTable();
		}

		private static ArrayList processSharedTables(Table sharedTable, View.View[] candidates)
		{
			ArrayList al = new ArrayList();
			if (tableIsASource(sharedTable.name, candidates))
			{
				return al;
			}
			View.View[] array = candidates;
			for (int i = 0; i < array.Length; i++)
			{
				View.View v = array[i];
				if (v is Table)
				{
					Table t = (Table)v;
					if (t.name.CompareTo(sharedTable.name) != 0)
					{
						try
						{
							if (t.getSharedSlicers() != null && t.getSharedSlicers().Length != 0)
							{
								continue;
							}
							
							SharedSlicer[] matches = Table.buildSharedSlicers(sharedTable, t);
							if (matches != null)
							{
								SourceComboDetails tt2 = new SourceComboDetails(t.book.getUserTableName(t.name), t.name);
								al.Add(tt2);
							}
						}
						catch (Exception ex)
						{
							Global.TraceException(ex, "", Global.DebugMessageLevel.Error);
						}
					}
				}
			}
			return al;
		}

		private void dataFillPanel()
		{
			this.comboBox1.Items.Clear();
			if (this._book == null)
			{
				return;
			}
			List<int> lCubeids = this.getRelevantCubeIds();
			VCubeResponse[] responses = this._book.getVCubeResponses(lCubeids);

			ArrayList dimArray = new ArrayList();
			foreach (Hierarchy hh in this._sharedCube.hierarchies)
			{
				dimArray.Add(hh.dimensionTypeId);
			}

			Cube[] sharedDimensionCandidates = Query.getCompatibleCubesWithDimTypeAndHier(_book, _sharedCube, dimArray, responses, lCubeids.ToArray());

			if (sharedDimensionCandidates != null && sharedDimensionCandidates.Length != 0)
			{
				View.View[] views = this._book.views;
				ArrayList al = processSharedTables(this._sharedSlicerTable, views);
				foreach (SourceComboDetails ss in al)
				{
					this.comboBox1.Items.Add(ss);
				}
				if (this.comboBox1.Items.Count > 0)
				{
					this.comboBox1.SelectedIndex = 0;
				}
			}
		}

		private List<int> getRelevantCubeIds()
		{
			Dictionary<int, bool> dicCubeIds = new Dictionary<int, bool>();
			View.View[] views = this._book.views;
			for (int i = 0; i < views.Length; i++)
			{
				View.View v = views[i];
				if (v is Table)
				{
					//Get all the cubes in the workboook
					Cube c = ((Table)v).getQuery().cube;
					if (c != null)//may not be initialized yet
					{
						int id = c.Id;
						if (!dicCubeIds.ContainsKey(id))
						{
							dicCubeIds.Add(id, true);
						}
					}
				}
			}
			return dicCubeIds.Keys.ToList<int>();
		}

		private static bool anySharedTables(Book book, Table table)
		{
			bool anyTablesShared = false;
			if (book.views != null)
			{
				View.View[] views = book.views;
				anyTablesShared = processSharedTables(table, views).Count > 0;
			}
			return anyTablesShared;
		}

		public static bool isSharedSlicerSupported(bool budgetCreateMode, bool budgetEditMode, Book book, Table table)
		{
			bool flag = false;
			if (SharedSlicerPanel.anySharedTables(book, table))
			{
				flag = (budgetCreateMode || (!budgetCreateMode && !budgetEditMode && book.readOnly));
			}
			if (!flag)
			{
				flag = (budgetCreateMode || (!budgetCreateMode && !budgetEditMode && book.readOnly));
				if (flag)
				{
					flag = SharedSlicerPanel.tableIsASource(table.name, book.views);
				}
			}
			return flag;
		}
		private bool getCheckBoxValue(SharedSlicer[] sharedDimensionTable, string sourceTableName, string dimTypeCode)
		{
			bool returnCheck = false;
			if (this.sharedSlicerTable != null && this.sharedSlicerTable.Length != 0)
			{
				SharedSlicer[] array = this.sharedSlicerTable;
				for (int i = 0; i < array.Length; i++)
				{
					SharedSlicer ltSD = array[i];
					if (ltSD.sourceTableName.Equals(sourceTableName) && ltSD.dimTypeCode.CompareTo(dimTypeCode) == 0)
					{
						returnCheck = true;
						break;
					}
				}
			}
			return returnCheck;
		}

		public SharedSlicer[] removeLinkedRecord(SharedSlicer[] sourceSD, string sourceTableName, string dimTypeCode)
		{
			SharedSlicer[] resultSD = sourceSD;
			if (sourceSD != null)
			{
				bool bFound = false;
				SharedSlicer[] array = sourceSD;
				for (int i = 0; i < array.Length; i++)
				{
					SharedSlicer ltSD = array[i];
					if (ltSD.dimTypeCode.CompareTo(dimTypeCode) == 0 && ltSD.sourceTableName.CompareTo(sourceTableName) == 0)
					{
						bFound = true;
						break;
					}
				}
				if (bFound)
				{
					resultSD = new SharedSlicer[sourceSD.Length - 1];
					int counter = 0;
					SharedSlicer[] array2 = sourceSD;
					for (int j = 0; j < array2.Length; j++)
					{
						SharedSlicer ltSD = array2[j];
						bFound = false;
						if (ltSD.dimTypeCode.CompareTo(dimTypeCode) == 0 && ltSD.sourceTableName.CompareTo(sourceTableName) == 0)
						{
							bFound = true;
						}
						if (!bFound)
						{
							resultSD[counter++] = ltSD;
						}
					}
				}
			}
			return resultSD;
		}

		public SharedSlicer[] addOrUpdateLinkedRecord(SharedSlicer[] sourceSD, string sourceTableName, string dimTypeCode, string hierCode)
		{
			SharedSlicer[] resultSD = new SharedSlicer[0];
			if (sourceSD != null)
			{
				bool bFound = false;
				SharedSlicer[] array = sourceSD;
				for (int i = 0; i < array.Length; i++)
				{
					SharedSlicer ltSD = array[i];
					if (ltSD.dimTypeCode.CompareTo(dimTypeCode) == 0 && ltSD.hierarchyCode.CompareTo(hierCode) == 0 && ltSD.sourceTableName.CompareTo(sourceTableName) == 0)
					{
						bFound = true;
					}
				}
				if (!bFound)
				{
					resultSD = new SharedSlicer[sourceSD.Length + 1];
					int counter = 0;
					SharedSlicer[] array2 = sourceSD;
					for (int j = 0; j < array2.Length; j++)
					{
						SharedSlicer ltSD = array2[j];
						resultSD[counter++] = ltSD;
					}
					resultSD[counter] = new SharedSlicer(dimTypeCode, sourceTableName, hierCode);
				}
				else
				{
					resultSD = sourceSD;
				}
			}
			else
			{
				resultSD = new SharedSlicer[1];
				SharedSlicer ssd = new SharedSlicer(dimTypeCode, sourceTableName, hierCode);
				resultSD[0] = ssd;
			}
			return resultSD;
		}
		private void PopulateSharedSlicerView(Table sourceTable, SharedSlicer[] ltRec)
		{
			this.listView1.Items.Clear();
			SharedSlicer[] array = ltRec;
			for (int i = 0; i < array.Length; i++)
			{
				SharedSlicer ltSD = array[i];
				ListViewItem lvi = new ListViewItem();
				lvi.Checked = this.getCheckBoxValue(this.sharedSlicerTable, sourceTable.name, ltSD.dimTypeCode);
				Hierarchy hh = this._sharedCube.getHierarchyByDimensionType(ltSD.dimTypeCode);
				Hierarchy.DimensionDisplayMode mode = (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), this._sharedSlicerTable.dimDisplayMode);
				lvi.SubItems.Add(hh.getDimensionDisplayString(mode));
				lvi.SubItems.Add("");
				lvi.SubItems.Add(ltSD.dimTypeCode);
				lvi.SubItems.Add(ltSD.hierarchyCode);
				this.listView1.Items.Add(lvi);
			}
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			SourceComboDetails st = (SourceComboDetails)this.comboBox1.SelectedItem;
			View.View[] views = this._book.views;
			for (int i = 0; i < views.Length; i++)
			{
				View.View v = views[i];
				if (v is Table)
				{
					Table t2 = (Table)v;
					if (t2.name.Equals(st.getInternalName()))
					{
						SharedSlicer[] shared = Table.buildSharedSlicers(this._sharedSlicerTable, t2);
						if (shared != null)
						{
							this.PopulateSharedSlicerView(t2, shared);
						}
					}
				}
			}
		}

		private bool findOtherSharedSource(SharedSlicer[] ssInfo, string dimTypeCode, string hierCode, string tableNameToSkip, out string otherSourceTableName)
		{
			otherSourceTableName = "";
			bool bFound = false;
			SharedSlicer[] array = this.sharedSlicerTable;
			for (int i = 0; i < array.Length; i++)
			{
				SharedSlicer ts = array[i];
				if (ts.sourceTableName.CompareTo(tableNameToSkip) != 0 && ts.dimTypeCode.CompareTo(dimTypeCode) == 0 && ts.hierarchyCode.CompareTo(hierCode) == 0)
				{
					bFound = true;
					otherSourceTableName = ts.sourceTableName;
					break;
				}
			}
			return bFound;
		}

		private void listView1_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			ListViewItem item = this.listView1.Items[e.Index];
			if (this.userEditMode)
			{
				this.preTableUpdated = true;
			}
			SourceComboDetails st = (SourceComboDetails)this.comboBox1.SelectedItem;
			string dimTypeCode = item.SubItems[3].Text;
			string hierCode = item.SubItems[4].Text;
			if (e.NewValue == CheckState.Checked)
			{
				this.sharedSlicerTable = this.addOrUpdateLinkedRecord(this.sharedSlicerTable, st.getInternalName(), dimTypeCode, hierCode);
				item.SubItems[2].Text = st.ToString();
				string otherSourceTable = "";
				if (this.findOtherSharedSource(this.sharedSlicerTable, dimTypeCode, hierCode, st.getInternalName(), out otherSourceTable))
				{
					this.sharedSlicerTable = this.removeLinkedRecord(this.sharedSlicerTable, otherSourceTable, dimTypeCode);
					return;
				}
			}
			else
			{
				this.sharedSlicerTable = this.removeLinkedRecord(this.sharedSlicerTable, st.getInternalName(), dimTypeCode);
				item.SubItems[2].Text = "";
			}
		}

		private void SharedSlicerPanel_Load(object sender, EventArgs e)
		{
			if (this._sharedSlicerTable != null && this._book != null && SharedSlicerPanel.tableIsASource(this._sharedSlicerTable.name, this._book.views))
			{
				this.comboBox1.Visible = false;
				this.panel6.Hide();
				ResourceManager cultureResourceManager = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Dialogs.Translate", base.GetType().Assembly);
				this.listView1.Columns[2].Text = cultureResourceManager.GetString("FMSSharedListeningTable");
				this.listView1.Columns.RemoveAt(0);
				this.listView1.CheckBoxes = false;
				if (_book.views != null)
				{
					View.View[] views = this._book.views;
					for (int i = 0; i < views.Length; i++)
					{
						View.View v = views[i];
						if (v is Table)
						{
							Table t = (Table)v;
							if (!(t is SupplementalTable) && t.sharedSlicers != null)
							{
								SharedSlicer[] sharedSlicers = t.sharedSlicers;
								for (int j = 0; j < sharedSlicers.Length; j++)
								{
									SharedSlicer sdt = sharedSlicers[j];
									if (sdt.sourceTableName.CompareTo(this._sharedSlicerTable.name) == 0)
									{
										ListViewItem lvi = new ListViewItem();
										Hierarchy hh = this._sharedCube.getHierarchyByDimensionType(sdt.dimTypeCode);
										Hierarchy.DimensionDisplayMode mode = (Hierarchy.DimensionDisplayMode)Enum.Parse(typeof(Hierarchy.DimensionDisplayMode), this._sharedSlicerTable.dimDisplayMode);
										lvi.Text = hh.getDimensionDisplayString(mode);
										lvi.SubItems.Add(t.book.getUserTableName(t.name));
										lvi.SubItems.Add(sdt.dimTypeCode);
										lvi.SubItems.Add(sdt.hierarchyCode);
										this.listView1.Items.Add(lvi);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				this.dataFillPanel();
			}
			this.userEditMode = true;
		}
		private void numSpacer_ValueChanged(object sender, EventArgs e)
		{
			this.numSpacer.Value = (int)this.numSpacer.Value;
		}

		private void numThresh_ValueChanged(object sender, EventArgs e)
		{
			this.numThresh.Value = (int)this.numThresh.Value;
			if (this.numThresh.Value < 0m)
			{
				this.numThresh.Value = 0m;
			}
			else
			{
				if (this.numThresh.Value > 25m)
				{
					this.numThresh.Value = 25m;
				}
			}
			this.recalculateTable();
		}

		private void recalculateTable()
		{
			if (this.slicerCount > 0)
			{
				if (this.numThresh.Value == 0m)
				{
					if (this.comboBox4.SelectedIndex == 1)
					{
						this.InnerTable.ColumnCount = this.slicerCount;
						this.InnerTable.RowCount = 1;
					}
					else
					{
						this.InnerTable.RowCount = this.slicerCount;
						this.InnerTable.ColumnCount = 1;
					}
				}
				else
				{
					if (this.comboBox4.SelectedIndex == 1)
					{
						this.InnerTable.ColumnCount = (int)Math.Min(this.numThresh.Value, (decimal)this.slicerCount);
						this.InnerTable.RowCount = (int)Math.Ceiling((double)this.slicerCount / (double)this.InnerTable.ColumnCount);
					}
					else
					{
						this.InnerTable.RowCount = (int)Math.Min(this.numThresh.Value, (decimal)this.slicerCount);
						this.InnerTable.ColumnCount = (int)Math.Ceiling((double)this.slicerCount / (double)this.InnerTable.RowCount);
					}
				}
				this.OuterTable.Height = Math.Min(this.panel3.Height / 25, this.InnerTable.RowCount) * 25;
				this.OuterTable.Width = Math.Min(this.panel3.Width / 100, this.InnerTable.ColumnCount) * 100;
				for (int i = 0; i < 25; i++)
				{
					this.InnerTable.RowStyles[i].SizeType = SizeType.Percent;
					this.InnerTable.RowStyles[i].Height = (float)(this.InnerTable.Height / this.InnerTable.RowCount);
					this.InnerTable.ColumnStyles[i].SizeType = SizeType.Percent;
					this.InnerTable.ColumnStyles[i].Width = (float)(this.InnerTable.Width / this.InnerTable.ColumnCount);
				}
			}
			this.OuterTable.Top = (this.panel3.Height - this.OuterTable.Height) / 2;
			this.OuterTable.Left = (this.panel3.Width - this.OuterTable.Width) / 2;
		}

		private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.recalculateTable();
		}

		private void SaveDefault_Click(object sender, EventArgs e)
		{
			FMSRegistryAccess.setValue("SlicerDimensionLoc", Enum.GetName(typeof(SlicerChunk.DimensionsLoc), this.dimLoc));
			FMSRegistryAccess.setValue("SlicerHorizontal", Convert.ToInt32(orientation));
			FMSRegistryAccess.setValue("SlicerSpacer", (int)numSpacer.Value);
			FMSRegistryAccess.setValue("SlicerWrapThreshold", (int)numThresh.Value);
		}
	}
}
