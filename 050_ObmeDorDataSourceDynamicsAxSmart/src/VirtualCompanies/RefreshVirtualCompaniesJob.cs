/*
 * Groups the steps of a virtual-company refresh into one aggregate job: refreshing table
 * collections, refreshing pipeline schemas with a dependency cycle check, and reconfiguring
 * pipelines. The three children are fixed at construction and exposed both as properties and
 * through Children. The pipelines that the schema step reports as modified are passed through as
 * this job's own.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    public class RefreshVirtualCompaniesJob : AggregateJob, IModifiedPipelinesProvider
    {
        public RefreshVirtualCompaniesJob(
            RefreshTableCollectionsJob refreshRefreshTableCollectionsJob,
            DependencyCycleCheckingRefreshPipelinesSchemasJob refreshPipelineSchemasJob,
            ReconfigurePipelinesJob reconfigurePipelinesJob)
        {
            this.ReconfigurePipelinesJob = reconfigurePipelinesJob;
            this.RefreshTableCollectionsJob = refreshRefreshTableCollectionsJob;
            this.RefreshPipelineSchemasJob = refreshPipelineSchemasJob;
        }

        public ReconfigurePipelinesJob ReconfigurePipelinesJob { get; }

        public RefreshTableCollectionsJob RefreshTableCollectionsJob { get; }

        public DependencyCycleCheckingRefreshPipelinesSchemasJob RefreshPipelineSchemasJob { get; }

        /// <summary>
        /// Yields table collections first, then schemas, then reconfiguration. The iterator
        /// restarts on each enumeration and hands back the same three instances each time.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return RefreshTableCollectionsJob;
                yield return RefreshPipelineSchemasJob;
                yield return ReconfigurePipelinesJob;
            }
        }

        /// <summary>
        /// Continue for the aggregate as a whole, whereas the table-collections child declares Fail
        /// for itself.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        /// <summary>
        /// Reads the schema child on every access, so the result is whatever that job holds at the
        /// moment of reading.
        /// </summary>
        public IEnumerable<IPipeline> ModifiedPipelines => RefreshPipelineSchemasJob.ModifiedPipelines;
    }
}
