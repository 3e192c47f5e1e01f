/*
 * Describes one structure-script job for a parallel run: it waits for the jobs of the structure
 * scripts its script depends on, counts against one shared constraint, and reports Continue.
 */
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ParallelStructureScriptJobDefinition : IParallelJobDefinition
    {
        private IProcessScriptJob<IStructureScript> structureScriptJob;
        private IReadOnlyList<IProcessScriptJob<IStructureScript>> structureScriptJobs;
        private IJobConstraint processScriptJobConstraint;

        public ParallelStructureScriptJobDefinition(IProcessScriptJob<IStructureScript> structureScriptJob,
            IReadOnlyList<IProcessScriptJob<IStructureScript>> structureScriptJobs, IJobConstraint processScriptJobConstraint)
        {
            this.structureScriptJob = structureScriptJob;
            this.structureScriptJobs = structureScriptJobs;
            this.processScriptJobConstraint = processScriptJobConstraint;
        }

        public IJob Job => structureScriptJob;


        public IEnumerable<IJob> Dependencies
        {
            get
            {
                // Only scripts that have a job in structureScriptJobs become prerequisites; a
                // dependency on a script absent from that list is dropped rather than reported.
                // The set is taken when the property is read, and the filter runs on enumeration.
                HashSet<IStructureScript> otherProcessScriptDependencies = structureScriptJob.ProcessScript.Dependencies.ToHashSet();
                return this.structureScriptJobs.Where(j => otherProcessScriptDependencies.Contains(j.ProcessScript));
            }
        }
        public IEnumerable<IJobConstraint> Constraints => [processScriptJobConstraint];


        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
    }
}
