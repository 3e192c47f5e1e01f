/*
 * Builds a finalize-preview job from the container for a mocked pipeline whose derived
 * materialization mode is Table, runs it, and checks on a mocked command executor which warehouse
 * call the job makes. Only the preview settings provider is registered on top of the container.
 * The warehouse operation context, preview context, state lookup, timestamp and reporting provider
 * are passed straight to the factory as mocks, and the context hands the job the executor.
 */
using System.Threading;
using Moq;
using GarmeFen.Core.Localization;
using NodaTime;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Serilog;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// Finalizing the preview of a pipeline whose steps changed, through the container's finalize job factory (the
/// warehouse, the preview context and the preview settings stand in).
/// </summary>
public class FinalizeChangedPreviewJobTests
{
    [Fact]
    public void A_table_pipelines_changed_preview_is_materialized_into_a_table()
    {
        var name = new PipelineName(new LocalizableString("Sales"), new DatabaseName("Sales"), false);
        // Name and DerivedPipelineName are the same instance and the schema has no columns, so the
        // test is about which executor call is made, not about the columns.
        var pipeline = Mock.Of<IPipeline>(p => p.GetDerivedMaterializationMode() == WarehouseMaterializationMode.Table &&
            p.Name == name && p.DerivedPipelineName == name && p.Schema == Mock.Of<IPipelineTableSchema>(s => s.Columns == new IColumn[0]));
        var executor = new Mock<IWarehouseCommandExecutor>();
        var context = Mock.Of<IPreviewContext>(c => c.PreviewSize == SourcePreviewSize.Regular && c.LastCreatedTableId == new ForReportingTableId("Sales_Step1"));
        var timestamp = Mock.Of<IHasPreviewTimeStamp>(t => t.Get() == new PreviewTimeStamp(new WarehouseTimeStamp(Instant.FromUtc(2024, 1, 1, 0, 0))));

        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<IPreviewSettingsProvider>(p => p.Pipeline == new PreviewSettings(1000)));
        var job = builder.Build().Resolve<IFinalizePreviewJobFactory>().CreateFinalizePreviewJob(pipeline,
            Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == executor.Object), context,
            Mock.Of<IWarehousePreviewStateLookup>(l => l.IsPreviewStale(pipeline, It.IsAny<CancellationToken>()) == true),
            timestamp, Mock.Of<IOptimizeForWarehouseReportingProvider>(), false, CancellationToken.None);
        // Wait blocks until the job ends, so the verifications below see every call it made; an
        // exception inside the job surfaces from Wait as an AggregateException.
        job.RunAsync(Serilog.Core.Logger.None, CancellationToken.None).Wait();

        // Exactly one MaterializeTable call and no CreateViewForPreview call, whatever the
        // arguments.
        executor.Verify(e => e.MaterializeTable(It.IsAny<ITableId>(), It.IsAny<QSelect>(), It.IsAny<WarehouseTableSchema>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()), Times.Once);
        executor.Verify(e => e.CreateViewForPreview(It.IsAny<IPreviewTableId>(), It.IsAny<IQuerySql>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()), Times.Never);
    }
}
