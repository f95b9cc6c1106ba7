using System.Collections.Generic;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    /// <summary>
    /// This is a very common interface to obtain many pieces of un-related information about table and report state.
    /// </summary>
    public interface TableInformationInterface {
        /// <summary>
        /// Each getter exposes one part of table state; they are independent and may be called in
        /// any order.
        /// </summary>
        string getFilterMemberCombinationsString( );
        int getQueryVisibilityRulesBitMask( );
        TableStateInformation getTableStateInformation( );
        List<IVersion> getVersionDependenciesForQuerySlice( );
        /// <summary>
        /// This method tests some valuable state, without which there is no state, then determines if the incomming QueryChunk should have any of the visibility rules applied.
        /// </summary>
        /// <param name="qc"></param>
        /// <returns>bool: true if any visibility rules will change the values of the QueryChunk, false otherwise.</returns>
        bool anyVisibilityRulesImpactQueryChunk( QueryChunk qc );

        /// <summary>
        /// Four out flags report which NaN and zero row and column filters are switched on.
        /// </summary>
        void getIndivdualFilterValues( out bool chkNaNRows, out bool chkNaNColumns, out bool chkZeroRows, out bool chkZeroColumns );

        /// <summary>
        /// True when visibility rules filter before the query runs instead of afterwards.
        /// </summary>
        bool isPreQueryVisibilityRuleFiltering( );
    }
}
