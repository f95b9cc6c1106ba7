using Com.Garretra.Quasator.OfficeIntegration.Model;

using System;

/// <summary>
/// Java import Conversion for com.garretra.quasator.officeintegration.data classes.
/// </summary>
namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// Holds one bit set per data cell of a rows-by-columns chunk, plus a table-wide read-only flag
    /// that overrides every per-cell bit when deciding writability.
    /// </summary>
    public class DataChunkAttributeMap
    {
        /*============================ Bits set by the table ============================*/
        // The cell flags under the names the table's rendering sets them by (values: DataChunk's bits).
        public const int READ_ONLY = DataChunk.MEMBERNOTWRITABLE;
        public const int PROTECTED = DataChunk.PROTECTEDBIT;
        public const int CELL_PROTECTED = DataChunk.PROTECTEDMODELFORMFORMSETBIT;
        public const int IS_SUPPLEMENTED = DataChunk.SUPPLEMENTEDMEMBERBIT;
        public const int Date = DataChunk.DATEMEMBERBIT;
        public const int Timestamp = DataChunk.TIMESTAMPMEMBERBIT;
        public const int TIME_WRITABLE_PARENT = DataChunk.WRITEABLEROLLUPNOTWRITABLEBIT;
        public const int IS_READ_PROTECTED = DataChunk.READPROTECTEDMEMBERBIT;
        public const int Integer = DataChunk.INTMEMBERBIT;
        public const int String = DataChunk.STRINGMEMBERBIT;
        public const int HOLDABLE = DataChunk.HOLDABLEBIT;
        public const int HELD_ROW = DataChunk.HELDBIT;
        public const int PROTECTED_BY_ASSOCIATED_MEMBER = DataChunk.PROTECTEDMEMBERBIT;

        /*============================ Public methods ============================*/
        #region CONSTRUCTOR
        public DataChunkAttributeMap(int rows, int columns, Boolean tableReadOnly)
        {
            // Every cell starts at zero, so no flag is set until setBit is called for it.
            _map = new Int32[rows, columns];
            _rows = rows;
            _columns = columns;
            _tableReadOnly = tableReadOnly;
        }
        #endregion

        /// <summary>
        /// is this Data cell a Calculated member - Enum Bit - 2^2 = 4
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isCalculatedMember(int dcRow, int dcColumn)
        {
            // Indexing is row first, then column; either index outside the constructor's bounds
            // throws IndexOutOfRangeException.
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_CALCULATED_MEMBER);
        }

        /// <summary>
        /// The int overloads test a bit set already read with getBits, so several flags can be
        /// checked from one array read.
        /// </summary>
        public Boolean isCalculatedMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_CALCULATED_MEMBER);
        }

        public Boolean isCalculatedMember(DataChunkCoordinate dcc)
        {
            return this.isCalculatedMember(dcc.row, dcc.column);
        }

        /// <summary>
        /// convenience method to determine if the cell is protected for input
        /// (member or model level)
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isProtected(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_PROTECTED);
        }

        public Boolean isProtected(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_PROTECTED);
        }

        public Boolean isProtected(DataChunkCoordinate dcc)
        {
            return this.isProtected(dcc.row, dcc.column);
        }


        /// <summary>
        /// determine whether this Datacell is protected for update
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isProtectedMember(DataChunkCoordinate dcc)
        {
            return this.isProtectedMember(dcc.row, dcc.column);
        }

        public Boolean isProtectedMember(int dcRow, int dcColumn)
        {
            // Tests only the member-level protection bit, while isProtected tests the general
            // protected bit; a cell can carry either without the other.
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_PROTECTED_MEMBER); // 0x10000;
        }

        public Boolean isProtectedMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_PROTECTED_MEMBER); // 0x10000;
        }

        /// <summary>
        /// Returns the raw bit set for a cell, for use with the int overloads.
        /// </summary>
        public int getBits(int dcRow, int dcColumn)
        {
            return _map[dcRow, dcColumn];
        }

        /// <summary>
        /// determine whether this Datacell is protected for update by model PROTECT statement
        /// </summary>
        public Boolean isProtectedModelFormsetForm(int dcRow, int dcColumn)
        {
            // Tests only the model-level protection bit; isWritable does not consult it, so a cell
            // with only this bit set can still count as writable.
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_PROTECTED_MODEL);
        }

        public Boolean isProtectedModelFormsetForm(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_PROTECTED_MODEL);
        }

        public Boolean isProtectedModelFormsetForm(DataChunkCoordinate dcc)
        {
            return this.isProtectedModelFormsetForm(dcc.row, dcc.column);
        }

        /// <summary>
        /// determine whether this Datacell is Read Protected
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isReadProtectedMember(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_READ_PROTECTED_MEMBER);
        }

        public Boolean isReadProtectedMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_READ_PROTECTED_MEMBER);
        }

        public Boolean isReadProtectedMember(DataChunkCoordinate dcc)
        {
            return this.isReadProtectedMember(dcc.row, dcc.column);
        }

        /// <summary>
        /// is this Data cell a committed member;
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isCommittedMember(int dcRow, int dcColumn)
        {
            // There is no int overload for this flag.
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_COMMITTED);
        }

        public Boolean isCommittedMember(DataChunkCoordinate dcc)
        {
            return this.isCommittedMember(dcc.row, dcc.column);
        }

        public Boolean isSupplementedMember(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_SUPPLEMENTED);
        }

        public Boolean isSupplementedMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_SUPPLEMENTED);
        }

        public Boolean isSupplementedMember(DataChunkCoordinate dcc)
        {
            return this.isSupplementedMember(dcc.row, dcc.column);
        }

        /// This is an additional method to check if the cell contains a date
        /// value.
        public Boolean isDateMember(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_DATE_VALUE);
        }

        public Boolean isDateMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_DATE_VALUE);
        }

        public Boolean isDateMember(DataChunkCoordinate dcc)
        {
            return this.isDateMember(dcc.row, dcc.column);
        }

        /// This is an additional method to check if the cell contains a
        /// timestamp value.
        public Boolean isTimestampMember(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_TIMESTAMP_VALUE);
        }

        public Boolean isTimestampMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_TIMESTAMP_VALUE);
        }

        public Boolean isTimestampMember(DataChunkCoordinate dcc)
        {
            return this.isTimestampMember(dcc.row, dcc.column);
        }

        /// <summary>
        /// is this a Data cell containing a integer value
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isIntMember(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_INT_VALUE);
        }

        public Boolean isIntMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_INT_VALUE);
        }

        public Boolean isIntMember(DataChunkCoordinate dcc)
        {
            return this.isIntMember(dcc.row, dcc.column);
        }
        /// <summary>
        /// is this a Data cell containing a string value
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isStringMember(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_STRING_VALUE);
        }

        public Boolean isStringMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_STRING_VALUE);
        }

        public Boolean isStringMember(DataChunkCoordinate dcc)
        {
            return this.isStringMember(dcc.row, dcc.column);
        }

        /// <summary>
        /// is this Data cell a Comment - Enum Bit - 2^9 = 512
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isCellComment(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_CELL_COMMENT);
        }

        public Boolean isCellComment(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_CELL_COMMENT);
        }

        public Boolean isCellComment(DataChunkCoordinate dcc)
        {
            return this.isCellComment(dcc.row, dcc.column);
        }


        /// <summary>
        /// is this Data cell a Contributing comment - Enum Bit - 2^10 = 1024
        /// </summary>
        /// <param name="dcRow"></param>
        /// <param name="dcColumn"></param>
        /// <returns></returns>
        public Boolean isContributingComment(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_CONTRIBUTING_COMMENT);
        }

        public Boolean isContributingComment(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_CONTRIBUTING_COMMENT);
        }

        public Boolean isContributingComment(DataChunkCoordinate dcc)
        {
            return this.isContributingComment(dcc.row, dcc.column);
        }

        /// <summary>
        /// checks to see if cell is holdable bit is set
        /// </summary>
        public Boolean isHoldable(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_HOLDABLE);
        }

        public Boolean isHoldable(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_HOLDABLE);
        }

        public Boolean isHoldable(DataChunkCoordinate dcc)
        {
            return this.isHoldable(dcc.row, dcc.column);
        }

        /// <summary>
        /// checks to see if the held bit is set (you cannot edit the value)
        /// </summary>
        public Boolean isHeld(int dcRow, int dcColumn)
        {
            // isWritable does not consult the held bit, so callers must check it on their own to
            // block editing of held cells.
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_HELD);
        }

        public Boolean isHeld(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_HELD);
        }

        public Boolean isHeld(DataChunkCoordinate dcc)
        {
            return this.isHeld(dcc.row, dcc.column);
        }

        /// <summary>
        /// checks to see if this cell is not writable because of a rolled-up child member
        /// </summary>
        public Boolean isWritableRollUpNotWritable(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_ROLLUP_NOT_WRITABLE);
        }

        public Boolean isWritableRollUpNotWritable(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_ROLLUP_NOT_WRITABLE);
        }

        public Boolean isWritableRollUpNotWritable(DataChunkCoordinate dcc)
        {
            return this.isWritableRollUpNotWritable(dcc.row, dcc.column);
        }

        /// <summary>
        /// checks if this member is not a "leaf node"
        /// </summary>
        public Boolean isNotWritableMember(int dcRow, int dcColumn)
        {
            return CommonUtils.isSet(_map[dcRow, dcColumn], (int)MemberMapBit.E_NOT_WRITABLE_MEMBER);
        }

        public Boolean isNotWritableMember(int bits)
        {
            return CommonUtils.isSet(bits, (int)MemberMapBit.E_NOT_WRITABLE_MEMBER);
        }

        public Boolean isNotWritableMember(DataChunkCoordinate dcc)
        {
            return this.isNotWritableMember(dcc.row, dcc.column);
        }

        /// <summary>
        /// permission check for write access to editable data cells
        /// </summary>
        public Boolean isWritable(int dcRow, int dcColumn)
        {
            // Checked before the bits are read, so on a read-only table this returns false without
            // touching the array.
            if (_tableReadOnly)
            {
                return false;
            }
            int c = this.getBits(dcRow, dcColumn);
            return this.isWritable(c);
        }

        public Boolean isWritable(int bits)
        {
            // Repeated here because callers may reach this overload directly with bits taken from
            // getBits.
            if (_tableReadOnly)
            {
                return false;
            }

            // Any one of these four bits makes the cell non-writable; the held, holdable, comment
            // and data-type bits have no effect on the result.
            if (this.isNotWritableMember(bits))
            {
                return false;
            }

            if (this.isProtected(bits))
            {
                return false;
            }

            if (this.isReadProtectedMember(bits))
            {
                return false;
            }

            if (this.isWritableRollUpNotWritable(bits))
            {
                return false;
            }

            return true;
        }

        public Boolean isWritable(DataChunkCoordinate dcc)
        {
            return this.isWritable(dcc.row, dcc.column);
        }

        /// <summary>
        /// Combines the given bit into the cell's bit set and leaves the other bits as they were.
        /// </summary>
        public void setBit(DataChunkCoordinate dcoord, int bitToSet)
        {
            // Coordinates that report themselves invalid are skipped silently rather than raising.
            if (!dcoord.isValid())
            {
                return;
            }
            _map[dcoord.row, dcoord.column] = CommonUtils.setBit(_map[dcoord.row, dcoord.column], bitToSet);
        }

        /// <summary>
        /// Clears only the given bit and leaves the other bits as they were; invalid coordinates
        /// are skipped the same way as in setBit.
        /// </summary>
        public void unsetBit(DataChunkCoordinate dcoord, int bitToUnset)
        {
            if (!dcoord.isValid())
            {
                return;
            }
            _map[dcoord.row, dcoord.column] = CommonUtils.unsetBit(_map[dcoord.row, dcoord.column], bitToUnset);
        }

        public void debugMemorySize(Global.DebugMessageLevel dbgMsgLvl = Global.DebugMessageLevel.Info)
        {
        }

        public int rows
        {
            get { return _rows; }
        }

        public int columns
        {
            get { return _columns; }
        }

        /*============================ Private attributes =========================*/

        private int[,] _map;
        private Boolean _tableReadOnly;
        private int _rows;
        private int _columns;
    }
}
