/*
 * Reads preview rows for a pipeline whose loader pulls from a data-source table. Rows are fetched
 * under a limit from the data source's preview settings and a filter that merges the preview
 * filter with the model's global date filter. The raw rows then pass through the initial stream
 * transform for the previewed columns and the loader's process transform, which gets the warehouse
 * timestamp.
 */
using Serilog;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataSourceTableLoaderPreviewDataProvider : IFromDataSourceTableLoaderPreviewDataProvider
    {
        private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
        private readonly IFromDataSourceTableLoaderStreamTransformFactory _streamTransformFactory;
        private readonly IDataSupplierParameterResolverFactory _parameterResolverFactory;
        private readonly IInvariantStringToSourceDataTypeConverter _invariantStringToSourceDataTypeConverter;
        private readonly IInClauseExpressionValueSplitter _inClauseExpressionValueSplitter;
        private readonly IParameterListValueProvider _parameterListValueProvider;
        private readonly IGlobalDateFilterProvider _globalDateFilterProvider;
        private readonly ISourceDataTypeConverter _sourceDataTypeConverter;
        private readonly IDataSourceDataFetcher _dataSourceDataFetcher;
        private readonly IReadOnlyModel _model;

        public FromDataSourceTableLoaderPreviewDataProvider(
            IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
            IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory,
            IDataSupplierParameterResolverFactory parameterResolverFactory,
            IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter,
            IInClauseExpressionValueSplitter inClauseExpressionValueSplitter,
            IParameterListValueProvider parameterListValueProvider,
            IGlobalDateFilterProvider globalDateFilterProvider,
            ISourceDataTypeConverter sourceDataTypeConverter,
            IDataSourceDataFetcher dataSourceDataFetcher,
            IReadOnlyModel model)
        {
            _initialStreamTransform = initialStreamTransform;
            _streamTransformFactory = streamTransformFactory;
            _parameterResolverFactory = parameterResolverFactory;
            _invariantStringToSourceDataTypeConverter = invariantStringToSourceDataTypeConverter;
            _inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
            _parameterListValueProvider = parameterListValueProvider;
            _globalDateFilterProvider = globalDateFilterProvider;
            _sourceDataTypeConverter = sourceDataTypeConverter;
            _dataSourceDataFetcher = dataSourceDataFetcher;
            _model = model;
        }

        /// <summary>
        /// Order matters: the raw rows are first shaped to the previewed columns, then the loader's
        /// transform runs over that stream.
        /// </summary>
        public IStreamDataTable ReadData(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IDataSupplier dataSupplier,
            ISourceTablePreviewDefinition previewDefinition,
            IPreviewContext previewContext,
            WarehouseTimeStamp warehouseTimeStamp,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var data = GetData(pipeline, dataSupplier, previewDefinition, previewContext.PreviewSize, logger, cancellationToken);

            var sourceStream = _initialStreamTransform.StreamProcess(previewDefinition.ColumnsToPreview, data);
            // The transform is built against the source schema from the preview definition, not
            // from the fetched rows.
            var transform = _streamTransformFactory.CreateStreamProcessTransform(pipeline.Loader, dataSupplier, previewDefinition.Schemas.SourceSchema, logger);

            return transform.StreamProcess(sourceStream, warehouseTimeStamp);
        }

        private IEnumerable<IDataRow> GetData(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IDataSupplier dataSupplier,
            ISourceTablePreviewDefinition previewDefinition,
            SourcePreviewSize previewSize,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // Limit depends on the requested preview size.
            var previewRowLimit = dataSupplier.DataSource.PreviewSettings.NumberOfRowsToUseFor(previewSize);

            // A zero limit or disabled data source yields an empty sequence before any parameter
            // resolution, filter conversion or fetch.
            if (previewRowLimit == 0 || !dataSupplier.DataSource.Enabled)
            {
                return [];
            }

            // Resolver covers the model, the loader and a virtual form of the supplier, and is
            // used to resolve parameters inside filter clauses.
            var logicalParameterResolver = _parameterResolverFactory.Create(_model, pipeline.Loader, dataSupplier.ToVirtualDataSupplier());
            var sourceFilter = ConvertSourceFilter(pipeline, previewDefinition, logicalParameterResolver);

            // The loader's settings overrides are applied to the data source, and only the
            // previewed columns are requested, converted through the source data type converter.
            return _dataSourceDataFetcher.FetchData(
                dataSupplier.DataSource,
                dataSupplier.SourceTable,
                pipeline.Loader.DataSourceSettingsOverrides,
                previewDefinition.ColumnsToPreview.ToRequestColumns(pipeline.Loader, _sourceDataTypeConverter),
                sourceFilter,
                previewRowLimit,
                logger,
                cancellationToken);
        }

        /// <summary>
        /// Both ClauseGroup types are imported, so each is named by full namespace: the loader-side
        /// groups are combined, then converted into the data-source form.
        /// </summary>
        private ObmeDor.DataSource.Filter.ClauseGroup<IClause> ConvertSourceFilter(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            ISourceTablePreviewDefinition previewDefinition,
            IParameterResolver parameterResolver) =>
            FilterConverter(previewDefinition, parameterResolver)
                .Convert(
                    ObmeDor.Core.DomainModel.Pipelines.Filter.ClauseGroup.CombineLoaderClauseGroups(
                        previewDefinition.Filter,
                        _globalDateFilterProvider.GetGlobalFilter(
                            _model, pipeline)));

        /// <summary>
        /// A new converter per call, tied to this preview's resolver and source table schema.
        /// </summary>
        private LoaderToSourceFilterConverter FilterConverter(ISourceTablePreviewDefinition previewDefinition, IParameterResolver parameterResolver) =>
            new LoaderToSourceFilterConverter(parameterResolver, previewDefinition.Schemas.SourceTableSchema, _invariantStringToSourceDataTypeConverter, _inClauseExpressionValueSplitter, _parameterListValueProvider);
    }
}
