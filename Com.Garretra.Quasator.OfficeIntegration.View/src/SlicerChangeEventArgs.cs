/*
 * Event arguments for a slicer change, tagged SlicerChange in the base, holding the ordinals of
 * the changed slicers and the impacted shared slicers as public, writable lists stored by
 * reference.
 */
using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
	public class SlicerChangeEventArgs : ViewDependencyChangeEventArgs
    {
        public List<int> slicersChangedOrdinalsList;
        public List<SharedSlicer> impactedSSList;
        
        public SlicerChangeEventArgs(List<int> slicersChangedOrdinalsList, List<SharedSlicer> impactedSSList) : base(ViewDependencyChangeType.SlicerChange) 
        {
            this.slicersChangedOrdinalsList = slicersChangedOrdinalsList;
            this.impactedSSList = impactedSSList;
        }
    }
}
