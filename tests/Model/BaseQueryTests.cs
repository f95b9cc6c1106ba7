/*
 * Tests static helpers of BaseQuery and StringListPersistence on small hand-built axes. The axis
 * helper builds a SingleDimAxis with a dimension id, a hierarchy id of ten times that id, and the
 * given members. The tests check flat index math, how error codes expand to one per cell, how a
 * result is laid out over more axes, and a round trip of a string list.
 */
using Com.Garretra.Quasator.OfficeIntegration.Model;
using Com.Garretra.Quasator.OfficeIntegration.Server.ODCS;
using Xunit;

namespace Garretra.Tests.Model
{
    /// <summary>
    /// The result layout rules the queries rest on: flat indices over the axes, error codes per
    /// cell, and a result laid out again over more axes.
    /// </summary>
    public class BaseQueryTests
    {
        private static SingleDimAxis axis(int dimId, params int[] memberIds)
        {
            SingleDimAxis sda = new SingleDimAxis();
            sda.dimensionID = dimId;
            sda.hierarchyID = dimId * 10;
            sda.setMemberIDs(memberIds, true);
            return sda;
        }

        [Fact]
        public void FlatIndicesAndMemberIdsAreEachOthersInverse()
        {
            // Cardinalities 2 and 3; the expected indices match multipliers 3 and 1 with the last
            // axis varying fastest: (1, 2) gives 1×3 + 2 = 5 and (0, 1) gives 1.
            SingleDimAxis[] sdas = { axis(1, 11, 12), axis(2, 21, 22, 23) };
            int[] cardinalities, multipliers;
            BaseQuery.getCardinalitiesAndMultipliers(sdas, out cardinalities, out multipliers);

            int[] flat = BaseQuery.getFlatIndices(new int[,] { { 0, 0 }, { 1, 2 }, { 0, 1 } }, cardinalities, multipliers);

            Assert.Equal(new[] { 0, 5, 1 }, flat);
            // Going back from 5: 5 / 3 = 1 picks member 12 and 5 mod 3 = 2 picks member 23.
            Assert.Equal(new[] { 12, 23 }, BaseQuery.getMemberIds(5, cardinalities, multipliers, sdas));
        }

        [Fact]
        public void ErrorCodesGivenPerNaNBecomeOnePerCell()
        {
            double[] values = { 1, double.NaN, 2, double.NaN };

            // NaN sits at positions 1 and 3; a one-character code is expected to become one code
            // per cell: \0 for numbers, the given code for the first NaN and ? for the next one,
            // while a string as long as values comes back unchanged.
            Assert.Equal("\0" + "3" + "\0" + "?", BaseQuery.expandErrorCodes(values, "3"));
            Assert.Equal("abcd", BaseQuery.expandErrorCodes(values, "abcd"));
        }

        [Fact]
        public void ResultOverFewerAxesRepeatsAlongTheAxesItLacks()
        {
            SingleDimAxis products = axis(2, 21, 22);
            SingleDimAxis[] all = { axis(1, 11, 12, 13), products };
            // A one-axis result of two product values (5 and NaN, with one code) is laid over a
            // three-member first axis: the values repeat three times and each cell gets its own
            // code, \0 for numbers.
            QueryResult raw = new QueryResult(new[] { 2 });
            raw.multipliers = new[] { 1 };
            raw.values = new[] { 5.0, double.NaN };
            raw.errorCodes = "7";

            QueryResult expanded = BaseQuery.expandCube(raw, new[] { products }, all);

            Assert.Equal(new[] { 3, 2 }, expanded.cardinalities);
            Assert.Equal(new[] { 5.0, double.NaN, 5.0, double.NaN, 5.0, double.NaN }, expanded.values);
            Assert.Equal("\07\07\07", expanded.errorCodes);
        }

        [Fact]
        public void MembersListRoundTripsWhateverTheyHold()
        {
            // Holds a colon, an empty string and a null, so each of them has to survive encoding.
            string[] list = { "AC:1", "", null, "12" };

            string encoded = StringListPersistence.encode(list);

            Assert.Equal(list, StringListPersistence.decode(encoded));
            // With false as the second argument, the null comes back as an empty string.
            Assert.Equal(new[] { "A", "" }, StringListPersistence.decode(StringListPersistence.encode(new[] { "A", null }, false)));
        }
    }
}
