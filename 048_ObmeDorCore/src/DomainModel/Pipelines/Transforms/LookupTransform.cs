/*
 * Adapts lookup settings to the pipeline transform contract. The schema is delegated to the lookup
 * schema transform, and full and incremental SQL to the lookup query builder, which also receives
 * the load type and named-table resolver. When there are no hydrated column settings, both query
 * methods return null without calling the builder. Pipeline dependencies come from the hydrated
 * settings.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class LookupTransform : ITransform
{
    private readonly ILookupQueryBuilder _lookupQueryBuilder;
    private readonly IHydratedLookupTransformSettings _settings;
    private readonly LookupSchemaTransform _schemaTransform;

    public LookupTransform(
        ILookupQueryBuilder lookupQueryBuilder,
        IHydratedLookupTransformSettings settings,
        LookupSchemaTransform schemaTransform
    )
    {
        _lookupQueryBuilder = lookupQueryBuilder;
        _settings = settings;
        _schemaTransform = schemaTransform;
    }

    public string ViewNameSuffix => "Lookup";

    public IEnumerable<IPipelineReference> PipelineReferences => _settings.Dependencies;

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        return _schemaTransform.GetSchema(inputSchema);
    }

    public IQuerySql? GenerateQuery(
        ITableId sourceTable,
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema,
        ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver
    )
    {
        var hydratedSettings = _settings.ColumnSettings;

        // Returning null skips the builder when nothing is looked up. The schema transform makes
        // its own emptiness check against its separate, non-hydrated settings.
        if (hydratedSettings.None())
        {
            return null;
        }

        return _lookupQueryBuilder.GenerateQuery(sourceTable, pipelineTableIdGenerator, inputSchema, hydratedSettings, pipeline, pipelineParametersProvider, actualLoadType, namedTableIdResolver);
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
        var hydratedSettings = _settings.ColumnSettings;

        // This is the same guard as in the full query; the incremental builder additionally gets
        // the step and builds on the existing select source.
        if (hydratedSettings.None())
        {
            return null;
        }

        return _lookupQueryBuilder.GenerateIncrementalQuery(sourceQuery, pipelineTableIdGenerator, inputSchema, hydratedSettings, pipeline, step, pipelineParametersProvider, actualLoadType, namedTableIdResolver);
    }

    /// <summary>
    /// Reported as supported even with no settings, in which case GenerateIncrementalQuery returns
    /// null.
    /// </summary>
    public bool SupportsIncrementalQuery => true;
}
