using Com.Garretra.Quasator.OfficeIntegration.Model;

using System;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// This StyleWrapper class is used to display names for styles constants
    /// in XML objects.  Ideally, it will be used as a list of labels that
    /// mask the keys found in the XML, but since we can't predict how users
    /// will change the XML, it is just a placeholder for the time being.
    /// This class is used in settings.QuerySettingsControl and settings.TableTab.
    /// </summary>
    public class StyleWrapper
    {
        public String code;
        public String nameLocal;
        public String name;

        public StyleWrapper(String styleName, String styleNameLocal)
        {
            this.code = styleName;
            this.nameLocal = styleNameLocal;
            this.name = styleName;
        }

        public StyleWrapper(String styleName)
        {
            this.code = styleName;
            this.nameLocal = styleName;
            this.name = styleName;
        }

        public override String ToString()
        {
            // Returns an empty string rather than null, so list controls that display this object
            // never show a null label.
            if (this.nameLocal == null)
            {
                return "";
            }
            return this.nameLocal;
        }
    }
}
