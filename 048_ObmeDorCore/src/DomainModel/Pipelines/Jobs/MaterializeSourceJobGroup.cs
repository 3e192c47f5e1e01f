/*
 * Groups an optional publish-loader job with the source materialization jobs of one run.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class MaterializeSourceJobGroup : IJobGroup
    {

        public MaterializeSourceJobGroup(Maybe<IPublishLoaderJob> publishLoaderJob, IReadOnlyList<IMaterializeSourceJob> jobs)
        {
            PublishLoaderJob = publishLoaderJob;
            MaterializeSourceJobs = jobs;
        }

        public Maybe<IPublishLoaderJob> PublishLoaderJob { get; }
        public IReadOnlyList<IMaterializeSourceJob> MaterializeSourceJobs { get; }
        /// <summary>
        /// The array is built anew on each read. The publish job, when present, comes first, then
        /// the materialize jobs in list order.
        /// </summary>
        public IReadOnlyList<IJob> Jobs => PublishLoaderJob.Concat<IJob>(MaterializeSourceJobs).ToArray();
        
        /// <summary>
        /// Each read returns a new empty group with no publish job.
        /// </summary>
        public static MaterializeSourceJobGroup None => new(Maybe.None<IPublishLoaderJob>(), System.Array.Empty<IMaterializeSourceJob>());
    }
}
