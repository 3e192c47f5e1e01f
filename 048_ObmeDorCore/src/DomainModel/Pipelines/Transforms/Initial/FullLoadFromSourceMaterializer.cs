/*
 * Writes a streamed table into a warehouse table with a single PopulateTable call; the timestamp
 * materializer reuses it to fill its temp table. The class is registered with Autofac as one
 * shared instance.
 */
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public interface IFullLoadFromSourceMaterializer
{
    long Materialize(MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ITableId tableId, IStreamDataTable dataTable,
        ILogger logger, CancellationToken cancellationToken);
}

[SingleInstance(As = new[] { typeof(IFullLoadFromSourceMaterializer) })]
public class FullLoadFromSourceMaterializer : IFullLoadFromSourceMaterializer
{
    // Each column is passed on by database name and SQL data type, in schema order, and the rows
    // are handed over unchanged; the executor's count is returned.
    public long Materialize(MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ITableId tableId, IStreamDataTable dataTable, ILogger logger,
        CancellationToken cancellationToken)
        =>
            executor.PopulateTable(tableId,
                new DataTable(
                    new DataTableSchema(dataTable.Schema.Columns.Select(c =>
                        new DataRowColumn((string)c.Name.Database, c.DataType.ToSqlDataType()))), dataTable.Rows),
                materializeInfo, logger, cancellationToken);
}
