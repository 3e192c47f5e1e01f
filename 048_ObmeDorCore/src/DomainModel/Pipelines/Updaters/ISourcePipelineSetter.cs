/*
 * Declares asynchronously setting a source pipeline, with cancellation; no target pipeline is
 * passed.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISourcePipelineSetter
{
    Task SetSourcePipeline(IPipeline sourcePipeline, CancellationToken cancellationToken);
}
