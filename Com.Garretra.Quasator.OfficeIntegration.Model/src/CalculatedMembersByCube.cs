/*
 * Groups calculated members under a cube code for XML serialization and counts how often the
 * member array is replaced.
 */
using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class CalculatedMembersByCube
    {
        private CalculatedMember[] _calculatedMembers;
        private string _cubeCode;
        private int _cachedCalculatedMembersId;

        /// <summary>
        /// Each assignment increments the counter, so callers can compare cachedCalculatedMembersId
        /// to notice a new array; changes inside the array do not count.
        /// </summary>
        [XmlElement(ElementName = "CalculatedMember", Type = typeof(CalculatedMember))]
        public CalculatedMember[] calculatedMembers { get { return _calculatedMembers; } set { _calculatedMembers = value; _cachedCalculatedMembersId++; } }

        [XmlAttribute(AttributeName="cubeCode")]
        public string cubeCode { get { return _cubeCode; } set { _cubeCode = value; } }

        [XmlIgnore]
        public int cachedCalculatedMembersId { get { return _cachedCalculatedMembersId; } }
    }
}
