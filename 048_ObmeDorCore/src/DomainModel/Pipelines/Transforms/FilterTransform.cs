/*
 * Turns the filter settings into a SQL select that reads every input-schema column from the source
 * and adds a WHERE constraint built from the root clause group. The full and incremental entry
 * points both feed one private builder. The full path wraps the source table id in a table
 * reference. The incremental path selects from the incoming query and may carry its lookup
 * timestamp column through. The output schema comes from a separate filter schema transform, and
 * the transform declares no pipeline references.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class FilterTransform : ITransform, ISchemaTransform
{
    /// <summary>
    /// Holds the root clause group the constraint is built from; when it reports no settings, no
    /// query is produced at all.
    /// </summary>
    private readonly FilterSettings _settings;
    /// <summary>
    /// Used only by the literal clause expression creator that is built afresh for each query.
    /// </summary>
    private readonly IInvariantStringToDataTypeConverter _invariantStringConverter;

    public FilterTransform(FilterSettings settings, IInvariantStringToDataTypeConverter invariantStringConverter)
    {
        _settings = settings;
        _invariantStringConverter = invariantStringConverter;
    }

    public string ViewNameSuffix => "Filter";

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema) =>
        new FilterSchemaTransform().GetSchema(inputSchema);

    public IQuerySql GenerateQuery(
        ITableId sourceTable,
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema,
        ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver)
    {
        var source = new QTable(sourceTable);
        // Passes false so the lookup-timestamp handling is skipped; a bare table reference has no
        // query columns to copy it from.
        return GenerateQuery(source, pipeline, pipelineParametersProvider, inputSchema, false);
    }

    public IQuerySql? GenerateIncrementalQuery(
        ISelectSource sourceQuery,
        IPipeline pipeline,
        IStep step,
        IPipelineParametersProvider pipelineParametersProvider, 
        IPipelineTableSchema inputSchema,
        ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver)
    {
        return GenerateQuery(sourceQuery, pipeline, pipelineParametersProvider, inputSchema, true);
    }
    
    private IQuerySql? GenerateQuery(
        ISelectSource selectSource, 
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider, 
        IPipelineTableSchema inputSchema,
        bool incrementalQuery)
    {
        // Returns null, not an unfiltered select, when the settings report none.
        if (!HasSettings)
            return null;

        var query = new QSelect(selectSource);
        
        // Every input column is selected by its database name and qualified with the source, so
        // the filter keeps the schema unchanged and only removes rows.
        query.AddColumns(inputSchema.Columns.Select(c => new QColumn(c.Name.Database.Value) { Table = selectSource }));

        if (incrementalQuery)
        {
            // If it's an incremental query and a Pelvazo_LookupTimestamp does not exist on the source table, we can add it from the PipelineRunQueryBuilder.
            if (selectSource is IQuerySql selectQuery && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
            {
                // When the incoming query has the column, it is appended after the schema columns
                // and qualified with the same source.
                selectQuery.Columns
                    .FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                    .Do(c => query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource}));
            }
        }

        // The factory works against the input schema and the current source: it resolves clause
        // parameters from this pipeline's parameter values, splits IN-clause value lists and
        // creates literal expressions.
        var constraintFactory = new FilterConstraintFactory(
            inputSchema,
            new ParameterResolver(pipelineParametersProvider.ParametersFor(pipeline)),
            new ParameterListValueProvider(new InClauseExpressionValueSplitter()),
            new LiteralClauseExpressionCreator(_invariantStringConverter), 
            selectSource);
        
        var constraintBuilder = new ConstraintBuilder<Clause>(constraintFactory);

        var constraint = constraintBuilder.Build(_settings.RootClauseGroup);
        
        // A null constraint leaves the select without any WHERE clause.
        if (constraint != null)
            query.AddConstraint(constraint);

        return query;
    }

    public bool SupportsIncrementalQuery => true;

    public IEnumerable<IPipelineReference> PipelineReferences => [];

    private bool HasSettings => _settings.HasSettings;
}
