/*
 * Lets the user set up a rank filter. The constructor binds the panel to the filter info and the
 * value box to its comparator, and fills the operator and parameter lists. It then fills in
 * defaults for empty fields and sets the Next button from checkNextEnabled, which runs again on
 * each text edit.
 */
using System;
using System.Windows.Controls;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Interaction logic for DataRankParameter.xaml
    /// </summary>
    public partial class DataRankParameter : BaseFilterWizardStep
    {

        DataFilterInfo _dfInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dfInfo"> DataFilterInfo </param>
        /// <param name="callerStep"> DataRankParameterStep </param>
        public DataRankParameter(DataFilterInfo dfInfo, DataRankParameterStep callerStep)
        {
            _dfInfo = dfInfo;
            this.callerStep = callerStep;
            this.InitializeComponent();
            panel.DataContext = _dfInfo;
            tbValue.DataContext = _dfInfo.Comparator;

            lbOperators.ItemsSource = DataFilterInfo.RankOperators;
            lbParameters.ItemsSource = DataFilterInfo.RankParameters;

            if (String.IsNullOrEmpty(_dfInfo.FilterOperation))
            {
                _dfInfo.FilterOperation = DataFilterInfo.RankOperators[0];
            }
            if (String.IsNullOrEmpty(_dfInfo.RankParam))
            {
                _dfInfo.RankParam = DataFilterInfo.RankParameters[0];
                // The value is reset to "1" only when no rank parameter was set, so a filter that
                // is being edited keeps its value.
                _dfInfo.Comparator.NumericalValue = "1";
            }

            // This runs after the defaults are set, so FilterOperation is no longer empty here.
            toggleNextBtn(checkNextEnabled());
        }

        /// <summary>
        /// Check if Next button should be enabled or not.
        /// </summary>
        /// <returns></returns>
        public Boolean checkNextEnabled()
        {
            if ((_dfInfo.FilterOperation != null) && (_dfInfo.FilterOperation != String.Empty))
            {
                if (tbValue != null)
                {
                    // Validation errors from the value box's binding block Next. A valid value
                    // also turns on Finish.
                    if (Validation.GetHasError(tbValue))
                        return false;
                    else
                        toggleFinishBtn(true);
                }
                return true;
            }
            else
                return false;
        }

        private void tbValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            toggleNextBtn(checkNextEnabled());
        }
    }
}
