/*
 * Defines the operations run against a cube database (publish, process, the two combined, and
 * backup), plus a factory that asynchronously builds a processor for a list of pipelines. Every
 * operation takes a Serilog logger, a separate cube message logger and a cancellation token, and
 * returns void. Callers therefore learn of results only through the loggers passed in or through
 * exceptions.
 */
using Serilog;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Cube
{
    public interface ICubeProcessor
    {
        /// <summary>
        /// Takes the same CubeProcessOptions as ProcessDatabase; PublishDatabase and BackupDatabase
        /// take no options.
        /// </summary>
        void PublishAndProcessDatabase
            (CubeProcessOptions processOptions
           , ILogger logger
           , ICubeMessageLogger cubeLogger, CancellationToken cancellationToken);
        void PublishDatabase(ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken);
        void ProcessDatabase
            (CubeProcessOptions processOptions
           , ILogger logger
           , ICubeMessageLogger cubeLogger
           , CancellationToken cancellationToken);
        void BackupDatabase(ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken);
    }

    public interface ICubeProcessorFactory
    {
        Task<ICubeProcessor> CreateProcessor(IReadOnlyList<IPipeline> pipelines, CancellationToken cancellationToken);
        /// <summary>
        /// Exposed alongside the async factory method, so it can be read without creating a
        /// processor.
        /// </summary>
        StorageEngine StorageEngine { get; }
    }
}
