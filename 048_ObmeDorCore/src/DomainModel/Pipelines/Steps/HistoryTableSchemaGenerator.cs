/*
 * Derives a history table's layout from a pipeline and its history step, and builds the queries
 * that read the step's input. GenerateSchema takes key and tracked columns from the step's history
 * view schema and adds the revision, revision start and revision end columns defined in the
 * history settings. GenerateWarehouseSchemaColumns flattens that into the physical column order,
 * and GenerateWarehouseSchema wraps the result with storage flags from the process options.
 * GenerateSourceQuery and GeneratePreviewQuery select the same key-then-tracked columns from an
 * input table, casting where update options change a type. The preview query also stamps each row
 * as an open first revision.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel.Pipelines.Results;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.Core.Relational;
    using ObmeDor.Core.Warehouse;
    using ObmeDor.SqlGraph;
    using ObmeDor.SqlGraph.DataTypes;
    using ObmeDor.SqlGraph.Expressions;

    /// <summary>
    /// Methods to create a <see cref="HistoryTableSchema"/> and a <see cref="WarehouseTableSchema"/>
    /// from a <see cref="IHistoryStep"/>.
    /// </summary>
    public class HistoryTableSchemaGenerator : IHistoryTableSchemaGenerator
    {
        private readonly IPipelineWarehouseTableIds pipelineWarehouseTableIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryTableSchemaGenerator"/> class.
        /// </summary>
        public HistoryTableSchemaGenerator(IPipelineWarehouseTableIds pipelineWarehouseTableIds)
        {
            this.pipelineWarehouseTableIds = pipelineWarehouseTableIds;
        }

        /// <summary>
        /// Gets the columns of the output schema.
        /// </summary>
        public IReadOnlyList<WarehouseTableColumn> GenerateWarehouseSchemaColumns(IPipeline pipeline, IHistoryStep step)
        {
            var schema = this.GenerateSchema(pipeline, step);
            var columns = new List<WarehouseTableColumn>();
            // This order fixes the table's column layout: keys, then revision, revision start and
            // revision end, then tracked columns.
            columns.AddRange(schema.Keys);
            columns.Add(schema.Revision);
            columns.Add(schema.RevisionStart);
            columns.Add(schema.RevisionEnd);
            columns.AddRange(schema.TrackedColumns);
            return columns.AsReadOnly();
        }

        /// <summary>
        /// Gets the warehouse schema of this instance.
        /// </summary>
        /// <param name="pipeline">
        /// The pipeline.
        /// </param>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <param name="processOptions">
        /// The process options.
        /// </param>
        /// <returns>
        /// The warehouse schema.
        /// </returns>
        public WarehouseTableSchema GenerateWarehouseSchema(IPipeline pipeline, IHistoryStep step, ModelProcessOptions processOptions)
        {
            var columns = this.GenerateWarehouseSchemaColumns(pipeline, step);
            // The columnar-store setting is passed once negated and once as is, so exactly one of
            // the two storage flags is set. No unique constraints are declared.
            var schema = new WarehouseTableSchema(columns, Array.Empty<WarehouseTableUniqueConstraint>(), !processOptions.ColumnarStoreTablesEnabled(), processOptions.ColumnarStoreTablesEnabled());
            return schema;
        }

        /// <summary>
        /// Generates the history schema.
        /// </summary>
        /// <param name="pipeline">
        /// The pipeline.
        /// </param>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <returns>
        /// The history schema.
        /// </returns>
        public HistoryTableSchema GenerateSchema(IPipeline pipeline, IHistoryStep step)
        {
            var viewSchema = step.GetHistorySchema();

            // The null-forgiving lookup relies on GetKeySettings having dropped keys missing from
            // the input schema, and on the history schema containing every remaining key.
            var keyColumns = GetKeySettings(pipeline, step).Select(s => viewSchema[s.OutputColumnId]!);
            // Tracked columns are looked up the same way, with keys already excluded by
            // GetTrackedSettings.
            var trackedColumns = GetTrackedSettings(pipeline, step).Select(c => viewSchema[c.OutputColumnId]!);
            return new HistoryTableSchema(
                keyColumns.Select(c => CreateWarehouseColumn(pipeline, c)).ToArray(),
                trackedColumns.Select(c => CreateWarehouseColumn(pipeline, c)).ToArray(),
                CreateWarehouseColumn(pipeline, CreateColumn(step.HistorySettings.RevisionColumnSettings)),
                CreateWarehouseColumn(pipeline, CreateColumn(step.HistorySettings.RevisionStartColumnSettings)),
                CreateWarehouseColumn(pipeline, CreateColumn(step.HistorySettings.RevisionEndColumnSettings)));
        }

        /// <summary>
        /// Generates the source query.
        /// </summary>
        /// <param name="pipeline">
        /// The pipeline.
        /// </param>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <returns>
        /// The <see cref="QSelect"/>.
        /// </returns>
        public QSelect GenerateSourceQuery(IPipeline pipeline, IHistoryStep step)
        {
            // The source query reads from the table produced by the step before this history step.
            var table = new QTable(this.pipelineWarehouseTableIds.GetPreviousStepTableId(pipeline, step));
            var query = new QSelect(table);
            query.AddColumns(SourceColumns(pipeline, step, table));
            return query;
        }

        /// <summary>
        /// Generates a query that selects the preview schema from the provided input table.
        /// </summary>
        /// <param name="pipeline">
        /// The pipeline.
        /// </param>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <param name="inputTableId">
        /// The input table id.
        /// </param>
        public QSelect GeneratePreviewQuery(IPipeline pipeline, IHistoryStep step, ITableId inputTableId)
        {
            var table = new QTable(inputTableId);
            var query = new QSelect(table);
            query.AddColumns(SourceColumns(pipeline, step, table));

            var history = this.GenerateSchema(pipeline, step);
            // Every preview row looks like a first version: revision 1, starting at the current
            // UTC time, with a null end meaning still current.
            query.AddColumns(new QColumnBase[]
            {
                new QExpressionColumn(new QLiteral(new SqlIntegerDataType(), 1), history.Revision.Name),
                new QExpressionColumn(new QUtcDate(), history.RevisionStart.Name),
                new QExpressionColumn(new QLiteral(new SqlDateTimeDataType(null), null), history.RevisionEnd.Name),
            });
            return query;
        }

        private static IEnumerable<QColumn> SourceColumns(IPipeline pipeline, IHistoryStep step, QTable table)
        {
            var inputSchema = step.InputSchema;
            // Keys come before tracked columns, matching the order of the warehouse schema without
            // the revision columns.
            return GetKeySettings(pipeline, step).Concat(GetTrackedSettings(pipeline, step))
                .Select(s => CreateColumn(s, inputSchema, table));
        }

        private static IEnumerable<HistoryColumnSettings> GetKeySettings(IPipeline pipeline, IHistoryStep step)
        {
            // Order follows pipeline.Keys. A key with no column in the step's input schema is
            // skipped rather than failing.
            return from key in pipeline.Keys
                   where step.InputSchema[key] != null
                   select step.HistorySettings.GetSettings(key);
        }

        private static IEnumerable<HistoryColumnSettings> GetTrackedSettings(IPipeline pipeline, IHistoryStep step)
        {
            // Keys are excluded from tracked columns so a key also marked Tracked is not emitted
            // twice. For example, with keys [Id] and tracked settings for Id and Name, only Name
            // is returned.
            var keys = pipeline.Keys.ToHashSet();
            return from s in step.HistorySettings.ColumnTrackingTypes
                   where s.ColumnTrackingType == ColumnTrackingType.Tracked
                   where keys.Contains(s.OutputColumnId) == false
                   select s;
        }

        private static QColumn CreateColumn(HistoryColumnSettings settings, IPipelineTableSchema inputSchema, QTable table)
        {
            // The source name comes from the input column and the alias from the output column
            // after the update options are applied, so renames are carried by the select.
            var inputColumn = inputSchema[settings.OutputColumnId]!;
            var outputColumn = inputColumn.CloneAndUpdate(settings.ColumnUpdateOptions);
            var c = new QColumn(inputColumn.Name.Database, outputColumn.Name.Database) { DataType = inputColumn.DataType.ToSqlDataType(), Table = table };
            // The types are compared as SQL types. For example, if the options turn an integer
            // column into text, the column takes the text type and is explicitly cast; otherwise
            // it keeps the input type with no cast.
            if (inputColumn.DataType.ToSqlDataType() != outputColumn.DataType.ToSqlDataType())
            {
                c.DataType = outputColumn.DataType.ToSqlDataType();
                c.ExplicitCast = true;
            }

            return c;
        }

        private static IColumn CreateColumn(ICreatingOutputHistoryColumnSettings settings)
        {
            // Revision columns come only from the history settings, not from the input schema.
            return new Column(settings.OutputColumnId, settings.Name, settings.DataType);
        }

        private static WarehouseTableColumn CreateWarehouseColumn(IPipeline pipeline, IColumn column)
        {
            var isKey = pipeline.IsKey(column.Id);
            // The key order is the column's index in pipeline.Keys. With keys [A, B], B gets order
            // 1, and non-key columns get no order.
            int? keyOrder = isKey ? pipeline.Keys.IndexOf(column.Id) : null;
            // The flag after isKey is its negation, so key and non-key columns are always marked
            // oppositely.
            return new WarehouseTableColumn(column.Name.Database, column.DataType.ToSqlDataType(), isKey, !isKey, keyOrder, null);
        }
    }
}
