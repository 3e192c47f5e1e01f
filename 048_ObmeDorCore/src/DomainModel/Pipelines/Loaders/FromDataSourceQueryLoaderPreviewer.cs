/*
 * Previews a pipeline whose loader runs a query against a data source. Preview takes rows from
 * GetData and builds a table whose columns come from the loader's stored source table schema, not
 * from the rows. GetData resolves the data source, decides the row limit, and builds a source
 * filter from the loader's clauses and the global date filter. It then hands execution to the
 * loader query executor along with the pipeline's parameters. The call is synchronous, and any
 * deferral of the row fetch is up to the executor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelvazo.DataSource.Api.Metadata;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataSourceQueryLoaderPreviewer : IFromDataSourceQueryLoaderPreviewer
{
    private readonly IDataSourceParameterResolverFactory parameterResolverFactory;
    private readonly ILoaderQueryExecutor loaderQueryExecutor;
    private readonly IPipelineParametersProvider pipelineParametersProvider;
    private readonly IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter;
    private readonly IInClauseExpressionValueSplitter inClauseExpressionValueSplitter;
    private readonly IParameterListValueProvider parameterListValueProvider;
    private readonly IGlobalDateFilterProvider globalDateFilterProvider;
    private readonly IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory;
    private readonly IReadOnlyModel model;

    public FromDataSourceQueryLoaderPreviewer(IDataSourceParameterResolverFactory parameterResolverFactory,
        ILoaderQueryExecutor loaderQueryExecutor, IPipelineParametersProvider pipelineParametersProvider,
        IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter, 
        IInClauseExpressionValueSplitter inClauseExpressionValueSplitter, IParameterListValueProvider parameterListValueProvider, 
        IGlobalDateFilterProvider globalDateFilterProvider, IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory, 
        IReadOnlyModel model)
    {
        this.parameterResolverFactory = parameterResolverFactory;
        this.loaderQueryExecutor = loaderQueryExecutor;
        this.pipelineParametersProvider = pipelineParametersProvider;
        this.invariantStringToSourceDataTypeConverter = invariantStringToSourceDataTypeConverter;
        this.inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
        this.parameterListValueProvider = parameterListValueProvider;
        this.globalDateFilterProvider = globalDateFilterProvider;
        this.dataTableWithSourceColumnsFactory = dataTableWithSourceColumnsFactory;
        this.model = model;
    }
    
    public DataTableWithSourceColumns Preview(IPipeline<IFromDataSourceQueryLoader> pipeline, SourcePreviewSize previewSize,
        CancellationToken cancellationToken)
    {
        var data = GetData(pipeline, previewSize, cancellationToken);
            
        // Columns come from the loader, so a preview with no rows still has the expected columns.
        return dataTableWithSourceColumnsFactory.Create(pipeline.Loader.SourceTableSchema.Columns, data);
    }

    private IEnumerable<IDataRow> GetData(IPipeline<IFromDataSourceQueryLoader> pipeline, SourcePreviewSize previewSize,
        CancellationToken cancellationToken)
    {
        var dataSource = pipeline.Loader.DataSource.Resolve();
        var rowCount = dataSource.PreviewSettings.NumberOfRowsToUseFor(previewSize);

        // Returns early for a zero row limit or a disabled data source, before any parameter
        // resolver or filter is built or any query is sent.
        if (rowCount == 0 || !dataSource.Enabled) return Array.Empty<IDataRow>();

        // The parameter resolver is created for this data source on every call and is used only by
        // the filter converter.
        var filter = ConvertSourceFilter(pipeline, parameterResolverFactory.Create(dataSource));

        return loaderQueryExecutor.GetData(pipeline.Loader, filter, rowCount, pipelineParametersProvider.ParametersFor(pipeline),
            Serilog.Log.Logger, cancellationToken);
    }

    /// <summary>
    /// Merges the loader's own root clause group with the global date filter that the model gives
    /// for this pipeline. It then converts the merged group into the data source filter form.
    /// </summary>
    private ObmeDor.DataSource.Filter.ClauseGroup<IClause> ConvertSourceFilter(IPipeline<IFromDataSourceQueryLoader> pipeline,
        IParameterResolver parameterResolver) => 
        FilterConverter(parameterResolver, pipeline.Loader)
            .Convert(ClauseGroup.CombineLoaderClauseGroups(pipeline.Loader.FilterSettings.RootClauseGroup,
                globalDateFilterProvider.GetGlobalFilter(model, pipeline)));

    /// <summary>
    /// Builds a new converter on each call, bound to the loader's source table schema. The
    /// converter uses that schema alongside the type converter, the IN-clause splitter and the
    /// parameter list provider.
    /// </summary>
    private LoaderToSourceFilterConverter FilterConverter(IParameterResolver parameterResolver, 
        IFromDataSourceQueryLoader loader) =>
        new(parameterResolver, loader.SourceTableSchema, invariantStringToSourceDataTypeConverter,
            inClauseExpressionValueSplitter, parameterListValueProvider);
}
