/*
 * A list-view row for a calculated value. It shows the crossing text, with the location in a
 * second column. When the value or its formula is missing, it shows an error text instead.
 */
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class CalculatedValueListNode : QUASATORWizardListNode
    {
        private CalculatedValue _cv;

        public CalculatedValue cv
        {
            get { return _cv; }
            set { _cv = value; }
        }

        public CalculatedValueListNode(CalculatedValue calcValue, string crossingText, string location)
        {
            this.cv = calcValue;

            if (cv == null || cv.formula == null)
                this.Text = Constants.Dialogs_ErrorNoInfo;
            else
            {
                this.Text = crossingText;
                this.SubItems.Add(location);
            }
        }

        /// <summary>
        /// Calculated values have no tree form, so anything that converts this row gets null.
        /// </summary>
        public override QUASATORWizardTreeNode getAsTreeNode()
        {
            return null;
        }
    }
}
