using System.Collections.Generic;
using System.Linq;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using GARRETRA.FM.Common;
using Crossing = Com.Garretra.Quasator.OfficeIntegration.Model.Crossing;

namespace Com.Garretra.Quasator.OfficeIntegration.Controller
{
    /// <summary>
    /// The response handler of the controller's writes. It keeps each value the write-back checks
    /// refused before anything was held or sent, so that the user is told with the code's own
    /// message once the transaction ends.
    /// </summary>
    public class WriteBackHandler : WriteBackResponseHandler
    {
        public readonly List<CommonUtils.WriteBackReturn> refused = new List<CommonUtils.WriteBackReturn>();

        public override void processPreprocessingFailure(Crossing keyedInCrossing, CommonUtils.WriteBackReturn wbr)
        {
            base.processPreprocessingFailure(keyedInCrossing, wbr);
            refused.Add(wbr);
        }

        /// <summary>One message for the refused values (the base class has already shown the ones it shows itself).</summary>
        public void showRefused()
        {
            List<string> messages = refused.Where(wbr => wbr != CommonUtils.WriteBackReturn.FailedNoSourceWriteable && wbr != CommonUtils.WriteBackReturn.FailedAccessDenied)
                .Select(CommonUtils.getWriteBackFailureString).Distinct().ToList();
            if (messages.Count > 0)
            {
                AppMessageBox.Show(string.Join("\n", messages), CommonUtils.getFMSCaptionBoxString());
            }
        }
    }
}
