using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// A crossing that carries a formula and optional hidden row and column positions.
    /// </summary>
    public class CalculatedValue : Model.Crossing
    {
        private string _formulaDeprecated;
        private int _hiddenRow;
        private int _hiddenColumn;

        // the purpose of this was to deal with the fact that CalculatedValue may be already instantiated when
        // the CalculatedValueInterface is instantiated.
        private CalculatedValueInterface _cvi;

        /// <summary>
        /// Kept under the "Formula" element so saved formulas still load; at runtime it only backs
        /// the temporary formula.
        /// </summary>
        [XmlElement(ElementName = "Formula")]
        public string formulaDeprecated
        {
            get { return _formulaDeprecated; }
            set { _formulaDeprecated = value; }
        }


        /// <summary>
        /// Not serialized; assignments are ignored, so set formulas through setTempFormula instead.
        /// </summary>
        [XmlIgnore]
        public String formula
        {
            get
            {
                // Once an interface is attached its formula wins over the stored one, which then
                // only serves before attachment.
                if (_cvi != null)
                {
                    return _cvi.getFormula(this);
                }
                return getTempFormula();
            }
            set
            {

            }
        }

        [XmlAttribute(AttributeName = "hiddenRow")]
        public int hiddenRow
        {
            get { return _hiddenRow; }
            set { _hiddenRow = value; }
        }
        [XmlAttribute(AttributeName = "hiddenColumn")]
        public int hiddenColumn
        {
            get { return _hiddenColumn; }
            set { _hiddenColumn = value; }
        }
        public CalculatedValue()
        {
            // by default, CalculatedValues are not treated as header crossings
            _hiddenRow = -1;
            // -1 in both positions marks the value as not tied to a hidden row or column.
            _hiddenColumn = -1;
            // Every constructor sets the same type and defaults, so a deserialized value matches
            // one built in code.
            _oldCrossingType = Model.CrossingStringType.DtM;
        }

        public CalculatedValue(Model.TupleHM[] tuples, Model.Query query)
            : base(tuples, query)
        {
            // by default, CalculatedValues are not treated as header crossings
            _hiddenRow = -1;
            _hiddenColumn = -1;
            _oldCrossingType = Model.CrossingStringType.DtM;
        }

        public CalculatedValue(int[] dtIds, int[] mIds, Model.Query query)
            : base(dtIds, mIds, query)
        {
            // by default, CalculatedValues are not treated as header crossings
            _hiddenRow = -1;
            _hiddenColumn = -1;
            _oldCrossingType = Model.CrossingStringType.DtM;
        }

        public void setCalculatedValueInterface(CalculatedValueInterface cvi)
        {
            _cvi = cvi;
        }

        public void setTempFormula(String formula)
        {
            _formulaDeprecated = formula;
        }
        public String getTempFormula()
        {
            return _formulaDeprecated;
        }
    }
}
