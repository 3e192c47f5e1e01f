/*
 * Checks how FromDataSourceQueryLoaderPreviewPopulator prepares a preview for a query loader. The
 * populator resolves the loader's data source and asks the preview-operations factory for
 * operations bound to the pipeline, the context and the warehouse's command executor. It passes
 * these to the preview preparer together with the data source's preview settings and the loader's
 * table lock. The mocked preparer captures those options and reports the preview table with 50
 * rows. The context is then expected to be marked as a sample and given the table as a view.
 */
using System.Threading;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Xunit;

namespace ObmeDor.Core.Tests;

public class QueryLoaderPreviewTests
{
    [Fact]
    public void A_query_loader_preview_is_prepared_with_the_data_sources_settings_and_its_table_added_as_a_sample_at_the_row_limit()
    {
        // The data source's preview settings set a 50-row limit.
        var dataSource = Mock.Of<IConfiguredDataSource>(d => d.PreviewSettings == new PreviewSettings(50));
        var loader = Mock.Of<IFromDataSourceQueryLoader>(l =>
            l.DataSource == Mock.Of<IDataSourceReference>(r => r.Resolve() == dataSource && r.Id == DomainObjectId.New())
            && l.PreviewTableLock == new object() && l.StagingSchema == new PipelineTableSchema());
        var pipeline = Mock.Of<IPipeline<IFromDataSourceQueryLoader>>(p => p.Loader == loader);
        // With DefaultValue.Mock, members that are not set up return mocks rather than null.
        var context = new Mock<IPreviewContext> { DefaultValue = DefaultValue.Mock };
        context.Setup(c => c.PreviewSize).Returns(SourcePreviewSize.Regular);
        var executor = Mock.Of<IWarehouseCommandExecutor>();
        var operations = Mock.Of<IPreviewMaterializerOperations>();
        var previewTable = new SourcePreviewTableId("Orders");
        PreparePreviewOptions options = null;
        var preparer = new Mock<IPreviewPreparer>();
        preparer.Setup(p => p.PreparePreview(It.IsAny<IStagingTablePreviewDefinition>(), context.Object, It.IsAny<IWarehouseOperationContext>(),
                It.IsAny<PreparePreviewOptions>(), It.IsAny<CancellationToken>()))
            .Callback<IStagingTablePreviewDefinition, IPreviewContext, IWarehouseOperationContext, PreparePreviewOptions, CancellationToken>((_, _, _, o, _) => options = o)
            .Returns((previewTable, 50L, false));
        var populator = new FromDataSourceQueryLoaderPreviewPopulator(preparer.Object,
            Mock.Of<IDataSourceQueryPreviewOperations>(o => o.Create(pipeline, It.IsAny<ISourceTablePreviewDefinition>(), context.Object, executor) == operations),
            Mock.Of<IFromDataSourceQueryLoaderStreamTransformFactory>(), Mock.Of<IFromDataSourceLoaderInitialStreamTransform>(),
            Mock.Of<IFromDataSourceQuerySettingSummaryProvider>(), Mock.Of<IWarehouseSchemaBuilder>(b => b.BuildForStagingPreview(It.IsAny<System.Collections.Generic.IReadOnlyList<IColumn>>()) == new WarehouseTableSchema(new WarehouseTableColumn[0])),
            Mock.Of<IStagingTablePreviewSummaryComparer>(), new TableRepositoryFactory(new Mock<IPublishedStagingTablesRepositoryFactory> { DefaultValue = DefaultValue.Mock }.Object));

        populator.Populate(pipeline, true, context.Object, Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == executor), CancellationToken.None);

        // Identity checks show that the populator forwards the created operations and the data
        // source's settings unchanged.
        Assert.Same(operations, options.MaterializerOperations);
        Assert.Equal(50, options.PreviewSettings.NumberOfRows);
        Assert.Same(loader.PreviewTableLock, options.PreviewTableLock);
        context.Verify(c => c.MarkAsSample());
        context.Verify(c => c.AddView(previewTable));
    }
}
