/*
 * Holds per-batch write state: frequency and account members, their indices and a two-dimensional
 * writeability mask, all unset until assigned.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class QueryBatchWrite
    {
        public Member frequencyMem;
        public AccountMember acctMem;
        public int freqIndex;
        public int acctIndex;
        public bool[,] writeabilityMaskCache;

        public QueryBatchWrite()
        {
            frequencyMem = null;
            acctMem = null;
            // The value -1 cannot be mistaken for a valid zero index.
            freqIndex = -1;
            acctIndex = -1;
            writeabilityMaskCache = null;
        }
    }
}
