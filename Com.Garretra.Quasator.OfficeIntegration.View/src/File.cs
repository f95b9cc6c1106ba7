/*
 * A plain record that XmlSerializer maps to XML, with Path, Name, Type and DisplayName as child
 * elements and id and readOnly as attributes. Nothing here checks or links the values.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;

using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Java to C# package object import conversion package.
/// </summary>
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// class is mapped to File.xsd file
    /// </summary>
    public class File
    {
        #region ATTRIBUTE ACCESSORS
        /// <summary>
        /// A null path omits the Path element when the object is serialized.
        /// </summary>
        [XmlElement(ElementName = "Path")]
        public String path
        {
            get { return _path; }
            set { _path = value; }
        }

        [XmlElement(ElementName = "Name")]
        public String name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        [XmlElement(ElementName = "Type")]
        public String type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlElement(ElementName = "DisplayName")]
        public String displayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// An Int32, so a document without an id attribute deserializes to 0.
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public Int32 id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A missing readOnly attribute leaves this false.
        /// </summary>
        [XmlAttribute(AttributeName = "readOnly")]
        public Boolean readOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// XmlSerializer uses this public parameterless constructor, and all strings start null.
        /// </summary>
        public File()
        {
        }
        #endregion

        #region ATTRIBUTES
        private String _path;
        private String _name;
        private String _type;
        private String _displayName;
        private Int32 _id;
        private Boolean _readOnly;

        #endregion

    }
}
