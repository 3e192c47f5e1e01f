using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Source;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Preview of the staging table a query loader fills (written from FromDataSourceQueryLoaderPreviewPopulator's needs
/// and its table-loader sibling DataSupplierSourceTablePreviewDefinition; no file was in the tree). The query is the
/// one source, so the loader's own source schema, selected columns and filter are previewed; the table ids come from
/// the preview context's pipeline name, as the data-entry preview's do. Every property is computed on each read.
/// </summary>
internal class FromDataSourceQueryLoaderSourceTablePreviewDefinition : ISourceTablePreviewDefinition
{
    private readonly IPipeline<IFromDataSourceQueryLoader> _pipeline;
    private readonly IPreviewContext _previewContext;
    private readonly IFromDataSourceQueryLoaderStreamTransformFactory _streamTransformFactory;
    private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
    private readonly IFromDataSourceQuerySettingSummaryProvider _settingSummaryProvider;

    public FromDataSourceQueryLoaderSourceTablePreviewDefinition(IPipeline<IFromDataSourceQueryLoader> pipeline,
        IPreviewContext previewContext, IFromDataSourceQueryLoaderStreamTransformFactory streamTransformFactory,
        IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
        IFromDataSourceQuerySettingSummaryProvider settingSummaryProvider)
    {
        _pipeline = pipeline;
        _previewContext = previewContext;
        _streamTransformFactory = streamTransformFactory;
        _initialStreamTransform = initialStreamTransform;
        _settingSummaryProvider = settingSummaryProvider;
    }

    public IStagingTableMaterializationSettingSummary StagingTableSettingSummary =>
        _settingSummaryProvider.SummarizeLoaderSettings(_pipeline, CancellationToken.None);

    public ISourceMaterializedTableId StagingTableId => new LoaderFinalStagingTableId((string)_previewContext.PipelineName);

    public ISourceMaterializedPreviewTableId SourcePreviewTableId => new SourcePreviewTableId((string)_previewContext.PipelineName);

    public IPipelineTableSchema PreviewSchema =>
        SourceTablePreviewSchemaHelper.CreatePreviewSchema(ColumnsToPreview, Schemas, _pipeline.Loader.SourceTableSchema);

    public IReadOnlyList<SourceSchemaColumn> ColumnsToPreview => _pipeline.Loader.SelectedColumns;

    public ISourceTableMaterializationSchemas Schemas => new SourceTableMaterializationSchemas(_pipeline.Loader.SourceTableSchema,
        _pipeline.Loader.StagingSchema, _pipeline.Loader, _initialStreamTransform,
        _streamTransformFactory.CreateStreamSchemaTransform(_pipeline.Loader));

    public IMutableClauseGroup<LoaderClause> Filter => _pipeline.Loader.FilterSettings.RootClauseGroup;
}
