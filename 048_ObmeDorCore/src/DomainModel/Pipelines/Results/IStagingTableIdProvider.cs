/*
 * Returns the staging table id for a pipeline.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IStagingTableIdProvider
{
    IStagingTableId GetStagingTable(IPipeline pipeline);
}
