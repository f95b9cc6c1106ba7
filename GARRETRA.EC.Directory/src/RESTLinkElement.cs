using System;
using System.Xml;

namespace GARRETRA.EC.Directory {

    /// <summary>
    ///  Description of the particular-instance-bound RESTful service Uri and metadata.
    /// </summary>
    public class RESTLinkElement {

        #region Private Instance Fields

        private bool hasAMethodDefined;
        private WebRequestMethod method;
        private string name;
        private string relativeUriString;
        private Uri uri;

        #endregion

        #region Construction

        /// <summary>
        /// Reads one link's attributes. Unknown attributes are ignored. A missing "method" leaves
        /// HasAMethodDefined false, and then Method throws.
        /// </summary>
        internal RESTLinkElement(XmlAttributeCollection linkAttributes) {
            foreach (XmlAttribute attr in linkAttributes) {
                switch (attr.Name) {
                    case "href":
                        // href must be an absolute URI, or the Uri constructor throws.
                        uri = new Uri(attr.Value);
                        break;
                    case "method":
                        hasAMethodDefined = !String.IsNullOrEmpty(attr.Value);
                        method = hasAMethodDefined ? 
                            (WebRequestMethod) Enum.Parse(typeof(WebRequestMethod), attr.Value) : 
                            WebRequestMethod.GET;
                        break;
                    case "rel":
                        name = attr.Value;
                        break;
                    case "uri":
                        relativeUriString = attr.Value;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        public bool HasAMethodDefined {
            get { return hasAMethodDefined; }
        }

        /// <summary>
        /// The RESTful method to use on the service represented by the Uri - <seealso cref="RESTLinkElement.Uri"/>
        /// </summary>
        public WebRequestMethod Method {
            get {
                // Callers that use Method directly rely on the server always sending a method.
                // Check HasAMethodDefined first when it may be absent.
                if (!hasAMethodDefined) throw new InvalidOperationException();
                return method;
            }
        }

        /// <summary>
        /// Short, usage-specific name for the service
        /// </summary>
        public string Name {
            get { return name; }
        }

        /// <summary>
        /// Simple relative Uri description such as "/contentServices/objectTypes/70/objects/F8CJ2EQ4.A100025C/comments/2957206_6222449192" 
        /// or "plugins?types=applications,assemblies,configuration,images,messages,types,workitems".
        /// </summary>
        public string RelativeUriString {
            get { return relativeUriString; }
        }

        /// <summary>
        /// Fully qualified web-accessible Uri.
        /// </summary>
        public Uri Uri {
            get { return uri; }
        }
        #endregion
    }
}
