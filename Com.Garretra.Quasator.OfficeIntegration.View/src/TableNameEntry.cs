/*
 * A name pair for a table, a user name and an application name, that XmlSerializer writes as the
 * attributes userName and appName instead of as child elements.
 */
using System;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class TableNameEntry
    {
        private String _userName;
        private String _appName;

        [XmlAttribute(AttributeName = "userName")]
        public String UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        [XmlAttribute(AttributeName = "appName")]
        public String AppName
        {
            get { return _appName; }
            set { _appName = value; }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// reading XML; the properties are filled afterwards.
        /// </summary>
        public TableNameEntry()
        {
        }

        public TableNameEntry(String userName, String appName)
        {
            UserName = userName;
            AppName = appName;
        }
    }
}
