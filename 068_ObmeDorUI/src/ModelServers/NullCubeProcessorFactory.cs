/*
 * Supplies a cube processor whose publish, process, publish-and-process and backup operations all
 * return at once and do nothing. CreateProcessor ignores its pipelines and token and hands back a
 * task that is already complete. The storage engine it reports is fixed rather than read from any
 * cube server.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.UI.ModelServers
{
    public class NullCubeProcessorFactory : ICubeProcessorFactory
    {
        public Task<ICubeProcessor> CreateProcessor(IReadOnlyList<IPipeline> pipelines, CancellationToken cancellationToken)
        {
            // Builds a new processor on each call. It holds no state, so instances are
            // interchangeable.
            return Task.FromResult<ICubeProcessor>(new NullCubeProcessor());
        }

        /// <summary>
        /// Always reports SSAS, whatever cube is configured. GenericCubeProcessorFactory, by
        /// contrast, asks the current cube.
        /// </summary>
        public StorageEngine StorageEngine => StorageEngine.Ssas;

        /// <summary>
        /// Every member ignores its options, loggers and cancellation token. Nothing is logged, and
        /// a cancelled token never raises an exception from here.
        /// </summary>
        private class NullCubeProcessor : ICubeProcessor
        {
            public void PublishAndProcessDatabase(CubeProcessOptions processOptions, Serilog.ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
            {
            }

            public void PublishDatabase(Serilog.ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
            {
            }

            public void ProcessDatabase(CubeProcessOptions processOptions, Serilog.ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
            {
            }

            public void BackupDatabase(Serilog.ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
            {
            }
        }
    }
}
