/*
 * Checks two metadata paths over mocked clients. The database field name generator is tested with
 * the caching invalid-character provider. The table dependencies provider is tested with the
 * caching table mappings provider. Each test feeds one raw reply through the real converter and
 * asserts on the domain result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsNav.Api;
using DynamicsNavTableMapping = Pelvazo.DataSource.DynamicsNav.Api.Dto.DynamicsNavTableMapping;
using DynamicsNavTableMappingType = Pelvazo.DataSource.DynamicsNav.Api.Dto.DynamicsNavTableMappingType;
using TableId = Pelvazo.DataSource.DynamicsNav.Api.Dto.TableId;
using Xunit;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Tests;

public class NavDtoConvertersTests
{
    /// <summary>
    /// One data source with a fresh id, shared by both tests. The mocks match on this exact
    /// instance.
    /// </summary>
    private static readonly IConfiguredDataSource DataSource = Mock.Of<IConfiguredDataSource>(d => d.Id == DomainObjectId.New());

    [Fact]
    public async Task Field_names_lose_the_characters_the_source_reports_as_invalid()
    {
        // This reply string goes through the real InvalidIdentifierCharactersConverter. The
        // assertion shows that both the dot and the percent sign end up treated as invalid.
        var client = Mock.Of<IDynamicsNavInvalidIdentifierCharactersClient>(c => c.GetInvalidIdentifierCharacters(
            It.IsAny<IDataSourceProxyConnectionInfo>(), It.IsAny<DataSourceSettingCollection>(), It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>()) == Task.FromResult("\".%\""));
        var generator = new DynamicsNavDatabaseNameGenerator(new CachingInvalidIdentifierCharactersProvider(
            client, Mock.Of<IDataSourceSettingsCollectionConverter>(), new InvalidIdentifierCharactersConverter()));

        // Each invalid character is replaced one for one by an underscore, and spaces are kept:
        // "Document No. %" becomes "Document No_ _".
        var name = await generator.ToDatabaseFieldName(new DomainFieldName("Document No. %"), DataSource, CancellationToken.None);

        Assert.Equal("Document No_ _", (string)name);
    }

    [Fact]
    public async Task An_entry_table_depends_on_the_dimension_table_its_nav6_mapping_names()
    {
        // A SharedNav6 mapping in which one dimension table serves the G_L Entry table, listed
        // with entry table id 17.
        var mapping = new DynamicsNavTableMapping
        {
            Type = DynamicsNavTableMappingType.SharedNav6,
            DimensionTable = new TableId { Schema = "dbo", Table = "Ledger Entry Dimension" },
            EntryTables = new[] { new TableId { Schema = "dbo", Table = "G_L Entry" } },
            EntryTableIds = new[] { 17 },
        };
        var client = Mock.Of<IDynamicsNavDimensionTableMappingsClient>(c => c.GetAllMappings(
            It.IsAny<IDataSourceProxyConnectionInfo>(), It.IsAny<DataSourceSettingCollection>(), It.IsAny<TimeSpan>(), It.IsAny<CancellationToken>()) == Task.FromResult<IEnumerable<DynamicsNavTableMapping>>(new[] { mapping }));
        var mappings = new CachingDimensionTableMappingsProvider(client, Mock.Of<IDataSourceSettingsCollectionConverter>(),
            new DynamicsNavTableMappingsConverter(new VirtualTableIdConverter()));
        var dimension = new DynamicsNavDimension(new DynamicsNavDimensionCode("DEPT"), "Department");
        // The resolver reports a pipeline as created for DEPT, and DEPT is the only dimension the
        // source reports.
        var dependencies = new DynamicsNavTableDependenciesProvider(Mock.Of<IReadOnlyModel>(),
            Mock.Of<IDynamicsNavFinancialDimensionPipelineResolver>(r => r.IsPipelineCreated(It.IsAny<IReadOnlyModel>(), DataSource, dimension) == true),
            mappings,
            Mock.Of<IDynamicsNavDimensions>(d => d.GetDimensions(DataSource, It.IsAny<CancellationToken>()) == Task.FromResult<IReadOnlyList<IDynamicsNavDimension>>(new[] { dimension })));

        var tables = await dependencies.Get(DataSource, new VirtualTableId("dbo", "G_L Entry"), CancellationToken.None);

        // Only the dimension table named in the mapping comes back, not the entry table that was
        // asked about.
        Assert.Equal(new[] { new VirtualTableId("dbo", "Ledger Entry Dimension") }, tables);
    }
}
