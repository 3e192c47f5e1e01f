/*
 * Chooses a cube processor factory by the kind of cube server the provider currently holds. Both
 * plain and provisioned Analysis Services go to the Analysis Services factory, and Azure Analysis
 * Services goes to the Azure factory. A model with no cube server gets a processor whose
 * operations do nothing, so callers always receive a processor and need no null check.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.UI.ModelServers.Processing
{
    public class CubeProcessorFactory : ICubeProcessorFactory
    {
        private readonly ICubeServerProvider _cubeServerProvider;
        private readonly IConfiguredAnalysisServicesCubeProcessorFactory _analysisServicesCubeProcessorFactory;
        private readonly IConfiguredAzureAnalysisServicesCubeProcessorFactory
            _azureAnalysisServicesCubeProcessorFactory;

        public CubeProcessorFactory( ICubeServerProvider cubeServerProvider,
            IConfiguredAnalysisServicesCubeProcessorFactory analysisServicesCubeProcessorFactory,
            IConfiguredAzureAnalysisServicesCubeProcessorFactory azureAnalysisServicesCubeProcessorFactory )
        {
            _cubeServerProvider = cubeServerProvider;
            _analysisServicesCubeProcessorFactory = analysisServicesCubeProcessorFactory;
            _azureAnalysisServicesCubeProcessorFactory = azureAnalysisServicesCubeProcessorFactory;
        }

        /// <summary>
        /// Match takes one handler per cube server kind, and the provider's cube is read on every
        /// call. The no-server case returns an already completed task, so nothing is awaited there.
        /// </summary>
        public Task<ICubeProcessor> CreateProcessor( IReadOnlyList<IPipeline> pipelines,
            CancellationToken cancellationToken ) =>
            _cubeServerProvider.Cube.Match(
                analysisServices => _analysisServicesCubeProcessorFactory.CreateProcessor(
                    analysisServices.ConnectionInfo, pipelines, cancellationToken ),
                provisionedAnalysisServices => _analysisServicesCubeProcessorFactory.CreateProcessor(
                    provisionedAnalysisServices.ConnectionInfo, pipelines, cancellationToken ),
                azureAnalysisServices => _azureAnalysisServicesCubeProcessorFactory.CreateProcessor(
                    azureAnalysisServices.ConnectionInfo, pipelines, cancellationToken ),
                noCubeServer => Task.FromResult( (ICubeProcessor)new NullCubeProcessor() ) );

        /// <summary>
        /// Also read on every call, so it follows any change to the provider's cube.
        /// </summary>
        public StorageEngine StorageEngine => _cubeServerProvider.Cube.StorageEngine;

        /// <summary>
        /// Each method returns at once without using the logger, the cube logger or the token.
        /// Publish, process and backup therefore complete as no-ops when no cube server is
        /// configured.
        /// </summary>
        class NullCubeProcessor : ICubeProcessor
        {
            public void PublishAndProcessDatabase( CubeProcessOptions processOptions, Serilog.ILogger logger,
                ICubeMessageLogger cubeLogger, CancellationToken cancellationToken )
            {
            }

            public void PublishDatabase( Serilog.ILogger logger, ICubeMessageLogger cubeLogger,
                CancellationToken cancellationToken )
            {
            }

            public void ProcessDatabase( CubeProcessOptions processOptions, Serilog.ILogger logger,
                ICubeMessageLogger cubeLogger, CancellationToken cancellationToken )
            {
            }

            public void BackupDatabase( Serilog.ILogger logger, ICubeMessageLogger cubeLogger,
                CancellationToken cancellationToken )
            {
            }
        }
    }
}
