/*
 * Groups wizard prompts by prompt type and reads them as numbered combinations of account,
 * analysis and time prompts, where indices 1 to the input count are input combinations and the
 * next ones are output combinations. A separate numbered run of BY prompts is walked with a
 * 1-based cursor. OpRiskPromptsMgr counts inputs, outputs and BY prompts once, in its constructor,
 * and then finds prompts by searching the type lists for a matching NumLabel. OpRiskPrompt
 * resolves an effective value from the set value, then the default, then a pre-selected value, and
 * OpRiskPromptMultiValue returns those values as string lists.
 */
using com.garretra.prompts;
using com.garretra.prompts.definitions;
using GARRETRA.FM.Images;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class OpRiskPromptsMgr
    {
        /// <summary>
        /// The constructor and later lookups index this by key, so it must hold INPUT_ACCOUNT,
        /// OUTPUT_ACCOUNT and BY_VAR_DIM_CODE, plus the matching analysis and time keys, or a
        /// KeyNotFoundException is thrown.
        /// </summary>
        Dictionary<promptTypes, List<OpRiskPrompt>> dOpRiskPromptsbyPromptLabels;  // dictionary of each prompt type and its corresponding OpRiskPrompt.
        int numInputs;
        int numOutputs;
        /// <summary>
        /// Total of input and output combinations; since indices start at 1, it is also the last
        /// valid combination index.
        /// </summary>
        int numCombos;
        int numBys;
        /// <summary>
        /// Cursor into the BY prompts, 1-based; after getCurrentByAndIncrement it points one past
        /// the BY just returned.
        /// </summary>
        int currBy = 1;

        // Constructor
        public OpRiskPromptsMgr(Dictionary<promptTypes, List<OpRiskPrompt>> dictOpRiskPromptsbyPromptLabels)
        {
            // The dictionary is kept by reference, so later edits to its lists show up in lookups,
            // but the counts taken below are not refreshed.
            dOpRiskPromptsbyPromptLabels = dictOpRiskPromptsbyPromptLabels;
            setNumInputsOutputs();
            setNumBys();
        }

        /// <summary>
        /// These setters overwrite a single count; changing NumInputs or NumOutputs does not
        /// recompute numCombos.
        /// </summary>
        public int NumInputs
        {
            get { return numInputs; }
            set { numInputs = value; }
        }
        public int NumOutputs
        {
            get { return numOutputs; }
            set { numOutputs = value; }
        }
        public int LastComboIndex
        {
            get { return numCombos; }
            set { numCombos = value; }
        }

        /// <summary>
        /// Flattens every type list into one new list in the dictionary's enumeration order; the
        /// prompt objects themselves are shared, not copied.
        /// </summary>
        public List<OpRiskPrompt> getAllOpRiskPrompt()
        {
            List<OpRiskPrompt> lOpRiskPrompts = new List<OpRiskPrompt>();
            List<KeyValuePair<promptTypes, List<OpRiskPrompt>>> lPrompts = dOpRiskPromptsbyPromptLabels.ToList();
            List<OpRiskPrompt> listOpRPrompts;
            foreach (KeyValuePair<promptTypes, List<OpRiskPrompt>> kvp in lPrompts)
            {
                listOpRPrompts = kvp.Value;
                foreach (OpRiskPrompt opRPrompt in listOpRPrompts)
                {
                    lOpRiskPrompts.Add(opRPrompt);
                }
            }
            return lOpRiskPrompts;
        }

        /// <summary>
        /// The break leaves only the inner loop, so the first prompt with this name in each type
        /// list gets the value; if no name matches, nothing changes.
        /// </summary>
        public void setPromptValue(string promptName, object val)
        {
            List<KeyValuePair<promptTypes, List<OpRiskPrompt>>> lPrompts = dOpRiskPromptsbyPromptLabels.ToList();
            List<OpRiskPrompt> listOpRPrompts;
            foreach (KeyValuePair<promptTypes, List<OpRiskPrompt>> kvp in lPrompts)
            {
                listOpRPrompts = kvp.Value;
                foreach (OpRiskPrompt opRPrompt in listOpRPrompts)
                {
                    if (opRPrompt.Name == promptName) { opRPrompt.PromptValue = val; break; }
                }
            }
        }

        private void setNumBys()
        {
            // The count is used as the last BY label, which assumes the BY prompts are labelled 1
            // to count.
            numBys = dOpRiskPromptsbyPromptLabels[promptTypes.BY_VAR_DIM_CODE].Count;
        }
        public int LastByIndex
        {
            get { return numBys; }
            set { numBys = value; }
        }
        public int CurrentByIndex
        {
            get { return currBy; }
            set { currBy = value; }
        }

        private void setNumInputsOutputs()
        {
            numInputs = dOpRiskPromptsbyPromptLabels[promptTypes.INPUT_ACCOUNT].Count;
            numOutputs = dOpRiskPromptsbyPromptLabels[promptTypes.OUTPUT_ACCOUNT].Count;
            // Example: 2 input accounts and 3 output accounts give 5 combinations, with indices
            // 1-2 for inputs and 3-5 for outputs.
            numCombos = numInputs + numOutputs;
        }

        /// <summary>
        /// With 2 inputs and 5 combinations, index 3 returns true, index 2 returns false, and index
        /// 6 is past the end and returns false.
        /// </summary>
        public bool isComboOutput(int index)
        {
            if (index > numCombos) { return false; }
            else if (index > numInputs) { return true;  /* this is requesting an output combination and hence needs variable names */ }
            else { return false; }
        }

        /// <summary>
        /// Every combination is validated even after one fails, so all problems are reported;
        /// failedIndex is left at the last index checked, and with no combinations the method
        /// returns true and failedIndex is 0.
        /// </summary>
        public bool validateCombinations(out int failedIndex, Com.Garretra.Quasator.OfficeIntegration.View.Table table, Com.Garretra.Quasator.OfficeIntegration.Model.Query query, Dictionary<string, HierarchyTreeMember> dictHier, bool validateOnly = false)
        {
            failedIndex = 0;
            bool allOk = true;
            for (int i = 1; i <= numCombos; i++)
            {
                failedIndex = i;
                OpRiskPrompt[] combination = getCombination(i);
                if (combination == null) { return false; }
                if (!OpRiskBusinessDriverStep.validateCombos(combination, table, query, dictHier, isComboOutput(i), validateOnly)) { allOk = false; }
            }
            // Return whether all combinations were found good
            return allOk;
        }

        /// <summary>
        /// Rows hold account, analysis and time; column 0 is the label and column 1 is the display
        /// value. The time value may hold several members, so it is joined into one string. Each of
        /// the three prompts must exist for the index, and the first two display values must be
        /// strings, or this throws.
        /// </summary>
        public string[,] getCombinationLabelsAndDisplayValues(int index)
        {
            string[,] result = new string[3, 2];
            OpRiskPrompt[] comb = getCombination(index);
            result[0, 0] = comb[0].Display;
            result[0, 1] = (string)comb[0].ValDisplay;
            result[1, 0] = comb[1].Display;
            result[1, 1] = (string)comb[1].ValDisplay;
            result[2, 0] = comb[2].Display;
            List<string> ls = OpRiskPromptMultiValue.getValAsList(comb[2].ValDisplay);
            result[2, 1] = listAsString(ls);
            return result;
        }

        /// <summary>
        /// The indent character follows every item, including the last one; an empty list gives an
        /// empty string.
        /// </summary>
        private string listAsString(List<string> ls)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            foreach (string s in ls)
            {
                sb.Append(s + Constants.Character_Indent);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Slots stay null when no prompt in a type list carries the label, and the whole result is
        /// null when the index is past numCombos.
        /// </summary>
        public OpRiskPrompt[] getCombination(int index)
        {
            OpRiskPrompt[] combination = new OpRiskPrompt[3];

            // If greater than the amount we have, return null
            if (index > numCombos) { return null; }

            // Get whether it's an input or an output combination
            promptTypes pTypeAccount;
            promptTypes pTypeAnalysis;
            promptTypes pTypeTime;
            if (index > numInputs)
            {
                // Output indices are rebased to output labels: with 2 inputs, index 4 reads the
                // output prompts labelled 2.
                index -= numInputs;
                pTypeAccount = promptTypes.OUTPUT_ACCOUNT;
                pTypeAnalysis = promptTypes.OUTPUT_ANALYSIS;
                pTypeTime = promptTypes.OUTPUT_TIME;
            }
            else
            {
                pTypeAccount = promptTypes.INPUT_ACCOUNT;
                pTypeAnalysis = promptTypes.INPUT_ANALYSIS;
                pTypeTime = promptTypes.INPUT_TIME;
            }

            // Find the account prompt 
            foreach (OpRiskPrompt opRPrompt in dOpRiskPromptsbyPromptLabels[pTypeAccount])
            {
                if (opRPrompt.NumLabel == index) { combination[0] = opRPrompt; break; }
            }
            // Find the analysis
            foreach (OpRiskPrompt opRPrompt in dOpRiskPromptsbyPromptLabels[pTypeAnalysis])
            {
                if (opRPrompt.NumLabel == index) { combination[1] = opRPrompt; break; }
            }
            // Find the time
            foreach (OpRiskPrompt opRPrompt in dOpRiskPromptsbyPromptLabels[pTypeTime])
            {
                if (opRPrompt.NumLabel == index) { combination[2] = opRPrompt; break; }
            }

            return combination;
        }

        // Steps back one BY; getCurrentByAndIncrement has already moved currBy past the current one.
        public void goBackBy()
        {
            // The cursor already sits one past the BY shown, so going back to the previous BY
            // takes two steps: currBy 4 (showing BY 3) becomes 2. At currBy 2 it only drops to 1,
            // and at 1 it stays put.
            if (currBy == 2) { currBy--; }
            else if (currBy > 2) { currBy -= 2; }
        }

        // This is where the BY index gets incremented
        public OpRiskPrompt getCurrentByAndIncrement(out int current, out int last)
        {
            // Past the last BY this returns null, but the cursor still advances.
            OpRiskPrompt opRB = getCombinationBy(currBy);
            current = currBy;
            last = numBys;
            currBy++;
            return opRB;
        }

        /// <summary>
        /// Linear search that returns the first BY prompt with this label, or null if none has it.
        /// </summary>
        public OpRiskPrompt getCombinationBy(int index)
        {
            // Find the BY prompt 
            foreach (OpRiskPrompt opRPrompt in dOpRiskPromptsbyPromptLabels[promptTypes.BY_VAR_DIM_CODE])
            {
                if (opRPrompt.NumLabel == index) { return opRPrompt; }
            }
            return null;
        }
        /// <summary>
        /// Slot i-1 holds BY i: its slicer members go through StringListPersistence.encode into the
        /// returned array, and its dimension code goes into dimCodes. Any exception, such as a
        /// missing BY label, null BySlicerMems or a non-string Val, makes the method return null
        /// and can leave dimCodes partly filled.
        /// </summary>
        public string[] getByOutput(out string[] dimCodes)
        {
            OpRiskPrompt opRP;
            String[] sm = new string[numBys];
            dimCodes = new string[numBys];
            try
            {
                for (int i = 1; i <= numBys; i++)
                {
                    opRP = getCombinationBy(i);
                    sm[i - 1] = Com.Garretra.Quasator.OfficeIntegration.Model.StringListPersistence.encode(opRP.BySlicerMems.ToArray(), false);
                    dimCodes[i - 1] = (string)opRP.Val;
                }
            }
            catch
            {
                return null;
            }
            return sm;
        }

        /// <summary>
        /// Returns the first BY whose value, read as a string, equals dimCode, or null; every label
        /// from 1 to numBys must have a prompt.
        /// </summary>
        public OpRiskPrompt getBy(string dimCode)
        {
            for (int i = 1; i <= numBys; i++)
            {
                OpRiskPrompt opRP = getCombinationBy(i);
                if ((string)opRP.Val == dimCode) { return opRP; }
            }
            return null;
        }
    }

    /// <summary>
    /// Wraps one prompt definition with its position label, control names and values.
    /// </summary>
    public class OpRiskPrompt
    {
        PromptDefinitionInterface _pd;    // Varies prompt to prompt
        string _name;                     // Varies prompt to prompt
        string _display;                  // Varies prompt to prompt
        promptTypes _type;                // Varies prompt to prompt ( items 1, 2, or 3 = INPUT_ACCOUNT, INPUT_ANALYSIS, INPUT_TIME) etc.
        int _numLabel;                    // Varies prompt to prompt  example : INPUT_ACCOUNT_3 -> _numLabel = 3
        string inputControlName;          // Input text box name
        string outputControlName;         // Output text box name
        PromptValues _pVals;              // Values
        protected object _defaultValue;
        protected object _promptValue;
        protected object _preVal;         // populated if it is a pre-selected / locked member
        bool _isFixed;
        List<string> _bySlicerMems;
        /// <summary>
        /// When set, this overrides Val in ValDisplay, so the engine and the table can get
        /// different values.
        /// </summary>
        protected object _valDisplay;     // this value is used in cases (such as in tag creation) where the value sent to the engine is different from the one sent to the table.

        /// <summary>
        /// The value, default and fixed-flag reads are each wrapped in an empty catch, so a failing
        /// read leaves that field null or false; the name and label reads are not guarded and can
        /// throw.
        /// </summary>
        public OpRiskPrompt(PromptDefinitionInterface pd, PromptValues pv, string sPType, int numLbl)
        {
            _pd = pd;
            _type = OpRiskWizard.getPromptType(sPType);
            _name = _pd.getPromptName();
            _display = _pd.getPromptLabel(System.Globalization.CultureInfo.CurrentCulture);
            _numLabel = numLbl;
            _pVals = pv;
            try
            {
                if (_pVals.isPromptValueSet(_pd))
                {
                    _promptValue = _pVals.getPromptValue(_pd);
                }
            }
            catch { }
            try
            {
                if (_pd.DefaultValueSet)
                {
                    _defaultValue = _pd.getDefaultValue();
                }
            }
            catch { }
            try
            {
                _isFixed =_pd.isFixed();
            }
            catch { }
        }

        public PromptDefinitionInterface Pd
        {
            get { return _pd; }
            set { _pd = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Display
        {
            get { return _display; }
            set { _display = value; }
        }
        public promptTypes Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public int NumLabel
        {
            get { return _numLabel; }
            set { _numLabel = value; }
        }
        public string InputControlName
        {
            get { return inputControlName; }
            set { inputControlName = value; }
        }
        public string OutputControlName
        {
            get { return outputControlName; }
            set { outputControlName = value; }
        }

        /// <summary>
        /// Write-only; the stored value is read back through Val, where it takes priority.
        /// </summary>
        public object PromptValue
        {
            set { _promptValue = value; }
        }
        /// <summary>
        /// Precedence: an explicitly set value, then the default, then the pre-selected value. For
        /// example, with no set value and a default of "X", the result is "X".
        /// </summary>
        public virtual object Val
        {
            get 
            {
                if (_promptValue != null) { return _promptValue; }
                else if (_defaultValue != null) { return _defaultValue; }
                return _preVal;
            }
        }
        public virtual object PreVal
        {
            get { return _preVal; }
            set { _preVal = value; }
        }
        public bool IsFixed
        {
            get { return _isFixed; }
            set { _isFixed = value; }
        }

        public List<string> BySlicerMems
        {
            get { return _bySlicerMems; }
            set { _bySlicerMems = value; }
        }
        /// <summary>
        /// Falls back to Val, so setting it back to null restores the engine value for display.
        /// </summary>
        public virtual object ValDisplay
        {
            get
            {
                if (_valDisplay != null) { return _valDisplay; }
                return Val;
            }
            set { _valDisplay = value; }
        }
    }

    /// <summary>
    /// Same resolution order as the base class, but the value is always handed back as a list of
    /// strings.
    /// </summary>
    public class OpRiskPromptMultiValue : OpRiskPrompt
    {
        public OpRiskPromptMultiValue(PromptDefinitionInterface pd, PromptValues pv, string sPType, int numLbl) : base(pd, pv, sPType, numLbl) { }
        public override object Val
        {
            get
            {
                // Each branch passes its value through getValAsList, so a single string comes back
                // as a one-item list.
                if (_promptValue != null) { return getValAsList(_promptValue); }
                else if (_defaultValue != null) { return getValAsList(_defaultValue); }
                return getValAsList(_preVal);
            }
        }

        /*
         * This method is also used in OpRiskPromptsMgr.cs but the problem is we cannot inherit there because we often
         * directly use the base OpRiskPrompt type and therefore cannot instantiate this class without instanting the other
        */
        public static List<string> getValAsList(Object tmpVal)
        {
            // A string becomes a one-item list, and an ArrayList is copied element by element (a
            // non-string element throws InvalidCastException). Anything else is cast to
            // List<string>, so null gives null, an existing list is returned as the same instance,
            // and any other type throws.
            List<string> ls = new List<string>();

            // Confusingly sometimes returned as string, other times as arrarylist for multi valued prompts
            if (tmpVal is String)
            {
                ls.Add((string)tmpVal);
            }
            else if (tmpVal is System.Collections.ArrayList)
            {
                foreach (string s in ((System.Collections.ArrayList)tmpVal))
                {
                    ls.Add(s);
                }
            }
            else
            {
                return (List<string>)tmpVal;
            }
            return ls;
        }
        public override object ValDisplay
        {
            get
            {
                if (_valDisplay != null) { return getValAsList(_valDisplay); }
                // Val is virtual, so here it is already a list, and getValAsList hands it back
                // unchanged.
                return getValAsList(Val);
            }
        }
    }
}
