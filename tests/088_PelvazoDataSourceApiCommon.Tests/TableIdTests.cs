/*
 * Checks that schema and table pairs survive encoding into one id string and parsing back, for
 * VirtualTableId and SourceTableId, and that malformed ids are refused.
 */
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace Pelvazo.DataSource.Api.Common.Tests
{
    public class TableIdTests
    {
        /// <summary>
        /// The second and third cases put '@' and the separator text inside names, so the encoding
        /// must keep them apart from the real separator.
        /// </summary>
        [Theory]
        [InlineData("dbo", "CUSTTABLE")]
        [InlineData("a@", "_@_b")]
        [InlineData("x_@_y", "@@")]
        public void An_encoded_table_id_reads_back_as_the_same_table(string schema, string table)
        {
            var id = new VirtualTableId(schema, table);

            var parsed = VirtualTableId.Parse(id.EncodedId);

            Assert.Equal(schema, parsed.Schema);
            Assert.Equal(table, parsed.Table);
            Assert.True(parsed == id);
            // Converting to SourceTableId and parsing its own encoding must round-trip too.
            Assert.Equal(id.ToSource(), SourceTableId.Parse(id.ToSource().EncodedId));
            // Distinct uses equality and hash code, so the original and parsed ids must collapse
            // to one.
            Assert.Single(new[] { id, parsed }.Distinct());
        }

        [Theory]
        [InlineData("CUSTTABLE")]
        [InlineData("dbo_@_CUST_@_TABLE")]
        public void An_id_without_exactly_one_separator_is_rejected(string encodedId)
        {
            Assert.Throws<NamedTableIdInvalidEncodedIdException>(() => VirtualTableId.Parse(encodedId));
            Assert.Throws<NamedTableIdInvalidEncodedIdException>(() => SourceTableId.Parse(encodedId));
        }
    }
}
