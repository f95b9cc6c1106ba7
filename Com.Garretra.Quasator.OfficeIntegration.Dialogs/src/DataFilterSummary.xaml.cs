/*
 * Read-only summary page for the wizard, plus the value converters that its XAML bindings use. The
 * page binds both its panel and a one-row list view to the same DataFilterInfo. The converters do
 * three jobs: turn a flag into a column width, join two values into one display string, and pick
 * localized header text for filter or rank mode. None of them converts back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Interaction logic for DataFilterSummary.xaml
    /// </summary>
    public partial class DataFilterSummary : UserControl
    {
        private DataFilterInfo _dfInfo;

        List<string> filterOperators = new List<string>();

        public DataFilterSummary(DataFilterInfo dfInfo)
        {
            _dfInfo = dfInfo;
            InitializeComponent();
            panel.DataContext = _dfInfo;
            // Wrapping the single filter in a list lets the list view show it as one row.
            lvSummary.ItemsSource = new List<DataFilterInfo> { _dfInfo };
        }
    }
    /// <summary>
    /// Maps true to width 0 and false to 100, so a column bound through it collapses when the flag
    /// is set. A null value stays null.
    /// </summary>
    class WidthConverter : System.Windows.Data.IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            return ((bool)value) ? 0.0 : 100.0;
        }

        /// <summary>
        /// One-way only: Binding.DoNothing leaves the source untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }

    /// <summary>
    /// Joins the first value and, if it is not null, the second, with Constants.Character_Space
    /// between them. For example, values "A" and "B" give "A" + Character_Space + "B", while "A"
    /// and null give "A".
    /// </summary>
    class FilterMultiValueConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values,
                                    Type targetType,
                                    object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            string returnedString = values[0].ToString();
            if (values[1] != null)
                returnedString += Com.Garretra.Quasator.OfficeIntegration.Model.Constants.Character_Space + values[1].ToString();
            return returnedString;
        }

        public object[] ConvertBack(object value,
                                    Type[] targetType,
                                    object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            return new object[] { System.Windows.Data.Binding.DoNothing };
        }
    }

    /// <summary>
    /// Picks a resource key from the header name passed as ConverterParameter and the boolean
    /// value: true picks the filter text and false the rank text. For example,
    /// "CrossingListViewHeader" with true looks up "FilterBy".
    /// </summary>
    public class FilterRankConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value, a non-boolean value or a missing or empty parameter yields null
            // instead of a lookup.
            if (value == null) return null;
            if (!(value is Boolean)) return null;
            if (parameter == null) return null;
            if (string.IsNullOrEmpty(parameter.ToString())) return null;

            string resourceString = string.Empty;
            string param = parameter.ToString();

            if (param.CompareTo("SummaryListViewHeader1") == 0)
            {
                if ((Boolean)value)
                    resourceString = "DataFilterOperator";
                else
                    resourceString = "DataRankDisplayType";
            }
            else if (param.CompareTo("SummaryListViewHeader2") == 0)
            {
                if ((Boolean)value)
                    resourceString = "DataFilterComparator";
                else
                    resourceString = "DataRankParameter";
            }
            else if (param.CompareTo("CrossingListViewHeader") == 0)
            {
                if ((Boolean)value)
                    resourceString = "FilterBy";
                else
                    resourceString = "RankBy";
            }

            return DataFilterWizard.ResMgr.GetString(resourceString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }
} // end of namespace
