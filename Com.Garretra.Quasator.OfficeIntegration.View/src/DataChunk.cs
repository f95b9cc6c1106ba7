using System;
using System.Windows.Forms;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.View
{
    /// <summary>
    /// a piece (chunk)  of values on worksheet that is atomic regarding controlling the properties of the chunk of spreadsheet cells those values are to be placed on.
    /// (It is toward the intent that a chunk is meant to be atomic regarding their role of determining how to place values to cells they contain.
    /// To what extent this will not be violated remains to be seen, especially as chunks are currently not hierarchical, but just cells contained within a worksheet as a collection)
    /// </summary>
    public class DataChunk : Chunk
    {
        /// <summary>
        /// Per-cell state flags, each a single bit, so one int holds many: 2 + 16 = 18 means member
        /// not writable and protected. Keep new flags to unused powers of two.
        /// </summary>
        public const int COMMITTEDBIT = 1;
        public const int MEMBERNOTWRITABLE = 2;
        public const int CALCULATEDMEMBERBIT = 4;
        /// <summary>
        /// Set when any member of the cell is protected by the model form.
        /// </summary>
        public const int PROTECTEDMODELFORMFORMSETBIT = 8;      // (this gets set when any member in a particular cell is protected by the model form)
        public const int PROTECTEDBIT = 16;
        public const int SUPPLEMENTEDMEMBERBIT = 32;
        public const int DATEMEMBERBIT = 64;
        public const int TIMESTAMPMEMBERBIT = 128;
        public const int WRITEABLEROLLUPNOTWRITABLEBIT = 256;
        public const int CELLCOMMENT = 512;
        public const int CONTRIBUTINGCELLCOMMENT = 1024;
        public const int READPROTECTEDMEMBERBIT = 2048;
        public const int INTMEMBERBIT = 4096;
        public const int STRINGMEMBERBIT = 8192;
        public const int HOLDABLEBIT = 16384;
        public const int HELDBIT = 32768;
        public const int PROTECTEDMEMBERBIT = 65536;

        /// <summary>
        /// Holds the per-cell state; it is null until assigned.
        /// </summary>
        private DataChunkAttributeMap _attrtable;
        /// <summary>
        /// Holds the formula text for each cell, laid out like value; cells without a formula keep
        /// their plain value.
        /// </summary>
        private Object[,] _formula;

        public DataChunk()
        {
        }

        public DataChunkAttributeMap attributeMap
        { get { return _attrtable; } set { _attrtable = value; } }

        // Excel Range.Formula for current DataChunk 
        public object[,] formula
        {
            get { return _formula; }
            set { _formula = value; }
        }
    }
}
