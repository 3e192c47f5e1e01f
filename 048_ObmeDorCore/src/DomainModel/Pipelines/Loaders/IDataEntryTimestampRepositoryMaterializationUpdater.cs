/*
 * Updates data-entry timestamps around a staging materialization: before it from the definition
 * alone, after it with the process timestamp and a warehouse command executor.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataEntryTimestampRepositoryMaterializationUpdater
{
    void UpdateTimestampPreMaterialization(IStagingTableMaterializationDefinition materializationDefinition);

    void UpdateTimestampPostMaterialization(IStagingTableMaterializationDefinition materializationDefinition, ProcessTimeStamp processTimestamp, IWarehouseCommandExecutor commandExecutor);
}
