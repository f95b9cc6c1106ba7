/*
 * Holds the state shared by the calculated-member wizard steps and the cell selector. One instance
 * goes to each step's constructor, and steps read and write these public fields directly, so what
 * one step writes is what the next one sees. updateAffectedTables maps the query chunks a
 * calculated member touches to the tables whose queries own them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	/// <summary>
	/// This class stores the data necessary to run the create/edit calc member wizards, build
	/// forumulas, and run the cell selector.
	/// </summary>
	public class CalculatedMemberData : CellSelectorData
	{       
		public Query _query;
		public Member _selectedMember;
		public Hierarchy _selectedHierarchy;
		public Hierarchy _defaultHierarchy;
		public CalculatedMemberHelperInterface _cmhi;
		public ArrayList _alHierarchy;
		public CalculatedMember _cm;
        public Table _table;
		public bool _bShowCalculatedMembersDialog;

        public int _nRow;
		public int _nColumn;
		public bool _bBeginAtFormulaStep;
		public bool _bStartAtPropertiesFormula;
	
		/// <summary>
		/// Formula text shared between the formula step and the cell selector. The formula step
		/// writes it when its text box loses focus or the selector opens, and validation reads it
		/// from here rather than from the text box.
		/// </summary>
		public string _strFormula;
		public string _cmOriginalXML;
		public string[] _cmOriginalFormulaTemplates;
		public CalculatedMemberInterface _cmi;
		public CalculatedMember _cmNewlyAdded;

		public View.CalculatedMemberState[] _cmsts;

        // Key is the QueryChunk, value is the table using the Workspace's _cube
        public Dictionary<QueryChunk, Table> _dictAffectedTablesByQueryChunk = new Dictionary<QueryChunk, Table>();

        // All tables sharing the Workspace's _cube
        public List<Table> _tablesThatShareCube = new List<Table>();

        /// <summary>
        /// For each table in _tablesThatShareCube, finds the query chunk holding the member's
        /// dimension and records it against that table. When two tables yield the same chunk, the
        /// earlier table keeps the entry. A null member or an empty list changes nothing, and
        /// tables with no query or no matching chunk are skipped.
        /// </summary>
        public void updateAffectedTables(CalculatedMember cm)
        {
            if (cm == null) return;
            if ((this._tablesThatShareCube == null) || (this._tablesThatShareCube.Count <= 0))
            {
                return;
            }

            if (this._dictAffectedTablesByQueryChunk == null)
            {
                this._dictAffectedTablesByQueryChunk = new Dictionary<QueryChunk, Table>();
            }
            foreach (Table table in this._tablesThatShareCube)
            {
                Query query = table.getQuery();
                if (query != null)
                {
                    QueryChunk queryChunk = query.getQueryChunkContainingHierarchy(cm.getDimTypeId(query));
                    if (Object.ReferenceEquals(queryChunk, null)) continue;
                    if (!this._dictAffectedTablesByQueryChunk.ContainsKey(queryChunk))
                    {
                        this._dictAffectedTablesByQueryChunk.Add(queryChunk, table);
                    }
                }
            }
        }

    }
}
