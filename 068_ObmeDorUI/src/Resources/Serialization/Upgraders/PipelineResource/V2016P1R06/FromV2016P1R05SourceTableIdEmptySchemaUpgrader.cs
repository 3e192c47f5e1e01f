/*
 * Clears the Schema of source tables that come from certain data source types, as pipeline
 * resources move from V2016P1R05 to V2016P1R06, working on the whole resource XML. Upgrade
 * deserializes the JsonString element and acts only on an SFromDataSourceTableLoader, first on its
 * primary source table and then on each data supplier source table. For each table the referenced
 * data source's XML is fetched through the resource provider to read its DataSourceType. Clearing
 * the primary table also trims EncodedTableId, and the edited JSON is serialized back into the
 * same element.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2016P1R06
{
    using System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Xml.Linq;

    using GarmeFen.Core.Persistence;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;
    using Pelvazo.Text.Xml;

    public class FromV2016P1R05SourceTableIdEmptySchemaUpgrader : ResourceUpgrade
    {
        private readonly IJsonObjectSerializer jsonObjectSerializer;

        public FromV2016P1R05SourceTableIdEmptySchemaUpgrader(IJsonObjectSerializer jsonObjectSerializer)
        {
            this.jsonObjectSerializer = jsonObjectSerializer;
        }

        public override Version FromVersion { get; } = PipelineResourceVersion.V2016P1R05;

        public override Version ToVersion { get; } = PipelineResourceVersion.V2016P1R06;

        /// <summary>
        /// Declares the data source resource kinds and versions this upgrade depends on;
        /// GetDataSourceType reads the DataSourceType element from those resources' XML.
        /// </summary>
        public override IEnumerable<VersionSpecificResource> Prerequisites
            => new[]
               {
                   new VersionSpecificResource("DataSourceResource", DataSourceResourceVersion.V2016P1R08),
                   new VersionSpecificResource("PublishedDataSourceResource", DataSourceResourceVersion.V2016P1R08),
               };

        public override ResourceUpgradeResult Upgrade(
            XElement resourceXml,
            IUpgradeMessageLogger logger,
            IResourceXmlProvider resourceXmlProvider)
        {
            var result = new ResourceUpgradeResult(resourceXml);

            var jsonStringElement = resourceXml.Element("JsonString");

            if (jsonStringElement == null)
            {
                return result;
            }

            var pipelineJson = this.jsonObjectSerializer.Deserialize(jsonStringElement.Value);

            var loader = pipelineJson.ValueAs<JsonObject>("Loader");

            // Loaders are recognised by their $type string; any other loader ends the upgrade with
            // the resource unchanged.
            if (loader.ValueAs<string>("$type") != "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel")
            {
                return result;
            }

            // The primary table goes first and separately because it is the only one whose
            // clearing also rewrites EncodedTableId in the resource XML.
            UpgradePrimarySourceTable(resourceXml, resourceXmlProvider, loader);

            UpgradeDataSupplierSchemas(resourceXmlProvider, loader);

            // The edits were made on the deserialized object, so they reach the resource only once
            // it is serialized back into the JsonString element.
            jsonStringElement.SetValue(this.jsonObjectSerializer.Serialize(pipelineJson));

            return new ResourceUpgradeResult(resourceXml);
        }

        private static void UpgradeDataSupplierSchemas(
            IResourceXmlProvider resourceXmlProvider,
            JsonObject loader)
        {
            var dataSupplierSchemas =
                loader.ValueAs<JsonObject>("DataSupplierSourceTableSchemas")
                    .ValueAs<JsonObject>("SourceTables")
                    .ValueAs<JsonArray>("$values")
                    .Values<JsonObject>();

            foreach (var dataSupplierSchema in dataSupplierSchemas)
            {
                // An entry lacking either object yields null here and is skipped by
                // UpgradeSourceTable; the bool result is ignored because supplier tables have no
                // encoded id to trim.
                var dataSourceReference = dataSupplierSchema.SafeValueAs<JsonObject>("DataSourceReference");

                var sourceTable = dataSupplierSchema.SafeValueAs<JsonObject>("SourceTable");

                UpgradeSourceTable(resourceXmlProvider, dataSourceReference, sourceTable);
            }
        }

        private static void UpgradePrimarySourceTable(
            XElement resourceXml,
            IResourceXmlProvider resourceXmlProvider,
            JsonObject loader)
        {
            var dataSourceReference = loader.SafeValueAs<JsonObject>("DataSourceReference");
            var sourceTable = loader.SafeValueAs<JsonObject>("SourceTable");

            // EncodedTableId is trimmed only when the schema was actually cleared, so tables of
            // other data source types keep their full id.
            if (UpgradeSourceTable(resourceXmlProvider, dataSourceReference, sourceTable))
            {
                UpgradeEncodedTableId(resourceXml);
            }
        }

        /// <summary>
        /// Walks
        /// Properties/ExtendedProperties/PipelineResourceProperties/LoaderInfo/EncodedTableId; a
        /// missing element at any level ends the walk and leaves the XML unchanged.
        /// </summary>
        private static void UpgradeEncodedTableId(XElement resourceXml)
        {
            var encodedTableIdElement =
                resourceXml.GetElement("Properties")?
                    .GetElement("ExtendedProperties")?
                    .GetElement("PipelineResourceProperties")?
                    .GetElement("LoaderInfo")?
                    .GetElement("EncodedTableId");

            if (encodedTableIdElement == null)
            {
                return;
            }

            // Example: "dbo_@_Accounts" splits into "dbo" and "Accounts" and becomes
            // "_@_Accounts", matching the now empty schema.
            var splits = encodedTableIdElement.Value.Split(new[] { "_@_" }, StringSplitOptions.None);

            // A value with no separator, or with more than one, gives a count other than two and
            // is left as it is.
            if (splits.Length != 2)
            {
                return;
            }

            encodedTableIdElement.Value = "_@_" + splits[1];
        }
        private static readonly string[] DataSourceTypesToClearSchema =
                                      {
                                          "DynamicsCrmDataSource",
                                          "CsvDataSource",
                                          "ExcelDataSource",
                                          "ODataDataSource",
                                          "TogglDataSource",
                                          "ZendeskDataSource",
                                          "ODataAzureMarketplaceDataSource"
                                      };

        /// <summary>
        /// Returns true only when both objects exist and the data source type is listed; a null
        /// type from a missing resource or property is not listed, so the table is untouched. The
        /// Schema is set to an empty string rather than removed.
        /// </summary>
        private static bool UpgradeSourceTable(IResourceXmlProvider resourceXmlProvider, JsonObject dataSourceReference, JsonObject sourceTable)
        {
            if (dataSourceReference == null || sourceTable == null)
            {
                return false;
            }

            var dataSourceType = GetDataSourceType(resourceXmlProvider, dataSourceReference);

            if (!DataSourceTypesToClearSchema.Contains(dataSourceType))
            {
                return false;
            }

            sourceTable["Schema"] = "";

            return true;
        }

        /// <summary>
        /// Parses the reference's ResourceId string into a Guid, loads that resource's XML and
        /// reads DataSourceType, returning null when the resource, its DataSourceResourceProperties
        /// or the DataSourceType element is missing.
        /// </summary>
        private static string GetDataSourceType(IResourceXmlProvider resourceXmlProvider, JsonObject dataSourceReference)
        {
            var dataSourceId = new Guid(dataSourceReference.ValueAs<string>("ResourceId"));

            var dataSourceResourceXml = resourceXmlProvider.GetResourceXml(dataSourceId, true);

            if (dataSourceResourceXml == null)
            {
                return null;
            }

            var dataSourceResourceProperties =
                dataSourceResourceXml.GetElement("Properties")?
                           .GetElement("ExtendedProperties")?
                           .GetElement("DataSourceResourceProperties");

            if (dataSourceResourceProperties == null)
            {
                return null;
            }

            var dataSourceType = dataSourceResourceProperties.GetElement("DataSourceType")?.Value;

            return dataSourceType;
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
