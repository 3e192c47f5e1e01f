/*
 * Returns a read-only list of sum members for one pipeline, with cancellation.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.UI.Processing;

public interface IPipelineSumMemberRetriever
{
    IReadOnlyList<ISumMember> RetrieveUniqueSumMembers(IPipeline pipeline, CancellationToken cancellationToken);
}
