/*
 * Value converters for WPF bindings in the data filter wizard. NumToDesConverter turns a count
 * into a localized singular or plural label. FilterConverter maps a member display string to a
 * boolean that is true while no concrete member is chosen.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class NumToDesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value's text must parse as an int; any other text makes int.Parse throw.
            int t = int.Parse(value.ToString());
            string s;
            if (t == 1)
            {
                s = DataFilterWizard.ResMgr.GetString("Dimension");
            }
            else
            {
                s = DataFilterWizard.ResMgr.GetString("Dimensions");
            }

            // The resource string is a format pattern that gets the count; for example, 3 picks
            // "Dimensions" and formats it with 3.
            return string.Format(s, t);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    public class FilterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return null; }
           
            if (!(value is System.String))
            {
                return null;
            }
            
            // Both placeholder strings mean "all members", so either one yields true; a real
            // member name yields false. A null or non-string value yields null.
            if (value.ToString().CompareTo(DataFilterWizard.NoMemberSelected) == 0 || value.ToString().CompareTo(DataFilterWizard.SelectionRequired) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return null; }
            // Checking the bound control writes NoMemberSelected back. Unchecking leaves the
            // source as it is, because a member choice elsewhere supplies the real value.
            if ((bool)value == true) { return DataFilterWizard.NoMemberSelected; }
            else { return Binding.DoNothing; }
        }
    }

}
