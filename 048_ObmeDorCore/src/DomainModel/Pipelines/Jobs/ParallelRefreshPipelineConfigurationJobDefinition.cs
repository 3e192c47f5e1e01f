/*
 * Describes one refresh-pipeline-configuration job for a parallel run: it waits for the refresh
 * jobs of the pipelines its pipeline depends on, is counted against the data-source constraints it
 * was given, and reports Continue.
 */
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ParallelRefreshPipelineConfigurationJobDefinition : IParallelJobDefinition
    {
        private RefreshPipelineConfigurationJob refreshPipelineConfigurationJob;
        private IReadOnlyList<RefreshPipelineConfigurationJob> allRefreshPipelineConfigurationJobs;
        private IReadOnlyList<DataSourceJobConstraint> dataSourceConstraints;

        public ParallelRefreshPipelineConfigurationJobDefinition(RefreshPipelineConfigurationJob refreshPipelineConfigurationJob, IReadOnlyList<RefreshPipelineConfigurationJob> allRefreshPipelineConfigurationJobs, IReadOnlyList<DataSourceJobConstraint> dataSourceConstraints)
        {
            this.refreshPipelineConfigurationJob = refreshPipelineConfigurationJob;
            this.allRefreshPipelineConfigurationJobs = allRefreshPipelineConfigurationJobs;
            this.dataSourceConstraints = dataSourceConstraints;
        }


        public IJob Job => refreshPipelineConfigurationJob;


        public IEnumerable<IJob> Dependencies
        {
            get
            {
                // Pipeline dependencies are copied into a hash set when the property is read, so
                // each Contains check during filtering is a set lookup. For example, if the
                // pipeline depends on A and B but only A has a refresh job, only that one job is
                // returned.
                HashSet<IPipeline> pipelineDependencies = refreshPipelineConfigurationJob.Pipeline.Dependencies.ToHashSet();
                return this.allRefreshPipelineConfigurationJobs.Where(j => pipelineDependencies.Contains(j.Pipeline));
            }
        }


        public IEnumerable<IJobConstraint> Constraints => dataSourceConstraints;


        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
    }
}
