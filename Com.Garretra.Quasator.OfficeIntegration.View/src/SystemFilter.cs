/*
 * Holds a source and target dimension type and a source and target member id on top of a Crossing.
 * XmlSerializer writes the two dimension types as XML attributes but skips the two member ids, so
 * after reading from XML the ids are 0 unless code sets them. The constructors only pass their
 * arguments to the matching Crossing constructors.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Xml ;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class SystemFilter: Crossing
    {
        #region ivars

        private int _sourceDimensionType;

        private int _targetDimensionType;

        private int _sourceMemberId;

        private int _targetMemberId;

        #endregion

        #region Properties

        /// <summary>
        /// The fixed AttributeName keeps the XML name the same even if the property is renamed.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "sourceDimensionType")]
        public int sourceDimensionType
        {
            get { return _sourceDimensionType; }
            set { _sourceDimensionType = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "targetDimensionType")]
        public int targetDimensionType
        {
            get { return _targetDimensionType; }
            set { _targetDimensionType = value; }
        }

        /// <summary>
        /// XmlIgnore leaves the member ids out of serialized output, so an XML round trip loses
        /// them.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public int sourceMemberId
        {
            get { return _sourceMemberId; }
            set { _sourceMemberId = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public int targetMemberId
        {
            get { return _targetMemberId; }
            set { _targetMemberId = value; }
        }

        #endregion

        #region Public

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// reading.
        /// </summary>
        public SystemFilter():base()
        {
            
        }

        public SystemFilter(TupleHM[] tuples):base(tuples)
        {
            
        }

        /// <summary>
        /// Both arrays go to Crossing unchanged; any check on their lengths happens there.
        /// </summary>
        public SystemFilter(int[] dtIds, int[] mIds):base(dtIds , mIds)
        {
            
        }

        #endregion

        #endregion
    }
}
