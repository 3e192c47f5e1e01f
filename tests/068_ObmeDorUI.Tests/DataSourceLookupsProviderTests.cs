/*
 * Checks that lookups declared by a data source reach the lookup importer. SourceLookupsImporter
 * asks DataSourceLookupsProvider for the pipeline's lookups. The provider calls the lookups client
 * with the loader's primary table and its schema column names, then converts the returned DTOs
 * through real converters. The importer receives the converted domain lookup together with the
 * requested columns. Only the client and the final importer are mocks whose calls matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.Api.Metadata.Model;
using Xunit;
using Dto = Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.Tests
{
    public class DataSourceLookupsProviderTests
    {
        [Fact]
        public async Task The_lookups_a_source_declares_on_the_primary_table_are_imported_into_the_pipeline()
        {
            var table = new VirtualTableId("dbo", "Sales");
            // HasLookups is true, and the loader's data source reference resolves to this same
            // object, which the client setup below matches by reference.
            var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Capabilities == Mock.Of<IDataSourceCapabilities>(c => c.HasLookups));
            var loader = Mock.Of<IFromDataSourceTableLoader>(l => l.PrimarySourceTable == table
                && l.DataSource == Mock.Of<IDataSourceReference>(r => r.Resolve() == dataSource)
                && l.PrimarySourceTableSchema == Mock.Of<ISourceSchema>(s => s.Columns == new[] { new SourceSchemaColumn("CustomerId", "Customer", false, false, null, null, false, false) }));
            var pipeline = Mock.Of<IPipeline>(p => p.Loader == loader);
            var lookup = new Dto.SourceLookup
            {
                Relationship = new Dto.SourceRelationship
                {
                    Name = "Customer", ForeignKey = new Dto.TableId { Schema = "dbo", Table = "Sales" }, PrimaryKey = new Dto.TableId { Schema = "dbo", Table = "Customer" },
                    Mappings = new Dto.SourceRelationshipMapping[0],
                },
                SourceColumnName = "Name",
                TargetColumn = new Dto.SourceLookupTarget { Type = Dto.LookupTargetType.Column, NameParts = new Dto.NamePart[0], CaptionParts = new Dto.NamePart[0] },
            };
            var client = new Mock<IHasLookupsClient>();
            // The setup matches only table Sales with exactly the column names [CustomerId], the
            // primary table schema's single column, so the provider has to send those names to get
            // the lookup back.
            client.Setup(c => c.GetLookups(dataSource, It.Is<Dto.TableId>(t => t.Table == "Sales"), It.Is<IReadOnlyList<string>>(n => n.SequenceEqual(new[] { "CustomerId" })),
                    It.IsAny<Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection>(), It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new[] { lookup });
            var tableIds = new VirtualTableIdConverter();
            // Real table-id, relationship and target converters turn the DTO into the domain
            // lookup; only the name-part converter is mocked, and the target has no name or
            // caption parts for it to convert.
            var provider = new DataSourceLookupsProvider(client.Object, tableIds,
                new SourceLookupConverter(new SourceRelationshipConverter(tableIds), new SourceLookupTargetConverter(Mock.Of<ISourceLookupTargetNamePartConverter>())),
                Mock.Of<IDataSourceSettingsCollectionConverter>());
            var importer = new Mock<ISourceLookupImporter>();
            var columns = new[] { new ColumnId("CustomerId") };

            await new SourceLookupsImporter(provider, importer.Object).ImportForColumns(pipeline, columns, CancellationToken.None);

            // The converted lookup keeps dbo.Customer as its relationship's primary key and Name
            // as its source column, showing that the conversion carried both over from the DTO.
            importer.Verify(i => i.ImportIfRelatedToColumns(It.IsAny<IPipeline<IFromDataSourceTableLoader>>(), columns,
                It.Is<ObmeDor.DataSource.Schema.SourceLookup>(l => l.Relationship.PrimaryKey == new VirtualTableId("dbo", "Customer") && (string)l.SourceColumnName == "Name"),
                It.IsAny<CancellationToken>()));
        }
    }
}
