/*
 * Processing context for a publish run, which carries the staging table fixed at construction
 * alongside the pipeline.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

internal class PublishContext : ProcessingContext<IStagingTableId>, IProcessingContext
{
    public PublishContext(IStagingTableId stagingTable, IPipeline pipeline)
        : base(pipeline)
    {
        StagingTable = stagingTable;
    }

    public override IStagingTableId StagingTable { get; }
}
