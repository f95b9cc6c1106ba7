/*
 * A Crossing that also carries one LocationDisplaySetting, which XmlSerializer reads and writes as
 * the LocationDisplaySetting child element. It stays null when that element is absent.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// class is mapped to FormatCell.xsd file
    /// </summary>
    public class FormatCell : Crossing
    {
        #region PROPERTY methods / attributes
        [XmlElement(ElementName = "LocationDisplaySetting")]
        public LocationDisplaySetting locationDisplaySetting
        {
            get { return _locationDisplaySetting; }
            set { _locationDisplaySetting = value; }
        }
        private LocationDisplaySetting _locationDisplaySetting = null;
        #endregion

        #region CONSTRUCTOR
        public FormatCell()
        {
        }

        /// <summary>
        /// Hands tuples and query straight to the Crossing constructor and leaves the display
        /// setting null.
        /// </summary>
        public FormatCell(TupleHM[] tuples, Query query)
        : base(tuples, query)
        {
        }
        #endregion
    }
}
