/*
 * Two factories, one for Analysis Services and one for Azure Analysis Services, each closing
 * ICubeProcessorFactory over its own connection info type and creating a cube processor
 * asynchronously.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers.Processing
{
    public interface IConfiguredAnalysisServicesCubeProcessorFactory : ICubeProcessorFactory<IAnalysisServicesServerConnectionInfo>
    {
        /// <summary>
        /// Takes the pipelines to process and a CancellationToken; the processor arrives through
        /// the returned Task.
        /// </summary>
        Task<ICubeProcessor> CreateProcessor(IAnalysisServicesServerConnectionInfo connectionInfo, IReadOnlyList<IPipeline> pipelinesToProcess, CancellationToken cancellationToken);
    }

    public interface IConfiguredAzureAnalysisServicesCubeProcessorFactory : ICubeProcessorFactory<IAzureAnalysisServicesServerConnectionInfo>
    {
        Task<ICubeProcessor> CreateProcessor(IAzureAnalysisServicesServerConnectionInfo connectionInfo, IReadOnlyList<IPipeline> pipelinesToProcess, CancellationToken cancellationToken);
    }
}
