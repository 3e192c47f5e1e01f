/*
 * Contract for writing source delete rows into a staging table with a prepared warehouse schema
 * and returning a count; FromDataSourceMaterializer calls it for source deletes.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public interface IFromDataSourceDeletesMaterializer
{
    long Materialize(IWarehouseTableSchema deletesSchema, MaterializeSourceInfo materializeSourceInfo, IWarehouseCommandExecutor executor, ITableId tableId,
        IStreamDataTable dataTable, ILogger logger, CancellationToken cancellationToken);
}
