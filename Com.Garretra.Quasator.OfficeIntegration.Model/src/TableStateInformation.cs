namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    // SPECIFICATION: This class is used to keep track of the current state of running tables. Initially, it was created to store the state of the DIFF flip button
    // for a given table.
    public class TableStateInformation {
        /// <summary>
        /// The flags say whether debit or credit balances are shown with their sign flipped; scale
        /// is kept with them.
        /// </summary>
        public bool flipDebits, flipCredits; public double scale;
        public TableStateInformation(bool flipDebits, bool flipCredits, double scale) {
            this.flipDebits = flipDebits; this.flipCredits = flipCredits; this.scale = scale;
        }
        public bool isDisplayFlipped(Query.balanceType bt) {
            // Any balance type other than Credit follows the debit flag.
            return (bt == Query.balanceType.Credit) ? flipCredits : flipDebits;
        }
    }
}
