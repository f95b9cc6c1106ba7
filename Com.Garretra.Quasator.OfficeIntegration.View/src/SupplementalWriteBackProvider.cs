using System.Collections.Generic;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Write back provider of the supplemental tables (registered under the provider type prefix
    /// plus the supplemental data provider code). Its records are WriteBackDataSupplemental; the
    /// consumer's complete step gives each its supplemental data provider, and write sends every
    /// record's value to that provider through the supplemental ODCS view of it.
    /// </summary>
    public class SupplementalWriteBackProvider : WriteBackProvider
    {
        private string _providerName;

        public SupplementalWriteBackProvider(string providerName)
            : base()
        {
            _providerName = providerName;
        }

        public override WriteBackData createWriteBackRecord(WriteBackConsumerInformation wbcinfo)
        {
            WriteBackConsumerInformationSupplemental info = wbcinfo as WriteBackConsumerInformationSupplemental;
            if (info == null)
            {
                return null;
            }
            return new WriteBackDataSupplemental(_providerName, info.writeCrossing, info.keyedInCrossing, info.cubeCode,
                info.newValue, info.oldValue, info.suppReplacementCalculatedMember);
        }

        public override void completeWriteBackRecords(WriteBackConsumerInterface wbci, List<WriteBackData> records)
        {
        }

        /// <summary>
        /// A record without a provider, table or write crossing fails; members the cube does not
        /// know yet (new detail members) go by their code.
        /// </summary>
        public override void write(WriteBackProviderWriteConsumerInterface wbpwci, WriteBackResponseHandler wbrh, List<WriteBackData> records)
        {
            foreach (WriteBackData rec in records)
            {
                CommonUtils.WriteBackReturn rc = CommonUtils.WriteBackReturn.FailedUnknown;
                WriteBackDataSupplemental wbds = rec as WriteBackDataSupplemental;
                SupplementalTableInterface sti = (wbds == null || wbds.sdpi == null) ? null : wbds.sdpi.getSupplementalTableInterface();
                SupplementalTableCube cube = (sti == null) ? null : sti.getSupplementalTableCube();
                if (cube != null && wbds.writeCrossing != null)
                {
                    string[] failedMemberCodes;
                    TupleHM[] tuples = wbds.writeCrossing.getTuples(cube, true, out failedMemberCodes);
                    ODCSWebServiceSupplementalDataProvider odcs = cube.serverProvider.getODCS(wbds.sdpi) as ODCSWebServiceSupplementalDataProvider;
                    if (tuples != null && odcs != null)
                    {
                        List<int> dimIds = new List<int>();
                        List<int> memIds = new List<int>();
                        List<string> invalidMemberCodes = new List<string>();
                        for (int i = 0; i < tuples.Length; i++)
                        {
                            dimIds.Add(tuples[i].hierarchy.dimensionDTO.ID);
                            if (tuples[i].member == null)
                            {
                                memIds.Add(0);
                                invalidMemberCodes.Add(failedMemberCodes[i]);
                            }
                            else
                            {
                                memIds.Add(tuples[i].member.Id);
                            }
                        }
                        ODCSWebServiceSupplementalDataProvider.SupplementalWritebackBundle swb;
                        odcs.realExecuteBatchWriteback(dimIds, memIds, invalidMemberCodes, wbds.newValue, out swb);
                        rc = CommonUtils.WriteBackReturn.Succeeded;
                    }
                }
                processRcs(wbrh, rc, rec);
            }
        }
    }
}
