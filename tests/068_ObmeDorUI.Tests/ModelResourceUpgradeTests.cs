/*
 * Builds an old-format model from JSON text and stores it compressed in the JsonString element of
 * a Resource XElement. Two upgraders then run on that element, in order, each through
 * CompressedJObjectUpgraderAdapter, which reads the compressed JSON and writes it back in place.
 * Finally the element is decompressed and its type names and collation flags are checked.
 */
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2017P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2017P2;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelResourceUpgradeTests
    {
        // A V2016P1R03 model, stored compressed as model resources are, run through two of 068's model upgraders
        // the way ModelResourceUpgraderProvider chains them.
        [Fact]
        public void An_old_model_gets_localizable_name_and_description_and_a_default_collation()
        {
            var serializer = new CompressedJsonObjectSerializer();
            // Name.Display and Description are plain strings here, the shape the first upgrader
            // turns into localizable strings.
            var model = new JsonObjectSerializer().Deserialize(
                "{\"$type\":\"ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel\",\"Name\":{\"Display\":\"Sales\"},\"Description\":\"Sales figures\"}");
            // The same compressed serializer both stores and reads the element, so both ends use
            // one format.
            var resource = new XElement("Resource", new XElement("JsonString", serializer.Serialize(model)));

            // The name-and-description upgrader runs first and the collation upgrader second, each
            // rewriting the same element.
            new CompressedJObjectUpgraderAdapter(new FromV2016P1R03ModelNameAndDescriptionUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator())))
                .Upgrade(resource, null, null);
            new CompressedJObjectUpgraderAdapter(new FromV2017P1R02LastKnownCollationUpgrader()).Upgrade(resource, null, null);

            // Reads the element's value after both upgraders have replaced it.
            var upgraded = serializer.Deserialize(resource.Element("JsonString").Value);
            var name = upgraded.ValueAs<JsonObject>("Name");
            Assert.Equal("ObmeDor.SerializationModel.SModelName, ObmeDor.SerializationModel", name.ValueAs<string>("$type"));
            Assert.Equal("ObmeDor.SerializationModel.SLocalizableString, ObmeDor.SerializationModel", name.ValueAs<JsonObject>("Display").ValueAs<string>("$type"));
            Assert.Equal("ObmeDor.SerializationModel.SLocalizableString, ObmeDor.SerializationModel", upgraded.ValueAs<JsonObject>("Description").ValueAs<string>("$type"));
            // The input had no LastKnownCollation, so the second upgrader adds one: a dictionary
            // sort that ignores case but not accents.
            var sort = upgraded.ValueAs<JsonObject>("LastKnownCollation").ValueAs<JsonObject>("SortMethod");
            Assert.Equal("ObmeDor.SerializationModel.SDictionarySort, ObmeDor.SerializationModel", sort.ValueAs<string>("$type"));
            Assert.False(sort.ValueAs<bool>("CaseSensitive"));
            Assert.True(sort.ValueAs<bool>("AccentSensitive"));
        }
    }
}
