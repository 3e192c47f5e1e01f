/*
 * Holds the pipeline name for a query-identifiers-limit failure and lets callers deconstruct it
 * positionally into that name.
 */
namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public sealed record QueryIdentifiersLimitExceededFailureContext : PipelineNameFailureContext
{
    public QueryIdentifiersLimitExceededFailureContext(string PipelineName) : base(PipelineName)
    {
    }

    public void Deconstruct(out string PipelineName)
    {
        PipelineName = this.PipelineName;
    }
}
