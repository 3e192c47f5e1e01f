/*
 * Adapts a processor factory that needs typed connection info to the plain ICubeProcessorFactory
 * interface. The adapter stores only the cube server provider. It reads the provider's current
 * Cube each time it needs connection info or the storage engine, so both follow whichever cube is
 * current then. The pipelines and cancellation token go through to the inner factory unchanged.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.ModelServers.Processing
{
    public class GenericCubeProcessorFactory<TConnectionInfo> : ICubeProcessorFactory
    {
        private readonly ICubeServerProvider _cubeServerProvider;
        private readonly ICubeProcessorFactory<TConnectionInfo> _cubeProcessorFactory;

        public GenericCubeProcessorFactory(ICubeServerProvider cubeServerProvider,
            ICubeProcessorFactory<TConnectionInfo> cubeProcessorFactory)
        {
            _cubeServerProvider = cubeServerProvider;
            _cubeProcessorFactory = cubeProcessorFactory;
        }

        public Task<ICubeProcessor> CreateProcessor(IReadOnlyList<IPipeline> pipelines, CancellationToken cancellationToken)
        {
            return _cubeProcessorFactory.CreateProcessor(ConnectionInfo, pipelines, cancellationToken);
        }

        /// <summary>
        /// Read on each access, so it can change between calls if the provider's cube changes.
        /// </summary>
        public StorageEngine StorageEngine => _cubeServerProvider.Cube.StorageEngine;

        /// <summary>
        /// Throws InvalidCastException when the current cube does not expose connection info of
        /// TConnectionInfo. This is the same cast the republishing judge and the expression
        /// deployer make.
        /// </summary>
        private TConnectionInfo ConnectionInfo => ((IHasCubeServerConnectionInfo<TConnectionInfo>)_cubeServerProvider.Cube).ConnectionInfo;
    }
}
