/*
 * Tests row pagination bookkeeping. RowPaginationInfo writes its pages into the PaginationInfo it
 * wraps, so the test adds pages through the wrapper and reads them back through info.RowPages. It
 * then checks that what is left survives an XmlSerializer round trip with start index, count and
 * space used intact.
 */
using System.IO;
using System.Xml.Serialization;
using GarmeFen.Resources.CellSets;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    public class PaginationTests
    {
        [Fact]
        public void Pages_after_a_cell_are_dropped_the_page_holding_it_is_trimmed_and_the_pages_are_saved_and_read_back()
        {
            var info = new PaginationInfo();
            var rows = new RowPaginationInfo(info);
            rows.AddPage(0, 10, 100f);
            rows.AddPage(10, 10, 100f);
            rows.AddPage(20, 10, 100f);

            // The pages cover cells 0-9, 10-19 and 20-29. Cutting after cell 14 drops the third
            // page and trims the second to cells 10-14, five cells, so 14 is still held and 15 is
            // not.
            rows.RemovePagesAfterCell(14);

            Assert.Equal(2, info.RowPages.Count);
            Assert.Equal(5, info.RowPages[1].Cells.Count);
            Assert.True(info.RowPages[1].HasCellIndex(14));
            Assert.False(info.RowPages[1].HasCellIndex(15));
            // The returned 10 equals the second page's first cell index. Only the first page is
            // left to serialize.
            Assert.Equal(10, rows.RemoveLastPage());

            var serializer = new XmlSerializer(typeof(PaginationInfo));
            var writer = new StringWriter();
            serializer.Serialize(writer, info);
            var read = (PaginationInfo)serializer.Deserialize(new StringReader(writer.ToString()));

            var page = Assert.Single(read.RowPages);
            Assert.Equal(0, page.Cells.StartIndex);
            Assert.Equal(10, page.Cells.Count);
            Assert.Equal(100f, page.SpaceUsed);
        }

        [Fact]
        public void Without_page_breaks_every_cell_is_printable()
        {
            var rows = new RowPaginationInfo(new PaginationInfo());

            Assert.Equal(0, rows.PrintableCells.StartIndex);
            // With no pages added, printable cells start at 0 and the count is int.MaxValue, the
            // widest range an int count can give.
            Assert.Equal(int.MaxValue, rows.PrintableCells.Count);
        }
    }
}
