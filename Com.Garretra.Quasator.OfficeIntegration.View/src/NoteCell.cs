/*
 * Extends Crossing with a note's author and text, which XmlSerializer writes as Author and Text
 * child elements. The two constructors pass either nothing or the tuples and query straight to
 * Crossing.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Xml.Serialization;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class NoteCell : Crossing
    {
        #region Fields (2)

        private string _author;
        private string _text;

        #endregion Fields (2)

        #region Properties (2)

        [XmlElement(ElementName = "Author")]
        public string author
        {
            get { return _author; }
            set { _author = value; }
        }

        [XmlElement(ElementName = "Text")]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        #endregion Properties

        public NoteCell() : base() { }
        /// <summary>
        /// Neither constructor sets author or text, so both stay null until assigned.
        /// </summary>
        public NoteCell(TupleHM[] tuples, Query query) : base(tuples, query) {}
    }
}
