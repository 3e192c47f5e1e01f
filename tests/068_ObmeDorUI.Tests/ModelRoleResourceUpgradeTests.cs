using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelRoleResourceUpgradeTests
    {
        // A role saved at V2017P2R01, stored compressed as roles are, upgraded to V2017P2R02 through the role
        // type's own chain: its name and description are dropped, as they are for a role coming from further back.
        [Fact]
        public void A_role_saved_at_V2017P2R01_loses_its_name_and_description_on_the_way_to_V2017P2R02()
        {
            var serializer = new CompressedJsonObjectSerializer();
            var role = new JsonObjectSerializer().Deserialize(
                "{\"$type\":\"ObmeDor.SerializationModel.SRole, ObmeDor.SerializationModel\",\"Name\":\"Sales\",\"Description\":\"Sales team\",\"IsEnabled\":true}");
            var resource = new XElement("Resource",
                new XElement((XNamespace)ResourceXml.ResourceNamespace + "Properties",
                    new XAttribute("ResourceType", "ModelRoleResource"), new XAttribute("SchemaVersion", "2017.2.1")),
                new XElement("JsonString", serializer.Serialize(role)));

            new ModelRoleResourceTypeInfo().Upgrade(resource, ModelRoleResourceVersion.V2017P2R02, null);

            var upgraded = serializer.Deserialize(resource.Element("JsonString").Value);
            Assert.False(upgraded.ContainsKey("Name"));
            Assert.False(upgraded.ContainsKey("Description"));
            Assert.True(upgraded.ValueAs<bool>("IsEnabled"));
        }
    }
}
