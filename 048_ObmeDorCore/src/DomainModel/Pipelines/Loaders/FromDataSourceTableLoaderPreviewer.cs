/*
 * Previews a data source table loader's pipeline against one chosen virtual table, which need not
 * be the loader's primary one. Preview returns an empty table when the data source is disabled.
 * Otherwise it builds a source filter and defers to the virtual table previewer, which decides the
 * row limit and fetches the schema and rows. The filter combines the loader's own clauses with the
 * global date filter. It is converted against the schema that the loader keeps for that data
 * source and table.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataSourceTableLoaderPreviewer : IFromDataSourceTableLoaderPreviewer
{
    private readonly IDataSupplierParameterResolverFactory parameterResolverFactory;
    private readonly IDataSourceVirtualTablePreviewer dataSourceVirtualTablePreviewer;
    private readonly IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter;
    private readonly IInClauseExpressionValueSplitter inClauseExpressionValueSplitter;
    private readonly IParameterListValueProvider parameterListValueProvider;
    private readonly IGlobalDateFilterProvider globalDateFilterProvider;
    private readonly IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory;
    private readonly IReadOnlyModel model;
    
    public FromDataSourceTableLoaderPreviewer(IDataSupplierParameterResolverFactory parameterResolverFactory, 
        IDataSourceVirtualTablePreviewer dataSourceVirtualTablePreviewer, 
        IInvariantStringToSourceDataTypeConverter invariantStringToSourceDataTypeConverter, 
        IInClauseExpressionValueSplitter inClauseExpressionValueSplitter, IParameterListValueProvider parameterListValueProvider,
        IGlobalDateFilterProvider globalDateFilterProvider, IDataTableWithSourceColumnsFactory dataTableWithSourceColumnsFactory,
        IReadOnlyModel model)
    {
        this.parameterResolverFactory = parameterResolverFactory;
        this.dataSourceVirtualTablePreviewer = dataSourceVirtualTablePreviewer;
        this.invariantStringToSourceDataTypeConverter = invariantStringToSourceDataTypeConverter;
        this.inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
        this.parameterListValueProvider = parameterListValueProvider;
        this.globalDateFilterProvider = globalDateFilterProvider;
        this.dataTableWithSourceColumnsFactory = dataTableWithSourceColumnsFactory;
        this.model = model;
    }

    public async Task<DataTableWithSourceColumns> Preview(SourcePreviewSize previewSize,
        IPipeline<IFromDataSourceTableLoader> pipeline, IDataSourceReference dataSourceReference,
        VirtualTableId tableId, CancellationToken cancellationToken)
    {
        var loader = pipeline.Loader;
        
        var dataSource = dataSourceReference.Resolve();
        if (!dataSource.Enabled)
        {
            // With a disabled source, no rows are read and the columns come from the loader's
            // selected columns. The enabled path instead takes them from the schema fetched by the
            // virtual table previewer.
            return dataTableWithSourceColumnsFactory.Create(loader.SelectedColumns, new List<IDataRow>());
        }

        var filter = ConvertSourceFilter(pipeline, dataSource, tableId);
            
        // The loader's data source setting overrides are passed through, so the schema fetch and
        // the data fetch use the same settings.
        return await dataSourceVirtualTablePreviewer.Preview(dataSource, tableId, filter, previewSize,
                loader.DataSourceSettingsOverrides, cancellationToken)
            .ConfigureAwait(continueOnCapturedContext: false);
    }

    private ObmeDor.DataSource.Filter.ClauseGroup<IClause> ConvertSourceFilter(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource,
        VirtualTableId tableId) 
    {
        var loader = pipeline.Loader;
        // The resolver is built from the model, the loader and a virtual supplier that pairs this
        // data source with tableId.
        var parameterResolver = parameterResolverFactory.Create(model, loader,
                new VirtualDataSupplier(dataSource, tableId));
        // Looks up the stored schema for this exact data source and table, so the filter is
        // converted against the columns of the table being previewed.
        var schema = loader.DataSupplierSourceTablesSchemas.GetSchema(dataSource, tableId).SourceTableSchema;
        return FilterConverter(parameterResolver, schema)
            .Convert(ClauseGroup.CombineLoaderClauseGroups(loader.FilterSettings.RootClauseGroup,
                globalDateFilterProvider.GetGlobalFilter(model, pipeline)));
    }

    /// <summary>
    /// Uses the same converter setup as the query loader previewer, but bound to the per-table
    /// schema passed in.
    /// </summary>
    private LoaderToSourceFilterConverter FilterConverter(IParameterResolver parameterResolver, ISourceSchema schema) =>
        new(parameterResolver, schema, invariantStringToSourceDataTypeConverter, inClauseExpressionValueSplitter,
            parameterListValueProvider);
}
