/*
 * Builds a preview table for a query-based loader by fetching a limited number of rows from the
 * loader's data source and running them through the loader's transforms. GetData resolves the data
 * source and asks its preview settings how many rows to use for the requested preview size. It
 * then combines the preview filter with the global date filter, converts the result into a
 * source-side clause group and hands it to the query executor along with the pipeline's
 * parameters. ReadData passes the returned rows first through an initial transform limited to the
 * preview columns, then through a loader-specific step transform. When the row count is zero or
 * the source is disabled, no filter is built and no query runs; the transforms then receive an
 * empty sequence.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataSourceQueryLoaderPreviewDataProvider : IFromDataSourceQueryLoaderPreviewDataProvider
{
    private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
    private readonly IFromDataSourceQueryLoaderStreamTransformFactory _streamTransformFactory;
    private readonly IDataSourceParameterResolverFactory _parameterResolverFactory;
    private readonly IGlobalDateFilterProvider _globalDateFilterProvider;
    private readonly IInvariantStringToSourceDataTypeConverter _invariantStringToSourceDataTypeConverter;
    private readonly IInClauseExpressionValueSplitter _inClauseExpressionValueSplitter;
    private readonly IParameterListValueProvider _parameterListValueProvider;
    private readonly IPipelineParametersProvider _pipelineParameterProvider;
    private readonly ILoaderQueryExecutor _loaderQueryExecutor;
    private readonly IReadOnlyModel _model;

    public FromDataSourceQueryLoaderPreviewDataProvider(
        IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
        IFromDataSourceQueryLoaderStreamTransformFactory streamTransformFactory,
        IDataSourceParameterResolverFactory parameterResolverFactory,
        IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter,
        IInClauseExpressionValueSplitter inClauseExpressionValueSplitter,
        IParameterListValueProvider parameterListValueProvider,
        IGlobalDateFilterProvider globalDateFilterProvider,
        IPipelineParametersProvider pipelineParameterProvider,
        ILoaderQueryExecutor loaderQueryExecutor,
        IReadOnlyModel model)
    {
        _initialStreamTransform = initialStreamTransform;
        _streamTransformFactory = streamTransformFactory;
        _parameterResolverFactory = parameterResolverFactory;
        _invariantStringToSourceDataTypeConverter = invariantStringToSourceDataTypeConverter;
        _inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
        _parameterListValueProvider = parameterListValueProvider;
        _globalDateFilterProvider = globalDateFilterProvider;
        _pipelineParameterProvider = pipelineParameterProvider;
        _loaderQueryExecutor = loaderQueryExecutor;
        _model = model;
    }

    /// <summary>
    /// Steps run in a fixed order: fetch rows, keep the preview columns, then apply the loader's
    /// step transform. The step transform expects rows already shaped by the initial transform. Of
    /// the preview context, only the preview size is used.
    /// </summary>
    public IStreamDataTable ReadData(IPipeline<IFromDataSourceQueryLoader> pipeline,
        ISourceTablePreviewDefinition previewDefinition, IPreviewContext previewContext,
        WarehouseTimeStamp warehouseTimeStamp, ILogger logger, CancellationToken cancellationToken)
    {
        var dataSource = GetData(pipeline, previewDefinition, previewContext.PreviewSize, logger, cancellationToken);
        var initialTransformedRows = _initialStreamTransform.StreamProcess(previewDefinition.ColumnsToPreview,
            dataSource);

        // A new step transform is built on every call from the loader and the preview definition's
        // source schema. Schema changes made between previews are therefore picked up without any
        // caching.
        var stepTransform = _streamTransformFactory.CreateStreamProcessTransform(pipeline.Loader,
            previewDefinition.Schemas.SourceSchema, logger);

        // The warehouse timestamp reaches only the step transform; neither the initial transform
        // nor the query uses it.
        var transformedTable = stepTransform.StreamProcess(initialTransformedRows, warehouseTimeStamp);
        return transformedTable;
    }

    private IEnumerable<IDataRow> GetData(IPipeline<IFromDataSourceQueryLoader> pipeline,
        ISourceTablePreviewDefinition previewDefinition, SourcePreviewSize previewSize, ILogger logger,
        CancellationToken cancellationToken)
    {
        var dataSource = pipeline.Loader.DataSource.Resolve();
        // The row count depends on both the data source's own preview settings and the requested
        // size, so the same size can yield different counts on different sources.
        var queryRowCount = dataSource.PreviewSettings.NumberOfRowsToUseFor(previewSize);
        // This short-circuits before the parameter resolver, the filter converter and the executor
        // are created. Either a zero row count or a disabled source gives an empty preview instead
        // of a query.
        if (queryRowCount == 0 || !dataSource.Enabled)
        {
            return [];
        }

        // The parameter resolver is created from the resolved data source, so parameter references
        // inside the filter resolve against that specific source.
        var sourceFilter = ConvertSourceFilter(pipeline, previewDefinition,
            _parameterResolverFactory.Create(dataSource));

        // queryRowCount is the value computed above and is always non-zero here; the pipeline's
        // parameters are looked up per call.
        var data = _loaderQueryExecutor.GetData(pipeline.Loader, sourceFilter,
            queryRowCount, _pipelineParameterProvider.ParametersFor(pipeline), logger, cancellationToken);

        return data;
    }

    private ObmeDor.DataSource.Filter.ClauseGroup<IClause> ConvertSourceFilter(IPipeline<IFromDataSourceQueryLoader> pipeline,
        ISourceTablePreviewDefinition previewDefinition, IParameterResolver parameterResolver)
    {
        var filterConverter = FilterConverter(previewDefinition, parameterResolver);

        // The preview filter and the global date filter for this model and pipeline are merged
        // into a single loader clause group. The merge happens before conversion, so the converter
        // sees one combined tree.
        var loaderFilter = ClauseGroup.CombineLoaderClauseGroups(
        [
            previewDefinition.Filter,
            _globalDateFilterProvider.GetGlobalFilter(_model, pipeline)
        ]);

        var converted = filterConverter.Convert(loaderFilter);
        return converted;
    }

    /// <summary>
    /// The converter is bound to the source table schema, while the step transform in ReadData uses
    /// the source schema. A new converter is built for each conversion.
    /// </summary>
    private LoaderToSourceFilterConverter FilterConverter(ISourceTablePreviewDefinition previewDefinition,
        IParameterResolver parameterResolver)
    {
        return new LoaderToSourceFilterConverter(
            parameterResolver,
            previewDefinition.Schemas.SourceTableSchema,
            _invariantStringToSourceDataTypeConverter,
            _inClauseExpressionValueSplitter,
            _parameterListValueProvider);
    }
}
