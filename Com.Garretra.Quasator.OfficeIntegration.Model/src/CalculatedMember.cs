/*
 * Holds a calculated member's definition as XML attributes and resolves its dimension type against
 * a cube. getDimTypeId(Cube) looks up the hierarchy by dimension type code and remembers the id
 * together with the id of the cube it came from. getHierarchy answers only after that has
 * happened, and setDimTypeIdInvalid forgets it. Formula text is not stored here but read and
 * written through an attached CalculatedMemberInterface.
 */
using System;
using Com.Garretra.Quasator.OfficeIntegration.Model.FMExcelService;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class CalculatedMember
    {
        private string _code;
        private string _name;
        private string _description;
        private string _positionMemberCode;
        private bool _positionAfter = true; // if positionMemberCode is set, then this calculated mem placed before/after it according to this Boolean, default is After
        private bool _replaceMember;

        private string _cubeCode;
        private string _dimTypeCode;
        /// <summary>
        /// int.MaxValue marks the id as unresolved; it is also what the lookup methods return on
        /// failure.
        /// </summary>
        private int _dimTypeId = int.MaxValue;
        /// <summary>
        /// Id of the cube the cached _dimTypeId was resolved from; a lookup for any other cube
        /// resolves again.
        /// </summary>
        private int _cubeIdDimTypeIdRequest;

        private CalculatedMemberInterface _cmi;

        [XmlAttribute(AttributeName = "code")]
        public string code { get { return _code; } set { _code = value; } }

        /// <summary>
        /// Falls back to code when the name is null or empty, so serialization then writes the code
        /// as the name attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public string name { get { if (_name != null && _name.Length > 0) return _name; return code; } set { _name = value; } }

        [XmlAttribute(AttributeName = "description")]
        public string description { get { return _description; } set { _description = value; } }

        [XmlAttribute(AttributeName="positionMemberCode")]
        public string positionMemberCode { get { return _positionMemberCode; } set { _positionMemberCode = value; } }

        [XmlAttribute(AttributeName = "positionAfter")]
        public bool positionAfter { get { return _positionAfter; } set { _positionAfter = value; } }

        [XmlAttribute(AttributeName = "replaceMember")]
        public bool replaceMember { get { return _replaceMember; } set { _replaceMember = value; } }

        [XmlAttribute(AttributeName = "cubeCode")]
        public string cubeCode { get { return _cubeCode; } set { _cubeCode = value; } }

        [XmlAttribute(AttributeName = "dimTypeCode")]
        public string dimTypeCode { get { return _dimTypeCode; } set { _dimTypeCode = value; } }

        /// <summary>
        /// Looks up the hierarchy each time rather than using the cached id, and returns an empty
        /// string if the query, its cube or the hierarchy is missing.
        /// </summary>
        public string getDimTypeName(Query q)
        {
            if (q == null)
            {
                return "";
            }
            if (q.cube == null)
            {
                return "";
            }
            Hierarchy h = q.cube.getHierarchyByDimensionType(_dimTypeCode);
            if (h != null)
            {
                return h.dimensionTypeName;
            }
            return "";
        }

        public int getDimTypeId(Query q)
        {
            if (q == null)
            {
                return int.MaxValue;
            }
            return getDimTypeId(q.cube);
        }

        public Hierarchy getHierarchy(Cube c)
        {
            if (c == null)
            {
                return null;
            }
            // Returns null until getDimTypeId has resolved an id; the cube id stored with it is
            // not compared here.
            if (_dimTypeId == int.MaxValue)
            {
                return null;
            }
            return c.getHierarchyByDimensionType(_dimTypeCode);
        }

        /// <summary>
        /// Example: a first call for cube 12 looks up the hierarchy and stores its id together with
        /// 12; a second call for cube 12 returns it directly, while a call for cube 15 looks up
        /// again and overwrites both fields. A failed lookup returns int.MaxValue and keeps the
        /// previous values.
        /// </summary>
        public int getDimTypeId(Cube c)
        {
            if (c == null)
            {
                return int.MaxValue;
            }

            // A valid dimTypeId and the cube id we are querying for matches the cube setting the dimTypeId.
            // If so, return.
            if (_dimTypeId != int.MaxValue && _cubeIdDimTypeIdRequest == c.Id)
            {
                return _dimTypeId;
            }

            Hierarchy h = c.getHierarchyByDimensionType(_dimTypeCode);
            if (h != null)
            {
                _dimTypeId = h.dimensionTypeId;
                _cubeIdDimTypeIdRequest = c.Id;
                return _dimTypeId;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// Forces the next getDimTypeId to look up again and makes getHierarchy return null until
        /// then.
        /// </summary>
        public void setDimTypeIdInvalid()
        {
            _dimTypeId = int.MaxValue;
        }

        public void setCalculatedMemberInterface(CalculatedMemberInterface cmi)
        {
            _cmi = cmi;
        }

        /// <summary>
        /// Not serialized; without an interface the getter returns an empty string and the setter
        /// does nothing. Passing true selects the user-locale form of the template.
        /// </summary>
        [XmlIgnore]
        public string formulaUserLocale
        {
            get { if (_cmi != null) return _cmi.getFormulaTemplate(this, true); return ""; }
            set { if (_cmi != null) _cmi.setFormulaTemplate(this, value, true); }
        }

        /// <summary>
        /// Same as formulaUserLocale but passes false for the invariant form.
        /// </summary>
        [XmlIgnore]
        public string formulaInvariant
        {
            get { if (_cmi != null) return _cmi.getFormulaTemplate(this, false); return ""; }
            set { if (_cmi != null) _cmi.setFormulaTemplate(this, value, false); }
        }
    }
}
