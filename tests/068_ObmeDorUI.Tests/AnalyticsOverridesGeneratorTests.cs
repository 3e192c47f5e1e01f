/*
 * Asks FromDataSourceTableLoaderAnalyticsOverridesProvider for the overrides of a table loader
 * whose data source metadata reports analytics. The client's SourceAnalytics passes through
 * SourceAnalyticsConverter and the attribute converter, and the overrides generators build the
 * result read back here. Most collaborators are bare mocks, because only the analytics path
 * affects the result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Analytics;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.Api.Metadata.Model;
using Dto = Pelvazo.DataSourceProcess.Api.Dto;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class AnalyticsOverridesGeneratorTests
    {
        // Importing analytics for a table loader whose source reports them: the loader's overrides carry the source's
        // say on dimension and measure group and one enabled attribute per attribute it suggests.
        [Fact]
        public async Task A_source_reporting_analytics_gives_the_loader_its_dimension_say_and_attributes()
        {
            // DefaultValue.Mock makes unset members return mocks, so the chained setups below work
            // without building each level by hand.
            var loader = new Mock<IFromDataSourceTableLoader> { DefaultValue = DefaultValue.Mock };
            loader.Setup(l => l.PrimarySourceTable).Returns(new VirtualTableId("dbo", "Customer"));
            loader.Setup(l => l.DataSource.Resolve().PackageId).Returns(new DataSourcePackageId("Pelvazo.DataSource.Sql"));
            loader.Setup(l => l.PrimarySourceTableSchema.Columns).Returns(new SourceSchemaColumn[0]);
            var metadata = new Mock<ILatestDataSourceMetadataProvider> { DefaultValue = DefaultValue.Mock };
            // With HasAnalytics true, the source counts as one that reports analytics. Other
            // metadata members stay default mocks.
            metadata.Setup(m => m.GetMetadataAsync(It.IsAny<DataSourcePackageId>(), It.IsAny<CancellationToken>()))
                    .ReturnsAsync(Mock.Of<IDataSourceMetadataModel>(m => m.Capabilities.HasAnalytics == true));
            var dtoAttribute = new Dto.SourceAttribute();
            var client = new Mock<IHasAnalyticsClient>();
            // The timeout must be exactly 60 minutes for this setup to match. Every other argument
            // is matched by type only.
            client.Setup(c => c.GetSourceAnalytics(It.IsAny<IDataSourceProxyConnectionInfo>(), It.IsAny<Dto.TableId>(), It.IsAny<IReadOnlyList<Dto.AnalyticsRequestColumn>>(),
                    It.IsAny<Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection>(), TimeSpan.FromMinutes(60), It.IsAny<CancellationToken>()))
                  .ReturnsAsync(new Dto.SourceAnalytics { IsDimension = true, IsMeasureGroup = false, Attributes = new[] { dtoAttribute } });
            // The single DTO attribute converts to an enabled CustomerGroup attribute, which the
            // overrides are expected to carry.
            var attributes = Mock.Of<ISourceAttributeConverter>(c => c.FromSerializationModel(dtoAttribute) == new SourceAttribute("CustomerGroup") { Enabled = true });

            var provider = new FromDataSourceTableLoaderAnalyticsOverridesProvider(metadata.Object,
                new AnalyticsOverridesGenerator(new AttributeAnalyticsOverridesGenerator(), new MeasureAnalyticsOverridesGenerator()), client.Object,
                Mock.Of<IVirtualTableIdConverter>(), Mock.Of<IAnalyticsRequestColumnConverter>(), new SourceAnalyticsConverter(attributes),
                Mock.Of<IDataSourceSettingsCollectionConverter>(), Mock.Of<IEffectiveDataSourceSettingsProvider>());
            var overrides = await provider.GetAnalyticsOverrides(loader.Object, CancellationToken.None);

            // IsDimension and IsMeasureGroup from the client reach the overrides unchanged.
            Assert.True(overrides.DimensionEnabled);
            Assert.False(overrides.MeasureGroupEnabled);
            var attribute = Assert.Single(overrides.Attributes);
            Assert.Equal("CustomerGroup", attribute.ColumnName);
            Assert.True(attribute.Enabled);
            // The source suggested no hierarchies, so the overrides carry none.
            Assert.Empty(overrides.DimensionHierarchies);
        }
    }
}
