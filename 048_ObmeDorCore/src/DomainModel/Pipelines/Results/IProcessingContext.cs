/*
 * Processing context for publishing, adding a staging table id.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IProcessingContext: IProcessingContextBase
{
    IStagingTableId StagingTable { get; }
}
