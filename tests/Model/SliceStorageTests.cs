/*
 * Exercises the slice classes that hold query results as rows by columns: jagged, two-dimensional
 * array, flat-index and manager variants. The tests check that whole-row writes, single-cell
 * writes, column insert and delete, row delete, shrink and expand, emptiness and defaults keep
 * each cell at the right position. They also check that each kind reports a positive memory
 * estimate for strings.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// Query results are held in slices; a jagged slice keeps a uniform row as one value.
    /// </summary>
    public class SliceStorageTests
    {
        [Fact]
        public void JaggedRowStaysCorrectWhenOneCellOfAUniformRowChanges()
        {
            SliceArrayJagged<double> slice = new SliceArrayJagged<double>(2, 3);
            slice.setRow(0, new double[] { 5, 5, 5 });

            // Changing one cell of the row of 5s must leave the other two at 5. Row 1 was never
            // written and reads 0.
            slice[0, 1] = 7;

            Assert.Equal(new double[] { 5, 7, 5 }, slice.getRow(0));
            Assert.Equal(new double[] { 0, 0, 0 }, slice.getRow(1));
            Assert.False(slice.isEmpty());
        }

        [Fact]
        public void ColumnsAreInsertedAndDeletedInEveryRow()
        {
            SliceArray2D<double> slice = new SliceArray2D<double>(2, 2);
            slice.setRow(0, new double[] { 1, 2 });
            slice.setRow(1, new double[] { 3, 4 });

            // Column 1 is inserted with 9 for row 0 and 8 for row 1, and the old column 1 shifts
            // right to position 2.
            slice.insertColumn(1, new double[] { 9, 8 });
            Assert.Equal(3, slice.columns);
            Assert.Equal(new double[] { 1, 9, 2 }, slice.getRow(0));
            Assert.Equal(new double[] { 3, 8, 4 }, slice.getRow(1));

            slice.deleteColumn(0);
            Assert.Equal(new double[] { 9, 2 }, slice.getRow(0));
        }

        [Fact]
        public void SparseSliceCellsAreSetClearedAndMovedWithTheirRows()
        {
            SliceFlatIndices<double> slice = new SliceFlatIndices<double>(3, 2);
            slice[1, 1] = 4;
            slice[2, 0] = 6;
            // A second write to the same cell replaces 6 with 8; it does not add another entry.
            slice[2, 0] = 8;

            // The rows below the deleted row move up with their cells: old row 1 becomes row 0,
            // and old row 2 becomes row 1.
            slice.deleteRow(0);

            Assert.Equal(new double[] { 0, 4 }, slice.getRow(0));
            Assert.Equal(new double[] { 8, 0 }, slice.getRow(1));
            // Writing 0 clears the cell, so the row reads all zero again.
            slice[0, 1] = 0;
            Assert.Equal(new double[] { 0, 0 }, slice.getRow(0));
        }

        [Fact]
        public void SparseSliceShrinkDropsEveryTrimmedRow()
        {
            SliceFlatIndices<double> slice = new SliceFlatIndices<double>(3, 2);
            slice[1, 0] = 4;
            slice[2, 1] = 6;

            slice.shrink(2);
            // After expanding back, rows 1 and 2 both read zero, so neither stored cell survives
            // the trim.
            slice.expand(2);

            Assert.Equal(new double[] { 0, 0 }, slice.getRow(1));
            Assert.Equal(new double[] { 0, 0 }, slice.getRow(2));
        }

        [Fact]
        public void SparseSliceIsEmptyOnceItsCellsAreCleared()
        {
            SliceFlatIndices<double> slice = new SliceFlatIndices<double>(2, 2);
            slice[0, 1] = 4;
            // Setting the only non-zero cell back to 0 leaves no stored cells.
            slice[0, 1] = 0;

            Assert.True(slice.isEmpty());
        }

        [Fact]
        public void Array2DCellsNotWrittenReadTheSlicesDefault()
        {
            // 'U' is the slice's default: cells never written read it, and so do rows added by
            // expand.
            SliceArray2D<char> slice = new SliceArray2D<char>(2, 2, 'U');
            slice[0, 1] = 'F';

            Assert.Equal('U', slice[1, 0]);
            slice.expand(1);
            // expand(1) adds a third row at index 2, filled with the default.
            Assert.Equal(new[] { 'U', 'U' }, slice.getRow(2));
        }

        [Fact]
        public void MemorySizeOfAStringSliceIsEstimated()
        {
            // One slice of each kind is given a two-string row, and each must then report a
            // positive memory size.
            SliceBase<string>[] slices = { new SliceFlatIndices<string>(1, 2), new SliceArrayJagged<string>(1, 2), new SliceArrayManager<string>(1, 2) };
            foreach (SliceBase<string> slice in slices)
            {
                slice.setRow(0, new[] { "a", "b" });
                Assert.True(slice.getMemorySize() > 0);
            }
        }
    }
}
