/*
 * Writes a data entry pipeline into its staging table, either as a full load or incrementally,
 * both given a process timestamp and a warehouse command executor. Only the incremental path takes
 * model process options.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;
using System.Threading;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataEntryMaterializer
{
    void MaterializeFullLoad(IStagingTableMaterializationDefinition materializationDefinition, IPipeline<IFromDataEntryLoader> pipeline,
        MaterializeDataEntryInfo materializeInfo, ProcessTimeStamp timestamp,
        IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken);

    void MaterializeIncremental(IStagingTableMaterializationDefinition materializationDefinition, IPipeline<IFromDataEntryLoader> pipeline,
        MaterializeDataEntryInfo materializeInfo, ProcessTimeStamp timestamp, ModelProcessOptions processOptions,
        IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken);
}
