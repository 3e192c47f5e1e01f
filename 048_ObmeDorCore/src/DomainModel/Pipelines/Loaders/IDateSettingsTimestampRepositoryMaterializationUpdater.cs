/*
 * Updates date-settings timestamps around a staging materialization: before it from the
 * definition, after it with the process timestamp, and without a command executor.
 */
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDateSettingsTimestampRepositoryMaterializationUpdater
{
    void UpdateTimestampPreMaterialization(IStagingTableMaterializationDefinition stagingTableMaterializationDefinition);

    void UpdateTimestampPostMaterialization(IStagingTableMaterializationDefinition stagingTableMaterializationDefinition, ProcessTimeStamp processTimestamp);
}
