/*
 * Checks that an id type derived from TypedGuid, used as a property, is written by Json.NET as a
 * bare GUID string and read back as an equal id. It also checks that a JSON null leaves the
 * property null.
 */
using System;
using Newtonsoft.Json;
using Xunit;

namespace Pelvazo.Primitives.Tests
{
    public class TypedGuidTests
    {
        public class OrderId : TypedGuid
        {
            public OrderId(Guid value) : base(value)
            {
            }
        }

        public class CustomerId : TypedGuid
        {
            public CustomerId(Guid value) : base(value)
            {
            }
        }

        public class Order
        {
            public OrderId Id { get; set; }
        }

        private static readonly Guid Value = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");

        [Fact]
        public void Ids_are_written_to_json_as_bare_guids_and_read_back()
        {
            var json = JsonConvert.SerializeObject(new Order { Id = new OrderId(Value) });

            Assert.Equal("{\"Id\":\"3f2504e0-4f89-11d3-9a0c-0305e82c3301\"}", json);
            // The id read back is a new instance, so this passes only if ids compare by their
            // wrapped value.
            Assert.Equal(new OrderId(Value), JsonConvert.DeserializeObject<Order>(json).Id);
            Assert.Null(JsonConvert.DeserializeObject<Order>("{\"Id\":null}").Id);
        }
    }
}
