/*
 * Describes one materialize-source job for a parallel run: it waits for the publish-loader jobs of
 * its own pipeline and reports Continue as its error behavior. It is counted against every
 * data-source constraint it was given plus the overall source constraint.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ParallelMaterializeSourceJobDefinition : IParallelJobDefinition
    {
        private IMaterializeSourceJob materializeSourceJob;
        private IReadOnlyList<DataSourceJobConstraint> dataSourceConstraints;
        private IJobConstraint materializeAllSourcesConstraint;
        private IReadOnlyList<IPublishLoaderJob> allPublishLoaderJobs;

        public ParallelMaterializeSourceJobDefinition(IMaterializeSourceJob materializeSourceJob, IReadOnlyList<DataSourceJobConstraint> dataSourceConstraints, IJobConstraint materializeAllSourcesConstraint, IReadOnlyList<IPublishLoaderJob> allPublishLoaderJobs)
        {
            this.materializeSourceJob = materializeSourceJob;
            this.dataSourceConstraints = dataSourceConstraints;
            this.materializeAllSourcesConstraint = materializeAllSourcesConstraint;
            this.allPublishLoaderJobs = allPublishLoaderJobs;
        }

        public IJob Job => materializeSourceJob;


        public IEnumerable<IJob> Dependencies => allPublishLoaderJobs.Where(j => j.Pipeline.Equals(materializeSourceJob.Pipeline));


        /// <summary>
        /// Append yields the data-source constraints in their given order and then the overall
        /// constraint last, without changing the list. With no data-source constraints, only the
        /// overall one remains.
        /// </summary>
        public IEnumerable<IJobConstraint> Constraints => dataSourceConstraints.Append<IJobConstraint>(materializeAllSourcesConstraint);


        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
    }
}
