/*
 * Checks a bulk incremental partition configuration against source and staging table schemas,
 * returning true when valid.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IBulkIncrementalPartitionConfigurationValidator
{
    bool AreSettingValid(BulkIncrementalPartitionConfiguration configuration, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema);
}
