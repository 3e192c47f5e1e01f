/*
 * Round-trips the Pelvazo serializable collections through XmlSerializer. SerializableDictionary
 * stores object values with their runtime types and skips values whose type lies outside the
 * suite. It also drops entries set to default and returns default for missing keys.
 * BiSerializableDictionary additionally keeps keys of mixed types, and
 * SerializableDictionaryXmlUpgrader converts an old dictionary's XML into that form under a chosen
 * root name.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Pelvazo.Serialization;
using Xunit;

namespace Pelvazo.Collections.Tests
{
    public class SerializableCollectionsTests
    {
        [Fact]
        public void A_serializable_dictionary_round_trips_through_xml_with_its_runtime_value_types()
        {
            var dictionary = new SerializableDictionary<string, object>
            {
                ["count"] = 3,
                ["name"] = "north",
                ["when"] = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc),
            };
            var serializer = new GenericXmlSerializer<SerializableDictionary<string, object>>();

            var xml = serializer.Serialize(dictionary);
            var read = serializer.Deserialize(xml);

            // Reading the values back as int, string and UTC DateTime shows that each entry kept
            // its own type, not just its text.
            Assert.Equal(3, read["count"]);
            Assert.Equal("north", read["name"]);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc), read["when"]);
            Assert.Equal(new[] { "count", "name", "when" }, read.Keys.OrderBy(k => k));
        }

        [Fact]
        public void A_serializable_dictionary_passes_over_values_whose_type_name_is_outside_the_suite()
        {
            var serializer = new GenericXmlSerializer<SerializableDictionary<string, object>>();
            var xml = serializer.Serialize(new SerializableDictionary<string, object> { ["name"] = "north", ["version"] = new Version(1, 2) });

            var read = serializer.Deserialize(xml);

            Assert.Equal("north", read["name"]);
            // The Version entry is dropped on reading while the string entry survives, so one
            // unreadable value does not fail the whole dictionary.
            Assert.False(read.ContainsKey("version"));
        }

        [Fact]
        public void Default_values_are_not_stored_and_missing_keys_read_as_default()
        {
            var dictionary = new SerializableDictionary<string, string> { ["kept"] = "x" };

            // Setting a key to null, the default for string, removes it instead of storing null.
            dictionary["kept"] = null;
            dictionary["other"] = "y";

            Assert.False(dictionary.ContainsKey("kept"));
            // The indexer returns default for a missing key instead of throwing, yet Add on an
            // existing key still throws.
            Assert.Null(dictionary["missing"]);
            Assert.Throws<ArgumentException>(() => dictionary.Add("other", "z"));
            Assert.Equal("y", dictionary.BinaryClone()["other"]);
        }

        [Fact]
        public void A_bi_serializable_dictionary_keeps_keys_of_unknown_types_and_old_dictionaries_upgrade_to_it()
        {
            var dictionary = new BiSerializableDictionary<object, int> { [7] = 1, ["seven"] = 2 };
            var serializer = new GenericXmlSerializer<BiSerializableDictionary<object, int>>();

            var read = serializer.Deserialize(serializer.Serialize(dictionary));

            // Lookups by boxed 7 and by "seven" both succeed, so each key kept its int or string
            // type through the XML.
            Assert.Equal(1, read[7]);
            Assert.Equal(2, read["seven"]);

            var old = new SerializableDictionary<string, int> { ["a"] = 1 }.Serialize(new XmlSerializerNamespaces());
            var upgraded = SerializableDictionaryXmlUpgrader.UpgradeToBiSerializableDictionary<string, object, int>(old, "Counts");
            Assert.Equal("Counts", upgraded.Name.LocalName);
            using var reader = upgraded.CreateReader();
            // The upgraded element is named Counts, so the serializer needs a matching
            // XmlRootAttribute to read it.
            var upgradedDictionary = (BiSerializableDictionary<object, int>)new XmlSerializer(typeof(BiSerializableDictionary<object, int>), new XmlRootAttribute("Counts")).Deserialize(reader);
            Assert.Equal(1, upgradedDictionary["a"]);
        }

        [Fact]
        public void A_serializable_hash_set_round_trips_items_of_mixed_types()
        {
            var set = new SerializableHashSet<object> { 1, "two", 3.5 };
            var serializer = new XmlSerializer(typeof(SerializableHashSet<object>));
            var writer = new StringWriter();

            serializer.Serialize(writer, set);
            var read = (SerializableHashSet<object>)serializer.Deserialize(new StringReader(writer.ToString()));

            // SetEquals compares by element equality, so each item must come back as the same
            // type: 1 as int and 3.5 as double.
            Assert.True(read.SetEquals(new object[] { 1, "two", 3.5 }));
        }
    }
}
