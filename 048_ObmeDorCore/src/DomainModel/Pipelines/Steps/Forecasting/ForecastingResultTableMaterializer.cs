/*
 * Pulls the previous pipeline step's data from the warehouse, sends it to a forecasting client,
 * and writes the forecast back as a warehouse table. On the way out, SQL is built from query
 * objects: input rows are summed per calendar granularity value, cut to the latest 200 periods
 * (per series when a series column is mapped), and each period is replaced by its earliest date.
 * The returned forecast is loaded into a temporary table and inserted into the result table. That
 * insert joins each forecast time back to the granularity value whose earliest date it equals.
 * Both directions rely on the model having exactly one date pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Serilog;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Utilities;
using Pelvazo.Collections;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

/// <summary>
/// Materialize is the only public entry point; every other member exists to build the input query,
/// convert rows or write the output.
/// </summary>
public class ForecastingResultTableMaterializer : IForecastingResultTableMaterializer
{
    private readonly IPipelineWarehouseTableIds pipelineWarehouseTableIds;
    private readonly IProcessTableIdGenerator processTableIdGenerator;
    private readonly IForecastingApiClient forecastingApiClient;
    private readonly IDatePipelinesProvider datePipelinesProvider;

    public ForecastingResultTableMaterializer(IPipelineWarehouseTableIds pipelineWarehouseTableIds,
                                              IProcessTableIdGenerator processTableIdGenerator,
                                              IForecastingApiClient forecastingApiClient,
                                              IDatePipelinesProvider datePipelinesProvider)
    {
        this.pipelineWarehouseTableIds = pipelineWarehouseTableIds;
        this.processTableIdGenerator = processTableIdGenerator;
        this.forecastingApiClient = forecastingApiClient;
        this.datePipelinesProvider = datePipelinesProvider;
    }

    /// <summary>
    /// The forecast is awaited first; writing the result is synchronous and only starts once the
    /// whole forecast output is available.
    /// </summary>
    public async Task Materialize(IPipeline pipeline,
                                  IForecastingStep step,
                                  IReadOnlyModel model,
                                  MaterializeInfo materializeInfo,
                                  ProcessTimeStamp timestamp,
                                  IWarehouseCommandExecutor executor,
                                  ILogger logger,
                                  CancellationToken cancellationToken)
    {
        var tableId = processTableIdGenerator.CreateForecastingResultTableId(step.ForecastingSettings);

        // MakeForecast runs the input query before the client call, so a failing query never
        // reaches the forecasting API.
        var forecastOutput = await MakeForecast(step, pipeline, model, executor, logger, cancellationToken).ConfigureAwait(false);
        MaterializeForecastedDataToTable(tableId, forecastOutput, timestamp, materializeInfo, step, model, executor, logger, cancellationToken);
    }

    private Task<IReadOnlyList<ForecastOutputElement>> MakeForecast(IForecastingStep step, IPipeline pipeline, IReadOnlyModel model, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken)
    {
        // GetInputData executes the warehouse query right away, but its row conversion is lazy and
        // runs only as the client enumerates the elements.
        var inputData = GetInputData(pipeline, step, model, executor, cancellationToken);
        return forecastingApiClient.MakeForecast(inputData, logger, cancellationToken);
    }

    private void MaterializeForecastedDataToTable(ForecastingResultTableId tableId, IReadOnlyList<ForecastOutputElement> forecastedData, ProcessTimeStamp timestamp, MaterializeInfo materializeInfo, IForecastingStep step, IReadOnlyModel model, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken)
    {
        // GetDatePipeline throws unless the model has exactly one date pipeline, so this fails
        // before any temporary table is created.
        var datePipeline = new DatePipeline(GetDatePipeline(model), step.ForecastingSettings.ForecastingAggregationSettings);

        // The column order here must match the value order in the DataRow built below: series,
        // time, value, timestamp.
        var resultTableSchema = new DataTableSchema([
            ToDateRowColumn(ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn), 
            ToDateRowColumn(ForecastingSchemas.ServiceResultsTable.TimeColumn), 
            ToDateRowColumn(ForecastingSchemas.ServiceResultsTable.ValueColumn),            
            ToDateRowColumn(ForecastingSchemas.ServiceResultsTable.TimestampColumn)]);

        // Every row gets the same process timestamp, converted to UTC, so one run's rows share a
        // single stamp.
        var dataRows = forecastedData.Select(fe => new DataRow([fe.SeriesIdentifier, fe.Time, fe.Value, timestamp.ToDateTimeUtc()]));

        // Intermediate modelling table, it is assumed that the output has the correct schema so that no intermediate transformation is needed here.
        var tempOutput = new ForecastingResultTempTableId(tableId.PhysicalName);

        var tempSchema = new WarehouseTableSchema(ForecastingSchemas.ServiceResultsTable.WarehouseSchema, [], true, false);

        try
        {
            // Creating the table before populating it keeps a previous run's rows under the same
            // physical name out of this insert.
            executor.CreateOrRecreateTable(tempOutput, tempSchema, logger, cancellationToken);
            executor.PopulateTable(tempOutput, new DataTable(resultTableSchema, dataRows), materializeInfo, logger, cancellationToken);

            // DateLookup maps each granularity value to the earliest date in the date table with
            // that value. For example, a weekly period covering seven daily rows maps to the first
            // of those seven dates.
            var lookupDateCteSelect = new QSelect(datePipeline.Table) { ExplicitAlias = "DateLookup" };
            lookupDateCteSelect.AddColumn(new QColumn(datePipeline.GranularityColumn) { Table = datePipeline.Table });
            var dateColumn = new QColumn(datePipeline.DateColumn) { Table = datePipeline.Table };
            lookupDateCteSelect.AddColumn(new QExpressionColumn(new QAggregateExpression(dateColumn, AggregationFunction.Min), "FirstDate"));
            lookupDateCteSelect.AddGroupBy(new QColumn(datePipeline.GranularityColumn));

            var sqlTempTable = new QTable(tempOutput) { ExplicitAlias = "DatedData" };

            var forecastingResultSelect = new QSelect(sqlTempTable);
            forecastingResultSelect.AddWithStatement(lookupDateCteSelect.ExplicitAlias, lookupDateCteSelect);

            // The forecast time itself is not inserted; the granularity value found through the
            // lookup takes its place, renamed to the forecasts table's granularity column.
            forecastingResultSelect.AddColumns([
                new QColumn(ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn.Name.Database) { Table = sqlTempTable },
                new QColumn(ForecastingSchemas.ServiceResultsTable.ValueColumn.Name.Database) { Table = sqlTempTable },
                new QColumn(ForecastingSchemas.ServiceResultsTable.TimestampColumn.Name.Database) { Table = sqlTempTable },
                new QColumn(datePipeline.GranularityColumn, ForecastingSchemas.ForecastsTable.GranularityColumn.Name.Database) { Table = lookupDateCteSelect }
                ]);

            // The join is inner, so a forecast row whose time is not exactly the earliest date of
            // some period is dropped from the insert.
            var joinLookupCte = new QJoin(new QCteIdentifier(lookupDateCteSelect.ExplicitAlias), QJoinType.Inner);
            joinLookupCte.AddConstraint(new QTwoExpressionConstraint(new QColumn(ForecastingSchemas.ServiceResultsTable.TimeColumn.Name.Database) { Table = sqlTempTable }, ConstraintOperator.Equal, new QColumn("FirstDate") { Table = lookupDateCteSelect }));

            forecastingResultSelect.AddJoinStatement(joinLookupCte);

            // This one insert-from-select is the only write to the final result table; the
            // temporary table only feeds it.
            executor.ExecuteNonQuery([new QInsertFromSelect(tableId, forecastingResultSelect)], cancellationToken);
        }
        finally
        {
            // This runs in finally, so the temporary table is also dropped after a failed load or
            // insert, unless the switch keeps such tables.
            if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
            {
                executor.DropTable(tempOutput, cancellationToken);
            }
        }
    }

    /// <summary>
    /// In the unseries'd branch this literal becomes the series identifier for every row, so all
    /// rows share one identifier value.
    /// </summary>
    private static string DefaultSeriesIdentifierColumnValue => string.Empty;

    private IEnumerable<ForecastInputElement> GetInputData(IPipeline pipeline, IForecastingStep step, IReadOnlyModel model, IWarehouseCommandExecutor executor, CancellationToken cancellationToken)
    {
        var inputTable = InnerGetInputData(pipeline, step, model, executor, cancellationToken);
        var schema = inputTable.Schema;

        // These ordinals are found by the database names that the input query uses as aliases, so
        // the aliases and these lookups must stay in sync.
        var seriesIdentifierOrdinal = schema.Ordinal(ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn.Name.Database);
        var timeOrdinal = schema.Ordinal(ForecastingSchemas.ServiceResultsTable.TimeColumn.Name.Database);
        var valueOrdinal = schema.Ordinal(ForecastingSchemas.ServiceResultsTable.ValueColumn.Name.Database);

        // Additional columns resolve against the step's input schema in the same order that
        // CreateSelectAggregateDataToPeriod adds them. An unmapped column throws before any row is
        // read.
        var additionalInputOrdinals = step.ForecastingSettings.AdditionalInputColumns
            .Select(col => col.Resolve(step.InputSchema) ?? throw UnmappedForecastingColumnException.AdditionalInput)
            .Select(col => schema.Ordinal(col.Name.Database))
            .ToArray();

        return inputTable.Rows.Select(r => new ForecastInputElement(
            (string)r[seriesIdentifierOrdinal],
            (DateTime)r[timeOrdinal],
            Convert.ToDouble(r[valueOrdinal]),
            additionalInputOrdinals.Select(o => Convert.ToDouble(r[o])).ToArray()));
    }

    // Using an overly complex query structure to retrieve the input: 
    // If a series identifier column exists, then rank the periods of each series and keep the latest N periods per series,
    //   where N is the MaxForecastInput.
    // Else just fetch the top N dates of the data.
    // This spares the outgoing data flow when only a small amount of data is requested by the forecasting engine. 
    private IDataTable InnerGetInputData(IPipeline pipeline, IForecastingStep step, IReadOnlyModel model, IWarehouseCommandExecutor executor, CancellationToken cancellationToken)
    {
        // The input query is built in three layers: aggregate to the period, limit the count, then
        // swap each period for its first date.
        var datePipeline = new DatePipeline(GetDatePipeline(model), step.ForecastingSettings.ForecastingAggregationSettings);
        // The input comes from the previous step's warehouse table, not from this step.
        var stepInput = new StepInput(step, pipelineWarehouseTableIds.GetPreviousStepTableId(pipeline, step));

        // This stays null when no series column resolves, and that null decides the limiting
        // branch below.
        var seriesIdentifierColumn = stepInput.SeriesIdentifierColumn.Safe(c => new QColumn(c, ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn.Name.Database) { Table = stepInput.Table });

        var aggregatedData = CreateSelectAggregateDataToPeriod(datePipeline, stepInput, seriesIdentifierColumn);

        // With a series column, the limit is applied per series through row numbering. Without
        // one, a plain TOP over the whole result is enough.
        var limitedSelect = seriesIdentifierColumn != null ?
            LimitSelectResultCountWithSeries(aggregatedData, datePipeline, seriesIdentifierColumn)
            :
            LimitSelectResultCount(aggregatedData, datePipeline);

        var withLookup = CreateSelectLookupStartDateOfPeriods(limitedSelect, datePipeline);

        return executor.ExecuteTableQuery(withLookup, cancellationToken);
    }


    // Here we re-aggregate to the desired selected agg. period. For instance, if the requested output is aggregated to day-level,
    // and the input data is hourly, then we may need to aggregate up.
    private static QSelect CreateSelectAggregateDataToPeriod(DatePipeline datePipeline, StepInput stepInput, QColumn? seriesIdentifierColumn)
    {
        // The series column may be null here; NotNull below removes it so the select list has no
        // gap.
        QColumnBase[] dataCols = [
            seriesIdentifierColumn,
            new QExpressionColumn(new QAggregateExpression(new QColumn(stepInput.ValueColumn) { Table = stepInput.Table }, AggregationFunction.Sum), ForecastingSchemas.ServiceResultsTable.ValueColumn.Name.Database)
        ];

        var table = stepInput.Table;

        List<QColumnBase> colList = [];
        colList.AddRange(dataCols.NotNull());
        // Each additional input is summed per group under its own database name. GetInputData
        // later finds it by that name.
        colList.AddRange(stepInput.Step.ForecastingSettings.AdditionalInputColumns
            .Select(col => col.Resolve(stepInput.Step.InputSchema) ?? throw UnmappedForecastingColumnException.AdditionalInput)
            .Select(col => new QExpressionColumn(new QAggregateExpression(new QColumn(col.Name.Database) { Table = stepInput.Table }, AggregationFunction.Sum), col.Name.Database)));
        // The granularity column is left unqualified. It comes from the joined date table and is
        // the grouping key.
        colList.Add(new QColumn(datePipeline.GranularityColumn));

        var innerSelect = new QSelect(table, colList);

        // Input rows whose time has no exactly equal date in the date pipeline table are excluded
        // by this inner join.
        var joinDateCondition = new QJoin(datePipeline.Table, QJoinType.Inner);
        joinDateCondition.AddConstraint(new QTwoExpressionConstraint(new QColumn(stepInput.InputTimeColumn) { Table = stepInput.Table }, ConstraintOperator.Equal, new QColumn(datePipeline.DateColumn) { Table = datePipeline.Table }));
        innerSelect.AddJoinStatement(joinDateCondition);

        innerSelect.AddGroupBy(new QColumn(datePipeline.GranularityColumn));

        // Grouping by series as well gives one summed row per series per period instead of one per
        // period.
        if(seriesIdentifierColumn != null)
        {
            innerSelect.AddGroupBy(seriesIdentifierColumn);
        }

        return innerSelect;
    }

    /// <summary>
    /// Mutates the aggregate select in place. It adds the constant series column, then keeps the
    /// 200 rows with the highest granularity values.
    /// </summary>
    private QSelect LimitSelectResultCount(QSelect aggregatedData, DatePipeline datePipeline)
    {
        var seriesIdColumn = new QExpressionColumn(new QLiteral(ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn.DataType.ToSqlDataType(), DefaultSeriesIdentifierColumnValue), ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn.Name.Database);
        aggregatedData.AddColumn(seriesIdColumn);
        aggregatedData.AddOrderBy(new QOrderBy(new QColumn(datePipeline.GranularityColumn), ColumnSortOrder.Desc));
        aggregatedData.Top = MaxForecastInput;
        
        return aggregatedData;
    }

    /// <summary>
    /// Bounds both the TOP in the unseries'd branch and the row-number filter in the series branch.
    /// </summary>
    private static readonly int MaxForecastInput = 200;
    private QSelect LimitSelectResultCountWithSeries(QSelect aggregatedData, DatePipeline datePipeline, QColumn seriesIdentifierColumn)
    {
        // The alias lets the outer select reference the aggregate as a derived table named
        // RankedData.
        aggregatedData.ExplicitAlias = "RankedData";

        // Numbering restarts for each series, highest granularity value first. A series with 250
        // periods keeps rows 1 to 200; one with 30 periods keeps all 30.
        var rowNumberExpression = new QExpressionColumn(new QRowNumber(new[] { seriesIdentifierColumn }, new[] { new QOrderBy(new QColumn(datePipeline.GranularityColumn), ColumnSortOrder.Desc) }), "RowNumber");

        // Collected before RowNumber is added, so it picks only the additional input columns.
        // Granularity, series and value are listed explicitly below.
        var additionalColumns = aggregatedData.Columns
            .Where(col => col.ColumnName != datePipeline.GranularityColumn
                          && col.ColumnName != ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn.Name.Database
                          && col.ColumnName != ForecastingSchemas.ServiceResultsTable.ValueColumn.Name.Database)
            .Select(col => new QColumn(col.ColumnName) { Table = aggregatedData })
            .ToList();

        aggregatedData.AddColumn(rowNumberExpression);

        var rankedData = new QSelect(aggregatedData);
        rankedData.AddColumns([
            new QColumn(datePipeline.GranularityColumn) { Table = aggregatedData },
            new QColumn(ForecastingSchemas.ServiceResultsTable.SeriesIdentifierColumn.Name.Database) { Table = aggregatedData},
            new QColumn(ForecastingSchemas.ServiceResultsTable.ValueColumn.Name.Database) { Table = aggregatedData },
            ]);
        rankedData.AddColumns(additionalColumns);

        // The filter refers to the alias in the outer select because a row number cannot be
        // filtered in the select that computes it.
        rankedData.AddConstraint(new QTwoExpressionConstraint(new QColumn(rowNumberExpression.Alias), ConstraintOperator.LessThanOrEqual, new QLiteral(new SqlIntegerDataType(), MaxForecastInput)));

        return rankedData;
    }

    /// <summary>
    /// Wraps the limited select as InputData and replaces its granularity with the period's
    /// earliest date, aliased as the time column. The output join in
    /// MaterializeForecastedDataToTable reverses this mapping.
    /// </summary>
    private QSelect CreateSelectLookupStartDateOfPeriods(QSelect aggregatedData, DatePipeline datePipeline)
    {
        aggregatedData.ExplicitAlias = "InputData";

        var withRoot = new QSelect(aggregatedData);

        QColumn granularityColumn = new(datePipeline.GranularityColumn) { Table = datePipeline.Table};
        var lookupDateCteSelect = new QSelect(datePipeline.Table) { ExplicitAlias = "DateLookup" };
        lookupDateCteSelect.AddColumn(granularityColumn);

        QColumn dateColumn = new(datePipeline.DateColumn) { Table = datePipeline.Table };
        QExpressionColumn firstDateOfGranularity = new(new QAggregateExpression(dateColumn, AggregationFunction.Min), "FirstDate");
        lookupDateCteSelect.AddColumn(firstDateOfGranularity);
        // Grouping by granularity gives the CTE one row per period, so the join below never
        // duplicates input rows.
        lookupDateCteSelect.AddGroupBy(granularityColumn);
        withRoot.AddWithStatement(lookupDateCteSelect.ExplicitAlias, lookupDateCteSelect);

        // Include all columns except for granularity
        withRoot.AddColumns(aggregatedData.Columns.Select(col => new QColumn(col.ColumnName) { Table = aggregatedData }).Where(col => datePipeline.GranularityColumn != col.ColumnName));
        withRoot.AddColumn(new QColumn("FirstDate", ForecastingSchemas.ServiceResultsTable.TimeColumn.Name.Database) { Table = lookupDateCteSelect });

        QCteIdentifier lookupDateCte = new(lookupDateCteSelect.ExplicitAlias);
        var joinLookupDate = new QJoin(lookupDateCte, QJoinType.Inner);
        // The inner join also drops any input period missing from the date lookup, although both
        // come from the same date table.
        joinLookupDate.AddConstraint(new QTwoExpressionConstraint(new QColumn(datePipeline.GranularityColumn) { Table = aggregatedData }, ConstraintOperator.Equal, new QColumn(datePipeline.GranularityColumn) { Table = lookupDateCteSelect }));
        withRoot.AddJoinStatement(joinLookupDate);

        return withRoot;
    }

    private IPipeline<IFromDateSettingsLoader> GetDatePipeline(IReadOnlyModel model)
    {
        // SingleOrDefault throws if there are several date pipelines; the null case of none
        // becomes ExpectedASingleDatePipelineException.
        return datePipelinesProvider.GetDatePipelines(model).SingleOrDefault() ?? throw new ExpectedASingleDatePipelineException();
    }

    /// <summary>
    /// Turns a schema column into a name plus SQL type for the in-memory table that populates the
    /// temporary table.
    /// </summary>
    private DataRowColumn ToDateRowColumn(IColumn column) => new(column.Name.Database, column.DataType.ToSqlDataType());
    /// <summary>
    /// All properties are expression-bodied, so each access rebuilds its value; every QTable gets
    /// the alias DatePipeline.
    /// </summary>
    private record DatePipeline(IPipeline<IFromDateSettingsLoader> Pipeline, ForecastingAggregationSettings Settings)
    {
        public QTable Table => new((ITableId)Pipeline.WarehouseTableId, "DatePipeline");
        /// <summary>
        /// Single throws unless exactly one schema column has the calendar date id.
        /// </summary>
        public DatabaseName DateColumn => Pipeline.Schema.Columns.Where(col => col.Id == CommonColumn.GetColumnName(CalendarColumnType.Date)).Single().Safe(col => col.Name.Database) ?? throw new DateColumnCouldNotBeFoundException();
        /// <summary>
        /// Picks the one calendar hierarchy with the configured id, then finds the level column for
        /// the configured granularity. ToDictionary throws on duplicate level types, and the
        /// indexer throws if the granularity has no level column.
        /// </summary>
        public DatabaseName GranularityColumn => Pipeline.Loader.DateSettings.CalendarHierarchies
            .Where(cal => cal.Id == Settings.CalendarId).Single()
            .CaptionedLevelColumns
            .ToDictionary(lc => lc.CalendarColumnType, lc => lc.Column)[Settings.Granularity.ToCalendarColumnType()].Name.Database;
    }

    /// <summary>
    /// Wraps the forecasting step with the source table ID it reads from. Only the series column is
    /// optional.
    /// </summary>
    private record StepInput(IForecastingStep Step, ITableId SourceTableId)
    {
        public QTable Table => new(SourceTableId, "StepInput");
        public DatabaseName? SeriesIdentifierColumn => Step.ForecastingSettings.SeriesIdentifierColumn?.Resolve(Step.InputSchema).Safe(c => c.Name.Database);
        /// <summary>
        /// Value and time columns are required; resolving either one when unmapped throws a
        /// specific UnmappedForecastingColumnException.
        /// </summary>
        public DatabaseName ValueColumn => Step.ForecastingSettings.ValueColumn?.Resolve(Step.InputSchema).Safe(c => c.Name.Database) ?? throw UnmappedForecastingColumnException.Value;
        public DatabaseName InputTimeColumn => Step.ForecastingSettings.InputTimeColumn?.Resolve(Step.InputSchema).Safe(c => c.Name.Database) ?? throw UnmappedForecastingColumnException.Time;
    }
}
