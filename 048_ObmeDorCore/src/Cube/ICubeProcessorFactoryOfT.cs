using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Cube
{
    /// <summary>
    /// Creates a processor for the given pipelines on one kind of cube server, given that server's
    /// connection info (GenericCubeProcessorFactory passes the configured cube's).
    /// </summary>
    public interface ICubeProcessorFactory<in TConnectionInfo>
    {
        Task<ICubeProcessor> CreateProcessor(TConnectionInfo connectionInfo, IReadOnlyList<IPipeline> pipelinesToProcess, CancellationToken cancellationToken);
    }
}
