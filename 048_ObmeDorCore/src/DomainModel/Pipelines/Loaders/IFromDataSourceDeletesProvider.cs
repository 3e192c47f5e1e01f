/*
 * Reads rows deleted at the source as a stream data table, shaped by a separate deletes schema and
 * given a start warehouse timestamp.
 */
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using System.Threading;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceDeletesProvider
{
    IStreamDataTable ReadSourceDeletes(IPipeline<IFromDataSourceLoader> pipeline, ISourceTableMaterializationDefinition materializationDefinition,
        ISourceSchema sourceDeletesSchema, WarehouseTimeStamp start, ILogger logger, CancellationToken cancellationToken);
}
