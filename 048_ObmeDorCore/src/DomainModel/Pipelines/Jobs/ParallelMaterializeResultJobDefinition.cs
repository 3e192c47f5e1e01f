/*
 * Describes one materialize-result job for a parallel run: the jobs that must finish first, the
 * single constraint it counts against, and an error behavior taken from the job itself.
 * Prerequisites are the source and step jobs of the same pipeline, then the result jobs of
 * pipelines it depends on and the data-script jobs it depends on. The last two are found through
 * the warehouse dependency nodes built for its pipeline.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    internal class ParallelMaterializeResultJobDefinition : IParallelJobDefinition
    {
        private IMaterializeResultJob materializeResultJob;
        private IReadOnlyList<IMaterializeSourceJob> allMaterializeSourceJobs;
        private IReadOnlyList<IMaterializeStepJob> allMaterializeStepJobs;
        private IReadOnlyList<IMaterializeResultJob> allMaterializeResultJobs;
        private IReadOnlyList<IProcessScriptJob<IDataScript>> dataScriptJobs;
        private IJobConstraint materializeAllResultsConstraint;
        private IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory;

        public ParallelMaterializeResultJobDefinition(IMaterializeResultJob materializeResultJob, IReadOnlyList<IMaterializeSourceJob> allMaterializeSourceJobs,
            IReadOnlyList<IMaterializeStepJob> allMaterializeStepJobs, IReadOnlyList<IMaterializeResultJob> allMaterializeResultJobs,
            IReadOnlyList<IProcessScriptJob<IDataScript>> dataScriptJobs, IJobConstraint materializeAllResultsConstraint,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
        {
            this.materializeResultJob = materializeResultJob;
            this.allMaterializeSourceJobs = allMaterializeSourceJobs;
            this.allMaterializeStepJobs = allMaterializeStepJobs;
            this.allMaterializeResultJobs = allMaterializeResultJobs;
            this.dataScriptJobs = dataScriptJobs;
            this.materializeAllResultsConstraint = materializeAllResultsConstraint;
            this.warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        }


        public IJob Job => materializeResultJob;


        public IEnumerable<IJob> Dependencies
        {
            get
            {
                // Source and step jobs are matched by Equals on the pipeline, so only jobs for
                // this exact pipeline are yielded, with sources before steps.
                foreach (IMaterializeSourceJob task in allMaterializeSourceJobs.Where(j => j.Pipeline.Equals(materializeResultJob.Pipeline)))
                {
                    yield return task;
                }
                foreach (IMaterializeStepJob task in allMaterializeStepJobs.Where(j => j.Pipeline.Equals(materializeResultJob.Pipeline)))
                {
                    yield return task;
                }

                // The dependency nodes are built only when enumeration reaches this point, and
                // they are rebuilt on every enumeration. The loops below use those nodes to pick
                // the result jobs of other pipelines and the matching data scripts.
                IWarehouseOperationNodes dependencies = warehouseOperationWithDependenciesFactory.CreateForPipeline(materializeResultJob.Pipeline).Dependencies;
                foreach (IMaterializeResultJob task in allMaterializeResultJobs.Where(j => dependencies.Pipelines.Contains(j.Pipeline)))
                {
                    yield return task;
                }
                foreach (IProcessScriptJob<IDataScript> task in dataScriptJobs.Where(j => dependencies.DataScripts.Contains(j.ProcessScript)))
                {
                    yield return task;
                }
            }
        }
        /// <summary>
        /// Only the single constraint passed in is reported; no per-pipeline limit is added.
        /// </summary>
        public IEnumerable<IJobConstraint> Constraints => [materializeAllResultsConstraint];


        /// <summary>
        /// The data-script definition fixes its error behavior at Fail, but this one mirrors
        /// whatever error behavior the wrapped result job carries.
        /// </summary>
        public JobErrorBehavior ParallelErrorBehavior => materializeResultJob.ErrorBehavior;
    }
}
