/*
 * Builds the modeller container with mocks for the data suppliers, the source data fetcher and the
 * load plan resolver. It then asks the materialize jobs factory for one pipeline's jobs and runs
 * each. The mocked resolver makes each job read its definition's data, which reaches the fetcher
 * and records the source table asked for, then returns a skip plan, so nothing is written. The
 * test then matches jobs to suppliers, and the tables read to companies, in order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Filter;
using ObmeDor.DataSource.Schema;
using Pelvazo.DataSource.Api.Common.Schema;
using Serilog;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// Materializing a table loader's source, as the container's jobs factory plans it for a process run: one job a
/// data supplier (here one virtual table in two companies), each reading its own company's source table when it runs
/// (the load plan resolver and the data source host stand in).
/// </summary>
public class MaterializeLoaderSourceJobsTests
{
    [Fact]
    public void A_table_loader_gets_one_job_per_data_supplier_each_reading_its_own_source_table()
    {
        // One data source serves both suppliers. The fetcher and resolver setups match on this
        // same instance.
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.Name == "ERP");
        var virtualTable = new VirtualTableId("dbo", "Customer");
        var virtualSupplier = new VirtualDataSupplier(dataSource, virtualTable);
        // Both concrete suppliers map to the same virtual table but to different source schemas,
        // CompanyA and CompanyB, which is what the final assert tells apart.
        var suppliers = new IDataSupplier[]
        {
            new DataSupplier(dataSource, new SourceTableId("CompanyA", "Customer"), virtualTable),
            new DataSupplier(dataSource, new SourceTableId("CompanyB", "Customer"), virtualTable),
        };
        var asked = new List<SourceTableId>();
        var fetcher = new Mock<IDataSourceDataFetcher>();
        // Every argument matches anything except the int?, which must be null for the setup to
        // apply. Each requested table is appended to asked, so the order of reads is kept.
        fetcher.Setup(f => f.FetchData(dataSource, It.IsAny<SourceTableId>(), It.IsAny<IDataSourceSettingOverrides>(),
                It.IsAny<IReadOnlyList<IRowRequestColumn>>(), It.IsAny<ClauseGroup<IClause>>(), null, It.IsAny<ILogger>(), It.IsAny<CancellationToken>()))
            .Callback<IConfiguredDataSource, SourceTableId, IDataSourceSettingOverrides, IReadOnlyList<IRowRequestColumn>, ClauseGroup<IClause>, int?, ILogger, CancellationToken>(
                (_, table, _, _, _, _, _, _) => asked.Add(table))
            .Returns(new IDataRow[0]);
        var resolver = new Mock<ISourceLoadPlanResolver>(); // reads the supplier's rows, then skips the load
        resolver.Setup(r => r.ResolveSourceLoadPlan(It.IsAny<DerivedSourceLoadSettings>(), It.IsAny<ISourceTableMaterializationDefinition>(),
                It.IsAny<IPipeline<IFromDataSourceLoader>>(), dataSource, It.IsAny<ProcessOptions>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()))
            .Returns<DerivedSourceLoadSettings, ISourceTableMaterializationDefinition, IPipeline<IFromDataSourceLoader>, IConfiguredDataSource, ProcessOptions, ILogger, CancellationToken>(
                (_, definition, _, _, _, _, token) =>
                {
                    // ToList enumerates the rows. If the data is produced lazily, nothing reaches
                    // the fetcher until this point, and asked would otherwise stay empty.
                    definition.GetData(new IRowRequestColumn[0], null, Serilog.Core.Logger.None, token).ToList();
                    // A skip plan for already-materialized data ends the job without a load.
                    return Task.FromResult<ISourceMaterializationPlan>(new SkipSourceMaterializationPlan(DataSourceMigrationSkipReason.AlreadyMaterialized));
                });
        // With DefaultValue.Mock, members that have no setup return mocks instead of null. This
        // lets the nested DataSupplierSourceTablesSchemas setup below work, along with any other
        // loader member the factory reads.
        var loader = new Mock<IFromDataSourceTableLoader> { DefaultValue = DefaultValue.Mock };
        // The schema is found by data source and virtual table. Its column list is empty, matching
        // the empty column request made by the resolver.
        loader.Setup(l => l.DataSupplierSourceTablesSchemas.GetSchema(dataSource, virtualTable))
            .Returns(new DataSupplierSourceTableSchema(virtualSupplier, new SourceSchema(new SourceSchemaColumn[0])));
        loader.Setup(l => l.SourceLoadType).Returns(SourceLoadType.FullRefresh);
        loader.Setup(l => l.AutoLoadSettings).Returns(ObmeDor.Core.IncrementalLoad.Auto.AutoLoadSettings.Default);
        var pipeline = Mock.Of<IPipeline>(p => p.Loader == loader.Object && p.Name == new PipelineName(new LocalizableString("Customer"), new DatabaseName("Customer"), false));

        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>(m => m.ModelProcessOptions == ModelProcessOptions.Default));
        var executor = Mock.Of<IWarehouseCommandExecutor>(); // 068's ModelModule: the model's warehouse connection
        builder.RegisterInstance(executor);
        builder.RegisterInstance(Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == executor));
        builder.RegisterInstance(Mock.Of<IHasProcessTimestamp>());
        // The loader yields one virtual supplier, which the suppliers provider below expands into
        // the two company suppliers.
        builder.RegisterInstance(Mock.Of<IVirtualDataSuppliersProvider>(p => p.GetVirtualDataSuppliers(loader.Object) == new IVirtualDataSupplier[] { virtualSupplier }));
        builder.RegisterInstance(Mock.Of<IDataSuppliersProvider>(p => p.GetAllDataSuppliers(virtualSupplier, It.IsAny<CancellationToken>()) == suppliers));
        builder.RegisterInstance(fetcher.Object); // 068's data-source host
        builder.RegisterInstance(Mock.Of<IDataSourceDeletesFetcher>());
        builder.RegisterInstance(Mock.Of<ITestDataSourceDeletes>());
        builder.RegisterInstance(resolver.Object);
        builder.RegisterInstance(Mock.Of<IDataSourceQueryExecutor>());
        var processOptions = new ProcessOptions(false, true, false, false, false, true, true, false, false, false, ProcessDataLoadType.Default, 4, 4,
            [], true, [], true, [], true, [], true, false, false); // the run's options, registered in its scope
        builder.RegisterInstance(processOptions);
        var container = builder.Build();

        // ToList creates every job before any of them runs.
        var jobs = container.Resolve<IMaterializeLoaderSourceJobsFactory>()
            .CreateMaterializeJobs(pipeline, ModelProcessOptions.Default, processOptions, CancellationToken.None).ToList();
        foreach (var job in jobs)
        {
            // Jobs run one at a time in creation order, so asked follows that order.
            job.RunAsync(Serilog.Core.Logger.None, CancellationToken.None).Wait();
        }

        // There is exactly one job per concrete supplier, in the suppliers' order.
        Assert.Equal(suppliers, jobs.Cast<IMaterializeFromDataSourceTableLoaderSourceJob>().Select(j => j.DataSupplier));
        Assert.Equal(new[] { "CompanyA", "CompanyB" }, asked.Select(t => t.Schema));
    }
}
