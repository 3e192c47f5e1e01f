/*
 * Writes a history table of a history step to an output stream as a snapshot. It first resolves
 * the table id, then loads the last materialized schema and selects the table's data with it. The
 * metadata is the current compression mode and the schema, which is generated from the pipeline
 * when none was materialized. It goes through the snapshot serializer with the data, or with an
 * empty table. File names pair the database and table name with a UTC timestamp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Hyperion;
using LZ4;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance(As = new[] { typeof(IHistoryTableSnapshotter) })]
    public class HistoryTableSnapshotter : IHistoryTableSnapshotter
    {
        private readonly IProcessTableIdGenerator tableIdGenerator;
        private readonly IPublishedHistoryTableSchemaRepositoryFactory historyTableSchemaRepositoryFactory;
        private readonly IHistoryTableSchemaConverter historyTableSchemaConverter;
        private readonly HistoryTableSnapshotSerializer historySnapshotSerializer;
        private readonly HistorySnapshotCompressionModeSetting historySnapshotCompressionMode;
        private readonly HistorySnapshotCompressionBatchSize historySnapshotCompressionBatchSize;

        public HistoryTableSnapshotter(
            IProcessTableIdGenerator tableIdGenerator,
            IPublishedHistoryTableSchemaRepositoryFactory historyTableSchemaRepositoryFactory,
            IHistoryTableSchemaConverter historyTableSchemaConverter,
            HistoryTableSnapshotSerializer historySnapshotSerializer,
            HistorySnapshotCompressionModeSetting historySnapshotCompressionMode,
            HistorySnapshotCompressionBatchSize historySnapshotCompressionBatchSize)
        {
            this.tableIdGenerator = tableIdGenerator;
            this.historyTableSchemaRepositoryFactory = historyTableSchemaRepositoryFactory;
            this.historyTableSchemaConverter = historyTableSchemaConverter;
            this.historySnapshotSerializer = historySnapshotSerializer;
            this.historySnapshotCompressionMode = historySnapshotCompressionMode;
            this.historySnapshotCompressionBatchSize = historySnapshotCompressionBatchSize;
        }

        public void SnapshotHistoryTable(
            IPipeline pipeline,
            IHistoryStep historyStep,
            IHistoryTableSchemaGenerator historyTableSchemaGenerator,
            IWarehouseCommandExecutor commandExecutor,
            Stream outputStream,
            CancellationToken cancellationToken)
        {
            HistoryTableId historyTable = this.tableIdGenerator.CreateHistoryTableId(historyStep);

            // Returns null when the table has no materialized schema, in which case no data is
            // queried.
            HistoryTableSchema historyTableSchema = this.historyTableSchemaRepositoryFactory.Create(commandExecutor).GetLastMaterializedSchema(historyTable, cancellationToken);
            IDataTable historyTableData = GetHistoryData(historyTable, historyTableSchema, commandExecutor, cancellationToken);

            // Both settings are read once here, so the mode recorded in the metadata is the one
            // used to write the rows.
            HistorySnapshotCompressionMode snapshotCompressionMode = this.historySnapshotCompressionMode.Value;
            uint historySnapshotCompressionBatch = this.historySnapshotCompressionBatchSize.Value;

            this.historySnapshotSerializer.Serialize(
                new SHistoryTableSnapshotMetadata
                {
                    CompressionMode = snapshotCompressionMode.ConvertByName<SCompressionMode>(),
                    HistoryTableSchema = this.historyTableSchemaConverter.ToSerializationModel(historyTableSchema ?? historyTableSchemaGenerator.GenerateSchema(pipeline, historyStep))
                },
                historyTableData ?? new DataTable(new DataTableSchema(Array.Empty<DataRowColumn>()), new IDataRow[0]),
                snapshotCompressionMode,
                historySnapshotCompressionBatch,
                outputStream,
                cancellationToken
                );
        }

        public string GenerateSnapshotFileName(DatabaseName databaseName, string tableName)
        {
            return GenerateFileName(databaseName, tableName) + ".zaphistory";
        }

        private static IDataTable GetHistoryData(HistoryTableId historyTable, HistoryTableSchema historyTableSchema, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
        {
            // A null schema means there is no table to read, and the caller substitutes an empty
            // table.
            if (historyTableSchema == null)
            {
                return null;
            }

            QSelect historyTableQuery = new QSelect(new QTable(historyTable));
            historyTableQuery.AddColumns(QueryColumns(historyTableSchema));

            return commandExecutor.ExecuteTableQuery(historyTableQuery, cancellationToken);
        }

        private static IEnumerable<QColumnBase> QueryColumns(HistoryTableSchema historyTableSchema)
        {
            var columns = new List<QColumnBase>();

            // Selects keys, revision, revision start, revision end and then tracked columns in
            // this order, so columns outside the schema are not part of the snapshot.
            columns.AddRange(historyTableSchema.Keys.Select(k => new QColumn(k.Name)));
            columns.Add(new QColumn(historyTableSchema.Revision.Name));
            columns.Add(new QColumn(historyTableSchema.RevisionStart.Name));
            columns.Add(new QColumn(historyTableSchema.RevisionEnd.Name));

            columns.AddRange(historyTableSchema.TrackedColumns.Select(c => new QColumn(c.Name)));

            return columns;
        }

        private static string GenerateFileName(DatabaseName databaseName, string tableName)
        {
            // Each part is escaped for Windows file names, because the "u" time format contains
            // colons. For database Sales and table Orders the result is "Sales - Orders - <escaped
            // UTC time>". The caller adds the extension, and each call stamps the current time, so
            // repeated calls give different names.
            return new[] { databaseName.ToString(), tableName, DateTime.UtcNow.ToString("u") }
                .Select(part => part.EscapeForWindowsFileName())
                .Join(" - ");
        }
    }
}
