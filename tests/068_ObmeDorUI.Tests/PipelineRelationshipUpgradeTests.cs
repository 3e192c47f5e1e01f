/*
 * Runs FromV2021P2RelationshipCardinalityDefaultUpgrader through CompressedJObjectUpgraderAdapter.
 * It works on a resource element whose JsonString child holds a compressed pipeline with two
 * relationships. The test then decompresses the result and checks each relationship's Cardinality.
 */
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P0;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class PipelineRelationshipUpgradeTests
    {
        // A V2021P2 pipeline, stored compressed as pipelines are, with one relationship set to one-to-one by the user
        // and one saved without a cardinality, upgraded to V2022P0 the way PipelineResourceUpgraderProvider chains it.
        [Fact]
        public void A_stored_cardinality_is_kept_and_a_missing_one_becomes_many_to_one()
        {
            var serializer = new CompressedJsonObjectSerializer();
            // The first relationship stores Cardinality 2, the one-to-one value; the second has no
            // Cardinality property at all.
            var pipeline = new JsonObjectSerializer().Deserialize(
                "{\"$type\":\"ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel\",\"Relationships\":[" +
                "{\"$type\":\"ObmeDor.SerializationModel.SPipelineRelationship, ObmeDor.SerializationModel\",\"Name\":\"Customer\",\"Cardinality\":2}," +
                "{\"$type\":\"ObmeDor.SerializationModel.SPipelineRelationship, ObmeDor.SerializationModel\",\"Name\":\"Item\"}]}");
            // The adapter reads and rewrites the JsonString child, as the read-back below shows.
            var resource = new XElement("Resource", new XElement("JsonString", serializer.Serialize(pipeline)));

            new CompressedJObjectUpgraderAdapter(new FromV2021P2RelationshipCardinalityDefaultUpgrader()).Upgrade(resource, null, null);

            // Decompressing with the same serializer gives the upgraded JSON, whose Relationships
            // keep their original order.
            var relationships = serializer.Deserialize(resource.Element("JsonString").Value).ValueAs<JsonArray>("Relationships");
            Assert.Equal((int)RelationshipCardinality.OneToOne, ((JsonObject)relationships[0]).ValueAs<int>("Cardinality"));
            // The relationship that had no cardinality now holds ManyToOne's value.
            Assert.Equal((int)RelationshipCardinality.ManyToOne, ((JsonObject)relationships[1]).ValueAs<int>("Cardinality"));
        }
    }
}
