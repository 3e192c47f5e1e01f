using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.DomainModel;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.Models.Preview;

/// <summary>
/// Previews the loader of the pipeline in scope (or one table of a data source) on sample-sized source data and
/// cuts it to the row limit; failures pass through to the error-catching generator around it.
/// </summary>
public class UnsafeLoaderPreviewGenerator : IUnsafeLoaderPreviewGenerator
{
    private readonly IDependencyUpdatingLoaderSourcePreviewer loaderSourcePreviewer;
    private readonly ISampledPreviewResultViewModelFactory viewModelFactory;
    private readonly IDataRowColumnNameIdProvider dataRowColumnNameIdProvider;
    private readonly IPipeline pipeline;

    public UnsafeLoaderPreviewGenerator(
        IDependencyUpdatingLoaderSourcePreviewer loaderSourcePreviewer,
        ISampledPreviewResultViewModelFactory viewModelFactory,
        IDataRowColumnNameIdProvider dataRowColumnNameIdProvider,
        IPipeline pipeline)
    {
        this.loaderSourcePreviewer = loaderSourcePreviewer;
        this.viewModelFactory = viewModelFactory;
        this.dataRowColumnNameIdProvider = dataRowColumnNameIdProvider;
        this.pipeline = pipeline;
    }

    public async Task<IPreviewResultViewModel> Preview(int rowLimit, bool useProcessedDataIfAvailable, CancellationToken cancellationToken)
    {
        var sampledTable = await loaderSourcePreviewer.Preview(SourcePreviewSize.Regular, useProcessedDataIfAvailable, cancellationToken).ConfigureAwait(false);

        // The loader's columns get the ids of its staging schema.
        var columnIdProvider = new PipelineSchemaColumnIdProvider(pipeline.Loader.StagingSchema, new Dictionary<string, ColumnId>());
        return viewModelFactory.CreatePreviewResultViewModel(columnIdProvider, sampledTable, rowLimit);
    }

    public async Task<IPreviewResultViewModel> PreviewSpecificTable(IDataSourceReference dataSource, VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken)
    {
        var sampledTable = await loaderSourcePreviewer.PreviewSpecificTable(SourcePreviewSize.Regular, dataSource, tableId, cancellationToken).ConfigureAwait(false);
        return viewModelFactory.CreatePreviewResultViewModel(dataRowColumnNameIdProvider, sampledTable, rowLimit);
    }
}
