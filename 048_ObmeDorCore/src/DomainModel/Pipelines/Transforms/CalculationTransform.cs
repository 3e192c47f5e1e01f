/*
 * Adapts calculation settings to the pipeline transform contract. Schema changes are delegated to
 * the calculation schema transform. Full, incremental and per-column type-detection SQL are
 * delegated to the calculation query builder, together with the hydrated settings. The pipeline
 * dependencies it reports come from those hydrated settings.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class CalculationTransform : ITransform
{
    /// <summary>
    /// The schema transform holds its own settings object, separate from these hydrated settings,
    /// which are used only for query generation and dependencies.
    /// </summary>
    private readonly IHydratedCalculationTransformSettings _settings;
    private readonly CalculationSchemaTransform _schemaTransform;
    private readonly ICalculationQueryBuilder _calculationQueryBuilder;

    public CalculationTransform(
        IHydratedCalculationTransformSettings hydratedSettings,
        CalculationSchemaTransform schemaTransform,
        ICalculationQueryBuilder calculationQueryBuilder
    )
    {
        _settings = hydratedSettings;
        _schemaTransform = schemaTransform;
        _calculationQueryBuilder = calculationQueryBuilder;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        return _schemaTransform.GetSchema(inputSchema);
    }

    public IQuerySql GenerateQuery(
        ITableId sourceTable,
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema,
        ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver
    )
    {
        // actualLoadType and namedTableIdResolver are not passed on, so the full query does not
        // vary with them here.
        return _calculationQueryBuilder.GenerateQuery(sourceTable, pipelineTableIdGenerator, inputSchema, _settings, pipeline, pipelineParametersProvider);
    }

    public IQuerySql? GenerateIncrementalQuery(
        ISelectSource sourceQuery,
        IPipeline pipeline,
        IStep step,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema,
        ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver
    )
    {
        // Unlike the full query, this builds on an existing select source and also receives the
        // current step.
        return _calculationQueryBuilder.GenerateIncrementalQuery(sourceQuery, pipelineTableIdGenerator, inputSchema, _settings, pipeline, step, pipelineParametersProvider);
    }

    public bool SupportsIncrementalQuery => true;

    internal IQuerySql GenerateQueryForDataTypeDetection(
        ITableId sourceTable,
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema,
        ITableIdGenerator pipelineTableIdGenerator,
        ColumnId columnId
    )
    {
        // Narrows the hydrated settings to the single column identified by columnId, so the
        // builder sees only that calculation; what happens for an id with no settings rests on
        // GetColumnSettings.
        var columnSettings = _settings.GetColumnSettings(columnId);

        return _calculationQueryBuilder.GenerateQueryForDataTypeDetection(sourceTable, pipelineTableIdGenerator, inputSchema, columnSettings, pipeline, pipelineParametersProvider);
    }

    public string ViewNameSuffix => "Calculation";

    public IEnumerable<IPipelineReference> PipelineReferences => _settings.Dependencies;
}
