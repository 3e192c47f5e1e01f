/*
 * Checks that a TypedHash64 subclass is written to JSON as the quoted decimal text of its 64-bit
 * value, and that reading that text rebuilds an equal hash.
 */
using Newtonsoft.Json;
using Xunit;

namespace Pelvazo.Primitives.Tests
{
    public class TypedHash64Tests
    {
        public class RowHash : TypedHash64
        {
            public RowHash(Hash64 value) : base(value)
            {
            }
        }

        public class Row
        {
            public RowHash Hash { get; set; }
        }

        [Fact]
        public void Hashes_are_written_to_json_as_decimal_text_and_read_back()
        {
            var json = JsonConvert.SerializeObject(new Row { Hash = new RowHash(new Hash64(1234567890123)) });

            Assert.Equal("{\"Hash\":\"1234567890123\"}", json);
            // A fresh RowHash built from the same number must equal the one read, so equality is
            // by value, not by reference.
            Assert.Equal(new RowHash(new Hash64(1234567890123)), JsonConvert.DeserializeObject<Row>(json).Hash);
        }
    }
}
