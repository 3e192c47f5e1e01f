/*
 * Runs FromDataSourceTableLoaderSourceSchemaRefresher twice on a real FromDataSourceTableLoader.
 * The schema provider is a mock that reads the mutable current variable at each call. The schema
 * changes between the two runs. The test checks that the loader's column list, key set and source
 * schema all follow the second read in full.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DataTypes;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.ModelUpdating.Tests;

/// <summary>
/// A table pipeline's loader refreshed from its data source as the refresh job's loader refresher does it
/// (FromDataSourceTableLoaderSourceSchemaRefresher on the real FromDataSourceTableLoader): the source is the host, so its
/// schema provider is the test's; the second read has a column added, one dropped and the key moved.
/// </summary>
public class RefreshSourceSchemaTests
{
    private static SourceSchemaColumn Column(string name, bool key = false)
        => new(name, null, key, false, new StringSourceDataType(20), null, false, false);

    [Fact]
    public async Task A_changed_source_schema_replaces_the_loaders_columns_and_keys()
    {
        // DefaultValue.Mock makes every member of the data source return a mock, so code can
        // navigate it without any setup.
        var dataSource = new Mock<IConfiguredDataSource> { DefaultValue = DefaultValue.Mock }.Object;
        var referenceState = Mock.Of<IDataSourceReferenceState>();
        // Every reference state resolves to a valid reference to dataSource, so the loader and the
        // refresher reach the same data source.
        var references = Mock.Of<IDataSourceReferenceFactory>(f => f.CreateDataSourceProxy(It.IsAny<IDataSourceReferenceState>()) ==
            Mock.Of<IDataSourceReference>(r => r.Resolve() == dataSource && r.IsValid && r.Id == DomainObjectId.New()));
        var table = new VirtualTableId("dbo", "Customer");
        var loader = new FromDataSourceTableLoader(
            new FromDataSourceTableLoaderState(referenceState, table, AdditionalTablesSelection.Empty, SourceLoadType.FullRefresh),
            references, Mock.Of<IDerivedSourceLoadSettingsProvider>(), Mock.Of<IFromDataSourceTableStagingSchemaTransformer>());
        // The single supplier for the table; the suppliers provider returns it for this loader.
        var supplier = new VirtualDataSupplier(dataSource, table);

        ISourceSchema current = new SourceSchema(new[] { Column("Id", key: true), Column("Name"), Column("Phone") });
        var source = new Mock<IVirtualDataSuppliersSchemaProvider>();
        // The lambda reads current at each call, so reassigning current changes what the next
        // refresh sees.
        source.Setup(s => s.GetDataSupplierSchemas(loader, It.IsAny<System.Collections.Generic.IEnumerable<IVirtualDataSupplier>>(), It.IsAny<CancellationToken>()))
              .Returns(() => Task.FromResult(new[] { new DataSupplierSourceTableSchema(supplier, current) }.AsEnumerable()));
        var refresher = new FromDataSourceTableLoaderSourceSchemaRefresher(
            Mock.Of<IVirtualDataSuppliersProvider>(p => p.GetVirtualDataSuppliers(loader) == new IVirtualDataSupplier[] { supplier }),
            Mock.Of<ICacheInvalidator>(),
            new DataSupplierSourceTableSchemaToReferenceConverter(Mock.Of<IDataSourceReferenceStateFactory>(f => f.CreateReferenceState(dataSource) == referenceState)),
            references, source.Object);

        await refresher.RefreshSourceSchema(loader, CancellationToken.None);
        // The second schema drops Phone, adds Code and Email, and moves the key from Id to Code.
        current = new SourceSchema(new[] { Column("Id"), Column("Code", key: true), Column("Name"), Column("Email") });
        await refresher.RefreshSourceSchema(loader, CancellationToken.None);

        // Column order follows the new read; old columns are not kept with new ones appended.
        Assert.Equal(new[] { "Id", "Code", "Name", "Email" }, loader.SourceTableSchema.Columns.Select(c => c.Name));
        // Id is no longer a key, so only Code remains in the key set.
        Assert.Equal(new[] { "Code" }, loader.SourceTableSchema.Columns.Where(c => c.IsKey).Select(c => c.Name));
        // The loader's source schema is rebuilt from the same columns, in the same order, by
        // database name.
        Assert.Equal(new[] { "Id", "Code", "Name", "Email" }, loader.SourceSchema.Columns.Select(c => c.Name.Database.ToString()));
        // After the refresh the loader reports its source schema as fresh.
        Assert.True(loader.IsSourceSchemaFresh);
    }
}
