/*
 * Tests round trips through the Pelvazo serialization helpers: XML for values of unknown type
 * (type name attribute, previous names, empty values, refused types), JSON objects and raw JSON
 * with Newtonsoft, text-backed XML values, and binary data. Widget, Parcel and Shipment are the
 * fixtures.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Xunit;

namespace Pelvazo.Serialization.Tests
{
    /// <summary>
    /// The old name that RegisterPreviousTypes maps to Widget when it scans this assembly.
    /// </summary>
    [PreviousTypeName("Pelvazo.Old.Widget, Pelvazo.OldWidgets")]
    public class Widget
    {
        public int Size { get; set; }
    }

    /// <summary>
    /// Marked [Serializable] for the binary round trip test.
    /// </summary>
    [Serializable]
    public class Parcel
    {
        public string Label { get; set; }
    }

    public class Shipment
    {
        public string Id { get; set; }
        /// <summary>
        /// Written as the JSON it holds, not as a quoted string.
        /// </summary>
        public RawJson Payload { get; set; }
    }

    public class SerializationTests
    {
        [Fact]
        public void A_value_of_unknown_type_reads_back_as_its_runtime_type_also_under_a_previous_name()
        {
            var xml = new SerializableUnknownType<object>(new Widget { Size = 4 }).Serialize(new XmlSerializerNamespaces());
            // TypeName holds the full type name and assembly name, with no version.
            Assert.Equal("Pelvazo.Serialization.Tests.Widget, 076_PelvazoSerialization.Tests", xml.Attribute("TypeName").Value);

            var read = xml.Deserialize<SerializableUnknownType<object>>();
            Assert.Equal(4, ((Widget)read.Value).Size);

            // The old name only resolves after RegisterPreviousTypes has read Widget's attribute.
            xml.SetAttributeValue("TypeName", "Pelvazo.Old.Widget, Pelvazo.OldWidgets");
            TypeNameCompatibility.RegisterPreviousTypes(new[] { typeof(Widget).Assembly });
            Assert.Equal(4, ((Widget)xml.Deserialize<SerializableUnknownType<object>>().Value).Size);

            // No assembly provides this name; XmlSerializer wraps the failure in
            // InvalidOperationException with UnknownTypeDoesNotExistException inside.
            xml.SetAttributeValue("TypeName", "Pelvazo.Nowhere.Gadget, Pelvazo.Nowhere");
            var error = Assert.Throws<InvalidOperationException>(() => xml.Deserialize<SerializableUnknownType<object>>());
            Assert.Equal("Pelvazo.Nowhere.Gadget, Pelvazo.Nowhere", Assert.IsType<UnknownTypeDoesNotExistException>(error.InnerException).TypeName);
        }

        [Fact]
        public void Reading_an_empty_value_of_unknown_type_moves_past_its_element()
        {
            // An empty value element followed by a sibling, so the test can see where the reader
            // stops.
            var parcel = new XElement("Parcel",
                new SerializableUnknownType<object>().Serialize(new XmlSerializerNamespaces(), "Content"),
                new XElement("Label", "p1"));
            using var reader = parcel.CreateReader();
            reader.ReadStartElement("Parcel");

            var read = new SerializableUnknownType<object>();
            // ReadXml must consume the whole empty Content element, leaving the reader on Label.
            read.ReadXml(reader);

            Assert.False(read.HasValue);
            Assert.Equal("Label", reader.LocalName);
        }

        [Fact]
        public void Json_objects_parse_to_nested_objects_and_arrays_and_keep_dates_as_text()
        {
            // Holds $id properties and a date string that must stay text rather than become a
            // date.
            var json = "{\"name\":\"n\",\"when\":\"2024-01-02T03:04:05\",\"items\":[{\"$id\":\"1\",\"n\":1},2],\"inner\":{\"$id\":\"2\"}}";

            var parsed = json.ParseJsonObject();

            Assert.Equal("2024-01-02T03:04:05", parsed.ValueAs<string>("when"));
            Assert.Equal(2, parsed.ValueAs<JsonArray>("items").Values<int>().Last());
            Assert.Equal(1, parsed.ValueAs<JsonArray>("items")[0] is JsonObject first ? first.ValueAs<int>("n") : -1);
            // CloneAndClearIds returns a copy without $id properties; the next assertions check
            // the copy loses them and the original keeps them.
            var cleared = parsed.CloneAndClearIds();
            Assert.Null(((JsonObject)cleared.ValueAs<JsonArray>("items")[0])["$id"]);
            Assert.Equal("1", ((JsonObject)parsed.ValueAs<JsonArray>("items")[0])["$id"]);
            // Stripping the $id texts from the original's output must give the copy's output
            // exactly, so nothing else changed.
            Assert.Equal(parsed.SerializeJsonObject().Replace("\"$id\":\"1\",", "").Replace("\"$id\":\"2\"", ""), cleared.SerializeJsonObject());
        }

        [Fact]
        public void Raw_json_is_written_as_it_stands_and_read_back_as_text()
        {
            var json = JsonConvert.SerializeObject(new Shipment { Id = "s1", Payload = new RawJson("{\"a\":[1,2]}") });

            Assert.Equal("{\"Id\":\"s1\",\"Payload\":{\"a\":[1,2]}}", json);
            Assert.Equal(new RawJson("{\"a\":[1,2]}"), JsonConvert.DeserializeObject<Shipment>(json).Payload);
        }

        [Fact]
        public void A_string_serializable_value_round_trips_through_its_text()
        {
            // The element's whole content is Version's text form, "2.3.4".
            var xml = new StringSerializable<Version>(new Version(2, 3, 4)).Serialize(new XmlSerializerNamespaces(), "Version");

            Assert.Equal("2.3.4", xml.Value);
            var read = (StringSerializable<Version>)new XmlSerializer(typeof(StringSerializable<Version>), new XmlRootAttribute("Version")).Deserialize(xml.CreateReader());
            Assert.Equal(new Version(2, 3, 4), read.Value);
        }

        [Fact]
        public void Xml_values_of_unknown_type_refuse_type_names_outside_the_suite()
        {
            // Version lies outside the suite, so reading it back is refused; the list case shows
            // one such item fails the whole list.
            var single = new SerializableUnknownType<object>(new Version(1, 2)).Serialize(new XmlSerializerNamespaces());
            var error = Assert.Throws<InvalidOperationException>(() => single.Deserialize<SerializableUnknownType<object>>());
            Assert.IsType<UnknownTypeDoesNotExistException>(error.InnerException);

            var list = new SerializableUnknownTypeList<object> { new Widget { Size = 4 }, new Version(1, 2) }.Serialize(new XmlSerializerNamespaces());
            error = Assert.Throws<InvalidOperationException>(() => list.Deserialize<SerializableUnknownTypeList<object>>());
            Assert.IsType<UnknownTypeDoesNotExistException>(error.InnerException);
        }

        [Fact]
        public void Binary_data_reads_back_the_suites_own_types_and_refuses_other_named_types()
        {
            Assert.Equal("p1", new Parcel { Label = "p1" }.BinarySerialize().BinaryDeserialize<Parcel>().Label);

            // ArrayList serializes, but reading it back is refused because it is not one of the
            // suite's own types.
            var foreign = new System.Collections.ArrayList { "p1" }.BinarySerialize();
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => foreign.BinaryDeserialize<System.Collections.ArrayList>());
        }
    }
}
