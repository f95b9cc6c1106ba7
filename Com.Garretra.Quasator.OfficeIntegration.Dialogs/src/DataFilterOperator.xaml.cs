/*
 * WPF page where the user picks a filter operator and then either a plain value or a crossing
 * comparator, bound to the shared DataFilterInfo. The constructor binds the panels, gives the
 * value a default and runs checkNextEnabled once. Every input event repeats that check and passes
 * the result to toggleNextBtn. checkNextEnabled also sets the Finish button itself, so Next and
 * Finish are settled together on every edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Interaction logic for DataFilterOperator.xaml
    /// </summary>
    public partial class DataFilterOperator : BaseFilterWizardStep
    {
        private DataFilterInfo _dfInfo;

        // constructor
        public DataFilterOperator(DataFilterInfo dfInfo, DataFilterOperatorStep callerStep)
        {
            _dfInfo = dfInfo;
            // Must be set before the toggleNextBtn call at the end of the constructor, which reads
            // this step's Wizard.
            this.callerStep = callerStep;

            InitializeComponent();

            operatorPanel.DataContext = _dfInfo;
            panel.DataContext = _dfInfo.Comparator;
            cbOperators.ItemsSource = DataFilterInfo.FilterOperators;
            
            // An empty value is replaced with "0", so the bound value box never starts blank.
            if (String.IsNullOrEmpty(_dfInfo.Comparator.NumericalValue))
            {
                _dfInfo.Comparator.NumericalValue = @"0";
            }
            toggleNextBtn(checkNextEnabled());
        }
        // the validation of next button
        public bool checkNextEnabled()
        {
            // No operator chosen means Next stays off; toggleNextBtn(false) then also turns Finish
            // off.
            if (_dfInfo.FilterOperation == null || _dfInfo.FilterOperation == string.Empty)
            {
                return false;
            }
            // check if the "by:" section is checked
            if (_dfInfo.Comparator != null && _dfInfo.Comparator.ComparatorIsCrossing)
            {
                // Crossing comparison: Next is always allowed, but Finish is enabled only when
                // both sides have the same number of selected dims and the comparator has no
                // required dims left. For example, 2 filter dims against 1 comparator dim disables
                // Finish.
                if (_dfInfo.SelectedDims.Count != _dfInfo.Comparator.SelectedDims.Count)
                {
                    toggleFinishBtn(false);
                }
                else 
                {
                    if (_dfInfo.SelectedDims.Count == _dfInfo.Comparator.SelectedDims.Count
                        && _dfInfo.Comparator.getRequiredDims().Count > 0)
                    {
                        toggleFinishBtn(false);
                    }
                    else
                    {
                        toggleFinishBtn(true);
                    }
                }
                return true;
            }
            else 
            {
                // Plain value comparison: a binding validation error on the value box blocks Next
                // and leaves Finish to toggleNextBtn(false). Otherwise Finish is enabled.
                if (tbValue != null)
                {
                    if (System.Windows.Controls.Validation.GetHasError(tbValue))
                    {
                        return false;
                    }
                    else
                    {
                        toggleFinishBtn(true);
                    }
                }
                return true;
            }     
        }

        // check events
        private void rbValue_Checked(object sender, RoutedEventArgs e) 
        {
            // Each handler below re-runs the full check, so the buttons follow every change to the
            // page.
            toggleNextBtn(checkNextEnabled());
        }

        private void rbValue_Unchecked(object sender, RoutedEventArgs e)
        {
            toggleNextBtn(checkNextEnabled());
        }

        private void cbOperators_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            toggleNextBtn(checkNextEnabled());
        }

        private void tbValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            toggleNextBtn(checkNextEnabled());
        }

        private void tbPercent_TextChanged(object sender, TextChangedEventArgs e)
        {
            toggleNextBtn(checkNextEnabled());
        }
    }  // end of class
}  // end of namespace
