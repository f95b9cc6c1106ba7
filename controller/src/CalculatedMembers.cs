using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Dialogs;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using QUASATORWizards;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The calculated members of one table: their formula templates (CalculatedMemberInterface),
    /// the cell formulas a template gives on the sheet (CalculatedMemberRenderInterface), and the
    /// formula checks and cell selector of the wizard (CalculatedMemberHelperInterface). A template
    /// names the table's members as Member("CODE"); on the sheet each becomes the cell of that
    /// member in the same column (a row member) or the same row (a column member).
    /// </summary>
    public class CalculatedMembers : CalculatedMemberInterface, CalculatedMemberRenderInterface, CalculatedMemberHelperInterface
    {
        private static readonly Regex _memberReference = new Regex("Member\\(\"(?<code>[^\"]*)\"\\)");
        private static readonly ConditionalWeakTable<Table, CalculatedMembers> _ofTable = new ConditionalWeakTable<Table, CalculatedMembers>();

        private readonly Table _table;
        private readonly Dictionary<CalculatedMember, string> _templates = new Dictionary<CalculatedMember, string>();

        private CalculatedMembers(Table table)
        {
            _table = table;
            table.setCalculatedMemberInterface(this);
            table.setCalculatedMemberRenderInterface(this);
        }

        /// <summary>The table's calculated members, set on it as its interfaces on first use.</summary>
        public static CalculatedMembers of(Table table)
        {
            return _ofTable.GetValue(table, t => new CalculatedMembers(t));
        }

        #region CalculatedMemberInterface

        public string getFormulaTemplate(CalculatedMember cm, bool resolveParmsFlag)
        {
            string template;
            return _templates.TryGetValue(cm, out template) ? template : "";
        }

        public void setFormulaTemplate(CalculatedMember cm, string formulaTemplate, bool resolveParmsFlag)
        {
            _templates[cm] = formulaTemplate;
        }

        public string[] getFormulaTemplates(CalculatedMember[] cms, bool resolveParmsFlag)
        {
            return cms.Select(cm => getFormulaTemplate(cm, resolveParmsFlag)).ToArray();
        }

        public void addCalculatedMembers(CalculatedMember[] cms)
        {
            foreach (CalculatedMember cm in cms)
            {
                cm.setCalculatedMemberInterface(this);
                if (!_templates.ContainsKey(cm))
                {
                    _templates[cm] = "";
                }
            }
        }

        public void removeCalculatedMembers(CalculatedMember[] cms)
        {
            foreach (CalculatedMember cm in cms)
            {
                _templates.Remove(cm);
            }
        }

        #endregion

        #region CalculatedMemberRenderInterface

        /// <summary>
        /// The formulas of the member at each of its tuples (memberIndexes) across the other
        /// axis's shown tuples; a cell whose references name no member of the table stays null.
        /// </summary>
        public string[,] getCalculatedMemberFormulas(string formulaTemplate, QueryChunk queryChunk, int hierarchyIndex, int[] memberIndexes,
            bool[] filteredRows, bool[] filteredColumns, bool ignoreRowFilter, bool ignoreColumnFilter)
        {
            Query q = _table.getQuery();
            if (queryChunk != q.rowQueryChunk && queryChunk != q.columnQueryChunk)
            {
                return null;
            }
            bool rowMember = queryChunk == q.rowQueryChunk;
            QueryChunk other = rowMember ? q.columnQueryChunk : q.rowQueryChunk;
            bool[] shown = rowMember ? filteredRows : filteredColumns;
            bool ignoreShown = rowMember ? ignoreRowFilter : ignoreColumnFilter;
            bool[] otherShown = rowMember ? filteredColumns : filteredRows;
            bool ignoreOtherShown = rowMember ? ignoreColumnFilter : ignoreRowFilter;
            int across = Enumerable.Range(0, other.numTuples).Count(i => ignoreOtherShown || otherShown[i]);
            Chunk data = _table.getExistingChunk(Chunk.ChunkType.Data);
            TableController tc = (TableController)_table.tableController;

            string[,] formulas = new string[memberIndexes.Length, across];
            for (int i = 0; i < memberIndexes.Length; i++)
            {
                Member[] tuple = queryChunk.getMembers(memberIndexes[i]);
                for (int r = 0; r < across; r++)
                {
                    bool resolved = true;
                    string formula = _memberReference.Replace(formulaTemplate ?? "", m =>
                    {
                        int at = shownPosition(queryChunk, tuple, hierarchyIndex, m.Groups["code"].Value, shown, ignoreShown);
                        resolved &= at >= 0;
                        ViewCoordinate vc = rowMember ? new ViewCoordinate(data.startRow + at, data.startColumn + r)
                            : new ViewCoordinate(data.startRow + r, data.startColumn + at);
                        return tc.toCell(vc).Address.Replace("$", "");
                    });
                    formulas[i, r] = resolved ? formula : null;
                }
            }
            return formulas;
        }

        /// <summary>
        /// The shown position on the axis of the tuple that has the member of this code at the
        /// hierarchy and the given tuple's members elsewhere; -1 when none is shown.
        /// </summary>
        private static int shownPosition(QueryChunk qc, Member[] tuple, int hierarchyIndex, string code, bool[] shown, bool ignoreShown)
        {
            int position = 0;
            for (int t = 0; t < qc.numTuples; t++)
            {
                if (!ignoreShown && !shown[t])
                {
                    continue;
                }
                Member[] members = qc.getMembers(t);
                if (members[hierarchyIndex].Code == code
                    && Enumerable.Range(0, members.Length).All(k => k == hierarchyIndex || members[k].Id == tuple[k].Id))
                {
                    return position;
                }
                position++;
            }
            return -1;
        }

        #endregion

        #region CalculatedMemberHelperInterface

        /// <summary>
        /// The cell selector: the member of the table's header cell selected on the sheet joins
        /// the formula, and the wizard shows the formula again.
        /// </summary>
        public void showSelector(Form owner, CalculatedMemberData cmd)
        {
            TableCell cell = ApplicationController.Instance.activeCell();
            Member m = cell != null && cell.table == cmd._table ? cmd._table.getMember(cell.vc) : null;
            if (m != null)
            {
                cmd._strFormula = (string.IsNullOrEmpty(cmd._strFormula) ? "=" : cmd._strFormula) + "Member(\"" + m.Code + "\")";
            }
            BaseWizard wizard = owner as BaseWizard;
            if (wizard != null)
            {
                wizard.showStep("CalculatedMemberFormulaStep");
            }
        }

        /// <summary>
        /// A formula is "=" and an expression with balanced parentheses whose Member references
        /// name members, or calculated members, of the member's hierarchy.
        /// </summary>
        public bool validateFormula(string formula, out string errorMessage, CalculatedMemberData cmd)
        {
            errorMessage = "";
            if (formula == null || !formula.StartsWith("=") || formula.Trim().Length < 2)
            {
                errorMessage = "A formula is \"=\" followed by an expression.";
                return false;
            }
            int depth = 0;
            foreach (char ch in formula)
            {
                depth += ch == '(' ? 1 : ch == ')' ? -1 : 0;
                if (depth < 0)
                {
                    break;
                }
            }
            if (depth != 0)
            {
                errorMessage = "The parentheses do not match.";
                return false;
            }
            Hierarchy h = cmd._selectedHierarchy;
            foreach (Match m in _memberReference.Matches(formula))
            {
                string code = m.Groups["code"].Value;
                if (h.getMember(code) == null && cmd._table.getCalculatedMember(code, h.dimensionTypeId) == null)
                {
                    errorMessage = "No member " + code + " in " + h.Name + ".";
                    return false;
                }
            }
            return true;
        }

        /// <summary>A web form computes member references, numbers, the four operations and parentheses only.</summary>
        public bool validateCMForWeb(string formula, out List<string> messages)
        {
            messages = new List<string>();
            string rest = _memberReference.Replace(formula.Substring(1), "0");
            foreach (Match m in Regex.Matches(rest, @"[^0-9.+\-*/()\s]+"))
            {
                messages.Add("Not computed on the web: " + m.Value);
            }
            return messages.Count == 0;
        }

        /// <summary>Back from a member's properties: the table shows its calculated members as they are now.</summary>
        public void ShowCalculatedMembersDialog(CalculatedMemberData cmd)
        {
            cmd._table.calculatedMembersUpdated();
        }

        #endregion
    }
}
