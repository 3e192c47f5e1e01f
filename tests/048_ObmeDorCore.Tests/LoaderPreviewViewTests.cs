/*
 * Builds the modeller's container from the core assembly and resolves the loader preview
 * populator. It runs the populator on a pipeline whose warehouse query loader references another
 * pipeline. A mocked command executor captures the query for the preview view. That query is
 * rendered with the SQL Server generator and compared, and the preview context must have recorded
 * its staging table as a view.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Moq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Serilog;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A warehouse query loader's preview through the loader preview populator as the modeller's container builds it
/// (048's attributed classes and naming conventions; the model, warehouse, logger and the data-source host's table
/// lister, data fetcher and query executor stand in): the view reads the statement with its pipeline token put in as
/// the processed table of that pipeline.
/// </summary>
public class LoaderPreviewViewTests
{
    [Fact]
    public void A_warehouse_query_loaders_preview_view_reads_its_statement_over_the_processed_table_of_its_token()
    {
        var builder = new AutofacContainerBuilder();
        var assemblies = new AssemblyList(typeof(IPipeline).Assembly);
        // Attributed classes are registered first, then convention defaults over the same assembly
        // list. The instances that follow fill the remaining dependencies with mocks.
        builder.RegisterAttributedClasses(typeof(IPipeline).Assembly);
        builder.DefaultRegistrations(assemblies);
        // The model has no parameters, so the statement has no parameter tokens to replace.
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>(m => m.Parameters == new IParameter[0]));
        builder.RegisterInstance(Mock.Of<IWarehouseOperationContext>());
        builder.RegisterInstance(Mock.Of<ILogger>());
        builder.RegisterInstance(Mock.Of<IDataSourceSourceTablesProvider>());
        builder.RegisterInstance(Mock.Of<IDataSourceDataFetcher>());
        builder.RegisterInstance(Mock.Of<IDataSourceQueryExecutor>());
        var populator = builder.Build().Resolve<ILoaderPreviewPopulator>();

        var customer = Mock.Of<IPipeline>(p => p.WarehouseTableId == new ForReportingTableId("Customer"));
        // {0} is where the referenced pipeline's table goes. The reference must be valid and
        // resolve to the customer pipeline.
        var loader = Mock.Of<IFromWarehouseQueryLoader>(l => l.SqlStatement == new SqlStatement("SELECT [Name] FROM {0}",
            new[] { Mock.Of<IPipelineReference>(r => r.IsValid && r.Resolve() == customer) }));
        var pipeline = Mock.Of<IPipeline>(p => p.Loader == loader && p.Name == new PipelineName(new LocalizableString("Sales"), new DatabaseName("Sales"), false));
        IQuerySql view = null;
        var executor = new Mock<IWarehouseCommandExecutor>();
        // Only the Customer table id reports that it exists. Any other id returns the mock's
        // default, false.
        executor.Setup(e => e.TableExists(new ForReportingTableId("Customer"), It.IsAny<CancellationToken>())).Returns(true);
        executor.Setup(e => e.CreateViewForPreview(It.IsAny<IPreviewTableId>(), It.IsAny<IQuerySql>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()))
            .Callback<IPreviewTableId, IQuerySql, ILogger, CancellationToken>((_, q, _, _) => view = q);
        var context = new Mock<IPreviewContext>();
        // With the Regular size, the rendered outer query carries TOP 2147483647, the largest int
        // value.
        context.Setup(c => c.PreviewSize).Returns(SourcePreviewSize.Regular);
        var previewTable = new LoaderPreviewTableId("Sales", System.Guid.NewGuid());
        context.Setup(c => c.StagingTable).Returns(previewTable);

        // The operation context passed here carries the executor, so view creation goes through
        // the mock. Wait blocks until the populating task has finished.
        populator.PopulatePreview(pipeline, true, context.Object, Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == executor.Object),
            CancellationToken.None).Wait();

        var generator = new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), new ReportingNames(), new MsSqlServerQueryDataTypeNameGenerator());
        // The statement is wrapped in an outer SELECT aliased InnerQuery. {0} becomes the customer
        // table under the Reporting schema that ReportingNames supplies.
        Assert.Equal("SELECT TOP 2147483647 *\r\nFROM (\r\n  SELECT [Name] FROM [Reporting].[Customer]\r\n) AS [InnerQuery]", view.GenerateQuerySql(generator));
        context.Verify(c => c.AddView(previewTable));
    }

    private sealed class ReportingNames : INamedTableIdResolver
    {
        /// <summary>
        /// Maps the for-reporting table id into the Reporting schema, so the rendered SQL shows
        /// which pipeline's table the token resolved to.
        /// </summary>
        public NamedTableId Resolve(ITableId tableId) => new("Reporting", ((ForReportingTableId)tableId).Table);
    }

    /// <summary>
    /// Gives the container a fixed assembly list for its convention registrations.
    /// </summary>
    private sealed class AssemblyList(params Assembly[] assemblies) : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies { get; } = assemblies;
    }
}
