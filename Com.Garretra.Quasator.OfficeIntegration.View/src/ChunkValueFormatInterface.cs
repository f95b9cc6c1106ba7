using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    public interface ChunkValueFormatInterface
    {
        /// <summary>
        /// Provides an opportunity to intercept the value as it passes
        /// between the database chunk and the provider table.
        /// </summary>
        /// <param name="aChunk"></param>
        /// <param name="aValueRowIndex"></param>
        /// <param name="aValueColIndex"></param>
        /// <param name="aTable"></param>
        /// <param name="aValueType"></param>
        /// <returns></returns>
        object format(Chunk aChunk, int aValueRowIndex, int aValueColIndex, Table aTable, int aValueType);
        /// <summary>
        /// Convert from Chunk value format to another type: String,
        /// Double for a table, or NormalPriority or HighPriority for a worksheet.
        /// 
        /// Condition: aTable == null indicates we should check and use localized
        /// display formatting of a value, if applicable.
        /// </summary>
        /// <param name="aValue"></param>
        /// <param name="aTable"></param>
        /// <param name="aValueType"></param>
        /// <returns></returns>
        string format(object aValue, Table aTable, int aValueType);
        /// <summary>
        /// Convert from another type to Chunk value format.
        /// </summary>
        /// <param name="aFormatted"></param>
        /// <param name="aTable"></param>
        /// <param name="aValueType"></param>
        /// <returns></returns>
        object parse(object aFormatted, Table aTable, int aValueType);
    }
}
