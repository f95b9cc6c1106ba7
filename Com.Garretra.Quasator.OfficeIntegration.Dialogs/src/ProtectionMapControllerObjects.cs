/*
 * Bundles the server provider, three numeric ids, the tables to refresh and the book into one
 * object that carries them together.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.View;
using System;
using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public class ProtectionMapControllerObjects
    {
        public ServerProviderInterface spi;
        public Int32 vcubeId;
        public Int32 formSetId;
        public Int32 formId;
        public List<Table> tablesToRefresh;
        public Book book;
    }
}
