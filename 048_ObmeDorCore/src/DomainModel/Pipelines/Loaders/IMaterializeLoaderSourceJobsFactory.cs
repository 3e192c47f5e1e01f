/*
 * Declares a factory that returns a sequence of materialize source jobs for a pipeline, given
 * model and process options and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IMaterializeLoaderSourceJobsFactory
{
    IEnumerable<IMaterializeSourceJob> CreateMaterializeJobs(IPipeline pipeline, 
        ModelProcessOptions modelProcessOptions, ProcessOptions processOptions,
        CancellationToken cancellationToken);
}
