/*
 * Builds a UNION ALL query that adds compensating rows to a revision-history table. The first
 * branch copies every input row unchanged and tags it with compensating value 1. The second branch
 * emits one extra row for each closed revision (revision end not null). That row starts at the
 * original row's end, has Sum measures negated, duration 0, is-current false and compensating
 * value -1. Summing over both branches therefore counts a closed revision positively from its
 * start and cancels it from its end. GetSchema appends the same optional revision-date column and
 * the compensating column that the query produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using DateDataType = ObmeDor.Core.Relational.DateDataType;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class HistoryCompensatingTransform : ITransform, ISchemaTransform
{
    private readonly HistoryCompensatingSettings _settings;

    public HistoryCompensatingTransform(HistoryCompensatingSettings settings)
    {
        _settings = settings;
    }

    public IQuerySql? GenerateQuery(ITableId sourceTable, IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema, ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        // For a full load, both branches read the same source table under two different aliases so
        // they can be referenced independently.
        var fromTable = new QTable(sourceTable)
            { ExplicitAlias = "Pelvazo_HistoryCompensating_Input" };
        var compensatingTable = new QTable(sourceTable)
            { ExplicitAlias = "Pelvazo_HistoryCompensating_Compensating" };

        // With no source query and the incremental flag false, the lookup-timestamp pass-through
        // below is skipped.
        return GenerateQuery(fromTable, compensatingTable, pipeline, pipelineParametersProvider, inputSchema, null, false);
    }

    public IQuerySql? GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline,
        IStep step, IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        switch (sourceQuery)
        {
            case IQuerySql query:
                // Both branches refer to the query as a CTE by this alias, so a query without one
                // cannot be referenced.
                if (query.ExplicitAlias is null)
                {
                    throw new InvalidOperationException("Incremental query must have an explicit alias");
                }
                var result = GenerateQuery(new QCteIdentifier(query.ExplicitAlias, "Pelvazo_HistoryCompensating_Input"),
                    new QCteIdentifier(query.ExplicitAlias, "Pelvazo_HistoryCompensating_Compensating"), pipeline,
                    pipelineParametersProvider,
                    inputSchema, query, true);
                // The source query is attached as the WITH statement under its own alias, which
                // the two CTE identifiers above point to.
                result?.AddWithStatement(query.ExplicitAlias, query);
                return result;
            case QTable queryTable:
                // Record `with` copies keep the table identity but give each branch its own alias;
                // no source query is passed, so no timestamp pass-through happens.
                return GenerateQuery(queryTable with { ExplicitAlias = "Pelvazo_HistoryCompensating_Input" },
                    queryTable with { ExplicitAlias = "Pelvazo_HistoryCompensating_Compensating" }, pipeline,
                    pipelineParametersProvider,
                    inputSchema, null, true);
        }

        throw new InvalidOperationException("Incremental query source must be a table or a query");
    }

    private QUnion? GenerateQuery(ISelectSource fromTable, ISelectSource compensatingTable, IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider, IPipelineTableSchema inputSchema, IQuerySql? sourceQuery, bool incrementalQuery)
    {
        // Without compensating column settings, no query is produced; GetSchema likewise returns
        // the input schema unchanged in this case.
        if (_settings.CompensatingColumnSettings is null)
        {
            return null;
        }

        var historySettings = _settings.HistorySettings;
        // The five history columns are removed from the copied set because they are added
        // explicitly below in a fixed order, with different values per branch.
        var columnsToCopy = inputSchema.Columns.Except(HistoryColumns(historySettings)
            .Select(s => inputSchema[s.OutputColumnId]).NotNull()).ToArray();

        // The model time zone is required even when no revision date is configured; resolution
        // throws if the parameter is missing.
        var timeZoneParameter = new ParameterResolver(
                pipelineParametersProvider.ParametersFor(pipeline))
            .Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone))
            .OrThrow(
                new InvalidOperationException("Model time zone parameter not found"));

        var fromQuery = new QSelect(fromTable);
        fromQuery.AddColumns(columnsToCopy.Select(c => new QColumn(c.Name.Database) { Table = fromTable }));
        // UNION ALL matches columns by position, so this order (copied columns, revision, start,
        // end, duration, is-current) must match the compensating branch exactly.
        fromQuery.AddColumns([
            new QColumn(ColumnName(inputSchema, historySettings.RevisionColumnSettings)) { Table = fromTable },
            new QColumn(ColumnName(inputSchema, historySettings.RevisionStartColumnSettings))
                { Table = fromTable },
            new QColumn(ColumnName(inputSchema, historySettings.RevisionEndColumnSettings))
                { Table = fromTable },
            new QColumn(ColumnName(inputSchema, historySettings.DurationColumnSettings))
                { Table = fromTable },
            new QColumn(ColumnName(inputSchema, historySettings.IsCurrentColumnSettings))
                { Table = fromTable }
        ]);
        if (_settings.RevisionDate is not null)
        {
            // In the original branch, the revision date is derived from the revision start.
            fromQuery.AddColumn(CreateRevisionDateColumnWithValue(_settings.RevisionDate,
                ColumnName(inputSchema, historySettings.RevisionStartColumnSettings),
                timeZoneParameter, fromTable));
        }

        fromQuery.AddColumn(CreateCompensatingColumnWithValue(_settings.CompensatingColumnSettings, 1));

        var compensatingQuery = new QSelect(compensatingTable);
        compensatingQuery.AddColumns(columnsToCopy.Select(c =>
            CreateColumnAndCompensateIfSumMeasure(c, pipeline, compensatingTable)));
        // Revision end is selected twice: once aliased as revision start, so the compensating row
        // begins where the original ended, and once as itself.
        compensatingQuery.AddColumns([
            new QColumn(ColumnName(inputSchema, historySettings.RevisionColumnSettings))
                { Table = compensatingTable },
            new QColumn(ColumnName(inputSchema, historySettings.RevisionEndColumnSettings))
            {
                Table = compensatingTable,
                Alias = ColumnName(inputSchema, historySettings.RevisionStartColumnSettings)
            },
            new QColumn(ColumnName(inputSchema, historySettings.RevisionEndColumnSettings))
                { Table = compensatingTable },
            new QExpressionColumn(new QLiteral(new SqlDecimalDataType(), 0),
                ColumnName(inputSchema, historySettings.DurationColumnSettings))
            {
                // The zero duration literal is cast to the input duration column's own type so
                // both union branches agree on type.
                DataType = InputColumn(inputSchema, historySettings.DurationColumnSettings).DataType
                    .ToSqlDataType(),
                ExplicitCast = true
            },
            new QExpressionColumn(new QLiteral(new SqlBooleanDataType(), false),
                ColumnName(inputSchema, historySettings.IsCurrentColumnSettings))
            {
                // Is-current is forced to false, cast to the input column's type, so compensating
                // rows never count as current.
                DataType = InputColumn(inputSchema, historySettings.IsCurrentColumnSettings).DataType
                    .ToSqlDataType(),
                ExplicitCast = true
            }
        ]);
        if (_settings.RevisionDate is not null)
        {
            // In the compensating branch, the revision date comes from the revision end, matching
            // the shifted start above.
            compensatingQuery.AddColumn(CreateRevisionDateColumnWithValue(_settings.RevisionDate,
                ColumnName(inputSchema, historySettings.RevisionEndColumnSettings),
                timeZoneParameter, compensatingTable));
        }

        compensatingQuery.AddColumn(CreateCompensatingColumnWithValue(_settings.CompensatingColumnSettings, -1));

        // Only closed revisions get a compensating row. For example, a row with start S, end E and
        // amount 10 yields +10 at S and -10 at E, while an open row with null end appears only
        // once.
        compensatingQuery.AddConstraint(new QNullConstraint(
            new QColumn(ColumnName(inputSchema, historySettings.RevisionEndColumnSettings))
                { Table = compensatingTable },
            NullConstraintOperator.IsNotNull));

        // For an incremental query, if the source query selects the lookup timestamp and the input
        // schema lacks it, the timestamp is appended to both branches together to keep them
        // positionally aligned.
        if (incrementalQuery && sourceQuery is not null && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp"))
            is null)
        {
            sourceQuery.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp").Do(c =>
            {
                fromQuery.AddColumn(new QColumn(c.ColumnName)
                    { Table = fromTable });
                compensatingQuery.AddColumn(new QColumn(c.ColumnName)
                    { Table = compensatingTable });
            });
        }
        
        // UNION ALL keeps both branches' rows even when they are identical.
        var outputUnion = new QUnion(UnionType.UnionAll);
        outputUnion.AddUnion(fromQuery);
        outputUnion.AddUnion(compensatingQuery);
        return outputUnion;
    }

    public bool SupportsIncrementalQuery => true;

    /// <summary>
    /// Yields the five history column settings in the same order the branches add them.
    /// </summary>
    private static IEnumerable<ICreatingOutputHistoryColumnSettings> HistoryColumns(
        HistorySettings settings)
    {
        yield return settings.RevisionColumnSettings;
        yield return settings.RevisionStartColumnSettings;
        yield return settings.RevisionEndColumnSettings;
        yield return settings.DurationColumnSettings;
        yield return settings.IsCurrentColumnSettings;
    }

    private static DatabaseName ColumnName(IPipelineTableSchema inputSchema,
        ICreatingOutputHistoryColumnSettings columnSettings)
    {
        return InputColumn(inputSchema, columnSettings).Name.Database;
    }

    private static IColumn InputColumn(IPipelineTableSchema inputSchema,
        ICreatingOutputHistoryColumnSettings columnSettings)
    {
        return inputSchema[columnSettings.OutputColumnId];
    }

    /// <summary>
    /// The literal is cast to the compensating column's configured type: 1 for original rows, -1
    /// for compensating rows.
    /// </summary>
    private static QExpressionColumn CreateCompensatingColumnWithValue(
        HistoryCompensatingColumnSettings compensatingColumnSettings, int value)
    {
        return new QExpressionColumn(new QLiteral(new SqlIntegerDataType(), value),
                compensatingColumnSettings.Name.Database)
            { DataType = compensatingColumnSettings.DataType.ToSqlDataType(), ExplicitCast = true };
    }

    private static QExpressionColumn CreateRevisionDateColumnWithValue(
        HistoryRevisionDateColumnSettings revisionDateColumnSettings, DatabaseName column, IParameter timeZoneParameter,
        ISelectSource table)
    {
        // Converts the source timestamp column from UTC to the model time zone, then casts it to a
        // date.
        return new QExpressionColumn(
                new QTimeZoneConversionExpression(new QColumn(column) { Table = table },
                    TimeZoneInfo.Utc.Id, timeZoneParameter.Value), revisionDateColumnSettings.Name.Database)
            { DataType = new SqlDateDataType(), ExplicitCast = true };
    }

    private static QColumnBase CreateColumnAndCompensateIfSumMeasure(IColumn column, IPipeline pipeline,
        ISelectSource table)
    {
        // Only Sum measures are negated in the compensating branch; all other copied columns keep
        // their original value.
        if (IsSumMeasure(pipeline, column))
        {
            return new QExpressionColumn
                    (new QNegate(new QColumn(column.Name.Database) { Table = table }),
                        column.Name.Database)
                ;
        }

        return new QColumn(column.Name.Database) { Table = table };
    }

    private static bool IsSumMeasure(IPipeline pipeline, IColumn column)
    {
        // Returns true only when the column has an analytics entry, its measure analytics is
        // enabled, and its aggregation is Sum; every other case is false.
        if (pipeline.Analytics.ColumnAnalytics.TryGetValue(column.Id, out var columnAnalytics))
        {
            if (columnAnalytics.MeasureAnalytics is { Enabled: true } measureAnalytics)
            {
                return measureAnalytics.AggregationType == Analytics.MeasureAggregationType.Sum;
            }
        }

        return false;
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        if (_settings.CompensatingColumnSettings is null)
        {
            return inputSchema;
        }

        // The output schema is the input columns, then the revision date column if configured,
        // then the compensating column, in the same order the query adds them.
        var initialColumns = inputSchema.Columns;
        var revisionColumn = _settings.RevisionDate is null
            ? Enumerable.Empty<IColumn>()
            : [CreateColumn(_settings.RevisionDate)];
        var newColumns = initialColumns.Concat(revisionColumn);
        return new PipelineTableSchema(newColumns.Concat(_settings.CompensatingColumnSettings is null
            ? Enumerable.Empty<IColumn>()
            : [CreateColumn(_settings.CompensatingColumnSettings)]));
    }

    private IColumn CreateColumn(HistoryRevisionDateColumnSettings revisionDateColumnSettings)
    {
        return new Column(revisionDateColumnSettings.OutputColumnId, revisionDateColumnSettings.Name, new DateDataType(),
            _settings.HistorySettings.RevisionStartColumnSettings.OutputColumnId);
    }

    private static IColumn CreateColumn(HistoryCompensatingColumnSettings settings)
    {
        return new Column(settings.OutputColumnId, settings.Name, settings.DataType);
    }

    public IEnumerable<IPipelineReference> PipelineReferences => [];

    public string? ViewNameSuffix => "HistoryCompensating";
}
