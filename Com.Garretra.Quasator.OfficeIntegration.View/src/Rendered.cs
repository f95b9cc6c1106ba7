/*
 * Base form element for rendered items: displaySettingId is written as an XML attribute, while the
 * event interface and the book are excluded from serialization. getDisplaySetting returns the
 * default display setting without reading displaySettingId. The verb methods return null and
 * change does nothing, so each does work only where a subclass overrides it.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class Rendered : FormElement
    {
        private string _displaySettingId;
        private ViewEventInterface _vei;
        private Book _book;
        [XmlAttribute("displaySetting")]
        public string displaySettingId { get { return _displaySettingId; } set { _displaySettingId = value; } }
        [XmlIgnore]
        public ViewEventInterface vei { get { return _vei; } set { _vei = value; } }
        [XmlIgnore]
        public Book book { get { return _book; } set { _book = value; } }

        public DisplaySetting getDisplaySetting()
        {
            return DisplaySetting.getDefaultDisplaySetting();
        }

        public virtual Verb[] getVerbs(StateProvider sp, bool menusAlwaysOn)
        {
            return null;
        }

        public virtual Verb getDefaultVerb(StateProvider sp)
        {
            return null;
        }

        public virtual void change(ViewCoordinate vcoord, object newValue, WriteBackResponseHandler wbrh)
        {
        }
    }
}
