/*
 * An exception type that carries no message or data of its own.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System;
using System.Resources;


namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public class FMSAddInQueryException :Exception
    {
             public FMSAddInQueryException()
             {
             }

    }
}
