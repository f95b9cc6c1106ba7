/*
 * Names each per-cell flag of the attribute map by a DataChunk bit constant, so callers can pass a
 * typed flag while the map still tests the raw bit.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// The per-cell flags of a DataChunkAttributeMap, as read by its is* methods; each is one of DataChunk's bits.
    /// </summary>
    public enum MemberMapBit
    {
        /// <summary>
        /// Each member takes its value straight from the DataChunk constant, so a cast to int
        /// yields that bit and the order of members here carries no meaning.
        /// </summary>
        E_COMMITTED = DataChunk.COMMITTEDBIT,
        E_NOT_WRITABLE_MEMBER = DataChunk.MEMBERNOTWRITABLE,
        E_CALCULATED_MEMBER = DataChunk.CALCULATEDMEMBERBIT,
        E_PROTECTED_MODEL = DataChunk.PROTECTEDMODELFORMFORMSETBIT,
        E_PROTECTED = DataChunk.PROTECTEDBIT,
        E_SUPPLEMENTED = DataChunk.SUPPLEMENTEDMEMBERBIT,
        E_DATE_VALUE = DataChunk.DATEMEMBERBIT,
        E_TIMESTAMP_VALUE = DataChunk.TIMESTAMPMEMBERBIT,
        E_ROLLUP_NOT_WRITABLE = DataChunk.WRITEABLEROLLUPNOTWRITABLEBIT,
        E_CELL_COMMENT = DataChunk.CELLCOMMENT,
        E_CONTRIBUTING_COMMENT = DataChunk.CONTRIBUTINGCELLCOMMENT,
        E_READ_PROTECTED_MEMBER = DataChunk.READPROTECTEDMEMBERBIT,
        E_INT_VALUE = DataChunk.INTMEMBERBIT,
        E_STRING_VALUE = DataChunk.STRINGMEMBERBIT,
        E_HOLDABLE = DataChunk.HOLDABLEBIT,
        E_HELD = DataChunk.HELDBIT,
        E_PROTECTED_MEMBER = DataChunk.PROTECTEDMEMBERBIT
    }
}
