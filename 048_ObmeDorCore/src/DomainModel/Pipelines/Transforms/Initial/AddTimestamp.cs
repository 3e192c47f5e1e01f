/*
 * Adds warehouse modified-time and created-time columns to a pipeline stream, both in the schema
 * it reports and in the rows it passes on. StreamGenerateSchema only extends the schema.
 * StreamProcess builds the same extended schema, finds the positions of the two new columns and
 * fills both with one timestamp for every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public class AddTimestamp : IStreamSchemaTransform, IStreamProcessTransform
    {
        public IPipelineTableSchema StreamGenerateSchema(IPipelineTableSchema input)
        {
            // Adds to a new schema built from the input columns rather than to the input itself.
            var schema = new PipelineTableSchema(input.Columns);

            schema.Add(WarehouseIncrementalLoadSchema.CreateWarehouseModifiedTimeColumn());
            schema.Add(WarehouseIncrementalLoadSchema.CreateWarehouseCreatedTimeColumn());

            return schema;
        }

        public IStreamDataTable StreamProcess(IStreamDataTable table, WarehouseTimeStamp timestamp)
        {
            var columns = table.Schema.Columns
                .Concat(new[]
                {
                    WarehouseIncrementalLoadSchema.CreateWarehouseModifiedTimeColumn(),
                    WarehouseIncrementalLoadSchema.CreateWarehouseCreatedTimeColumn()
                });

            var schema = new StreamDataTableSchema(columns);

            return new StreamDataTable(schema,
                WriteOutputWithTimestamp(table.Rows, schema, timestamp.ToDateTimeUtc()));
        }

        private static IEnumerable<IDataRow> WriteOutputWithTimestamp(
            IEnumerable<IDataRow> rows,
            IStreamDataTableSchema tableSchema,
            DateTime timestamp)
        {
            // Ordinals are looked up once here, not per row, from the schema that already includes
            // the two new columns.
            var modifiedTimeColumnOrdinal =
                tableSchema.Ordinal(WarehouseIncrementalLoadSchema.WarehouseModifiedTimeColumnId);

            var createdTimeColumnOrdinal =
                tableSchema.Ordinal(WarehouseIncrementalLoadSchema.WarehouseCreatedTimeColumnId);

            // Select is lazy, so timestamps are written only as the returned rows are enumerated.
            return rows.Select(r =>
                AddTimestampValue(r, modifiedTimeColumnOrdinal, createdTimeColumnOrdinal, timestamp));
        }

        private static IDataRow AddTimestampValue(
            IDataRow row,
            int modifiedTimeColumnOrdinal,
            int createdTimeColumnOrdinal,
            DateTime timestamp)
        {
            // Both columns get the same value, and the incoming row object itself is written to
            // and returned.
            row[modifiedTimeColumnOrdinal] = timestamp;

            row[createdTimeColumnOrdinal] = timestamp;

            return row;
        }
    }
}
