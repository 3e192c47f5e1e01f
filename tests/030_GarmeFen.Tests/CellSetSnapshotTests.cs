/*
 * Checks that CellSetSnapshot keeps each cell of a two-by-two cell set under its own column and
 * row tuple, even when two pairs of member hashes give the same XOR.
 */
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;
using Moq;
using Pelvazo.CubeModel;
using Pelvazo.Primitives;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    public class CellSetSnapshotTests
    {
        public CellSetSnapshotTests() => ResourceTypeInfoManagerTests.Install();

        /// <summary>
        /// Builds a one-member tuple whose member reports the given unique name and hierarchy, and
        /// whose hash is the given number wrapped in Hash64 and then MemberHash.
        /// </summary>
        private static PelvazoTuple Tuple(string uniqueName, string hierarchy, ulong hash) =>
            new PelvazoTuple(Mock.Of<IPelvazoMember>(m => m.UniqueName == uniqueName && m.Hierarchy == hierarchy
                && m.Hash == new MemberHash(new Hash64(hash))));

        [Fact]
        public void Each_column_and_row_pair_reads_its_own_cell_when_the_pairs_hashes_xor_alike()
        {
            var analysis = new Analysis();
            analysis.AnalysisQuery.Axes.Add(new Axis(AxisEnum.Columns, new Member("[A].[1]", "[A]").ToSet()));
            analysis.AnalysisQuery.Axes.Add(new Axis(AxisEnum.Rows, new Member("[B].[5]", "[B]").ToSet()));
            // 1 ^ 6 == 2 ^ 5: (column 0, row 1) and (column 1, row 0) give the same XOR.
            var columns = new List<PelvazoTuple> { Tuple("[A].[1]", "[A]", 1), Tuple("[A].[2]", "[A]", 2) };
            var rows = new List<PelvazoTuple> { Tuple("[B].[5]", "[B]", 5), Tuple("[B].[6]", "[B]", 6) };
            // The array is indexed [row][column], so the value is row × 2 + column + 1. For
            // example, row 1, column 0 gives 3.
            PelvazoCell[][] cells = { new[] { new PelvazoCell(1, "1"), new PelvazoCell(2, "2") }, new[] { new PelvazoCell(3, "3"), new PelvazoCell(4, "4") } };
            var cellSet = Mock.Of<IPelvazoCellSet>(c => c.Axes == new List<PelvazoAxis> { new PelvazoAxis(columns), new PelvazoAxis(rows) });
            // The indexer's arguments arrive as (row, col). Column 1, row 0 therefore reads
            // cells[0][1], which is 2.
            Mock.Get(cellSet).Setup(c => c[It.IsAny<int>(), It.IsAny<int>()]).Returns((int row, int col) => cells[row][col]);
            var snapshot = new CellSetSnapshot(analysis, null);

            snapshot.Populate(cellSet, false);

            // With cells keyed by XOR alone, (column 0, row 1) gives 1 ^ 6 = 7 and (column 1, row
            // 0) gives 2 ^ 5 = 7, so they would collide. The asserts expect 3 and 2.
            Assert.Equal(1, snapshot.RawCell(columns[0], rows[0]).Value);
            Assert.Equal(2, snapshot.RawCell(columns[1], rows[0]).Value);
            Assert.Equal(3, snapshot.RawCell(columns[0], rows[1]).Value);
            Assert.Equal(4, snapshot.RawCell(columns[1], rows[1]).Value);
        }
    }
}
