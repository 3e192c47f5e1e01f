/*
 * Tests reflection-based value equality. ValueEquals compares properties one by one, following
 * attributes that compare lists with or without order or ignore a property, and it can compare
 * through an interface type. ShallowCopyFrom copies the compared properties by reference, and
 * generic type names flatten into friendly names.
 */
using System.Collections.Generic;
using Xunit;

namespace Pelvazo.Reflection.Tests
{
    public class ValueEqualityTests
    {
        public class Layout
        {
            public string Name { get; set; }

            /// <summary>
            /// Tags compare without regard to order, so the same items in another order are equal.
            /// </summary>
            [ValueEqualityEnumerable(InOrder = false)]
            public List<string> Tags { get; set; }

            [ValueEqualityEnumerable(InOrder = true)]
            public List<int> Order { get; set; }

            /// <summary>
            /// The tests below show this property is skipped both by equality and by shallow copy.
            /// </summary>
            [ValueEqualityIgnore]
            public int Version { get; set; }
        }

        public interface ILabelled
        {
            string Label { get; set; }
        }

        public class Labelled : ILabelled
        {
            public string Label { get; set; }
        }

        private static Layout Create(string name, int version, params string[] tags) =>
            new Layout { Name = name, Tags = new List<string>(tags), Order = new List<int> { 1, 2 }, Version = version };

        [Fact]
        public void Values_compare_property_by_property_with_marked_rules()
        {
            Assert.True(Create("a", 1, "x", "y").ValueEquals(Create("a", 2, "y", "x")));
            Assert.False(Create("a", 1, "x", "y").ValueEquals(Create("b", 1, "x", "y")));
            // An unordered comparison still needs the same items: x, x does not match x, y.
            Assert.False(Create("a", 1, "x", "x").ValueEquals(Create("a", 1, "x", "y")));

            var reordered = Create("a", 1, "x");
            reordered.Order.Reverse();
            // Order is compared in sequence, so reversing 1, 2 to 2, 1 breaks equality.
            Assert.False(Create("a", 1, "x").ValueEquals(reordered));
        }

        [Fact]
        public void Values_typed_as_an_interface_compare_by_its_properties()
        {
            ILabelled a = new Labelled { Label = "a" };

            // The type argument picks the interface, so only its Label property is compared.
            Assert.True(a.ValueEquals<ILabelled>(new Labelled { Label = "a" }));
            Assert.False(a.ValueEquals<ILabelled>(new Labelled { Label = "b" }));
        }

        [Fact]
        public void Shallow_copy_takes_every_compared_property_by_name()
        {
            var source = Create("a", 7, "x");
            var destination = new Layout();

            destination.ShallowCopyFrom(source);

            Assert.Equal("a", destination.Name);
            // Assert.Same shows the list reference itself is copied, not its contents.
            Assert.Same(source.Tags, destination.Tags);
            Assert.Equal(0, destination.Version);
            Assert.Equal("a", destination.GetPropertyValue(nameof(Layout.Name)));
        }

        [Fact]
        public void Generic_types_get_friendly_names_for_resource_keys()
        {
            // Type arguments are joined with underscores and nested generics are flattened in
            // place: Dictionary<string, List<int>> gives Dictionary_String_List_Int32.
            Assert.Equal("Dictionary_String_List_Int32", typeof(Dictionary<string, List<int>>).GetInstantiatedFriendlyName());
        }
    }
}
