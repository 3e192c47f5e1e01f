/*
 * Removes configured columns from a pipeline table, serving as both the schema transform and the
 * query transform. HasSettings checks whether any configured column id actually occurs in the
 * input schema. If none does, the schema is returned unchanged and both query methods return null.
 * Otherwise the schema keeps the remaining columns in input order, and the select lists those same
 * columns. On incremental queries, the lookup timestamp is carried along when the input schema
 * lacks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Localization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class UnmapTransform : ITransform, ISchemaTransform
{
    private UnmapTransformSettings _settings;

    public UnmapTransform(UnmapTransformSettings settings)
    {
        _settings = settings;
    }

    public string ViewNameSuffix => "Unmap";

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        if (!HasSettings(inputSchema))
        {
            return inputSchema;
        }

        return new PipelineTableSchema(RemainingColumns(inputSchema));
    }

    private IEnumerable<IColumn> RemainingColumns(IPipelineTableSchema inputSchema)
    {
        // A hash set makes each column test a constant-time lookup; for example, unmapped ids {B}
        // against columns A, B, C leave A, C.
        var unmappedColumnIds = _settings.UnmappedColumnIds.ToHashSet();

        return inputSchema.Columns.Where(c => !unmappedColumnIds.Contains(c.Id));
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
        return GenerateQuery(new QTable(sourceTable), inputSchema, false);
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
        return GenerateQuery(sourceQuery, inputSchema, true);
    }

    private IQuerySql? GenerateQuery(ISelectSource selectSource, IPipelineTableSchema inputSchema, bool incrementalQuery)
    {
        if (!HasSettings(inputSchema))
        {
            return null;
        }

        var query = new QSelect(selectSource);

        // add the retained columns to the select
        query.AddColumns(RemainingColumns(inputSchema).Select(c => new QColumn(c.Name.Database) { Table = selectSource }));

        // The timestamp is found on the source query by name. If the input schema lists it and it
        // is unmapped, it is neither retained above nor added back here.
        if (incrementalQuery && selectSource is IQuerySql sql && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) is null)
        {
            // the timestamp is included for subsequent incremental transforms
            sql.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp").Do(c => query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }));
        }

        return query;
    }

    public bool SupportsIncrementalQuery => true;

    public IEnumerable<IPipelineReference> PipelineReferences => [];
    
    /// <summary>
    /// Rebuilds the id set on every call. Configured ids absent from the schema are ignored, so
    /// unmapping only a column that is already gone makes this step a no-op.
    /// </summary>
    private bool HasSettings(IPipelineTableSchema inputSchema)
    {
        var unmappedColumnIds = _settings.UnmappedColumnIds.ToHashSet();
        
        return inputSchema.Columns.Any(c => unmappedColumnIds.Contains(c.Id));
    }
}
