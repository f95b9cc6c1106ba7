using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Write back consumer information of a supplemental table: the values are objects (numbers,
    /// text, dates or booleans), and a write may stand for a supplemental calculated member.
    /// </summary>
    public class WriteBackConsumerInformationSupplemental : WriteBackConsumerInformation
    {
        public object oldValue { get; set; }

        public object newValue { get; set; }

        public bool suppReplacementCalculatedMember { get; set; }

        public WriteBackConsumerInformationSupplemental(Crossing writeCrossing, Crossing keyedInCrossing, string cubeCode, object oldValue, object newValue, bool suppReplacementCalculatedMember)
            : base(writeCrossing, keyedInCrossing, cubeCode)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
            this.suppReplacementCalculatedMember = suppReplacementCalculatedMember;
        }
    }
}
