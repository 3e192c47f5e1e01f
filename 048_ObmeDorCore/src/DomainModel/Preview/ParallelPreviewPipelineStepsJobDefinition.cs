using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview;

/// <summary>
/// Declares how the preview steps job runs in parallel: it always waits on its own pipeline's
/// loader, then on finalizers of pipelines that any step depends on.
/// </summary>
internal class ParallelPreviewPipelineStepsJobDefinition : IParallelJobDefinition
{
    private IPreviewPipelineStepsJob         previewStepsJob;
    private IPreviewLoaderJob                previewLoaderJob;
    private IReadOnlyList<IFinalizePreviewJob> allFinalizerJobs;
    private IJobConstraint                   materializeAllResultsConstraint;
    private JobErrorBehavior                 parallelErrorBehavior;
    
    /// <summary>
    ///     Creates a parallel job definition for the preview pipeline steps job.
    /// </summary>
    /// <param name="previewStepsJob">The preview pipeline steps job.</param>
    /// <param name="previewLoaderJob">The preview loader job.</param>
    /// <param name="allFinalizerJobs">The finalizer jobs whose output the steps depend on.</param>
    /// <param name="materializeAllResultsConstraint">A constraint that materializes all results at once.</param>
    /// <param name="parallelErrorBehavior">The parallel error behavior.</param>
    public                                   ParallelPreviewPipelineStepsJobDefinition(IPreviewPipelineStepsJob previewStepsJob, IPreviewLoaderJob previewLoaderJob, IReadOnlyList<IFinalizePreviewJob> allFinalizerJobs, IJobConstraint materializeAllResultsConstraint, JobErrorBehavior parallelErrorBehavior)
    {
        this.previewStepsJob            = previewStepsJob;
        this.previewLoaderJob           = previewLoaderJob;
        this.allFinalizerJobs           = allFinalizerJobs;
        this.materializeAllResultsConstraint = materializeAllResultsConstraint;
        this.parallelErrorBehavior      = parallelErrorBehavior;
    }

    public IJob                         Job   => previewStepsJob;
    
    public IEnumerable<IJob> Dependencies
    {
        get
        {
            // The steps read the staging table the loader fills, so the loader comes first and
            // unconditionally.
            yield return previewLoaderJob;

            // Dependencies of all steps are merged into one set, so a pipeline used by several
            // steps yields its finalizer only once.
            var stepDependencies = previewStepsJob.Pipeline.Steps.SelectMany(s => s.Dependencies).ToHashSet();

            foreach (var dependency in allFinalizerJobs.Where(j => stepDependencies.Contains(j.Pipeline)))
            {
                yield return dependency;
            }
        }
    }

    /// <summary>
    /// Only the materialize-all-results constraint applies here; data source constraints belong to
    /// the loader definition.
    /// </summary>
    public IEnumerable<IJobConstraint>          Constraints   => [materializeAllResultsConstraint];

    public JobErrorBehavior                     ParallelErrorBehavior => parallelErrorBehavior;
}
