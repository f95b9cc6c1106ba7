/*
 * Holds a document ID paired with a content type as two settable strings with no checks, so either
 * may be null.
 */
namespace GARRETRA.FM.Common
{
    internal class DocIDContentType
    {
        private string _documentID;
        public string documentID
        {
            get { return _documentID; }
			set { _documentID = value; }
        }

        private string _contentType;
        public string contentType
        {
            get { return _contentType; }
			set { _contentType = value; }
        }
    }    
}
