namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
    public partial class QueryResult {
        public QueryResult() {
        }

        /// <summary>
        /// Starts a result with the given cardinalities (one per axis).
        /// </summary>
        public QueryResult(int[] cardinalities) {
            this.cardinalities = cardinalities;
        }
    }
}
