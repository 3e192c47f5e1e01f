/*
 * Exposes the preview-related views of one data supplier's table within a table-loader pipeline:
 * the preview schema, the staging and preview table ids, the filter, the materialization settings
 * summary and the materialization schemas. Every member is an expression-bodied property, so each
 * read recomputes its value from the pipeline's current loader and the injected providers. Nothing
 * is cached, so repeated reads repeat the schema lookups and construct new objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Source;
using ObmeDor.CubeModel;
using ObmeDor.DataSource;
using ObmeDor.SerializationModel;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

internal class DataSupplierSourceTablePreviewDefinition : ISourceTablePreviewDefinition
{
    public DataSupplierSourceTablePreviewDefinition(
        IReadOnlyModel model,
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IDataSupplier dataSupplier,
        IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory,
        IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
        IDataSupplierPreviewTableIdProvider dataSupplierPreviewTableIdProvider,
        IDataSupplierParameterResolverFactory parameterResolverFactory,
        IDataSupplierStagingTableIdProvider dataSupplierStagingTableIdProvider,
        IDataSupplierMaterializationSettingSummaryProvider settingSummaryProvider)
    {
        this.model = model;
        this.pipeline = pipeline;
        this.dataSupplier = dataSupplier;
        this.streamTransformFactory = streamTransformFactory;
        this.initialStreamTransform = initialStreamTransform;
        this.dataSupplierPreviewTableIdProvider = dataSupplierPreviewTableIdProvider;
        this.parameterResolverFactory = parameterResolverFactory;
        this.dataSupplierStagingTableIdProvider = dataSupplierStagingTableIdProvider;
        this.settingSummaryProvider = settingSummaryProvider;
    }

    /// <summary>
    /// Combines the preview columns and the materialization schemas with the loader's source
    /// schema; each of these re-resolves the supplier's source schema on this read.
    /// </summary>
    public IPipelineTableSchema PreviewSchema => SourceTablePreviewSchemaHelper.CreatePreviewSchema(ColumnsToPreview, Schemas, pipeline.Loader.SourceTableSchema);

    /// <summary>
    /// Both table ids are derived from the same supplier and pipeline pair by separate providers,
    /// one for staging and one for preview.
    /// </summary>
    public ISourceMaterializedTableId StagingTableId => dataSupplierStagingTableIdProvider.GetStagingTableId(dataSupplier, pipeline);

    public ISourceMaterializedPreviewTableId SourcePreviewTableId => dataSupplierPreviewTableIdProvider.GetPreviewStagingTableId(dataSupplier, pipeline);

    private readonly IReadOnlyModel model;
    private readonly IPipeline<IFromDataSourceTableLoader> pipeline;
    private readonly IDataSupplier dataSupplier;
    private readonly IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory;
    private readonly IFromDataSourceLoaderInitialStreamTransform initialStreamTransform;
    private readonly IDataSupplierPreviewTableIdProvider dataSupplierPreviewTableIdProvider;
    private readonly IDataSupplierParameterResolverFactory parameterResolverFactory;

    /// <summary>
    /// Selects this supplier's entry among the loader's per-supplier schemas, keyed by its data
    /// source and virtual table.
    /// </summary>
    private ISourceSchema SourceTableSchema => pipeline.Loader.DataSupplierSourceTablesSchemas.GetSchema(dataSupplier.DataSource, dataSupplier.VirtualTable).SourceTableSchema;
    /// <summary>
    /// Keeps the loader's selected columns that exist in this supplier's schema, in selection
    /// order. For example, selected A, B, C against a source holding A and C yields A, C. The
    /// lambda re-reads SourceTableSchema for each column.
    /// </summary>
    public IReadOnlyList<SourceSchemaColumn> ColumnsToPreview => pipeline.Loader.SelectedColumns.Where(c => SourceTableSchema.HasColumn(c.Name)).ToList();

    /// <summary>
    /// Hands out the loader's root clause group object itself, not a copy made here.
    /// </summary>
    public IMutableClauseGroup<LoaderClause> Filter => pipeline.Loader.FilterSettings.RootClauseGroup;

    /// <summary>
    /// The parameter resolver is built from the loader and the supplier converted to a virtual
    /// supplier. Every loader setting group is then summarized with CancellationToken.None, so this
    /// computation cannot be cancelled.
    /// </summary>
    public IStagingTableMaterializationSettingSummary StagingTableSettingSummary =>
        settingSummaryProvider.SummarizeSettings(model, dataSupplier, parameterResolverFactory.Create(model, pipeline.Loader, dataSupplier.ToVirtualDataSupplier()),
            pipeline.Loader.DataSourceSettingsOverrides, pipeline.Loader.FilterSettings, pipeline.Loader.OverrideSettings, pipeline.Loader.GlobalDateFilterSettings, CancellationToken.None);

    /// <summary>
    /// The cast requires the pipeline's loader to also implement IFromDataSourceLoader; otherwise
    /// reading this property throws InvalidCastException.
    /// </summary>
    public ISourceTableMaterializationSchemas Schemas => new SourceTableMaterializationSchemas(SourceTableSchema, pipeline.Loader.StagingSchema,
        (IFromDataSourceLoader)pipeline.Loader, initialStreamTransform, streamTransformFactory.CreateStreamSchemaTransform(pipeline.Loader));

    private readonly IDataSupplierStagingTableIdProvider dataSupplierStagingTableIdProvider;
    private readonly IDataSupplierMaterializationSettingSummaryProvider settingSummaryProvider;
}
