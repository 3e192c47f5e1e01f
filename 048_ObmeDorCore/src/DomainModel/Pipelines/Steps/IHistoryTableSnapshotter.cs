/*
 * Writes a history table snapshot to a stream the caller supplies, using a schema generator and a
 * command executor, and names snapshot files from a database and table name.
 */
using ObmeDor.Core.Warehouse;
using System.IO;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryTableSnapshotter
    {
        void SnapshotHistoryTable(IPipeline pipeline, IHistoryStep historyStep, IHistoryTableSchemaGenerator historyTableSchemaGenerator, IWarehouseCommandExecutor commandExecutor, Stream outputStream, CancellationToken cancellationToken);
        string GenerateSnapshotFileName(DatabaseName databaseName, string tableName);
    }
}
