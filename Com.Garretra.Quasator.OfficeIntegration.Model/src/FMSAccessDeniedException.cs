/*
 * Exception that carries one bool, hierarchyBlocked, given at construction and exposed as a public
 * field.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class FMSAccessDeniedException : Exception
    {
        public bool hierarchyBlocked;

        public FMSAccessDeniedException(bool hierarchyBlocked)
        {
            this.hierarchyBlocked = hierarchyBlocked;
        }
    }
}
