/*
 * Holds the pipeline name for a query plan generation failure and supports positional
 * deconstruction into that name.
 */
namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public sealed record QueryPlanGenerationFailureContext : PipelineNameFailureContext
{
    public QueryPlanGenerationFailureContext(string PipelineName) : base(PipelineName)
    {
    }

    public void Deconstruct(out string PipelineName)
    {
        PipelineName = this.PipelineName;
    }
}
