/*
 * Restores a history table from a zipped snapshot. It reads the target table's schema from the
 * warehouse, deserializes the snapshot's metadata and rows, and rebuilds a column list from the
 * snapshot schema. On a mismatch it throws; otherwise the rows are inserted in that column order.
 */
using Autofac.AttributeExtensions;
using System.Data.Common;
using System.IO;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Ionic.Zip;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// A Component which imports a history table from a <see cref="IHistoryTableSnapshot"/>.
    /// </summary>
    [SingleInstance]
    public class HistoryTableSnapshotImporter(
        IProcessTableIdGenerator tableIdGenerator,
        IHistoryTableSchemaConverter historyTableSchemaConverter,
        HistoryTableSnapshotSerializer historySnapshotSerializer,
        ILogger logger)
    {
        private readonly ILogger logger = logger;

        #region Public Methods
        /// <summary>
        /// Imports a snapshot.
        /// </summary>
        public void ImportSnapshot(IHistoryStep historyStep, IWarehouseCommandExecutor commandExecutor, IWarehouseTableSchemaComparer warehouseTableSchemaComparer, Stream snapshotStream, CancellationToken cancellationToken)
        {
            var historyTableId = tableIdGenerator.CreateHistoryTableId(historyStep);
            var warehouseTableSchema = commandExecutor.GetWarehouseTableSchema(historyTableId, cancellationToken);

            // Rows are extracted lazily from the archive's entries, so PopulateTable must consume
            // them before this using scope disposes the zip.
            using var zipFile = ZipFile.Read(snapshotStream);
            var (snapshotMetadata, data) =
                historySnapshotSerializer.Deserialize(zipFile);

            // Check that schemas match.
            var warehouseColumns = WarehouseColumns(
                    historyTableSchemaConverter.ToDomainModel(snapshotMetadata.HistoryTableSchema))
                .ToArray();
            // The live schema is compared with a copy of itself carrying the snapshot's columns,
            // so only the column lists can differ.
            if (!warehouseTableSchemaComparer.AreEquivalent(warehouseTableSchema,
                warehouseTableSchema with { Columns = warehouseColumns }))
            {
                throw new InvalidOperationException(
                    "The schema of the history table doesn't match the schema in the snapshot.");
            }

            // Insert data.
            var dataTable = new DataTable(
                new DataTableSchema(warehouseColumns.Select(
                    c => new DataRowColumn(c.Name, c.DataType))),
                data.Select(r => new DataRow(r)));

            // Columns come from the list used in the check, so each row's values must follow that
            // order.
            commandExecutor.PopulateTable(
                historyTableId,
                dataTable,
                null,
                logger,
                CancellationToken.None);
        }

        /// <summary>
        /// Keys first, then revision, revision start and revision end, then tracked columns; two
        /// keys and three tracked columns give eight columns.
        /// </summary>
        private static IEnumerable<WarehouseTableColumn> WarehouseColumns(
            Core.Warehouse.HistoryTableSchema snapshotSchema)
        {
            var columns = new List<WarehouseTableColumn>();
            columns.AddRange(snapshotSchema.Keys);
            columns.Add(snapshotSchema.Revision);
            columns.Add(snapshotSchema.RevisionStart);
            columns.Add(snapshotSchema.RevisionEnd);
            columns.AddRange(snapshotSchema.TrackedColumns);
            return columns;
        }
        #endregion
    }
}
