/*
 * Builds a grouped aggregation step over a source table or upstream query. GetSchema predicts the
 * output columns and GenerateQuery/GenerateIncrementalQuery build a QSelect, and both use the same
 * column order: the optional primary-key column, the optional row-count column, then one column
 * per ColumnSettings entry. Group entries become both plain output columns and GROUP BY terms, and
 * every other aggregation type wraps its input column in an aggregate function. Incremental
 * queries may also carry forward the maximum lookup timestamp from the upstream query.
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
using DataType = ObmeDor.Core.Relational.DataType;
using IntegerDataType = ObmeDor.Core.Relational.IntegerDataType;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class AggregateTransform: ITransform, ISchemaTransform
    {
        private readonly AggregateSettings _settings;
        /// <summary>
        /// Literal written into the primary-key column of every output row, so that column holds
        /// the same value in every group.
        /// </summary>
        private const int PrimaryKeyPlaceholderValue = 1;

        public AggregateTransform(AggregateSettings settings)
        {
            _settings = settings;
        }

        public string ViewNameSuffix => "Aggregate";

        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            return new PipelineTableSchema(TransformColumns(inputSchema));
        }

        /// <summary>
        /// Column order here must match the select list built in GenerateQuery: primary key, row
        /// count, then ColumnSettings in their own order, so the predicted schema lines up with the
        /// generated query.
        /// </summary>
        private IEnumerable<IColumn> TransformColumns(IPipelineTableSchema input) =>
            // build the list of literal columns (PK and RowCount)
            _settings.PrimaryKeySettings.Safe(c => GenerateNewColumn(c.OutputColumnId, c.Name, c.DataType))
                .ToEnumerableOrEmpty()
            .Concat(_settings.RowCountSettings.Safe(c => GenerateNewColumn(c.OutputColumnId, c.Name, c.DataType))
                .ToEnumerableOrEmpty())
            // append the transformed columns from the source
            .Concat(_settings.ColumnSettings.Select(aggregation =>
                TransformColumn(aggregation, input)).Select(OverriddenColumn));

        private static IColumn TransformColumn(AggregationColumnSettings aggregation, IPipelineTableSchema input) =>
            GenerateColumn(input, aggregation);

        private static IColumn GenerateNewColumn(ColumnId columnId, IDatabaseObjectName name, DataType dataType)
        {
            return new Column(columnId, name, dataType);
        }

        /// <summary>
        /// The indexer looks up OutputColumnId in the input schema, so each aggregation must name a
        /// column present upstream. Only Count changes the type: a Count over a text column becomes
        /// an integer, while a Sum over a decimal column stays decimal. Per-column overrides are
        /// applied afterwards by OverriddenColumn.
        /// </summary>
        private static IColumn GenerateColumn(IPipelineTableSchema input, AggregationColumnSettings aggregation)
        {
            // grab the existing column
            var column = input[aggregation.OutputColumnId];

            // handle proper data type for count
            // note: ColumnAggregationType.RowCount is not needed here because it's not based upon the input columns
            var outputColumn = aggregation.ColumnAggregationType == ColumnAggregationType.Count
                ? column.CloneAndUpdate(new ColumnUpdateOptions(dataType: new IntegerDataType()))
                : column;

            return outputColumn;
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
            // A full load reads straight from the source table and skips the incremental timestamp
            // handling.
            return GenerateQuery(new QTable(sourceTable), inputSchema, false);
        }

        public IQuerySql GenerateIncrementalQuery(
            ISelectSource sourceQuery,
            IPipeline pipeline,
            IStep step,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            // An incremental load aggregates over the upstream query instead of a table, which
            // lets the timestamp carry-forward below inspect that query's columns.
            return GenerateQuery(sourceQuery, inputSchema, true);
        }

        private IQuerySql GenerateQuery(
            ISelectSource selectSource,
            IPipelineTableSchema inputSchema,
            bool incrementalQuery)
        {
            // Concat<QColumnBase> fixes the element type, because the row-count column is a
            // QExpressionColumn while the other two sources yield QColumnBase.
            var columns = _settings.PrimaryKeySettings.Safe(CreatePrimaryKeyColumn).ToEnumerableOrEmpty()
                .Concat<QColumnBase>(_settings.RowCountSettings.Safe(CreateRowCountColumn).ToEnumerableOrEmpty())
                .Concat(_settings.ColumnSettings.Select(s =>
                    CreateQColumn(
                        s,
                        inputSchema,
                        selectSource)));

            var query = new QSelect(selectSource);
            query.AddColumns(columns);

            // When no entry is Group, the query has no GROUP BY, and the SQL aggregates collapse
            // the whole source into a single row.
            foreach (var groupingColumn in _settings.ColumnSettings.Where(IsGrouping))
            {
                query.AddGroupBy(CreateGroupingColumn(groupingColumn, inputSchema, selectSource));
            }

            if (incrementalQuery)
            {
                // if input query is a session query It might contain Pelvazo_LookupTimestamp column, but if our input is a _Latest view then it won't have it. 
                // In case it won't be in pass through columns, we need to try to add it to the output, as it might be needed by future incremental pipelines
                // that might use this pipeline as an input.
                if (selectSource is IQuerySql inputQuery && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
                {
                    // MAX keeps the column valid under GROUP BY and gives each group the latest
                    // timestamp among its rows. It is added only when the upstream query exposes
                    // the column but the input schema does not already pass it through.
                    inputQuery.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp").Do(
                        c =>
                        {
                            query.AddColumn(new QExpressionColumn(
                                new QAggregateExpression(new QColumn(c.ColumnName) { Table = selectSource },
                                    AggregationFunction.Max), c.ColumnName));
                        });
                }
            }

            return query;
        }

        public bool SupportsIncrementalQuery => true;

        public IEnumerable<IPipelineReference> PipelineReferences => Array.Empty<IPipelineReference>();

        private QColumnBase CreateQColumn(
            AggregationColumnSettings aggregation,
            IPipelineTableSchema inputSchema,
            ISelectSource selectSource) =>
            CreateColumn(aggregation, inputSchema, selectSource);

        private static QExpressionColumn CreateRowCountColumn(RowCountAggregationColumnSettings aggregation)
        {
            // The row count is always cast explicitly to the configured data type.
            return new QExpressionColumn(new QRowCount(), aggregation.Name.Database)
            {
                DataType = aggregation.DataType.ToSqlDataType(),
                ExplicitCast = true
            };
        }

        private static QColumnBase CreatePrimaryKeyColumn(PrimaryKeyAggregationColumnSettings aggregation)
        {
            // The literal starts as an SQL integer and is then cast to the configured primary-key
            // type.
            var column = new QExpressionColumn(new QLiteral(new SqlIntegerDataType(), PrimaryKeyPlaceholderValue),
                aggregation.Name.Database);

            UpdateQColumnDataType(aggregation.DataType.ToSqlDataType(), column);
            return column;
        }

        /// <summary>
        /// A non-null override replaces the column's type; otherwise the existing type stays. An
        /// explicit cast is requested only when a type is known, so a null override on an untyped
        /// column leaves it uncast.
        /// </summary>
        private static void UpdateQColumnDataType(
            SqlDataType? dataTypeOverride,
            QColumnBase column)
        {
            column.DataType = dataTypeOverride ?? column.DataType;
            if (column.DataType != null)
            {
                column.ExplicitCast = true;
            }
        }

        private QColumnBase CreateColumn(
            AggregationColumnSettings columnSettings,
            IPipelineTableSchema inputSchema,
            ISelectSource selectSource)
        {
            var input = inputSchema[columnSettings.OutputColumnId];
            // The output name comes from the column settings overrides, while the input name is
            // still used to read the source.
            var output = OverriddenColumn(input);

            // Default result: the input column renamed to its output name. This is used for Group
            // and for any aggregation type the switch does not handle.
            QColumnBase c = new QColumn(input.Name.Database, output.Name.Database);

            // Qualified with the select source, so the aggregate reads from the same table or
            // query the select is built over.
            var sqlInput = (QColumnBase)new QColumn(input.Name.Database)
            {
                DataType = input.DataType.ToSqlDataType(),
                Table = selectSource
            };

            switch (columnSettings.ColumnAggregationType)
            {
                case ColumnAggregationType.Count:
                    c = new QExpressionColumn(new QAggregateExpression(sqlInput, AggregationFunction.Count),
                        output.Name.Database);
                    break;
                case ColumnAggregationType.Max:
                    c = new QExpressionColumn(new QAggregateExpression(sqlInput, AggregationFunction.Max),
                        output.Name.Database);
                    break;
                case ColumnAggregationType.Min:
                // First is mapped to MIN, so it yields the smallest value rather than the value
                // from any particular row: for values 3, 1 and 2 it returns 1.
                case ColumnAggregationType.First:
                    c = new QExpressionColumn(new QAggregateExpression(sqlInput, AggregationFunction.Min),
                        output.Name.Database);
                    break;
                case ColumnAggregationType.Sum:
                    c = new QExpressionColumn(new QAggregateExpression(sqlInput, AggregationFunction.Sum),
                        output.Name.Database);
                    break;
            }

            // DataType is optional here; when it is null the column keeps whatever type it already
            // carries.
            UpdateQColumnDataType(columnSettings.DataType?.ToSqlDataType(), c);

            return c;
        }

        private static bool IsGrouping(AggregationColumnSettings aggregationColumnSettings) =>
            aggregationColumnSettings.ColumnAggregationType == ColumnAggregationType.Group;

        /// <summary>
        /// Groups by the input column name, not the output alias, because GROUP BY is evaluated
        /// against the source.
        /// </summary>
        private static QColumn CreateGroupingColumn(
            AggregationColumnSettings aggregation,
            IPipelineTableSchema inputSchema,
            ISelectSource selectSource) =>
            new QColumn(inputSchema[aggregation.OutputColumnId].Name.Database) {Table = selectSource};

        private IColumn OverriddenColumn(IColumn column)
        {
            // The settings are looked up by the column's id. This is applied to the
            // per-aggregation columns only, not to the primary-key or row-count columns.
            var settings = _settings.GetColumnSettings(column.Id);

            return column.CloneAndUpdate(settings.ColumnUpdateOptions);
        }
    }
}
