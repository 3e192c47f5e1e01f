/*
 * Describes how one data-script job takes part in a parallel run: which job it wraps, which jobs
 * must come before it, which single constraint it is counted against, and that its error behavior
 * is Fail. Its prerequisites come from the warehouse dependency nodes built for its script,
 * matched against the pipeline jobs and the other data-script jobs it was given.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ParallelDataScriptJobDefinition : IParallelJobDefinition
    {
        private IProcessScriptJob<IDataScript> dataScriptJob;
        private IReadOnlyList<IProcessScriptJob<IDataScript>> allDataScriptJobs;
        private IReadOnlyList<IPipelineJob> pipelineJobs;
        private IJobConstraint jobConstraint;
        private IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory;

        public ParallelDataScriptJobDefinition(IProcessScriptJob<IDataScript> dataScriptJob, IReadOnlyList<IProcessScriptJob<IDataScript>> allDataScriptJobs,
            IReadOnlyList<IPipelineJob> pipelineJobs, IJobConstraint jobConstraint,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
        {
            this.dataScriptJob = dataScriptJob;
            this.allDataScriptJobs = allDataScriptJobs;
            this.pipelineJobs = pipelineJobs;
            this.jobConstraint = jobConstraint;
            this.warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        }


        public IJob Job => dataScriptJob;


        public IEnumerable<IJob> Dependencies
        {
            get
            {
                // This is an iterator, so the factory is called on each enumeration rather than in
                // the constructor, and the dependencies reflect what the factory returns at that
                // moment. Pipeline jobs are yielded first, then data-script jobs; a job in neither
                // node set is not a prerequisite.
                IWarehouseOperationNodes dependencies = warehouseOperationWithDependenciesFactory.CreateForDataScript(dataScriptJob.ProcessScript).Dependencies;
                foreach (IPipelineJob task in pipelineJobs.Where(j => dependencies.Pipelines.Contains(j.Pipeline)))
                {
                    yield return task;
                }
                foreach (IProcessScriptJob<IDataScript> task in allDataScriptJobs.Where(j => dependencies.DataScripts.Contains(j.ProcessScript)))
                {
                    yield return task;
                }
            }
        }

        public IEnumerable<IJobConstraint> Constraints => [jobConstraint];

        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Fail;
    }
}
