/*
 * Builds a settings panel for a table's book and reads back what the user picked. The constructor
 * copies the book's writeback, refresh and form-entry settings into check boxes, then asks the
 * book's server provider for its workflow method. It enables each box only for the products and
 * workflow methods that allow it. Comment options stay visible only for PowerPoint or Word, and
 * only when the user created the report or has the Excel reporting capability. Callers then read
 * the choices through getCommentDetails and the small getters; the panel writes to the model only
 * when it forces the form-entry flags off.
 */
using System;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
	public partial class GlobalPropertiesPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// True for PowerPoint and Word. It decides whether the comment controls are filled in and
		/// whether getCommentDetails returns anything.
		/// </summary>
		bool _isReport;
        private View.Table _table;
        private ProductState _productState;

		public GlobalPropertiesPanel(View.Table table, ProductState productState, string reportCreator, string currentUser, bool userHasExcelReportingCapability)
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            
            _table = table;
            // _productState must be set before cbManwriteback.Checked is assigned below, because
            // that assignment can raise cbManwriteback_CheckedChanged, which reads it.
            _productState = productState;

            // we need to get information from the server to see whether "Save Changes back to database" checkbox and
            // "Enable "Run scenario" for Form Entries" checkbox should be enable (or disabled)
            Model.TargetProviderInterface targetProviderInterface = null;
            // Stays None when there is no server provider or no target provider interface, which
            // the checks below treat like any method other than StoredProc or PlanningStandard.
            Com.Garretra.Quasator.OfficeIntegration.Model.Constants.WorkflowMethod workflowMethod = Model.Constants.WorkflowMethod.None;
            if (_table.book.serverProvider != null)
            {
                targetProviderInterface = _table.book.serverProvider.getTPI();
                if (targetProviderInterface != null )
                    workflowMethod = targetProviderInterface.getWorkflowMethod(null);
            }

            this.cbManwriteback.Checked = _table.book.writebackOnRefresh;
            // NumericUpDown throws ArgumentOutOfRangeException if the stored time lies outside the
            // designer range of 5 to 600 seconds.
            nmUpDownIntellTime.Value = _table.book.intellWritebackTimeInSecs;
            // Writeback on refresh can be switched on only in Excel, and only when the workflow is
            // neither StoredProc nor PlanningStandard.
            if ((productState == ProductState.Excel) &&
                workflowMethod != Model.Constants.WorkflowMethod.StoredProc &&
                workflowMethod != Model.Constants.WorkflowMethod.PlanningStandard)
            {
                cbManwriteback.Enabled = true;
            }

            this.cbRefreshActiveOnly.Checked = _table.book.refreshActiveSheetOnly;
            if (productState == ProductState.Excel || productState == ProductState.PowerPoint)
            {
                cbRefreshActiveOnly.Enabled = true;
            }

            bool allowFormEntry_Enabled = true;
            bool allowFormEntrySTP_Enabled = true;
            // Without a server provider or target provider interface, both form-entry options are
            // forced off in the model itself, so the check boxes below read false.
            if (targetProviderInterface == null || _table.book.serverProvider == null)
            {
                _table.book.allowFormEntryForecasting = false;
                allowFormEntry_Enabled = false;

                _table.allowFormEntryAnalyticsChangeSTP = false;
                allowFormEntrySTP_Enabled = false;
            }
            else if (workflowMethod == Model.Constants.WorkflowMethod.PlanningStandard ||
                workflowMethod == Model.Constants.WorkflowMethod.StoredProc)
            {
                // The same forcing applies to the PlanningStandard and StoredProc workflows.
                _table.book.allowFormEntryForecasting = false;
                _table.allowFormEntryAnalyticsChangeSTP = false;
                allowFormEntry_Enabled = false;
                allowFormEntrySTP_Enabled = false;
            }

            this.cbAllowFormEntryForecasting.Checked = _table.book.allowFormEntryForecasting;
            if ((productState == ProductState.Excel) && allowFormEntry_Enabled)
            {
                cbAllowFormEntryForecasting.Enabled = true;
            }

            this.cbAllowFormEntryAnalyticsChangeSTP.Checked = _table.allowFormEntryAnalyticsChangeSTP;
            // Unlike the other boxes, this one is also disabled explicitly in every other case.
            if ((productState == ProductState.Excel) && allowFormEntrySTP_Enabled)
            {
                cbAllowFormEntryAnalyticsChangeSTP.Enabled = true;
            }
            else
            {
                cbAllowFormEntryAnalyticsChangeSTP.Enabled = false;
            }

            if (ProductState.PowerPoint == productState || ProductState.Word == productState)
                _isReport = true;

            bool ownerOrAdministrator = false;
            // Equals compares ordinally and case-sensitively, so creator "u1" and user "U1" count
            // as different and fall through to the capability flag.
            if (!(String.IsNullOrEmpty(reportCreator)) && (!(String.IsNullOrEmpty(currentUser))) &&
                (reportCreator.Equals(currentUser)))
                ownerOrAdministrator = true;
            else if (userHasExcelReportingCapability)
                ownerOrAdministrator = true;

            if (_isReport)
            {
                
                Book rb = _table.book;

                if (rb.commentsAllowed == true)
                {
                    // Checking allowComments raises allowComments_CheckedChanged, which checks
                    // reportScope by default. The stored scope is applied after that, so it
                    // overrides the default.
                    allowComments.Checked = true;
                    dontAllowComments.Checked = false;
                    // reportScope and cycleScope share panel1, so checking one clears the other.
                    if (rb.reportScope == Comment.CommentScope.FORMSET)
                        reportScope.Checked = true;
                    else
                        cycleScope.Checked = true;
                }
                else
                {
                    dontAllowComments.Checked = true;
                }

                
            }

            // Non-report products, and users who are neither the creator nor capable, lose the
            // whole comment group: every control in it is disabled and hidden.
            if (!_isReport || !(ownerOrAdministrator))
            {
                allowComments.Enabled = false;
                allowComments.Visible = false;
                reportScope.Enabled = false;
                reportScope.Visible = false;
                cycleScope.Enabled = false;
                cycleScope.Visible = false;
                removeAllComments.Enabled = false;
                removeAllComments.Visible = false;
                dontAllowComments.Enabled = false;
                dontAllowComments.Visible = false;
                groupBox1.Visible = false;
                
                 if ( productState == ProductState.Excel &&
                    workflowMethod != Model.Constants.WorkflowMethod.PlanningStandard && 
                    workflowMethod != Model.Constants.WorkflowMethod.StoredProc)
                {
                    cbManwriteback.Enabled = true;
                }

            }
        }

        /// <summary>
        /// Allowing comments enables both scopes with reportScope preselected, and it clears and
        /// disables removeAllComments. Disallowing clears and disables both scopes and enables
        /// removeAllComments instead.
        /// </summary>
        private void allowComments_CheckedChanged(object sender, EventArgs e)
        {
            if (allowComments.Checked == true)
            {
                this.reportScope.Enabled = true;
                this.cycleScope.Enabled = true;
                this.reportScope.Checked = true;
                this.removeAllComments.Enabled = false;
                this.removeAllComments.Checked = false;
            }
            else
            {
                this.reportScope.Enabled = false;
                this.cycleScope.Enabled = false;
                this.reportScope.Checked = false;
                this.cycleScope.Checked = false;
                this.removeAllComments.Enabled = true;
            }

        }

        /// <summary>
        /// Returns null outside PowerPoint and Word, so callers must check for it.
        /// </summary>
        public Model.CommentDetails getCommentDetails()
        {
            Model.CommentDetails rval = null;

            if (_isReport)
            {

                rval = new Model.CommentDetails();
                rval.commentsAllowed = this.allowComments.Checked;
                // When comments are disallowed, neither scope is checked, so the scope comes out
                // as CYCLE.
                if (this.reportScope.Checked)
                    rval.scope = Comment.CommentScope.FORMSET;
                else
                    rval.scope = Comment.CommentScope.CYCLE;
                rval.deleteComments = removeAllComments.Checked;

            }

            return rval;
        }

        /// <summary>
        /// Returns the writeback choice, and through the out parameter the interval in seconds (5
        /// to 600 per the designer). The interval is filled even when the box is unchecked.
        /// </summary>
        public bool writebackOnRefresh(out int intellTimeInSecs)
        {
            intellTimeInSecs = (int)nmUpDownIntellTime.Value;
            return cbManwriteback.Checked;
        }
        public bool refreshActiveSheetOnly()
        {
            return cbRefreshActiveOnly.Checked;
        }
        public bool allowFormEntryForecasting()
        {
            return cbAllowFormEntryForecasting.Checked;
        }
        public bool allowFormEntryAnalyticsChangeSTP()
        {
            return cbAllowFormEntryAnalyticsChangeSTP.Checked;
        }

        /// <summary>
        /// The interval can be edited only while writeback is checked and the product is Excel.
        /// </summary>
        private void cbManwriteback_CheckedChanged(object sender, EventArgs e)
        {
            if (cbManwriteback.Checked && _productState == ProductState.Excel)
            {
                nmUpDownIntellTime.Enabled = true;
            }
            else
            {
                nmUpDownIntellTime.Enabled = false;
            }
        }
    }
}
