/*
 * Describes how one step-materialization job runs in the parallel scheduler: the job itself, the
 * jobs it must wait for, the shared constraints and its error behavior. Dependencies are worked
 * out from the full lists of source, step and result jobs passed in at construction. Those lists
 * are filtered by this job's pipeline and by the pipelines it depends on. The error behavior
 * mirrors the step job's own, so it follows that pipeline's error mode.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

internal class ParallelMaterializeStepJobDefinition : IParallelJobDefinition
{
    private readonly IMaterializeStepJob materializeStepJob;
    private readonly IReadOnlyList<IMaterializeSourceJob> allMaterializeSourceJobs;
    private readonly IReadOnlyList<IMaterializeStepJob> allMaterializeStepJobs;
    private readonly IReadOnlyList<IMaterializeResultJob> allMaterializeResultJobs;
    private readonly IReadOnlyList<IJobConstraint> materializeConstraints;
    private readonly IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory;

    public ParallelMaterializeStepJobDefinition(
        IMaterializeStepJob materializeStepJob,
        IReadOnlyList<IMaterializeSourceJob> allMaterializeSourceJobs,
        IReadOnlyList<IMaterializeStepJob> allMaterializeStepJobs,
        IReadOnlyList<IMaterializeResultJob> allMaterializeResultJobs,
        IReadOnlyList<IJobConstraint> materializeConstraints,
        IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
    {
        this.materializeStepJob = materializeStepJob;
        this.allMaterializeSourceJobs = allMaterializeSourceJobs;
        this.allMaterializeStepJobs = allMaterializeStepJobs;
        this.allMaterializeResultJobs = allMaterializeResultJobs;
        this.materializeConstraints = materializeConstraints;
        this.warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
    }

    public IJob Job => materializeStepJob;

    /// <summary>
    /// Iterator: nothing is computed until enumerated, and each enumeration re-runs all filters and
    /// the factory call.
    /// </summary>
    public IEnumerable<IJob> Dependencies
    {
        get
        {
            // All source jobs for same pipeline are dependencies
            foreach(var jobDependency in allMaterializeSourceJobs.Where(j => j.Pipeline.Equals(materializeStepJob.Pipeline)))
            {
                yield return jobDependency;
            }

            // All prior materialized steps for same pipeline are dependencies
            var dependentSteps = materializeStepJob.Pipeline.Steps.Before(materializeStepJob.Step).ToHashSet();

            // A step job waits only on earlier steps of its own pipeline, so a pipeline's third
            // step waits on its first and second but not on later steps.
            foreach (var jobDependency in allMaterializeStepJobs.Where(j => j.Pipeline.Equals(materializeStepJob.Pipeline) && j.Step.IsIn(dependentSteps)))
            {
                yield return jobDependency;
            }

            // Cross-pipeline dependencies come from the warehouse operation built for this
            // pipeline, so result jobs of upstream pipelines must finish first.
            var dependencies = warehouseOperationWithDependenciesFactory.CreateForPipeline(materializeStepJob.Pipeline).Dependencies;

            foreach(var jobDependency in allMaterializeResultJobs.Where(j => dependencies.Pipelines.Contains(j.Pipeline)))
            {
                yield return jobDependency;
            }
        }
    }

    /// <summary>
    /// The same constraint list is handed to every step definition built with it.
    /// </summary>
    public IEnumerable<IJobConstraint> Constraints => materializeConstraints;

    public JobErrorBehavior ParallelErrorBehavior => materializeStepJob.ErrorBehavior;
}
