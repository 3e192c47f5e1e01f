/*
 * Deserializes one connector metadata JSON document through the full builder chain and checks the
 * resulting model: its name, the order of its settings, a parsed disable condition and the
 * capability lookups. The settings builder and the metadata builder share one condition parser
 * instance.
 */
using System;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.Api.Metadata;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using Xunit;

namespace Pelvazo.DataSource.Api.Metadata.Tests
{
    public class MetadataDeserializerTests
    {
        private static IDataSourceMetadataModel Deserialize(string json)
        {
            var conditionParser = new DisabledOnConditionParser(new DisabledOnParser(), new DisabledOnTokenizer());
            return new DataSourceMetadataDeserializer(
                    new MDataSourceMetadataModelDeserializer(),
                    new DataSourceMetadataBuilder(
                        new DataSourceSettingsMetadataBuilder(conditionParser, new SettingValueConverter(), new CompanySettingsGenerator()),
                        conditionParser))
                .Deserialize(json);
        }

        /// <summary>
        /// Port's DisableOn rule names the Bool setting UseSsl, and only dbo.GLTRANS is listed as a
        /// table with an untrustworthy timestamp.
        /// </summary>
        private const string ConnectorMetadata = @"{
  ""Group"": ""Erp"",
  ""Name"": ""SampleErp"",
  ""Icon"": ""erp.svg"",
  ""License"": null,
  ""Settings"": {
    ""Version"": ""2.1"",
    ""SettingGroups"": [
      {
        ""Id"": ""connection"",
        ""AppearsOn"": ""SourceConnectionPage"",
        ""Settings"": [
          { ""Key"": ""Server"", ""Type"": ""String"", ""LabelKey"": ""ServerLabel"", ""DefaultValue"": ""localhost"", ""AffectsConnection"": true },
          { ""Key"": ""UseSsl"", ""Type"": ""Bool"", ""LabelKey"": ""UseSslLabel"", ""DefaultValue"": false },
          { ""Key"": ""Port"", ""Type"": ""Int"", ""LabelKey"": ""PortLabel"", ""DefaultValue"": 1433, ""DisableOn"": ""UseSsl"" }
        ]
      }
    ]
  },
  ""Capabilities"": {
    ""IsFilterable"": true,
    ""TablesWithUntrustworthingTimestamp"": [ { ""Schema"": ""dbo"", ""Table"": ""GLTRANS"" } ]
  }
}";

        [Fact]
        public void Connector_metadata_json_is_read_into_the_metadata_model()
        {
            var metadata = Deserialize(ConnectorMetadata);

            Assert.Equal("SampleErp", metadata.Name);
            // The group that appears on SourceConnectionPage becomes the single basic group, and
            // its settings keep their JSON order.
            var settings = metadata.SettingMetadataDefinitions.BasicSettingMetadataGroups.Single().Settings;
            Assert.Equal(new[] { "Server", "UseSsl", "Port" }, settings.Select(s => s.Key));
            // The DisableOn text has become a parsed condition; a Bool setting on its own gives a
            // BooleanSettingReference.
            Assert.IsType<BooleanSettingReference>(settings.Single(s => s.Key == "Port").DisabledCondition.Value);
            Assert.True(metadata.Capabilities.IsFilterable);
            // Only the table listed in the JSON reports an untrustworthy timestamp; another dbo
            // table does not.
            Assert.True(metadata.Capabilities.HasUntrustworthyTimestamp(new VirtualTableId("dbo", "GLTRANS")));
            Assert.False(metadata.Capabilities.HasUntrustworthyTimestamp(new VirtualTableId("dbo", "GLBAL")));
        }
    }
}
