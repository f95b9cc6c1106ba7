/*
 * Write-back response handler for supplemental writes that reports, for any formset, the object id
 * it was built with and the supplemental object type name.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class SupplementalWriteBackResponseHandler : WriteBackResponseHandler
    {
        private int _suppFMObjectId = -1;

        public SupplementalWriteBackResponseHandler(int suppFMObjectId)
            : base()
        {
            _suppFMObjectId = suppFMObjectId;
        }

        /// <summary>
        /// formsetID is ignored; the id given to the constructor replaces the -1 default.
        /// </summary>
        public override void getFMObjectInfo(int formsetID, out int fmObjectId, out string objectTypeName)
        {
            fmObjectId = _suppFMObjectId;
            objectTypeName = Constants.SUPP_OBJECTTYPENAME;
        }
    }
}
