using System.Collections.Generic;
using System.Xml.Serialization;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Lists which properties changed on the named view. ChangedProperties may be null.
    /// </summary>
    public class ViewPropertiesChangedEventArgs : ViewDependencyChangeEventArgs
    {
        [XmlIgnore]
        public string ViewName { get; private set; }
        [XmlIgnore]
        public List<ViewPropertiesChangedInformation> ChangedProperties { get; private set; }

        public ViewPropertiesChangedEventArgs(string viewName, List<ViewPropertiesChangedInformation> changedProperties = null)
            : base(ViewDependencyChangeEventArgs.ViewDependencyChangeType.ViewPropertiesChanged)
        {
            this.ViewName = viewName;
            this.ChangedProperties = changedProperties;
        }

        //This class informs LV that a particular View property has changed so that LV can make any subsequent changes.
        //The name field is the name of the property (ex: metadataRC).
        public class ViewPropertiesChangedInformation
        {
            [XmlIgnore]
            public string name { get; private set; }
            [XmlIgnore]
            public object oldValue { get; private set; }
            [XmlIgnore]
            public object newValue { get; private set; }

            public ViewPropertiesChangedInformation(string name, object oldValue, object newValue)
            {
                this.name = name;
                this.oldValue = oldValue;
                this.newValue = newValue;
            }
        }
    }
}
