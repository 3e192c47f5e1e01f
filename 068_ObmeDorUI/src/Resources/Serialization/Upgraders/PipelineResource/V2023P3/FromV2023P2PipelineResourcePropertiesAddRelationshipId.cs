/*
 * Copies relationship ids from the JSON resource into the XML extended properties when pipeline
 * resource properties move from V2023P2 to V2023P3. For each RelationshipInfo element, Upgrade
 * reads the name and the primary-key pipeline name and id, asks GetRelationshipId for the matching
 * entry in the JSON Relationships $values array, and writes that entry's Id as an Id child
 * element. Downgrade clears those Id elements. Both methods return early when the JSON has no
 * Relationships $values array.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P3
{
    public class FromV2023P2PipelineResourcePropertiesAddRelationshipId : IResourcePropertiesUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2023P2;
        public Version ToVersion => PipelineResourceVersion.V2023P3;

        public string ResourceTypePropertiesName => "PipelineResourceProperties";

        public void Upgrade(XElement extendedProperties, JsonObject json)
        {
            // A missing Relationships element yields an empty sequence, so the loop runs zero
            // times.
            var xmlRelationships = extendedProperties.GetElement("Relationships")?.GetElements("RelationshipInfo") ?? [];
            var srm = json.SafeValueAs<JsonObject>("Relationships")?.SafeValueAs<JsonArray>("$values");
            if (srm == null)
            {
                return;
            }

            foreach (var xe in xmlRelationships)
            {
                var name = xe.GetElement("Name")?.Value;
                var pkName = xe.GetElement("PkPipelineName")?.Value;
                var pkId = xe.GetElement("PkPipelineId")?.Value;
                // An entry lacking a primary-key id or name cannot be matched, so its XML is left
                // unchanged. A missing Name is allowed and is handled by GetRelationshipId.
                if (pkId == null || pkName == null)
                {
                    continue;
                }

                var relationshipId = GetRelationshipId(srm, pkId, pkName, name);

                // When no JSON relationship matches, any Id element already present stays in place
                // rather than being cleared.
                if (relationshipId != null)
                {
                    var idXName = XName.Get("Id");
                    // SetElementValue creates the Id child if it is absent and replaces its value
                    // otherwise.
                    xe.SetElementValue(idXName, relationshipId);
                }
            }
        }

        public void Downgrade(XElement extendedProperties, JsonObject json)
        {
            var xmlRelationships = extendedProperties.GetElement("Relationships")?.GetElements("RelationshipInfo") ?? Enumerable.Empty<XElement>();

            if (json.SafeValueAs<JsonObject>("Relationships")?.SafeValueAs<JsonArray>("$values") == null)
            {
                return;
            }

            foreach (var xe in xmlRelationships)
            {
                var idXName = XName.Get("Id");
                // XElement.SetElementValue with a null value removes the Id child element
                // entirely.
                xe.SetElementValue(idXName, null);
            }
        }

        /// <summary>
        /// Returns the Id of the first JSON relationship whose PrimaryKeyResourceId DomainId and
        /// Name equal the given primary-key id and name and whose display name also matches.
        /// Returns null when no relationship matches.
        /// </summary>
        private static string GetRelationshipId(JsonArray resourceRelationships, string primaryKeyId, string primaryKeyName, string name)
        {
            return resourceRelationships.OfType<JsonObject>()
                .Where(r =>
                {
                    var pkResourceId = r.SafeValueAs<JsonObject>("PrimaryKeyResourceId")?.SafeValueAs<string>("DomainId");
                    var pkName = r.SafeValueAs<JsonObject>("PrimaryKeyResourceId")?.SafeValueAs<string>("Name");
                    // The display name is the Value of the translation whose Culture is exactly
                    // "default". When no such translation exists, rName is null.
                    var rName = r.SafeValueAs<JsonObject>("Name")?.SafeValueAs<JsonObject>("Translations")?.SafeValueAs<JsonArray>("$values")?.OfType<JsonObject>()
                        .FirstOrDefault(t => t.SafeValueAs<string>("Culture") == "default")?.SafeValueAs<string>("Value");

                    var samePk = string.Equals(pkResourceId, primaryKeyId) && string.Equals(pkName, primaryKeyName);
                    // A missing name on either side falls back to the primary-key name. For
                    // example, an XML entry with PkPipelineName "Orders" and no Name compares
                    // "Orders" to "Orders" against a JSON relationship whose pkName is "Orders"
                    // and which has no default translation, so it matches.
                    return samePk && (name ?? primaryKeyName) == (rName ?? pkName);
                })
                .Select(r => r.SafeValueAs<string>("Id"))
                .FirstOrDefault();
        }
    }
}
