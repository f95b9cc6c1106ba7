/*
 * Stores a calculated member's identifying codes, together with an enabled flag and a priority, as
 * XML attributes, and resolves that record back to a member of a given table. The three codes are
 * copied from a CalculatedMember at construction, and the flag and priority come from the caller.
 * On lookup, getCalculatedMember first tries to map the stored dimension type code to the current
 * cube's hierarchy id. If that fails, it searches by the raw code instead.
 */
using System;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class CalculatedMemberState
    {
        private String _code;
        private String _dimTypeCode;
        private String _cubeCode;
        private Boolean _enabled;
        private int _priority;

        [XmlAttribute(AttributeName = "code")]
        public String code
        {
            get
            {
                // Empty strings read back as null, so an empty code is left out when serialized
                // and reads as missing; the other two codes behave the same way.
                if (_code != null && _code.Length > 0)
                {
                    return _code;
                }
                return null;
            }
            set { _code = value; }
        }

        [XmlAttribute(AttributeName = "dimTypeCode")]
        public String dimTypeCode
        {
            get
            {
                if (_dimTypeCode != null && _dimTypeCode.Length > 0)
                {
                    return _dimTypeCode;
                }
                return null;
            }
            set { _dimTypeCode = value; }
        }

        [XmlAttribute(AttributeName = "cubeCode")]
        public String cubeCode
        {
            get
            {
                if (_cubeCode != null && _cubeCode.Length > 0)
                {
                    return _cubeCode;
                }
                return null;
            }
            set { _cubeCode = value; }
        }

        [XmlAttribute(AttributeName = "enabled")]
        public Boolean enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
        [XmlAttribute(AttributeName = "priority")]
        public int priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        /// <summary>
        /// Parameterless constructor used by XmlSerializer when deserializing; all fields start at
        /// their defaults.
        /// </summary>
        public CalculatedMemberState()
        {

        }

        public CalculatedMemberState(CalculatedMember cm, Boolean enabled, int priority)
        {
            _code = cm.code;
            _cubeCode = cm.cubeCode;
            _dimTypeCode = cm.dimTypeCode;
            _enabled = enabled;
            _priority = priority;
        }

        public CalculatedMember getCalculatedMember(Table t)
        {
            if (t == null) return null;
            Query q = t.getQuery();
            if (q != null)
            {
                Cube c = q.cube;
                if (c != null)
                {
                    // Prefers the cube's hierarchy for the stored dimension type, passing its
                    // dimensionTypeId; with no query, cube or matching hierarchy, control falls
                    // through to the lookup by the raw code below.
                    Hierarchy hierarchy = c.getHierarchyByDimensionType(dimTypeCode);
                    if (hierarchy != null)
                    {
                        return t.getCalculatedMember(code, hierarchy.dimensionTypeId);
                    }
                }
            }
            return t.getCalculatedMember(code, dimTypeCode);
        }
    }
}
