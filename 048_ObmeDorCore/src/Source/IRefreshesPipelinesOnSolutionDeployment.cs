/*
 * Asynchronously refreshes the configuration of a single pipeline and supports cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Source;

public interface IRefreshesPipelinesOnSolutionDeployment
{
    Task RefreshPipelineConfiguration(IPipeline pipeline, CancellationToken cancellationToken);
}
