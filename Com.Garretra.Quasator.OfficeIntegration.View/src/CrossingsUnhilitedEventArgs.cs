/*
 * Event data for an unhilite event: it carries a list of crossing code strings, stored as the very
 * list the caller passes in.
 */
using System;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class CrossingsUnhilitedEventArgs : EventArgs
    {
        public List<String> crossingCodes { get; set; }

        public CrossingsUnhilitedEventArgs(List<String> crossingCodes)
        {
            this.crossingCodes = crossingCodes;
        }
    }
}
