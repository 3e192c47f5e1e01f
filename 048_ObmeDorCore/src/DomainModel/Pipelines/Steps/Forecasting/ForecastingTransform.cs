/*
 * Turns a forecasting step into a plain SELECT over the result table that the settings identify,
 * aliasing its stored columns to the configured input column names. GetSchema lists the output
 * columns in the same order the query emits them: series identifier, granularity, value, forecast
 * timestamp, then the warehouse created and modified time columns when present. Full and
 * incremental generation build the identical query and do not consult the source table or query.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

public class ForecastingTransform : ITransform, ISchemaTransform
{
    private readonly ForecastingSettings settings;

    public ForecastingTransform(ForecastingSettings forecastingSettings)
    {
        settings = forecastingSettings;
    }

    public IQuerySql GenerateQuery(ITableId sourceTable, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        return InnerGenerateQuery(inputSchema, pipelineTableIdGenerator);
    }

    public IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline, IStep step, IPipelineParametersProvider pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        return InnerGenerateQuery(inputSchema, pipelineTableIdGenerator);
    }

    private IQuerySql InnerGenerateQuery(IPipelineTableSchema? inputSchema, ITableIdGenerator pipelineTableIdGenerator)
    {
        QTable resultsTable = new(pipelineTableIdGenerator.CreateForecastingResultTableId(settings));                                                            // FROM PipelineResults.Forecasting
        // ToArray runs the iterator, so an unmapped value column throws here, before the SELECT is
        // built.
        QColumnBase[] columns = GetColumnsFromResultTable(settings, inputSchema, resultsTable).ToArray();  // SELECT Series_Identifier, Value, ...

        QSelect resultsQuery = new QSelect(resultsTable); // SELECT Series_Identifier, Value, ...
        columns.ForEach(c => resultsQuery.AddColumn(c));
        return resultsQuery;
    }

    /// <summary>
    /// Each yielded column reads a stored column of the result table under the name the output
    /// schema uses, and the order must match GetSchemaColumns so that query and schema line up.
    /// </summary>
    private static IEnumerable<QColumnBase> GetColumnsFromResultTable(ForecastingSettings settings, IPipelineTableSchema? inputSchema, QTable resultsTable)
    {
        IColumn? seriesIdentifierColumn = settings.SeriesIdentifierColumn?.Resolve(inputSchema);
        // The value column is required and the series identifier is optional; because this is an
        // iterator, the throw happens on first enumeration rather than at the call.
        IColumn valueColumn = settings.ValueColumn?.Resolve(inputSchema) ?? throw UnmappedForecastingColumnException.Value;

        if (seriesIdentifierColumn != null)
            yield return new QColumn(ForecastingSchemas.ForecastsTable.SeriesIdentifierColumn.Name.Database!)
            {
                Table = resultsTable,
                Alias = seriesIdentifierColumn.Name.Database!
            };

        // Granularity is selected only when the aggregation settings yield a granularity column,
        // and it is aliased to that granularity-named column.
        if (SafeUtils.Safe(settings.ForecastingAggregationSettings, GetPipelineGranularityColumn) is { } pipelineGranColumn)
            yield return new QColumn(ForecastingSchemas.ForecastsTable.GranularityColumn.Name.Database!)
            {
                Table = resultsTable,
                Alias = pipelineGranColumn.Name.Database!
            };

        yield return new QColumn(ForecastingSchemas.ForecastsTable.ValueColumn.Name.Database!)
        {
            Table = resultsTable,
            Alias = valueColumn.Name.Database!
        };

        // The forecast timestamp is always selected under its own name, and the next two blocks
        // select it again under the input's created and modified time names, so those warehouse
        // times equal the forecast timestamp.
        yield return new QColumn(ForecastingSchemas.ForecastsTable.TimestampColumn.Name.Database!)
        {
            Table = resultsTable,
            Alias = ForecastingSchemas.ForecastsTable.TimestampColumn.Name.Database!
        };

        if (inputSchema.GetWarehouseCreatedTimeColumn() is { } insertedTimeCol)
            yield return new QColumn(ForecastingSchemas.ForecastsTable.TimestampColumn.Name.Database!)
            {
                Table = resultsTable,
                Alias = insertedTimeCol.Name.Database!
            };

        if (inputSchema.GetWarehouseModifiedTimeColumn() is { } modifiedTimeCol)
            yield return new QColumn(ForecastingSchemas.ForecastsTable.TimestampColumn.Name.Database!)
            {
                Table = resultsTable,
                Alias = modifiedTimeCol.Name.Database!
            };
    }

    /// <summary>
    /// Entries are null when a setting or a warehouse time column is absent, and the list passes
    /// through NotNull before the schema is built; the value column is read with ?. here, so
    /// nothing throws on that path.
    /// </summary>
    public IPipelineTableSchema GetSchema(IPipelineTableSchema? inputSchema)
    {
        return new PipelineTableSchema(GetSchemaColumns(inputSchema).NotNull());
    }

    private IEnumerable<IColumn?> GetSchemaColumns(IPipelineTableSchema? inputSchema)
    {
        return
        [
            settings.SeriesIdentifierColumn?.Resolve(inputSchema),
            SafeUtils.Safe(settings.ForecastingAggregationSettings, GetPipelineGranularityColumn),
            settings.ValueColumn?.Resolve(inputSchema),
            ForecastingSchemas.ForecastsTable.TimestampColumn,
            inputSchema.GetWarehouseCreatedTimeColumn(),
            inputSchema.GetWarehouseModifiedTimeColumn(),
        ];
    }

    /// <summary>
    /// Lets SafeUtils.Safe turn the aggregation settings into their pipeline granularity column.
    /// </summary>
    static IColumn GetPipelineGranularityColumn(ForecastingAggregationSettings settings) 
        => ForecastingSchemas.GetPipelineGranularity(settings.Granularity);
    
    /// <summary>
    /// Incremental generation returns the same full select over the result table.
    /// </summary>
    public bool SupportsIncrementalQuery => true;
    public IEnumerable<IPipelineReference> PipelineReferences => [];
    public string? ViewNameSuffix => "Forecasting";
}
