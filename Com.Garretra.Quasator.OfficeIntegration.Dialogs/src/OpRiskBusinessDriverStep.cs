/*
 * Lets the user pick the members for one combination of three prompts in the wizard: one account
 * member, one analysis member and a bounded number of time members. The user moves members from
 * three available-member trees into three lists, either with the Add and Remove buttons or by
 * drag-and-drop. On its first show, ShowStep loads the trees from the wizard's query, puts saved
 * prompt values back into the lists and adds the next wizard step. Every later show only refreshes
 * the navigation buttons. Each move recomputes Next and Finish through enableNext and
 * validateResults; for output combinations that check also tests writeability and locked time
 * periods. OnNext and OnBack write the list contents back into the prompts, and the static
 * validateCombos checks saved prompt values again without using the controls.
 */
using AppMessageBox = GARRETRA.FM.Common.AppMessageBox;
namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Drawing;
	using System.Resources;
	using com.garretra.prompts.definitions;
	using Com.Garretra.Quasator.OfficeIntegration.Model;
	using Com.Garretra.Quasator.OfficeIntegration.View;
	using TreeViewMS;

	/// <summary>
	/// Summary description for QUASATORDlgOpRiskBusinessDriverStep.
	/// </summary>
	public class OpRiskBusinessDriverStep : QUASATORWizards.BaseStep, FindSourceInterface
	{
		/// <summary>
		/// Records which of the three available trees last took focus, so goToMember knows which
		/// tree the Find dialog should search. As a field it starts at acct, the first value,
		/// before any tree has been focused.
		/// </summary>
		private enum LastTVFocus
		{
			acct,
			analysis,
			time
		}

		/// <summary>
		/// Resource manager for message text, taken from the wizard's shared ResMgr in the
		/// constructor and used for the error boxes.
		/// </summary>
		private ResourceManager _rmT;
		/// <summary>
		/// Filled from the wizard on the first ShowStep; getMemberDisplayString returns an empty
		/// string while this is still null.
		/// </summary>
		private Table _table;                        
		private Query _query;
		/// <summary>
		/// Set to one of the wizard's default hierarchies by initMembers and _tvAvail_AfterSelect.
		/// ShowStep treats any non-null value as "already initialized", and its catch block resets
		/// it to null so the next show runs the setup again.
		/// </summary>
		private HierarchyTreeMember _htm;
		
		/// <summary>
		/// The most recently opened Find dialog, kept so closeFindDialog can close it before the
		/// step is left.
		/// </summary>
		private FindDialog _fDlg;
        /// <summary>
        /// The three prompts of this combination from OrpManager.getCombination. Index 0 is
        /// account, 1 is analysis and 2 is time; the three fields below hold the same objects.
        /// </summary>
        private OpRiskPrompt[] _orPrompts;
		/// <summary>
		/// The combination number given to the constructor. It is used in the titles and to build
		/// the names of the previous and next steps; combination 1 follows the stored-process step.
		/// </summary>
		private int _curIdx;		
		/// <summary>
		/// Set on each ShowStep; when true, validateResults goes past the count checks into the
		/// writeability and locked-period checks.
		/// </summary>
		private bool _isOutputCombo;	

		private OpRiskPrompt _orpAccount;
		private OpRiskPrompt _orpAnalysis;
		private OpRiskPrompt _orpTime;

		/// <summary>
		/// Bounds on the number of time members, read from the time prompt definition; both are 1
		/// when the definition is not selectable. _maxValTime is also the limit treeViewAfterSelect
		/// applies to every tree, and it stays 0 until ShowStep sets it.
		/// </summary>
		private int _maxValTime;
		private int _minValTime;
		/// <summary>
		/// Member code to tree node for each available tree, rebuilt by initMembers.
		/// findTreeNodeMember uses these maps to find the node of a list item from its Tag.
		/// </summary>
		private Dictionary<string, MemberTreeNode> _treeDictAcct = new Dictionary<string, MemberTreeNode>();
		private Dictionary<string, MemberTreeNode> _treeDictAnal = new Dictionary<string, MemberTreeNode>();
		private Dictionary<string, MemberTreeNode> _treeDictTime = new Dictionary<string, MemberTreeNode>();

		private LastTVFocus _lastTVFocus;
		/// <summary>
		/// Set when the wizard reports that output is ready during ShowStep; only then does
		/// enableNext manage the Finish button for the return from the BySlicer step.
		/// </summary>
		private bool isReadyForFinish;

		/// <summary>
		/// The six Add and Remove buttons; the focus handlers disable every button in this group
		/// except the one that fits the focused control.
		/// </summary>
		private List<Button> _btGroup = new List<Button>();
		/// <summary>
		/// Re-entry guard for listView_DragOver; it is set during the call and reset in finally.
		/// </summary>
		private bool bDragOverBusy = false;

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button _btTimeVarsAdd;
		private System.Windows.Forms.Button _btAnalVarsAdd;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Button _btAcctVarsAdd;
		private System.Windows.Forms.ListView lvTimeVars;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button _btAnalVarsRemove;
		private System.Windows.Forms.Button _btTimeVarsRemove;
		private System.Windows.Forms.Button _btAcctVarsRemove;
		private System.Windows.Forms.Label lblAnal;
		private System.Windows.Forms.Label lblSelectedAnal;
		private System.Windows.Forms.Label lblSelectedTime;
		private System.Windows.Forms.Label lblSelectedAcct;
		private System.Windows.Forms.Panel panel4;
		private TreeViewMS _tvAvailTime;
		private System.Windows.Forms.Label lblAvailTime;
		private TreeViewMS _tvAvailAnal;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ListView lvAnalVars;
		private System.Windows.Forms.ColumnHeader chDimensionRow;
		private System.Windows.Forms.Label lblAvailAnal;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.ListView lvAcctVars;
		private System.Windows.Forms.ColumnHeader chColumns;
		private System.Windows.Forms.Label lblAcct;
		private System.Windows.Forms.Panel panel5;
		private TreeViewMS _tvAvailAcct;
		private System.Windows.Forms.Label lblAvailAcct;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The constructor creates the controls, wires every handler and stores the combination
		/// number. No prompt or query data is read here; that waits for ShowStep, when Wizard is
		/// available.
		/// </summary>
		public OpRiskBusinessDriverStep(int comboStepNumber)
		{
			// Double buffering is set before the controls are created, which keeps the tree and
			// list repaints from flickering.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();

			// The designer sets Sorted to true. Turning it off after InitializeComponent keeps the
			// order in which getMembersAsTree adds the member nodes.
			_tvAvailAcct.Sorted = false;
			_tvAvailAnal.Sorted = false;
			_tvAvailTime.Sorted = false;

			_rmT = QUASATORWizards.DemoWizard.ResMgr;
			helpDisplayTopic = Constants.HelpTopic_WizWizCustomAnalyticsBusinessDriver;

			// ShowStep and ValidateStep are BaseStep events; they run each time the wizard shows
			// this step and when it validates the step before moving on.
			ShowStep += new EventHandler(OpRiskBusinessDriverStep_ShowStep);
			ValidateStep += new CancelEventHandler(OpRiskBusinessDriverStep_ValidateStep);
			_btAcctVarsAdd.Click += new System.EventHandler(_btAcctVarsAdd_Click);
			_btAcctVarsRemove.Click += new System.EventHandler(_btAcctVarsRemove_Click);
			_btAnalVarsAdd.Click += new System.EventHandler(_btAnalVarsAdd_Click);
			_btAnalVarsRemove.Click += new System.EventHandler(_btAnalVarsRemove_Click);
			_btTimeVarsAdd.Click += new System.EventHandler(_btTimeVarsAdd_Click);
			_btTimeVarsRemove.Click += new System.EventHandler(_btTimeVarsRemove_Click);

			_tvAvailAcct.AfterSelect += new TreeViewEventHandler(_tvAvail_AfterSelect);
			_tvAvailAnal.AfterSelect += new TreeViewEventHandler(_tvAvail_AfterSelect);
			_tvAvailTime.AfterSelect += new TreeViewEventHandler(_tvAvail_AfterSelect);
			_tvAvailAcct.GotFocus += new System.EventHandler(_tvAvail_GotFocus);
			_tvAvailAnal.GotFocus += new System.EventHandler(_tvAvail_GotFocus);
			_tvAvailTime.GotFocus += new System.EventHandler(_tvAvail_GotFocus);

			lvAcctVars.GotFocus += new System.EventHandler(lvVars_GotFocus);
			lvAnalVars.GotFocus += new System.EventHandler(lvVars_GotFocus);
			lvTimeVars.GotFocus += new System.EventHandler(lvVars_GotFocus);

			_tvAvailAcct.LostFocus += new EventHandler(_tvLostFocus);
			_tvAvailAnal.LostFocus += new EventHandler(_tvLostFocus);
			_tvAvailTime.LostFocus += new EventHandler(_tvLostFocus);

			lvAcctVars.SelectedIndexChanged += new System.EventHandler(lvAcctVars_SelectedIndexChanged);
			lvAnalVars.SelectedIndexChanged += new System.EventHandler(lvAnalVars_SelectedIndexChanged);
			lvTimeVars.SelectedIndexChanged += new System.EventHandler(lvTimeVars_SelectedIndexChanged);
			
			// Each button in this group belongs to exactly one tree-and-list pair; the focus
			// handlers compare against these references.
			_btGroup.Add(_btAcctVarsAdd);
			_btGroup.Add(_btAcctVarsRemove);
			_btGroup.Add(_btAnalVarsAdd);
			_btGroup.Add(_btAnalVarsRemove);
			_btGroup.Add(_btTimeVarsAdd);
			_btGroup.Add(_btTimeVarsRemove);

			this.btnFind.Click += new System.EventHandler(btnFind_Click);

			_curIdx = comboStepNumber;

			// Drag-and-drop is wired last, after all controls exist and the focus and selection
			// handlers are attached.
			InitDragDrop();
		}

		private void _tvLostFocus(Object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Opens a modeless Find dialog that calls goToMember on this step. Adding it as an owned
		/// form of the top-level form keeps it above the wizard window.
		/// </summary>
		private void btnFind_Click(Object sender, System.EventArgs e)
		{
			FindDialog findDlg = new FindDialog(this);

			Control ctrlParent = this.TopLevelControl;
			if (ctrlParent is Form)
				((Form)(ctrlParent)).AddOwnedForm(findDlg);

			_fDlg = findDlg;

			findDlg.Show();
		}

		/// <summary>
		/// Searches the tree that last had focus for a member. FindHelper does the matching with
		/// the whole-word and case options; the result is whether it found the member.
		/// </summary>
		public bool goToMember(string member, bool matchWholeWord, bool ignoreCase)
		{
			TreeView curTV;
			if (_lastTVFocus == LastTVFocus.acct)
			{
				curTV = _tvAvailAcct;
			}
			else if (_lastTVFocus == LastTVFocus.analysis)
			{
				curTV = _tvAvailAnal;
			}
			else if (_lastTVFocus == LastTVFocus.time)
			{
				curTV = _tvAvailTime;
			}
			else
			{
				return false;
			}

			return Helper.FindHelper.goToMember(curTV, member, matchWholeWord, ignoreCase, false, null);
		}

		// close FindDialog that may be open (really must close because FindDialog 
		// is in control of the tree and will try to do stuff later)
		public void closeFindDialog()
		{
			if (_fDlg != null)
				_fDlg.Close();
		}

		/// <summary>
		/// When a list gets focus, every button except that list's Remove button is disabled. The
		/// Remove button keeps its state, which the list's SelectedIndexChanged handler sets from
		/// the selection.
		/// </summary>
		private void lvVars_GotFocus(Object sender, System.EventArgs e)
		{
			ListView lvSender = (ListView)sender;

			Button btDeSelect;
			if (lvSender == lvAcctVars)
			{
				btDeSelect = _btAcctVarsRemove;
			}
			else if (lvSender == lvAnalVars)
			{
				btDeSelect = _btAnalVarsRemove;
			}
			else if (lvSender == lvTimeVars)
			{
				btDeSelect = _btTimeVarsRemove;
			}
			else
			{
				return;
			}

			foreach (Button bt in _btGroup)
			{
				if (bt != btDeSelect)
					bt.Enabled = false;
			}
		}

		/// <summary>
		/// Moving focus into a tree clears the selections of all three lists and of the other two
		/// trees, so a button click or a drop acts on one pair only.
		/// </summary>
		private void _tvAvail_GotFocus(Object sender, System.EventArgs e)
		{
			TreeView tvSender = (TreeView)sender;

			try
			{
				// The SelectedIndexChanged handlers are detached while the selections are cleared,
				// so the clearing does not toggle Remove buttons or clear other lists in turn. The
				// finally block attaches them again even after an early return or an exception.
				lvAcctVars.SelectedIndexChanged -= new System.EventHandler(lvAcctVars_SelectedIndexChanged);
				lvAnalVars.SelectedIndexChanged -= new System.EventHandler(lvAnalVars_SelectedIndexChanged);
				lvTimeVars.SelectedIndexChanged -= new System.EventHandler(lvTimeVars_SelectedIndexChanged);

				lvAcctVars.SelectedItems.Clear();
				lvAnalVars.SelectedItems.Clear();
				lvTimeVars.SelectedItems.Clear();

				Button btEnable;
				if (tvSender == _tvAvailAcct)
				{
					btEnable = _btAcctVarsAdd;
					_tvAvailAnal.SelectedNodes.Clear();
					_tvAvailTime.SelectedNodes.Clear();
					// Add is enabled only while the paired list has room: the account and analysis
					// lists hold one member, the time list up to _maxValTime (with a limit of 3
					// and 2 items, Add is enabled). A full list leaves Add in its previous state,
					// because btEnable is skipped by the disable loop below.
					if (lvAcctVars.Items.Count < 1)
					{
						btEnable.Enabled = true;
					}
					// Records this tree for goToMember.
					_lastTVFocus = LastTVFocus.acct;
				}
				else if (tvSender == _tvAvailAnal)
				{
					btEnable = _btAnalVarsAdd;
					_tvAvailAcct.SelectedNodes.Clear();
					_tvAvailTime.SelectedNodes.Clear();
					if (lvAnalVars.Items.Count < 1)
					{
						btEnable.Enabled = true;
					}
					_lastTVFocus = LastTVFocus.analysis;
				}
				else if (tvSender == _tvAvailTime)
				{
					btEnable = _btTimeVarsAdd;
					_tvAvailAnal.SelectedNodes.Clear();
					_tvAvailAcct.SelectedNodes.Clear();
					if (lvTimeVars.Items.Count < _maxValTime)
					{
						btEnable.Enabled = true;
					}
					_lastTVFocus = LastTVFocus.time;
				}
				else
				{
					return;
				}

				foreach (Button bt in _btGroup)
				{
					if (bt != btEnable)
						bt.Enabled = false;
				}
			}
			catch
			{
			}
			finally
			{
				lvAcctVars.SelectedIndexChanged += new System.EventHandler(lvAcctVars_SelectedIndexChanged);
				lvAnalVars.SelectedIndexChanged += new System.EventHandler(lvAnalVars_SelectedIndexChanged);
				lvTimeVars.SelectedIndexChanged += new System.EventHandler(lvTimeVars_SelectedIndexChanged);
			}
        }

		/// <summary>
		/// Remove follows the selection of the time list. Selecting here clears the other two
		/// lists, so only one list ever has a selection.
		/// </summary>
		private void lvTimeVars_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			if (lvTimeVars.SelectedItems.Count <= 0)
			{
				_btTimeVarsRemove.Enabled = false;
				return;
			}
			else
			{
				_btTimeVarsRemove.Enabled = true;
				lvAcctVars.SelectedItems.Clear();
				lvAnalVars.SelectedItems.Clear();
			}
			return;
		}

		/// <summary>
		/// Same rule as the time list: Remove follows the selection, and the other lists are
		/// cleared.
		/// </summary>
		private void lvAnalVars_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			if (lvAnalVars.SelectedItems.Count <= 0)
			{
				_btAnalVarsRemove.Enabled = false;
				return;
			}
			else
			{
				_btAnalVarsRemove.Enabled = true;
				lvAcctVars.SelectedItems.Clear();
				lvTimeVars.SelectedItems.Clear();
			}
			return;
		}

		 /// <summary>
		 /// Same rule for the account list.
		 /// </summary>
		 private void lvAcctVars_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			if (lvAcctVars.SelectedItems.Count <= 0)
			{
				_btAcctVarsRemove.Enabled = false;
				return;
			}
			else
			{
				_btAcctVarsRemove.Enabled = true;
				lvTimeVars.SelectedItems.Clear();
				lvAnalVars.SelectedItems.Clear();
			}
			return;
		}


		/// <summary>
		/// The same three handlers serve all six controls. Each handler tells trees from lists by
		/// the type of the sender, and tells the origin of a drag by the source stored in the
		/// transfer object.
		/// </summary>
		private void InitDragDrop()
		{
			// Wire drag-and-drop event handlers for the left TreeView
			_tvAvailAcct.DragDrop += new DragEventHandler(listView_DragDrop);
			_tvAvailAcct.DragEnter += new DragEventHandler(listView_DragEnter);
			_tvAvailAcct.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);

			_tvAvailAnal.DragDrop += new DragEventHandler(listView_DragDrop);
			_tvAvailAnal.DragEnter += new DragEventHandler(listView_DragEnter);
			_tvAvailAnal.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);

			_tvAvailTime.DragDrop += new DragEventHandler(listView_DragDrop);
			_tvAvailTime.DragEnter += new DragEventHandler(listView_DragEnter);
			_tvAvailTime.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);

			// Wire drag-and-drop event handlers for the right ListView
			lvAcctVars.DragDrop += new DragEventHandler(listView_DragDrop);
			lvAcctVars.DragEnter += new DragEventHandler(listView_DragEnter);
			lvAcctVars.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);

			lvAnalVars.DragDrop += new DragEventHandler(listView_DragDrop);
			lvAnalVars.DragEnter += new DragEventHandler(listView_DragEnter);
			lvAnalVars.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);

			lvTimeVars.DragDrop += new DragEventHandler(listView_DragDrop);
			lvTimeVars.DragEnter += new DragEventHandler(listView_DragEnter);
			lvTimeVars.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);
		}

		/// <summary>
		/// Handles a drop. A tree accepts items only from its paired list and moves that list's
		/// selected items back. A list accepts nodes only from its paired tree and inserts that
		/// tree's selected nodes. Drops between unpaired controls do nothing.
		/// </summary>
		private void listView_DragDrop(Object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The payload is the ListViewTransferObject built in listView_ItemDrag; its source is
			// the control where the drag began.
			ListViewTransferObject aObj = (ListViewTransferObject) e.Data.GetData(typeof(ListViewTransferObject));

			// DragEventArgs X and Y are screen coordinates, so they are converted before the hit
			// test on the list.
			Point dropPoint = ((Control)sender).PointToClient( new Point(e.X, e.Y) );

			if (sender is TreeViewMS)
			{
				if (aObj.source is ListView)
				{
					ListView lvSender = (ListView)aObj.source;
					if (((TreeView)sender) == _tvAvailAcct)
					{
						if (lvSender != lvAcctVars)
							return;
					}
					else if (((TreeView)sender) == _tvAvailAnal)
					{
						if (lvSender != lvAnalVars)
							return;
					}
					else if (((TreeView)sender) == _tvAvailTime)
					{
						if (lvSender != lvTimeVars)
							return;
					}

					// This acts on the list's current selection, not on the item carried in the
					// payload.
					moveListItemsToAvailTree(lvSender, (TreeView)sender);
				}
				return;
			}
			else if (sender is ListView)
			{
				// Casting sender object as "ListView" type for manipulation; note that because this 
				// code is part of the generic handler listView_DragDrop, previous code ensures we 
				// have a valid ListView object
				ListView listSender = (ListView) sender;

				ListViewItem handlePosition = ((ListView)sender).GetItemAt( dropPoint.X, dropPoint.Y);

				int nInsertIndex;
				// The insert index is the item under the cursor, or the last index when the drop
				// lands on empty space. For example, a drop below three items gives index 2, which
				// places the new item before the former last item; an empty list gives 0.
				if (handlePosition == null)
				{
					if (((ListView)sender).Items.Count == 0)
						nInsertIndex = 0;
					else
						nInsertIndex = ((ListView)sender).Items.Count - 1;
				}
				else
					nInsertIndex = handlePosition.Index;

				if (aObj.source is TreeViewMS)
				{
					TreeView tvSender = (TreeView)aObj.source;
					if (listSender == lvAcctVars)
					{
						if (tvSender != _tvAvailAcct)
							return;
					}
					else if (listSender == lvAnalVars)
					{
						if (tvSender != _tvAvailAnal)
							return;
					}
					else if (listSender == lvTimeVars)
					{
						if (tvSender != _tvAvailTime)
							return;
					}

					// This inserts the source tree's SelectedNodes, which listView_ItemDrag has
					// already set to the dragged node if it was not selected.
					moveAvailTreeItemToList((TreeViewMS)aObj.source, listSender, nInsertIndex);
				}
			}
		}

		/// <summary>
		/// Decides the drop effect shown while dragging. Data of any other type is refused. A drag
		/// from a tree into a tree is refused, a drag from a list onto a tree shows Move, and a
		/// drag from a tree into a list shows Move.
		/// </summary>
		private void listView_DragEnter(Object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Default the DragEventArgs.Effect property to "none", as no drag effect is 
			// yet defined
			e.Effect = DragDropEffects.None;

			try
			{

				if (!(e.Data.GetDataPresent(typeof(ListViewTransferObject))))
				{
					// If the data has no relationship with our control, it is not 
					// appropriate for a drag-and-drop operation, so exit the method 
					return; 
				}

				ListViewTransferObject aObj = (ListViewTransferObject)e.Data.GetData(typeof(ListViewTransferObject));
				if (sender is TreeViewMS)
				{
					if (aObj.source is TreeViewMS)
					{
						// Dragging into available tree - nothing is allowed
						return;
					}
					else
					{
						// Allow dragging into tree from a list
						e.Effect = DragDropEffects.Move;
						return;
					}
				}
				else
				{
					// Drag into list
					if (aObj.source is TreeViewMS)
					{
						// Drop allowed since this is an incoming drag from the tree
						e.Effect = DragDropEffects.Move;

						TreeView tvOrigin = (TreeView)aObj.source;
						ListView lvDest = (ListView)sender;

						if (lvDest == lvAcctVars)
						{
							if (tvOrigin != _tvAvailAcct)
								return;
						}
						else if (lvDest == lvAnalVars)
						{
							if (tvOrigin != _tvAvailAnal)
								return;
						}
						else if (lvDest == lvTimeVars)
						{
							if (tvOrigin != _tvAvailTime)
								return;
						}

						// Each selected node is compared by display text with the items already in
						// the target list.
						foreach (TreeNode tn in ((TreeViewMS)aObj.source).SelectedNodes)
						{
							// If the item already exists in the destination list, return
							if (checkIfPresent(tn.Text, lvDest))
							{
								return;
							}
						}
					}
					else
					{
					// It can only be a dragdrop between available tree and chosen list.  Hence 
					// set the drag-and-drop effects to "none", as the code does not allow 
					// other drag-n-drops to happen.
						e.Effect = DragDropEffects.None;
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are traced at Dev level; the effect stays None unless it was set to
				// Move before the failure.
				Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Dev);
			}
		}

		/// <summary>
		/// Starts a drag. If the dragged node is not part of the tree's multi-selection, it becomes
		/// the only selected node, so the drop moves what the user actually grabbed.
		/// </summary>
		private void listView_ItemDrag(Object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			Object item = null;
			item = e.Item;

			if (sender == _tvAvailAcct)
			{
				if (!_tvAvailAcct.SelectedNodes.Contains(e.Item))
				{
					_tvAvailAcct.SelectedNode = (TreeNode) e.Item;
				}
				// The account and analysis lists take a single member, so a drag with several
				// nodes selected in those trees never starts. The time tree has no such check.
				if (_tvAvailAcct.SelectedNodes.Count > 1)
					return;
			}
			else if (sender == _tvAvailAnal)
			{
				if (!_tvAvailAnal.SelectedNodes.Contains(e.Item))
				{
					_tvAvailAnal.SelectedNode = (TreeNode) e.Item;
				}
				if (_tvAvailAnal.SelectedNodes.Count > 1)
					return;
			}
			else if (sender == _tvAvailTime)
			{
				if (!_tvAvailTime.SelectedNodes.Contains(e.Item))
				{
					_tvAvailTime.SelectedNode = (TreeNode) e.Item;
				}
			}

			// List items are passed through unchanged. DoDragDrop is called on this step, and the
			// sender is stored as the source for the drop handlers.
			if (item != null)
			{
				DoDragDrop(new ListViewTransferObject(item, sender), DragDropEffects.Move);	
			}
		}

		/// <summary>
		/// Scrolls the list item under the cursor into view while a drag passes over it.
		/// bDragOverBusy keeps a second call from running while one is in progress.
		/// </summary>
		private void listView_DragOver(Object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (bDragOverBusy) return;

			ListView lvSender = (ListView) sender;
			try
			{
				bDragOverBusy = true;

				Point dropPoint = lvSender.PointToClient( new Point(e.X, e.Y) );
				ListViewItem handlePosition = lvSender.GetItemAt( dropPoint.X, dropPoint.Y);
				if (handlePosition != null)
				{
					handlePosition.EnsureVisible();
				}
			}
			finally
			{
				bDragOverBusy = false;
			}
		}

		/// <summary>
		/// Compares display Text, not the member code in Tag, and returns true at the first item
		/// that matches.
		/// </summary>
		private bool checkIfPresent(string s, ListView lvDest)
		{
			ListView lv = null;
			lv = lvDest;
			for (int i=0; i < lv.Items.Count; i++)
			{
				if (lv.Items[i].Text == s)
				{
					return true;
				}
			}

			for (int i=0; i < lvDest.Items.Count; i++)
			{
				if (lvDest.Items[i].Text == s)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Maps the tree to its list and buttons, and points _htm at the matching default hierarchy
		/// of the wizard, before the shared logic updates the buttons.
		/// </summary>
		private void _tvAvail_AfterSelect(Object sender, TreeViewEventArgs e)
		{
			TreeView curTV;
			ListView curLV;
			Button btAdd, btRemove;
			if (((TreeView)sender) == _tvAvailAcct)
			{
				curTV = (TreeView)sender;
				curLV = lvAcctVars;
				btAdd = _btAcctVarsAdd;
				btRemove = _btAcctVarsRemove;
				_htm = ((OpRiskWizard)Wizard).defaultHierDict["ACCOUNT"];
			}
			else if (((TreeView)sender) == _tvAvailAnal)
			{
				curTV = (TreeView)sender;
				curLV = lvAnalVars;
				btAdd = _btAnalVarsAdd;
				btRemove = _btAnalVarsRemove;
				_htm = ((OpRiskWizard)Wizard).defaultHierDict["ANALYSIS"];
			}
			else if (((TreeView)sender) == _tvAvailTime)
			{
				curTV = (TreeView)sender;
				curLV = lvTimeVars;
				btAdd = _btTimeVarsAdd;
				btRemove = _btTimeVarsRemove;
				_htm = ((OpRiskWizard)Wizard).defaultHierDict["TIME"];
			}
			else
			{
				return;
			}

			treeViewAfterSelect(curTV, curLV, btAdd, btRemove);
		}

		/// <summary>
		/// With no selected node, both buttons are disabled. Otherwise Add is enabled only while
		/// the selected count plus the list count stays within _maxValTime. With a limit of 4, 3
		/// items and 2 selected nodes give 5, so Add is disabled; with a limit of 1, an empty list
		/// and 1 selected node give 1, so Add is enabled.
		/// </summary>
		private void treeViewAfterSelect(TreeView tv, ListView lv, Button btAdd, Button btRemove)
		{
			
			if (tv.SelectedNode == null)
			{
				btAdd.Enabled = false;
				btRemove.Enabled = false;
				return;
			}

			if (tv is TreeViewMS)
			{
				int iCount = 0;
				if (lv.Items != null)
				{
					iCount = lv.Items.Count;
				}

				if (((TreeViewMS)tv).SelectedNodes.Count + iCount > _maxValTime)
				{
					btAdd.Enabled = false;
					return;
				}
				else
				{
					btAdd.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Moves the account list's selected items back to the account tree. This call does the
		/// move for each of the three Remove buttons.
		/// </summary>
		private void _btAcctVarsRemove_Click(Object sender, System.EventArgs e)
		{
			if (lvAcctVars.SelectedItems == null)
			{
				AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
				return;
			}
			moveListItemsToAvailTree(lvAcctVars, _tvAvailAcct);
		}

		/// <summary>
		/// Adds the selected account node at the end of the list; the move method enforces the
		/// single-member rule.
		/// </summary>
		private void _btAcctVarsAdd_Click(Object sender, System.EventArgs e)
		{
			if (_tvAvailAcct.SelectedNode == null)
			{
				AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
				return;
			}
			moveAvailTreeItemToList(_tvAvailAcct, lvAcctVars, lvAcctVars.Items.Count);
		}

		/// <summary>
		/// Same as the account Remove button, for the analysis pair.
		/// </summary>
		private void _btAnalVarsRemove_Click(Object sender, System.EventArgs e)
		{
			if (lvAnalVars.SelectedItems == null)
			{
				AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
				return;
			}
			moveListItemsToAvailTree(lvAnalVars, _tvAvailAnal);
		}

		/// <summary>
		/// Same as the account Add button, for the analysis pair.
		/// </summary>
		private void _btAnalVarsAdd_Click(Object sender, System.EventArgs e)
		{
			if (_tvAvailAnal.SelectedNode == null)
			{
				AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
				return;
			}
			moveAvailTreeItemToList(_tvAvailAnal, lvAnalVars, lvAnalVars.Items.Count);
		}

		/// <summary>
		/// Same as the account Remove button, for the time pair.
		/// </summary>
		private void _btTimeVarsRemove_Click(Object sender, System.EventArgs e)
		{
			if (lvTimeVars.SelectedItems == null)
			{
				AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
				return;
			}
			moveListItemsToAvailTree(lvTimeVars, _tvAvailTime);
		}

		/// <summary>
		/// Adds the selected time nodes at the end of the time list, up to _maxValTime.
		/// </summary>
		private void _btTimeVarsAdd_Click(Object sender, System.EventArgs e)
		{
			if (_tvAvailTime.SelectedNode == null)
			{
				AppMessageBox.Show(_rmT.GetString("FMSTCErrorNoSelection"));
				return;
			}

			moveAvailTreeItemToList(_tvAvailTime, lvTimeVars, lvTimeVars.Items.Count);
		}

		/// <summary>
		/// Moves the tree's selected nodes into the list at nInsertIndex and shows each moved node
		/// in italics. A request that breaks a rule is dropped silently. checkNext set to false
		/// skips the Next and Finish update; initMembers uses this while it restores saved values.
		/// </summary>
		public void moveAvailTreeItemToList(TreeViewMS tvMS, ListView lvDest, int nInsertIndex, bool checkNext=true)
		{
			try
			{
				// The account and analysis lists accept a member only when they are empty and
				// exactly one node is selected.
				if (lvDest != lvTimeVars)
				{
					// If the destination list already contains elements
					if (lvDest.Items.Count > 0)
					{ 
						// Don't allow the move
						return;
					}
					if (tvMS.SelectedNodes.Count > 1)
					{
						return;
					}
				}
				else
				{
					// Time list may contain multiple values
					if (lvDest.Items.Count + tvMS.SelectedNodes.Count > _maxValTime)
					{
						return;
					}
				}

				// Converting TreeNode into ListViewItem for insertion into the ListView control.  Create a shallow copy
				if (tvMS.SelectedNodes.Count-1 >= 0)
				{
					// Move the selected items to the destination list in reverse order.
					for (int i=tvMS.SelectedNodes.Count-1; i >= 0 ; i--)
					{
						MemberTreeNode tn = (MemberTreeNode) tvMS.SelectedNodes[i];

						// Later code reads each list item's Tag as a member code, which is the key
						// of the tree dictionaries.
						var tvItem = new ListViewItemMemberText (tn, tvMS.ImageIndex);

						// Members whose display text is already in the list are skipped, so moving
						// twice does not create duplicates.
						if (!checkIfPresent(tvItem.Text, lvDest))
						{
							// Add selected tree item to the destination list
							lvDest.Items.Insert (nInsertIndex, tvItem);
							tvItem.Selected = true;

							// A node that is in a list is shown in italics. The replaced Font, when it
							// is the node's own (not the tree's, which Mono answers for a node without
							// one), is disposed after assignment so GDI handles are not leaked.
							Font oldFont = tn.NodeFont;
							Font newFont = new Font(tvMS.Font, System.Drawing.FontStyle.Italic);
							tn.NodeFont = newFont;

							if (oldFont != null && oldFont != tn.TreeView.Font)
								oldFont.Dispose();
						}
					}
				}
				else
				{
					var tn = (MemberTreeNode) tvMS.SelectedNode;

					var tvItem = new ListViewItemMemberText (tn, tvMS.ImageIndex);

					if (!checkIfPresent(tvItem.Text, lvDest))
					{
						// Add selected tree item to the destination list
						lvDest.Items.Insert (nInsertIndex, tvItem);
						tvItem.Selected = true;

						Font oldFont = tn.NodeFont;
						Font newFont = new Font(tvMS.Font, System.Drawing.FontStyle.Italic);
						tn.NodeFont = newFont;

						if (oldFont != null && oldFont != tn.TreeView.Font)
							oldFont.Dispose();
					}
				}

				// Every user move goes through here, so Next and Finish always reflect the current
				// list contents.
				if (checkNext)
				{
					Wizard.NextEnabled = enableNext();
				}
				// Giving focus to the list fires lvVars_GotFocus, which disables every button
				// except this list's Remove.
				lvDest.Focus();
			}
			catch (Exception ex)
			{
				Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Dev);
			}
		}

		// Function for transferring selected items from List View to Tree View; doesn't do the intelligent update of 
		// Available Members when doing this.
		private void moveListItemsToAvailTree(ListView lvSrc, TreeView tv)
		{
			try
			{
				ListViewItem[] lviarray = new ListViewItem[lvSrc.SelectedItems.Count];
				lvSrc.SelectedItems.CopyTo(lviarray, 0);

				foreach (ListViewItem lviSelected in new System.Collections.ArrayList(lviarray))
				{							
					// The Tag holds the member code; a code with no node in the tree gives null,
					// and its item is still removed.
					TreeNode tn = getTreeNodeforMember ((string)lviSelected.Tag, tv);

					if (tn != null)
					{
						// Restore the font for the tree node to be normal
						Font oldFont = tn.NodeFont;
						Font newFont = new Font(tv.Font, System.Drawing.FontStyle.Regular);
						tn.NodeFont = newFont;

						// Selecting the node fires _tvAvail_AfterSelect, which updates the Add and
						// Remove buttons of the pair.
						tv.SelectedNode = tn;

						if (oldFont != null && oldFont != tn.TreeView.Font)
							oldFont.Dispose();
					}
					lvSrc.Items.Remove(lviSelected);
				}
				// Next is re-evaluated after every removal, since a list that is short of items
				// makes the step invalid.
				Wizard.NextEnabled = enableNext();
				tv.Focus();
			}
			catch (Exception ee)
			{
				Global.TraceException(ee, String.Empty, Global.DebugMessageLevel.Dev);
			}
		}

		/// <summary>
		/// A thin wrapper that finds the node by member code in the tree's dictionary.
		/// </summary>
		private TreeNode getTreeNodeforMember(string sm, TreeView tv)
		{
			return findTreeNodeMember(tv, sm);
		}

		/// <summary>
		/// Walks the subtree depth-first and adds each node under its member code. Every node must
		/// be a MemberTreeNode, and a code that appears twice makes Dictionary.Add throw.
		/// </summary>
		private void getTreeNodesAsFlatList(MemberTreeNode tn, Dictionary<string, MemberTreeNode> treeDict)
		{
			treeDict.Add(tn.member.Code, tn);
			foreach (MemberTreeNode sub_tn in tn.Nodes)
			{
				getTreeNodesAsFlatList(sub_tn, treeDict);
			}
		}

		/// <summary>
		/// Builds the code-to-node map for a whole tree. The capacity counts only top-level nodes,
		/// so the map grows as child nodes are added.
		/// </summary>
		private Dictionary<string, MemberTreeNode> getTreeNodesAsDictionary(TreeNodeCollection tnc)
		{
			Dictionary<string, MemberTreeNode> treeDict = new Dictionary<string, MemberTreeNode>(tnc.Count);
			foreach (MemberTreeNode tn in tnc)
			{
				getTreeNodesAsFlatList(tn, treeDict);
			}
			return treeDict;
		}

		/// <summary>
		/// Picks the dictionary of the given tree; an unknown tree or an unknown code gives null.
		/// </summary>
		private TreeNode findTreeNodeMember(TreeView tv, string name)
		{
			Dictionary<string, MemberTreeNode> treeDict;
			if (tv == _tvAvailAcct)
			{
				treeDict = _treeDictAcct;
			}
			else if (tv == _tvAvailAnal)
			{
				treeDict = _treeDictAnal;
			}
			else if (tv == _tvAvailTime)
			{
				treeDict = _treeDictTime;
			}
			else
			{
				return null;
			}

			if (treeDict.ContainsKey(name))
			{
				return treeDict[name];
			}
			else
			{
				return null;
			}
		}

		#region BaseStep Methods
		

		/// <summary>
		/// Cancels leaving the step while validateResults fails. The hierarchy roles below are
		/// assigned whether or not the step is cancelled.
		/// </summary>
		private void OpRiskBusinessDriverStep_ValidateStep(Object sender, CancelEventArgs e)
		{
			if (!validateResults())
			{
				e.Cancel = true;
			}

			// The account, analysis and time hierarchies are this step's; every other one is left
			// unused, so the By and slicer steps can offer it.
			foreach (KeyValuePair<string, HierarchyTreeMember> kv in ((OpRiskWizard)Wizard).defaultHierDict)
			{
				// ACCOUNT, ANALYSIS and TIME get the business-driver role, and every other
				// hierarchy is marked unused.
				kv.Value.role = kv.Key == "ACCOUNT" || kv.Key == "ANALYSIS" || kv.Key == "TIME" ? Constants.ForecastType.ForecastBusinessDriverStep : Constants.ForecastType.ForecastUnusedStep;
			}
		}

		/// <summary>
		/// Runs each time the step is shown. It resets the cursor, turns Finish off and sets Back
		/// and the titles. The first time, it also loads the prompts, the trees and the next step.
		/// Later shows only re-evaluate Next and Finish.
		/// </summary>
		private void OpRiskBusinessDriverStep_ShowStep(Object sender, EventArgs e)
		{
			try
			{

				// Make sure we are showing the default cursor 
				// (it could be different if we came from the stored process
				// step screen (say) which might have pushed a busy cursor).
				Form parent = this.FindForm();
				if (parent != null)
					parent.Cursor = System.Windows.Forms.Cursors.Default;
				
				// Finish starts off on every show and is turned on again only when the wizard
				// reports that output is ready.
				Wizard.disableFinishButton();

				// Back is disabled only on the first combination when the wizard does not allow
				// going back from it.
				if (_curIdx == 1 && !((OpRiskWizard)(Wizard)).EnableBusinessStepBackButton)
				{
					Wizard.BackEnabled=false;
				}
				else
				{
					Wizard.BackEnabled=true;
				}

				// The titles count output combinations separately from input ones. With 2 inputs
				// and 3 outputs, combination 4 passes 2 and 3 to the output title format.
				_isOutputCombo = ((OpRiskWizard)(Wizard)).OrpManager.isComboOutput(_curIdx);

				if (_isOutputCombo)
				{
					int numInputs = ((OpRiskWizard)(Wizard)).OrpManager.NumInputs;
                    int numOutputs = ((OpRiskWizard)(Wizard)).OrpManager.NumOutputs;
					Wizard.Title = String.Format(OpRiskWizard.ResMgr.GetString("OpRiskBusinessDriverOutputStepTitle"), 
						_curIdx-numInputs, numOutputs);
					Wizard.Title2 = OpRiskWizard.ResMgr.GetString("OpRiskBusinessDriverOutputStepTitle2");
				}
				else
				{
					int numInputs = ((OpRiskWizard)(Wizard)).OrpManager.NumInputs;					
                    Wizard.Title = String.Format(OpRiskWizard.ResMgr.GetString("OpRiskBusinessDriverInputStepTitle"), 
						_curIdx, numInputs);
					Wizard.Title2 = OpRiskWizard.ResMgr.GetString("OpRiskBusinessDriverInputStepTitle2");
				}


				// The step has already been initialized (e.g. coming back to it); only refresh 
				// the navigation buttons
				if (_htm != null)
				{				
					// This is the re-entry path: the lists already hold the user's choices, so
					// only the buttons are refreshed.
					Wizard.NextEnabled = enableNext();

					//finishbutton
					if (((OpRiskWizard)(Wizard)).isOutputReady())
					{
						isReadyForFinish = true;
						Wizard.enableFinishButton();
					}
					return;
				}

				// The first-time setup starts here; table and query come from the wizard.
				_table = ((OpRiskWizard)(Wizard)).table;
				_query = ((OpRiskWizard)(Wizard)).Query;

				_htm = ((OpRiskWizard)(Wizard)).defaultHierDict["ACCOUNT"];


				// Combination 1 goes back to the stored-process step; combination 3, for example,
				// goes back to the business-driver step name followed by "2".
				if (_curIdx == 1)
				{
					PreviousStep = Constants.OpRiskSTPStep;
				}
				else
				{
					PreviousStep = Constants.OpRiskBusinessDriverStep + (_curIdx-1).ToString();
				}

				if (_curIdx == 1 && !((OpRiskWizard)(Wizard)).EnableBusinessStepBackButton)
				{
					Wizard.BackEnabled=false;
				}
				else
				{
					Wizard.BackEnabled=true;
				}

				// The prompt order is fixed: account, analysis, time.
				_orPrompts = ((OpRiskWizard)(Wizard)).OrpManager.getCombination(_curIdx);

				_orpAccount = _orPrompts[0];
				_orpAnalysis = _orPrompts[1];
				_orpTime = _orPrompts[2];

				lblAcct.Text = _orpAccount.Display;
				lblAnal.Text = _orpAnalysis.Display;
				lblTime.Text = _orpTime.Display;
				

				// The time bounds are set before initMembers, because restoring saved time members
				// checks against _maxValTime.
				_maxValTime = getMaxValue(_orpTime.Pd);
				_minValTime = getMinValue(_orpTime.Pd);

				// initMembers fills the lists before createNextStep calls enableNext, so Next
				// reflects the restored values.
				initMembers();								
				createNextStep();
				

				//finishbutton
				if ( ((OpRiskWizard)(Wizard)).isOutputReady())
				{
					isReadyForFinish = true;
					Wizard.enableFinishButton();
				}
				return;
			}
			catch (Exception ex)
			{
				// Let the next visit run the initialization again
				_htm = null;
				// The error is traced at Error level, and the step stays visible with whatever was
				// loaded before the failure.
				Global.TraceException(ex, string.Empty, Global.DebugMessageLevel.Error);
			}
			finally
			{
				// The wizard is told that initialization is complete after every show, including
				// the early return and failures.
				if (Wizard != null)
				{
					((OpRiskWizard)Wizard).stepInitializationComplete(Constants.OpRiskBusinessDriverStep);
				}
			}
		}

		// This method serves both as a way to call this validation from within this step and also from 
		// the BySlicer step in the event the user clicks to the BySlicer step and back to this step.
		// Make it static, so the "Edit" node on the tree will be able to use it without going thru Wizard.
		public static bool validateCombos(OpRiskPrompt[] orPrompts, Table table, 
			Query query, Dictionary<string, HierarchyTreeMember> dictHier, bool isOutput, bool validateOnly=false)
		{
			// Checks the saved values of a combination against freshly loaded member trees. With
			// validateOnly set, it returns false at the first problem. Otherwise it clears prompt
			// values that no longer exist and carries on; for account and analysis, writeability
			// problems then do not change the result. A missing TIME hierarchy, an unknown time
			// code or a locked time period gives false in either mode.
			OpRiskPrompt orpAccount = orPrompts[0];
			OpRiskPrompt orpAnalysis = orPrompts[1];
			OpRiskPrompt orpTime = orPrompts[2];

			// This TreeView is only a container for the node collection that getMembersAsTree
			// fills; it is never shown.
			TreeView tv = new TreeView();

			HierarchyTreeMember htm = dictHier["ACCOUNT"];
			Hierarchy h;
			TreeNodeCollection tnc = tv.Nodes;
			
			QueryHierarchy qh = null;

			List<string> lReadMemNames = new List<string>();
            Member m = null;
			Dictionary<string, MemberTreeNode> currTreeDict = null;
			bool bInvalidLockedTimes = false;

			bool bValidateOnly = validateOnly;


			if (htm == null)
			{
				if (bValidateOnly)
					return false;
				orpAccount.PromptValue = null;
			}
			else
			{
				h = htm.hierarchy;
				if (query == null)
				{
					if (bValidateOnly)
						return false;
				}
				else
				{
					qh = query.getQueryHierarchy(h.dimensionTypeId);

					qh.getMembersAsTree (table.getCube(), tnc, htm.MemberMode, query, 0);
					// Code-to-node map of the account tree, used only to test whether the saved
					// code still exists.
					currTreeDict = OpRiskWizard.getTreeNodesAsDictionary(tnc);
					bool bAccountChecked = true;
					try
					{
						// Val is cast to a string. A value of another type, or a null key, throws
						// and is caught below.
						if (!currTreeDict.ContainsKey((string)orpAccount.Val))
						{
							if (bValidateOnly)
								return false;
							orpAccount.PromptValue = null;
						}
					}
					catch
					{
						if (bValidateOnly)
							return false;
						bAccountChecked = false;
					}

					// For output combinations, the account member must be writeable; the names of
					// members that are not writeable are collected in lReadMemNames.
					if (bAccountChecked && isOutput)
					{
						// Need to test write-ability
						hasNonWriteableMembers (query, table, new Member[1] {h.getMember((string)orpAccount.Val)}, h, lReadMemNames);

						if (lReadMemNames != null && lReadMemNames.Count > 0)
						{
							if (bValidateOnly)
								return false;
						}
					}
				}
			}

			htm = dictHier["ANALYSIS"];
			if (htm == null)
			{
				if (bValidateOnly)
					return false;
			}
			else
			{
				h = htm.hierarchy;
				// The same node collection and dictionary are reused for each hierarchy, so both
				// are cleared first.
				tnc.Clear();
				qh = query.getQueryHierarchy(h.dimensionTypeId);
				qh.getMembersAsTree (table.getCube(), tnc, htm.MemberMode, query, 0);
				if (currTreeDict != null)
					currTreeDict.Clear();
				currTreeDict = OpRiskWizard.getTreeNodesAsDictionary(tnc);

				bool bAnalysisFound = true;
				try
				{
					if (!currTreeDict.ContainsKey((string)orpAnalysis.Val))
					{
						if (bValidateOnly)
							return false;
						orpAnalysis.PromptValue = null;
						bAnalysisFound = false;
					}
				}
				catch
				{
					if (bValidateOnly)
						return false;
					bAnalysisFound = false;
				}

				// The analysis member found here is kept in m and later used for the locked-period
				// check of the time members.
				if (bAnalysisFound && isOutput)
				{
					// need to test write-ability
					m = h.getMember((string)orpAnalysis.Val);

					// clear the previous error messages
					if (lReadMemNames!=null)
						lReadMemNames.Clear();

                    hasNonWriteableMembers(query, table, new Member[1] { m }, h, lReadMemNames);

					if (lReadMemNames != null && lReadMemNames.Count > 0)
					{
						if (bValidateOnly)
							return false;
					}
				}
			}

			// TIME testing:
			// phase 0 - min and max value testing (done prior to call into this function)
			// phase 1 - test write-ability if this is an output combination (storedprocess)
			htm = dictHier["TIME"];
			// Without a TIME hierarchy the result is false, even when validateOnly is not set.
			if (htm == null)
			{
				return false;
			}
			h = htm.hierarchy;
			tnc.Clear();
			qh = query.getQueryHierarchy(htm.hierarchy.dimensionTypeId);
			qh.getMembersAsTree (table.getCube(), tnc, htm.MemberMode, query, 0);
			if (currTreeDict != null)
				currTreeDict.Clear();
			currTreeDict = OpRiskWizard.getTreeNodesAsDictionary(tnc);

			// The time prompt holds a list of codes. A null list makes the foreach throw, and the
			// catch returns false.
			List<string> memTimeList = (List<string>)orpTime.Val;
			try
			{
				foreach (String s in memTimeList)
				{
					if (!currTreeDict.ContainsKey(s))
					{
						if (bValidateOnly)
							return false;
						orpTime.PromptValue = null;
						// bInvalidLockedTimes is not set to true anywhere in this method, so this
						// path returns false.
						return bInvalidLockedTimes;
					}
				}
			} 
			catch
			{
				return false;
			}

			List<Member> lms = new List<Member>();
			foreach (String s in memTimeList)
			{
				lms.Add(h.getMember(s));
			}

			// Only output combinations check locked periods and writeability; an input combination
			// whose codes all exist returns true.
			if (isOutput)
			{
				// Locked periods are looked up for the time members together with the analysis
				// member m; any locked member makes the result false.
				Member[] lockedMems = table.getLockedTimePeriods(m, lms.ToArray()); 
				if (lockedMems != null  && lockedMems.Length != 0)
				{
					try
					{
						Global.DebugMessage("validate: Time member is locked. Removing the saved value " 
							+ lockedMems[0].Code, Global.DebugMessageLevel.Info);
					}
					catch
					{ return false; }
					return false;
				}

				// clear the previous error messages
				if (lReadMemNames!=null)
					lReadMemNames.Clear();

				// The list is cleared first, so only the time members' names are collected here.
				hasNonWriteableMembers (query, table, lms.ToArray(), h, lReadMemNames);

				if (lReadMemNames != null && lReadMemNames.Count > 0)
				{
					if (bValidateOnly)
						return false;
				}
			}
			

			return true;
		}

		/// <summary>
		/// Refills the three trees from the query, builds each code dictionary and moves the saved
		/// prompt values back into the lists. _htm is pointed at each hierarchy in turn and ends on
		/// TIME. Failures while restoring a value are swallowed, which leaves that list empty.
		/// </summary>
		private void initMembers()
		{
			QueryHierarchy qh = null;

			if (_tvAvailAcct != null)
			{
				_htm = ((OpRiskWizard)(Wizard)).defaultHierDict["ACCOUNT"];
				_tvAvailAcct.SelectedNodes.Clear();
				_tvAvailAcct.Nodes.Clear();
				// All three lists are emptied once, here in the account branch, so every restore
				// starts from empty lists.
				clearListviews();


				if (_query != null)
				{
					qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
				}

				if (qh != null)
				{
					qh.getMembersAsTree(_table.getCube(), _tvAvailAcct.Nodes, _htm.MemberMode, _query, 0);
				}

				// The tree's image index is used for the list items that moveAvailTreeItemToList
				// creates.
				_tvAvailAcct.ImageIndex   = getDimensionIconFromTypeRole (_htm.hierarchy.dimensionTypeRole);
				_tvAvailAcct.SelectedImageIndex = _tvAvailAcct.ImageIndex;

				_treeDictAcct = getTreeNodesAsDictionary(_tvAvailAcct.Nodes);

				try
				{
					string s = (string)_orpAccount.Val; 
					TreeNode tn = findTreeNodeMember(_tvAvailAcct, s);
					if (tn != null)
					{
						_tvAvailAcct.SelectedNode = tn;
						// checkNext is false because the other lists are still being restored.
						moveAvailTreeItemToList(_tvAvailAcct, lvAcctVars, lvAcctVars.Items.Count, false);
					}
				}
				catch{}
				_tvAvailAcct.Refresh();
			}
			if (_tvAvailAnal != null)
			{
				_htm = ((OpRiskWizard)(Wizard)).defaultHierDict["ANALYSIS"];
				_tvAvailAnal.SelectedNodes.Clear();
				_tvAvailAnal.Nodes.Clear();

				if (_query != null)
				{
					qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
				}

				if (qh != null)
				{
					qh.getMembersAsTree(_table.getCube(), _tvAvailAnal.Nodes, _htm.MemberMode, _query, 0);
				}

				_tvAvailAnal.ImageIndex   = getDimensionIconFromTypeRole (_htm.hierarchy.dimensionTypeRole);
				_tvAvailAnal.SelectedImageIndex = _tvAvailAnal.ImageIndex;

				_treeDictAnal = getTreeNodesAsDictionary(_tvAvailAnal.Nodes);

				try
				{
					string s = (string)_orpAnalysis.Val; 
					TreeNode tn = findTreeNodeMember(_tvAvailAnal, s);
					if (tn != null)
					{
						_tvAvailAnal.SelectedNode = tn;
						moveAvailTreeItemToList(_tvAvailAnal, lvAnalVars, lvAnalVars.Items.Count, false);
					}
				}
				catch{}
				_tvAvailAnal.Refresh();
			}
			if (_tvAvailTime != null)
			{
				_htm = ((OpRiskWizard)(Wizard)).defaultHierDict["TIME"];

				_tvAvailTime.SelectedNodes.Clear();
				_tvAvailTime.Nodes.Clear();

				if (_query != null)
				{
					qh = _query.getQueryHierarchy(_htm.hierarchy.dimensionTypeId);
				}

				if (qh != null)
				{
					qh.getMembersAsTree(_table.getCube(), _tvAvailTime.Nodes, _htm.MemberMode, _query, 0);
				}

				_tvAvailTime.ImageIndex   = getDimensionIconFromTypeRole (_htm.hierarchy.dimensionTypeRole);
				_tvAvailTime.SelectedImageIndex = _tvAvailTime.ImageIndex;

				_treeDictTime = getTreeNodesAsDictionary(_tvAvailTime.Nodes);

				try
				{
					List<string> memList = (List<string>) _orpTime.Val; 

					// Time prompt can have multiple values selected, which is one of the differences between this OS step
					// and the ordinary one.  Some members displayed on the available tree may need to be italicized.
					if (memList != null && memList.Count > 0)
					{
						// Collect the tree nodes of the saved members and select them together
						ArrayList tnlComposite = new ArrayList();
						foreach (String s in memList)
						{
							TreeNode tn = findTreeNodeMember(_tvAvailTime, s);
							if (tn != null)
							{
								tnlComposite.Add(tn);
							}
						}

						// Saved time members are restored only when 1 to _maxValTime of them are
						// found. With a limit of 2, three found codes restore nothing.
						if (tnlComposite != null && tnlComposite.Count > 0 && tnlComposite.Count <= _maxValTime)
						{
							// Replacing SelectedNodes with the collected nodes lets a single move
							// insert them all at once.
							_tvAvailTime.SelectedNodes = tnlComposite;
							moveAvailTreeItemToList(_tvAvailTime, lvTimeVars, lvTimeVars.Items.Count, false);
						}
					}
				}
				catch{}
				_tvAvailTime.Refresh();
			}
		}

		/// <summary>
		/// Empties all three lists; the tree fonts are left unchanged.
		/// </summary>
		public void clearListviews()
		{
			lvAcctVars.Items.Clear();
			lvAnalVars.Items.Clear();
			lvTimeVars.Items.Clear();
		}

		/// <summary>
		/// Chains the wizard. Each combination before the last adds the next business-driver step
		/// once and reuses it on later shows. The last combination leads to By step 1. With
		/// LastComboIndex 3, combination 2 leads to the business-driver step name followed by "3",
		/// and combination 3 leads to the By step name followed by "1".
		/// </summary>
		private void createNextStep()
		{
			if (_curIdx < ((OpRiskWizard)(Wizard)).OrpManager.LastComboIndex)
			{
				NextStep = Constants.OpRiskBusinessDriverStep + (_curIdx+1).ToString();
				if (Wizard.GetStep(NextStep) == null)
				{
					Wizard.AddStep(NextStep, new OpRiskBusinessDriverStep(_curIdx+1));
				}
			}
			else 
			{
				int curStep = 1; // Special case of only one syntactic prompt set 

				NextStep = Constants.OpRiskByStep + curStep.ToString();
				if (Wizard.GetStep(NextStep) == null)
				{
					Wizard.AddStep(NextStep, new OpRiskBySlicerStep(1));
				}
			}
			Wizard.NextEnabled = enableNext();

		}

		/// <summary>
		/// Returns whether Next may be enabled. It also manages Finish: a failed check turns Finish
		/// off, and a passed check after a return from the BySlicer step makes Finish follow
		/// isOutputByReadyForFinish. validateResults can show an error box, so any call may show
		/// one.
		/// </summary>
		private bool enableNext()
		{
			bool btn = true;
			try
			{
				if (!validateResults())
				{
					btn = false;
				}
			}
			catch
			{
				btn = false;
			}
            
			if (btn)
			{
				// finishbutton
				if (isReadyForFinish && ((OpRiskWizard)(Wizard)).bySlicerStepBackButtonSelected)
				{
					if (((OpRiskWizard)(Wizard)).isOutputByReadyForFinish())
					{
						Wizard.enableFinishButton();
					}
					else
					{
						Wizard.disableFinishButton();
					}
				}
			}

			if (!btn)
                Wizard.disableFinishButton();

			return btn;
		}

		/// <summary>
		/// Exactly one account item, exactly one analysis item, and a time count between the larger
		/// of 1 and _minValTime and _maxValTime: with a minimum of 2 and a maximum of 4, 1 item
		/// fails and 3 pass. Input combinations stop there. Output combinations also check
		/// writeability and locked periods, show an error box on failure and return false.
		/// </summary>
		private bool validateResults()
		{
			try
			{
				if (lvAcctVars.Items == null || lvAcctVars.Items.Count != 1)
				{
					Global.DebugMessage("OpRiskBusinessDriver: Account Variable ListView items is not one", Global.DebugMessageLevel.Info);
					return false;
				}
				if (lvAnalVars.Items == null || lvAnalVars.Items.Count != 1)
				{
					Global.DebugMessage("OpRiskBusinessDriver: Analysis Variable ListView items is not one", Global.DebugMessageLevel.Info);
					return false;
				}
				if (lvTimeVars.Items == null || lvTimeVars.Items.Count == 0 || lvTimeVars.Items.Count < _minValTime || lvTimeVars.Items.Count > _maxValTime)
				{
					Global.DebugMessage("OpRiskBusinessDriver: Time Variable ListView items is less than one", Global.DebugMessageLevel.Info);
					return false;
				}
				if (!_isOutputCombo)
				{
					return true;
				}
				// Test for writability
				List<string> lReadMems = new List<string>();
                List<string> lReadTimeMems = new List<string>();

                Hierarchy h;
                Member ma = null, mb = null;

                // Item Tags hold member codes, and they are resolved through the default
                // hierarchies.
                string sm = (string)lvAcctVars.Items[0].Tag;
                h = ((OpRiskWizard)(Wizard)).defaultHierDict["ACCOUNT"].hierarchy;
                ma = h.getMember(sm);
                hasNonWriteableMembers(_query, _table, new Member[1] { ma}, h, lReadMems);

                sm = (string)lvAnalVars.Items[0].Tag;
                h = ((OpRiskWizard)(Wizard)).defaultHierDict["ANALYSIS"].hierarchy;
                mb = h.getMember(sm);
                hasNonWriteableMembers(_query, _table, new Member[1] { mb}, h, lReadMems);


                List<Member> lms = new List<Member>();
                h = ((OpRiskWizard)(Wizard)).defaultHierDict["TIME"].hierarchy;
                Member[] ms;
                foreach (ListViewItem lvi in lvTimeVars.Items)
                {
                    lms.Add(h.getMember((string)lvi.Tag));
                }
                // isTime sends time roll-up members to lReadTimeMems when time roll-up is enabled,
                // so they can get their own message.
                hasNonWriteableMembers(_query, _table, lms.ToArray(), h, lReadMems, lReadTimeMems, true);

                // Members that are not writeable are reported before time roll-up members, and
                // only the first group found is shown.
                if (lReadMems != null && lReadMems.Count > 0)
                {
                    displayWriteableError(lReadMems);
                    return false;
                }
                else if (lReadTimeMems != null && lReadTimeMems.Count > 0)
                {
                    displayWriteableError(lReadTimeMems, true);
                    return false;
                }

                // check locked time periods
                ms = ((OpRiskWizard)(Wizard)).table.getLockedTimePeriods(mb, lms.ToArray());
                if (ms != null && ms.Length != 0)
                {
                    List<string> lTimeLockedPeriodMems = new List<string>();
                    foreach (Member ml in ms)
                    {
                        lTimeLockedPeriodMems.Add(ml.Code);
                    }
                    displayWriteableError(lTimeLockedPeriodMems, false, true);
                    return false;
                }

                return true;
			}
			catch(Exception ex)
			{
				Global.DebugMessage("OpRiskBusinessStep_Validate exception: " +
					ex.Message, Global.DebugMessageLevel.Info);
				return false;
			}
		}

		/// <summary>
		/// Appends the display names of members that cannot be written and returns whether any were
		/// found; the lists are never cleared here. Only Writeable members and WritableRollUpMember
		/// members pass the first test. Roll-up members are then flagged when they are time
		/// members, or, for other hierarchies, when the table's nonTimeRollUpWritable is false.
		/// Callers that pass isTime as true need a non-null lReadTimeMemNames when time roll-up can
		/// be enabled.
		/// </summary>
		public static bool hasNonWriteableMembers(Query query, Table table, Member[] ms, Hierarchy hierarchy, 
            List<String> lReadMemNames, List<String> lReadTimeMemNames = null, bool isTime = false)
		{
			bool hasNonWriteables = false;

			// The display mode is read before the empty-array check, so the query must contain
			// this hierarchy even when ms is empty.
			MetaDataEntity.DisplayMode dm = query.getQueryHierarchy (hierarchy.dimensionTypeId).displayModeEnum;

			if (ms == null || ms.Length == 0)
			{
				return false;
			}

			foreach (Member m in ms)
			{
                Com.Garretra.Quasator.OfficeIntegration.Model.Constants.MemberWriteability mw = query.getMemberWriteability(hierarchy, m, true);
                // if member is read only
                if (mw != Com.Garretra.Quasator.OfficeIntegration.Model.Constants.MemberWriteability.WritableRollUpMember && mw != Com.Garretra.Quasator.OfficeIntegration.Model.Constants.MemberWriteability.Writeable)
                {
                    hasNonWriteables = true;
                    String s = m.getDisplayString(dm, false);
                    lReadMemNames.Add(s);

                    try
                    {
                        Global.DebugMessage("OpRiskBusinessDriverStep_Validate member invalid " + s + " " + mw.ToString(), Global.DebugMessageLevel.Info);
                    }
                    catch { }
                }
				
				// if the member is writable parent
				if (mw == Com.Garretra.Quasator.OfficeIntegration.Model.Constants.MemberWriteability.WritableRollUpMember)
				{
                    bool rollUp = table.nonTimeRollUpWritable;
                        
                    // Time roll-up members are always flagged. The list they go to depends on
                    // timeRollUpEnabled, and that list picks the message shown to the user.
                    if (isTime)
                    {
                        hasNonWriteables = true;
                        String s = m.getDisplayString(dm, false);

                        // check to see if time roll-up is enabled or not
                        if (table.timeRollUpEnabled())
                        {
                            lReadTimeMemNames.Add(s);
                        }
                        else
                        {
                            lReadMemNames.Add(s);
                        }

                        try
                        {
                            Global.DebugMessage("OpRiskBusinessDriverStep_Validate member invalid " + s + " " + mw.ToString(), Global.DebugMessageLevel.Info);
                        }
                        catch { }
                    }
                    else if (!rollUp)
                    {
                        hasNonWriteables = true;
                        String s = m.getDisplayString(dm, false);
                        lReadMemNames.Add(s);

                        try
                        {
                            Global.DebugMessage("OpRiskBusinessDriverStep_Validate member invalid " + s + " " + mw.ToString(), Global.DebugMessageLevel.Info);
                        }
                        catch { }
                    }
				}

			}

            return hasNonWriteables;


		}

		/// <summary>
		/// Shows one error box with the names, each after a CRLF. The resource text is chosen by
		/// count and kind: locked period first, then time parent, then general. The loop stops once
		/// i exceeds 10, so at most 11 names are listed: with 15 names, the first 11 appear.
		/// </summary>
		private void displayWriteableError (List<string> lReadMems, bool isTimeParent=false, bool isTimeLockedPeriod=false)
		{
			string smsg;
			String sm = Constants.Character_CRLF;

			if (lReadMems.Count == 1)
			{
                if (isTimeLockedPeriod)
                    smsg= _rmT.GetString("FMSOpRiskNonWriteableLockedPeriodErrorSingular");
				else if (!isTimeParent)			
					smsg = _rmT.GetString("FMSOpRiskNonWriteableErrorSingular");
				else
					smsg = _rmT.GetString("FMSOpRiskNonWriteableTimeErrorSingular");
				sm += lReadMems[0];
			}
			else
			{
                if (isTimeLockedPeriod)
                    smsg = _rmT.GetString("FMSOpRiskNonWriteableLockedPeriodErrorPlural");
				else if (!isTimeParent)
					smsg = _rmT.GetString("FMSOpRiskNonWriteableErrorPlural");
				else
					smsg = _rmT.GetString("FMSOpRiskNonWriteableTimeErrorPlural");
				int i = 0;
				foreach(string s in lReadMems)
				{
					sm += s + Constants.Character_CRLF;
					i++;
					if (i > 10)
						break;
				}
			}

			// The names are passed as argument 0 of the resource format string.
			AppMessageBox.Show(string.Format(smsg, sm));
		}
		

		/// <summary>
		/// Before going back, the Find dialog is closed and the current choices are saved into the
		/// prompts. The stored-process step is flagged that it is being returned to.
		/// </summary>
		protected override void OnBack()
		{
			closeFindDialog();
			if (PreviousStep == Constants.OpRiskSTPStep)
			{
                ((OpRiskStoredProcessStep)(Wizard.GetStep(PreviousStep))).returningFromBack = true;
			}
			saveOutputs();
			base.OnBack ();
		}
		/// <summary>
		/// Saves the prompts before the base class moves on, so the following steps see the current
		/// choices.
		/// </summary>
		protected override void OnNext()
		{
			saveOutputs();			
			closeFindDialog();
			base.OnNext ();
		}
		
		/// <summary>
		/// Writes the list contents into the three prompts. The account and analysis prompts take
		/// the Tag of their first item and its display string; empty lists store Character_Null.
		/// The time prompt takes the list of codes and display strings, or null when its list is
		/// empty. Display lookups for account and analysis are allowed to fail silently; the time
		/// lookups are not.
		/// </summary>
		private void saveOutputs()
		{			
			HierarchyTreeMember htm;

			if (lvAcctVars.Items != null && lvAcctVars.Items.Count > 0)
			{
				_orpAccount.PromptValue = lvAcctVars.Items[0].Tag;
				try
				{
					htm = ((OpRiskWizard)(Wizard)).defaultHierDict["ACCOUNT"];
					_orpAccount.ValDisplay = getMemberDisplayString(htm.hierarchy, (string)lvAcctVars.Items[0].Tag, htm.MemberMode);
				}
				catch
				{
				}
			}
			else
			{
				_orpAccount.PromptValue = Constants.Character_Null;
				_orpAccount.ValDisplay = null;
			}

			if (lvAnalVars.Items != null && lvAnalVars.Items.Count > 0)
			{
				_orpAnalysis.PromptValue = lvAnalVars.Items[0].Tag;
				try
				{
					htm = ((OpRiskWizard)(Wizard)).defaultHierDict["ANALYSIS"];
					_orpAnalysis.ValDisplay = getMemberDisplayString(htm.hierarchy, (string)lvAnalVars.Items[0].Tag, htm.MemberMode);
				}
				catch
				{
				}
			}
			else
			{
				_orpAnalysis.PromptValue = Constants.Character_Null;
				_orpAnalysis.ValDisplay = null;
			}

			List<string> lDisplay = new List<string>();
			List<string> lval = new List<string>();
			List<string> lvalDisplay = new List<string>();

			if (lvTimeVars.Items != null && lvTimeVars.Items.Count > 0)
			{
				htm = ((OpRiskWizard)(Wizard)).defaultHierDict["TIME"];

				foreach (ListViewItem lvi in lvTimeVars.Items)
				{					
					lval.Add((string)lvi.Tag);
					lDisplay.Add(lvi.Text);
					lvalDisplay.Add(getMemberDisplayString(htm.hierarchy, (string)lvi.Tag, htm.MemberMode));
				}
				_orpTime.PromptValue = lval;
				_orpTime.ValDisplay = lvalDisplay;
			}
			else
			{
				_orpTime.PromptValue = null;
				_orpTime.ValDisplay = null;
			}

		}

		/// <summary>
		/// The largest number of values the prompt definition allows; definitions that are not
		/// selectable give 1.
		/// </summary>
		private int getMaxValue(PromptDefinitionInterface pd)
		{
			SelectableDefinitionInterface sd = pd as SelectableDefinitionInterface;
			if (sd != null)
				return sd.getMaximumValueCount();
			else
				return 1;
		}

		/// <summary>
		/// The smallest number of values the prompt definition allows; definitions that are not
		/// selectable give 1.
		/// </summary>
		private int getMinValue(PromptDefinitionInterface pd)
		{
			SelectableDefinitionInterface sd = pd as SelectableDefinitionInterface;
			if (sd != null)
				return sd.getMinimumValueCount();
			else
				return 1;
		}

		/// <summary>
		/// Looks the code up in the hierarchy and formats it with the given display mode. It
		/// returns an empty string while _table has not been loaded.
		/// </summary>
		private string getMemberDisplayString(Hierarchy h, string memCode, MetaDataEntity.DisplayMode memMode)
		{
			if (_table != null)
			{
				Member m = h.getMember(memCode);
				return m.getDisplayString(memMode, false);
			}
			return "";
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose; the base class
			// handles the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpRiskBusinessDriverStep));
			this.lblAvailAcct = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this._tvAvailAcct = new TreeViewMS();
			this.lblAcct = new System.Windows.Forms.Label();
			this.lvAcctVars = new System.Windows.Forms.ListView();
			this.chColumns = new System.Windows.Forms.ColumnHeader();
			this.btnFind = new System.Windows.Forms.Button();
			this.lblAvailAnal = new System.Windows.Forms.Label();
			this.lvAnalVars = new System.Windows.Forms.ListView();
			this.chDimensionRow = new System.Windows.Forms.ColumnHeader();
			this.panel3 = new System.Windows.Forms.Panel();
			this._tvAvailAnal = new TreeViewMS();
			this.lblAvailTime = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this._tvAvailTime = new TreeViewMS();
			this.lblSelectedAcct = new System.Windows.Forms.Label();
			this.lblSelectedTime = new System.Windows.Forms.Label();
			this.lblSelectedAnal = new System.Windows.Forms.Label();
			this.lblAnal = new System.Windows.Forms.Label();
			this._btAcctVarsRemove = new System.Windows.Forms.Button();
			this._btTimeVarsRemove = new System.Windows.Forms.Button();
			this._btAnalVarsRemove = new System.Windows.Forms.Button();
			this.lvTimeVars = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this._btAcctVarsAdd = new System.Windows.Forms.Button();
			this.lblTime = new System.Windows.Forms.Label();
			this._btAnalVarsAdd = new System.Windows.Forms.Button();
			this._btTimeVarsAdd = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel5.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel2.SuspendLayout();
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
			this.ilMemberDimensions.Images.SetKeyName(0, "");
			this.ilMemberDimensions.Images.SetKeyName(1, "");
			this.ilMemberDimensions.Images.SetKeyName(2, "");
			this.ilMemberDimensions.Images.SetKeyName(3, "");
			this.ilMemberDimensions.Images.SetKeyName(4, "");
			this.ilMemberDimensions.Images.SetKeyName(5, "");
			this.ilMemberDimensions.Images.SetKeyName(6, "");
			this.ilMemberDimensions.Images.SetKeyName(7, "");
			this.ilMemberDimensions.Images.SetKeyName(8, "");
			this.ilMemberDimensions.Images.SetKeyName(9, "");
			this.ilMemberDimensions.Images.SetKeyName(10, "");
			this.ilMemberDimensions.Images.SetKeyName(11, "");
			this.ilMemberDimensions.Images.SetKeyName(12, "");
			this.ilMemberDimensions.Images.SetKeyName(13, "AccountAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(14, "SourceAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(15, "AnalysisAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(16, "CurrencyAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(17, "OrgAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(18, "TimeAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(19, "TraderAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(20, "FrequencyAttributeDimension.gif");
			this.ilMemberDimensions.Images.SetKeyName(21, "CustomAttributeDimension.gif");
			// 
			// lblAvailAcct
			// 
			resources.ApplyResources(this.lblAvailAcct, "lblAvailAcct");
			this.lblAvailAcct.Name = "lblAvailAcct";
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this._tvAvailAcct);
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// _tvAvailAcct
			// 
			resources.ApplyResources(this._tvAvailAcct, "_tvAvailAcct");
			this._tvAvailAcct.AllowDrop = true;
			this._tvAvailAcct.FullRowSelect = true;
			this._tvAvailAcct.HideSelection = false;
			this._tvAvailAcct.ImageList = this.ilMemberDimensions;
			this._tvAvailAcct.isAllDescendents = false;
			this._tvAvailAcct.ItemHeight = 16;
			this._tvAvailAcct.Name = "_tvAvailAcct";
			this._tvAvailAcct.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("_tvAvailAcct.SelectedNodes")));
			this._tvAvailAcct.ShowNodeToolTips = true;
			this._tvAvailAcct.Sorted = true;
			// 
			// lblAcct
			// 
			resources.ApplyResources(this.lblAcct, "lblAcct");
			this.lblAcct.Name = "lblAcct";
			// 
			// lvAcctVars
			// 
			resources.ApplyResources(this.lvAcctVars, "lvAcctVars");
			this.lvAcctVars.AllowDrop = true;
			this.lvAcctVars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.chColumns});
			this.lvAcctVars.FullRowSelect = true;
			this.lvAcctVars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvAcctVars.HideSelection = false;
			this.lvAcctVars.LargeImageList = this.ilMemberDimensions;
			this.lvAcctVars.Name = "lvAcctVars";
			this.lvAcctVars.ShowItemToolTips = true;
			this.lvAcctVars.SmallImageList = this.ilMemberDimensions;
			this.lvAcctVars.UseCompatibleStateImageBehavior = false;
			this.lvAcctVars.View = System.Windows.Forms.View.Details;
			// 
			// chColumns
			// 
			resources.ApplyResources(this.chColumns, "chColumns");
			// 
			// btnFind
			// 
			resources.ApplyResources(this.btnFind, "btnFind");
			this.btnFind.Name = "btnFind";
			// 
			// lblAvailAnal
			// 
			resources.ApplyResources(this.lblAvailAnal, "lblAvailAnal");
			this.lblAvailAnal.Name = "lblAvailAnal";
			// 
			// lvAnalVars
			// 
			resources.ApplyResources(this.lvAnalVars, "lvAnalVars");
			this.lvAnalVars.AllowDrop = true;
			this.lvAnalVars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.chDimensionRow});
			this.lvAnalVars.FullRowSelect = true;
			this.lvAnalVars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvAnalVars.HideSelection = false;
			this.lvAnalVars.LargeImageList = this.ilMemberDimensions;
			this.lvAnalVars.Name = "lvAnalVars";
			this.lvAnalVars.ShowItemToolTips = true;
			this.lvAnalVars.SmallImageList = this.ilMemberDimensions;
			this.lvAnalVars.UseCompatibleStateImageBehavior = false;
			this.lvAnalVars.View = System.Windows.Forms.View.Details;
			// 
			// chDimensionRow
			// 
			resources.ApplyResources(this.chDimensionRow, "chDimensionRow");
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this._tvAvailAnal);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// _tvAvailAnal
			// 
			resources.ApplyResources(this._tvAvailAnal, "_tvAvailAnal");
			this._tvAvailAnal.AllowDrop = true;
			this._tvAvailAnal.FullRowSelect = true;
			this._tvAvailAnal.HideSelection = false;
			this._tvAvailAnal.ImageList = this.ilMemberDimensions;
			this._tvAvailAnal.isAllDescendents = false;
			this._tvAvailAnal.ItemHeight = 16;
			this._tvAvailAnal.Name = "_tvAvailAnal";
			this._tvAvailAnal.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("_tvAvailAnal.SelectedNodes")));
			this._tvAvailAnal.ShowNodeToolTips = true;
			this._tvAvailAnal.Sorted = true;
			// 
			// lblAvailTime
			// 
			resources.ApplyResources(this.lblAvailTime, "lblAvailTime");
			this.lblAvailTime.Name = "lblAvailTime";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this._tvAvailTime);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// _tvAvailTime
			// 
			resources.ApplyResources(this._tvAvailTime, "_tvAvailTime");
			this._tvAvailTime.AllowDrop = true;
			this._tvAvailTime.FullRowSelect = true;
			this._tvAvailTime.HideSelection = false;
			this._tvAvailTime.ImageList = this.ilMemberDimensions;
			this._tvAvailTime.isAllDescendents = false;
			this._tvAvailTime.ItemHeight = 16;
			this._tvAvailTime.Name = "_tvAvailTime";
			this._tvAvailTime.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("_tvAvailTime.SelectedNodes")));
			this._tvAvailTime.ShowNodeToolTips = true;
			this._tvAvailTime.Sorted = true;
			// 
			// lblSelectedAcct
			// 
			resources.ApplyResources(this.lblSelectedAcct, "lblSelectedAcct");
			this.lblSelectedAcct.Name = "lblSelectedAcct";
			// 
			// lblSelectedTime
			// 
			resources.ApplyResources(this.lblSelectedTime, "lblSelectedTime");
			this.lblSelectedTime.Name = "lblSelectedTime";
			// 
			// lblSelectedAnal
			// 
			resources.ApplyResources(this.lblSelectedAnal, "lblSelectedAnal");
			this.lblSelectedAnal.Name = "lblSelectedAnal";
			// 
			// lblAnal
			// 
			resources.ApplyResources(this.lblAnal, "lblAnal");
			this.lblAnal.Name = "lblAnal";
			// 
			// _btAcctVarsRemove
			// 
			resources.ApplyResources(this._btAcctVarsRemove, "_btAcctVarsRemove");
			this._btAcctVarsRemove.Name = "_btAcctVarsRemove";
			// 
			// _btTimeVarsRemove
			// 
			resources.ApplyResources(this._btTimeVarsRemove, "_btTimeVarsRemove");
			this._btTimeVarsRemove.Name = "_btTimeVarsRemove";
			// 
			// _btAnalVarsRemove
			// 
			resources.ApplyResources(this._btAnalVarsRemove, "_btAnalVarsRemove");
			this._btAnalVarsRemove.Name = "_btAnalVarsRemove";
			// 
			// lvTimeVars
			// 
			resources.ApplyResources(this.lvTimeVars, "lvTimeVars");
			this.lvTimeVars.AllowDrop = true;
			this.lvTimeVars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnHeader1});
			this.lvTimeVars.FullRowSelect = true;
			this.lvTimeVars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvTimeVars.HideSelection = false;
			this.lvTimeVars.LargeImageList = this.ilMemberDimensions;
			this.lvTimeVars.Name = "lvTimeVars";
			this.lvTimeVars.ShowItemToolTips = true;
			this.lvTimeVars.SmallImageList = this.ilMemberDimensions;
			this.lvTimeVars.UseCompatibleStateImageBehavior = false;
			this.lvTimeVars.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// _btAcctVarsAdd
			// 
			resources.ApplyResources(this._btAcctVarsAdd, "_btAcctVarsAdd");
			this._btAcctVarsAdd.Name = "_btAcctVarsAdd";
			// 
			// lblTime
			// 
			resources.ApplyResources(this.lblTime, "lblTime");
			this.lblTime.Name = "lblTime";
			// 
			// _btAnalVarsAdd
			// 
			resources.ApplyResources(this._btAnalVarsAdd, "_btAnalVarsAdd");
			this._btAnalVarsAdd.Name = "_btAnalVarsAdd";
			// 
			// _btTimeVarsAdd
			// 
			resources.ApplyResources(this._btTimeVarsAdd, "_btTimeVarsAdd");
			this._btTimeVarsAdd.Name = "_btTimeVarsAdd";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this._btTimeVarsAdd);
			this.panel2.Controls.Add(this._btAnalVarsAdd);
			this.panel2.Controls.Add(this.lblTime);
			this.panel2.Controls.Add(this._btAcctVarsAdd);
			this.panel2.Controls.Add(this.lvTimeVars);
			this.panel2.Controls.Add(this._btAnalVarsRemove);
			this.panel2.Controls.Add(this._btTimeVarsRemove);
			this.panel2.Controls.Add(this._btAcctVarsRemove);
			this.panel2.Controls.Add(this.lblAnal);
			this.panel2.Controls.Add(this.lblSelectedAnal);
			this.panel2.Controls.Add(this.lblSelectedTime);
			this.panel2.Controls.Add(this.lblSelectedAcct);
			this.panel2.Controls.Add(this.panel4);
			this.panel2.Controls.Add(this.lblAvailTime);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.lvAnalVars);
			this.panel2.Controls.Add(this.lblAvailAnal);
			this.panel2.Controls.Add(this.btnFind);
			this.panel2.Controls.Add(this.lvAcctVars);
			this.panel2.Controls.Add(this.lblAcct);
			this.panel2.Controls.Add(this.panel5);
			this.panel2.Controls.Add(this.lblAvailAcct);
			this.panel2.Name = "panel2";
			// 
			// OpRiskBusinessDriverStep
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel2);
			this.Name = "OpRiskBusinessDriverStep";
			this.panel5.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
