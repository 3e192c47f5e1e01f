/*
 * Copies a version setting from a parent data source resource into a data source metadata
 * resource, moving it from V2016P1R01 to V2016P1R02. Upgrade deserializes the JsonString element
 * and acts only when TypeProperties.AssemblyQualifiedName is listed in AxMetadataTypes.
 * GetAxVersion follows the Properties/Parent Id to the parent resource through the resource XML
 * provider and reads the AxVersion entry from its Settings. When a value is found,
 * CreateVersionJsonObject builds a type property, which is appended to the properties list. The
 * JSON is then serialized back into the same element. Each missing piece returns the XML
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2016P1R02
{
    public class FromV2016P1R01AxMetadataAxVersionUpgrader : ResourceUpgrade
    {
        private readonly IJsonObjectSerializer jsonObjectSerializer;

        public FromV2016P1R01AxMetadataAxVersionUpgrader(IJsonObjectSerializer jsonObjectSerializer)
        {
            this.jsonObjectSerializer = jsonObjectSerializer;
        }

        public override Version FromVersion => DataSourceMetadataResourceVersion.V2016P1R01;

        public override Version ToVersion => DataSourceMetadataResourceVersion.V2016P1R02;

        /// <summary>
        /// Data source resources must already be at V2016P1R01, because GetAxVersion parses a
        /// parent resource's JsonString and expects the Settings layout of that version.
        /// </summary>
        public override IEnumerable<VersionSpecificResource> Prerequisites
        {
            get
            {
                return new[] {
                    new VersionSpecificResource("DataSourceResource", DataSourceResourceVersion.V2016P1R01),
                    new VersionSpecificResource("PublishedDataSourceResource", DataSourceResourceVersion.V2016P1R01)
                };
            }
        }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // The result wraps the same XElement that is edited in place below, so every early
            // return hands back the resource untouched.
            var result = new ResourceUpgradeResult(resourceXml);

            var jsonStringElement = resourceXml.Element("JsonString");
            // A resource without JsonString has nothing to edit and passes through unchanged.
            if (jsonStringElement == null)
            {
                return result;
            }

            var metadataJson = jsonObjectSerializer.Deserialize(jsonStringElement.Value);
            var typeProperties = metadataJson.ValueAs<JsonObject>("TypeProperties");
            var assemblyQualifiedName = typeProperties.ValueAs<string>("AssemblyQualifiedName");

            // Array Contains uses ordinal, case-sensitive string equality, so only exact
            // assembly-qualified names from the list match.
            if (!AxMetadataTypes.Contains(assemblyQualifiedName))
            {
                return result;
            }

            var axVersion = GetAxVersion(resourceXml, resourceXmlProvider);
            // A resource with no parent, an unloadable parent, or no AxVersion setting keeps its
            // metadata as it was.
            if (axVersion == null)
            {
                return result;
            }

            // Properties keeps its items under $values. The new entry goes after the existing
            // ones, and no check is made for an AxVersion key already there, so an earlier entry
            // stays alongside the new one.
            var properties = typeProperties.ValueAs<JsonObject>("Properties").ValueAs<JsonArray>("$values");
            var versionJsonObject = CreateVersionJsonObject(axVersion);
            properties.Add(versionJsonObject);
            // Edits to the JsonObject reach the resource only through this write, which replaces
            // the element text with the reserialized JSON.
            jsonStringElement.SetValue(jsonObjectSerializer.Serialize(metadataJson));

            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The $type tag names the serialization model's type property class, so the entry reads
        /// back like its siblings. For example, axVersion "1.0" gives {$type: ..., Key:
        /// "AxVersion", Value: "1.0"}.
        /// </summary>
        private static JsonObject CreateVersionJsonObject(string axVersion)
        {
            var versionJsonObject = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.STypeProperty, ObmeDor.SerializationModel",
                ["Key"] = "AxVersion",
                ["Value"] = axVersion
            };
            return versionJsonObject;
        }

        /// <summary>
        /// Returns null when a step comes up empty instead of throwing. The exception is
        /// Guid.Parse, which throws a FormatException on a parent Id that is not a GUID.
        /// </summary>
        private string GetAxVersion(XElement resourceXml, IResourceXmlProvider resourceXmlProvider)
        {
            var dataSourcePropertiesElement = resourceXml.GetElement("Properties");
            var dataSourceResourceIdElement = dataSourcePropertiesElement?.GetElement("Parent");
            var dataSourceResourceId = dataSourceResourceIdElement?.GetAttribute("Id")?.Value;
            if (dataSourceResourceId == null)
            {
                return null;
            }

            var dataSourceResourceXml = resourceXmlProvider.GetResourceXml(Guid.Parse(dataSourceResourceId));
            var dataSourceJsonStringElement = dataSourceResourceXml?.Element("JsonString");
            if (dataSourceJsonStringElement == null)
            {
                return null;
            }

            var dataSourceConfigurationJson = jsonObjectSerializer.Deserialize(dataSourceJsonStringElement.Value);
            var settingsJson = dataSourceConfigurationJson.SafeValueAs<JsonObject>("Settings");
            var values = settingsJson?.SafeValueAs<JsonArray>("$values");
            // The first Settings entry whose Key is AxVersion wins. Its Value is itself an object,
            // and that object's inner Value string is returned. For example, [{Key: "AxVersion",
            // Value: {Value: "1.0"}}] returns "1.0".
            return values?
                .Values<JsonObject>()
                .FirstOrDefault(e => e.ValueAs<string>("Key") == "AxVersion")?
                .SafeValueAs<JsonObject>("Value")?
                .SafeValueAs<string>("Value");
        }

        /// <summary>
        /// Exact type names that the case-sensitive Contains check in Upgrade compares against.
        /// </summary>
        private static readonly string[] AxMetadataTypes = {
            "ObmeDor.DataSource.DynamicsAx5.Metadata.DynamicsAx5Metadata, ObmeDor.DataSource.DynamicsAx5",
            "ObmeDor.DataSource.DynamicsAx6.Metadata.DynamicsAx6Metadata, ObmeDor.DataSource.DynamicsAx6",
            "ObmeDor.DataSource.DynamicsAx7.Metadata.DynamicsAx7Metadata, ObmeDor.DataSource.DynamicsAx7"
        };
    }
}
