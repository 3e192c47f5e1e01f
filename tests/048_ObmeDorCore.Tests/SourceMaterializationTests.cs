/*
 * Checks that RepositoryUpdatingDataSourceMaterializer, given an incremental-with-deletes plan,
 * delegates to an inner materializer and records the outcome in several repositories. The inner
 * materializer is strict, and its two setups share one MockSequence. The test therefore fails if
 * incremental loading and delete capture are called out of order or with other arguments. Each
 * repository comes from a factory that returns one Moq object. The process timestamp comes from
 * IHasProcessTimestamp, so the test can check that both recorded entries carry the same run time.
 */
using System;
using System.Threading;
using Moq;
using ObmeDor.Core.DomainModel;
using NodaTime;
using Serilog;
using Serilog.Core;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;
using Xunit;

namespace ObmeDor.Core.Tests;

public class SourceMaterializationTests
{
    [Fact]
    public void An_incremental_load_with_deletes_loads_then_captures_deletes_and_records_both()
    {
        // Setups registered InSequence with this sequence must be called in the order they are set
        // up.
        var order = new MockSequence();
        var stagingTableId = new LoaderFinalStagingTableId("Orders");
        var summary = new Mock<IStagingTableMaterializationSettingSummary>().Object;
        var definition = Mock.Of<ISourceTableMaterializationDefinition>(d => d.StagingTableId == stagingTableId && d.StagingTableSettingSummary == summary);
        var processTime = new ProcessTimeStamp(new WarehouseTimeStamp(Instant.FromUtc(2024, 5, 1, 8, 0)));
        var deletesFrom = WarehouseTimeStamp.FromDbDateTime(new DateTime(2024, 4, 30));
        var plan = new IncrementalWithDeletesSourceLoadPlan(new IncrementalTimestamp("2024-04-30"), deletesFrom, null, null);

        // Strict behaviour makes any call without a matching setup throw, so no other
        // materializing method may run.
        var inner = new Mock<IDataSourceMaterializer>(MockBehavior.Strict);
        // The incremental load must receive the plan's incremental timestamp and the same
        // definition object.
        inner.InSequence(order).Setup(m => m.MaterializeWithIncremental(It.IsAny<IPipeline<IFromDataSourceLoader>>(), definition, null, plan.IncrementalTimestamp, null,
            It.IsAny<IParameterResolver>(), It.IsAny<MaterializeSourceInfo>(), It.IsAny<IWarehouseCommandExecutor>(), It.IsAny<ModelProcessOptions>(),
            It.IsAny<IPipelineRetrySettings>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()));
        // Delete capture must receive the plan's deletes-from timestamp.
        inner.InSequence(order).Setup(m => m.MaterializeDeletes(It.IsAny<IPipeline<IFromDataSourceLoader>>(), definition, deletesFrom,
            It.IsAny<MaterializeSourceInfo>(), It.IsAny<IWarehouseCommandExecutor>(), It.IsAny<ModelProcessOptions>(),
            It.IsAny<IPipelineRetrySettings>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()));
        var previewTables = new Mock<IStagingPreviewTablesRepository>();
        var sourceLoads = new Mock<ISourceLoadRepository>();
        var stagingTable = new Mock<IDataSupplierPipelinePublishedStagingTableRepository>();

        var materializer = new RepositoryUpdatingDataSourceMaterializer(inner.Object,
            Mock.Of<IStagingPreviewTablesRepositoryFactory>(f => f.Create(It.IsAny<IWarehouseCommandExecutor>()) == previewTables.Object),
            Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == Mock.Of<IWarehouseCommandExecutor>()),
            Mock.Of<ISourceLoadRepositoryFactory>(f => f.CreateRepository(It.IsAny<IWarehouseCommandExecutor>()) == sourceLoads.Object),
            stagingTable.Object, Mock.Of<IHasProcessTimestamp>(t => t.Get() == processTime));

        // The test expects no skip reason for an incremental-with-deletes plan.
        var skipReason = materializer.Materialize(plan, Mock.Of<IPipeline<IFromDataSourceLoader>>(), definition, Mock.Of<IParameterResolver>(),
            new MaterializeSourceInfo(), Mock.Of<IPipelineRetrySettings>(), null, Logger.None, CancellationToken.None);

        Assert.Null(skipReason);
        // VerifyAll fails unless both sequenced setups were actually invoked.
        inner.VerifyAll();
        // The staging preview summary is cleared and then set again from the definition's summary.
        previewTables.Verify(r => r.ClearSummary(stagingTableId));
        previewTables.Verify(r => r.SetStagingTableMaterializationSettingSummary(stagingTableId, summary));
        // Both the incremental summary and the captured deletes are stamped with the same process
        // timestamp.
        sourceLoads.Verify(r => r.SetIncrementalMaterializationSummary(stagingTableId, summary, null, processTime));
        sourceLoads.Verify(r => r.SetDeletesCaptured(stagingTableId, processTime));
        // The plain materialization summary is never written on this incremental path.
        sourceLoads.Verify(r => r.SetMaterializationSummary(It.IsAny<ITableId>(), It.IsAny<IStagingTableMaterializationSettingSummary>(), It.IsAny<ProcessTimeStamp>()), Times.Never);
        stagingTable.Verify(r => r.UpdateStagingTableLastMigrationTime());
    }
}
