/*
 * Holds the pipeline name for a warehouse data failure and supports positional deconstruction into
 * that name.
 */
namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public sealed record WarehouseDataFailureContext : PipelineNameFailureContext
{
    public WarehouseDataFailureContext(string PipelineName) : base(PipelineName)
    {
    }

    public void Deconstruct(out string PipelineName)
    {
        PipelineName = this.PipelineName;
    }
}
