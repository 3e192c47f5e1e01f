/*
 * Adds a revision date column to history data: the query selects every input column and adds a
 * date computed from the revision start column, converted from UTC to the model time zone. Both
 * public query methods feed one private builder. The full-load method passes the source table, and
 * the incremental method passes the source query and also keeps its Pelvazo_LookupTimestamp
 * column. GetSchema appends the same date column to the input schema. When no revision date
 * settings exist, no query is built and the schema passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using DateDataType = ObmeDor.Core.Relational.DateDataType;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class HistoryScdTransform : ITransform, ISchemaTransform
    {
        private readonly HistoryScdSettings settings;

        public HistoryScdTransform(HistoryScdSettings settings)
        {
            this.settings = settings;
        }

        public IQuerySql GenerateQuery(
            ITableId sourceTable, 
            IPipeline pipeline, 
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            // For a full load the table id is wrapped in a QTable so the shared builder can treat
            // it as a select source. The flag is false, so no lookup timestamp column is carried
            // over.
            return GenerateQuery(new QTable(sourceTable), pipeline, pipelineParametersProvider, inputSchema, false);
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
            // The source query itself is the select source here, and passing true lets the builder
            // copy its Pelvazo_LookupTimestamp column.
            return GenerateQuery(sourceQuery, pipeline, pipelineParametersProvider, inputSchema, true);
        }

        private IQuerySql? GenerateQuery(
            ISelectSource selectSource, 
            IPipeline pipeline, 
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema, bool incrementalQuery)
        {
            // Without a revision date no query is generated.
            if (settings.RevisionDate == null)
            {
                // This null result matches GetSchema, which also leaves the schema unchanged when
                // RevisionDate is null.
                return null;
            }

            // Once a revision date is configured, the model time zone parameter is required. If
            // the pipeline's parameters lack it, an InvalidOperationException is thrown before any
            // query is built.
            var timeZoneParameter =
                new ParameterResolver(pipelineParametersProvider.ParametersFor(pipeline))
                    .Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone))
                    .OrThrow(new InvalidOperationException("Model time zone parameter not found"));

            var selectQuery =
                new QSelect(selectSource);
            // Input columns are selected by database name and bound to the select source in input
            // order. The added columns therefore always follow them, matching the order GetSchema
            // produces.
            selectQuery.AddColumns(inputSchema.Columns.Select(c => new QColumn(c.Name.Database!) { Table = selectSource }));

            // The source of the revision date is the input column whose id the history settings
            // name as the revision start column.
            selectQuery.AddColumn(
                CreateRevisionDateColumnWithValue(settings.RevisionDate, ColumnName(inputSchema, settings.HistorySettings.RevisionStartColumnSettings), timeZoneParameter, selectSource));

            if (incrementalQuery)
            {
                // For an incremental query the Pelvazo_LookupTimestamp column of the source query is carried over
                // when the input schema does not already contain it.
                if (selectSource is IQuerySql querySql && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
                {
                    // The column is added by name only if the source query exposes one with
                    // exactly that name.
                    querySql.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                        .Do(
                            c =>
                            {
                                selectQuery.AddColumn(
                                    new QColumn(c.ColumnName) { Table = selectSource }
                                );
                            }
                        );
                }
            }
            
            return selectQuery;
        }

        /// <summary>
        /// Both load paths use the same builder, so incremental queries are always reported as
        /// supported.
        /// </summary>
        public bool SupportsIncrementalQuery => true;

        private static DatabaseName ColumnName(
            IPipelineTableSchema inputSchema,
            ICreatingOutputHistoryColumnSettings columnSettings)
        {
            // Looks the column up by id through InputColumn and returns its database name, which
            // is what QColumn needs.
            return InputColumn(inputSchema, columnSettings).Name.Database!;
        }

        private static IColumn InputColumn(
            IPipelineTableSchema inputSchema,
            ICreatingOutputHistoryColumnSettings columnSettings)
        {
            return inputSchema[columnSettings.OutputColumnId];
        }

        private static QExpressionColumn CreateRevisionDateColumnWithValue(
            HistoryRevisionDateColumnSettings revisionDateColumnSettings, 
            DatabaseName column,
            IParameter timeZoneParameter,
            ISelectSource table)
        {
            // The value is converted from the UTC zone id to the zone named by the parameter's
            // value. For example, a start of 23:30 UTC in a zone one hour ahead becomes 00:30 on
            // the following day.
            return new QExpressionColumn(new QTimeZoneConversionExpression(new QColumn(column) {Table = table}, 
                TimeZoneInfo.Utc.Id, timeZoneParameter.Value), revisionDateColumnSettings.Name.Database!)
            {
                // The date type with an explicit cast keeps only the date part of the converted
                // timestamp. This matches the DateDataType column that GetSchema declares.
                DataType = new SqlDateDataType(),
                ExplicitCast = true
            };
        }

        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            if (settings.RevisionDate == null)
            {
                // Schema is transparent (output = input).
                return inputSchema;
            }
            // The date column is appended after all input columns, in the same place the query
            // adds it.
            return new PipelineTableSchema(inputSchema.Columns.Append(CreateColumn(settings.RevisionDate)));
        }

        private IColumn CreateColumn(HistoryRevisionDateColumnSettings revisionDateColumnSettings)
        {
            // The revision start column's output id is passed as the fourth argument, tying the
            // new column to that input column.
            return new Column(revisionDateColumnSettings.OutputColumnId, 
                revisionDateColumnSettings.Name, 
                new DateDataType(),
                settings.HistorySettings.RevisionStartColumnSettings.OutputColumnId);
        }

        /// <summary>
        /// The transform reads no other pipelines, so it reports no references.
        /// </summary>
        public IEnumerable<IPipelineReference> PipelineReferences => Array.Empty<IPipelineReference>();

        public string ViewNameSuffix => "HistorySCD";
    }
}
