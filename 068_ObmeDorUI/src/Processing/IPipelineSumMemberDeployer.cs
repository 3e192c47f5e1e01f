/*
 * Deploys sum members for a pipeline synchronously, with cancellation.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Processing;

public interface IPipelineSumMemberDeployer
{
    void Deploy(IPipeline pipeline, CancellationToken cancellationToken);
}
