/*
 * Runs the jobs needed to produce a SQL expression for one selected step of a pipeline. First the
 * warehouse timestamp is initialised, then the preview dependencies are prepared, then the loader
 * and the steps before the selected step are previewed. The SQL expression job runs last. Any
 * failure fails the whole aggregate.
 */
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PreviewPipelineStepSqlExpressionJob : PreviewJob, IPreviewPipelineStepSqlExpressionJob
{
    private IPreviewLoaderJob       previewLoaderJob;
    private IPreviewBeforeSelectedStepJob previewPrecedingStepsJob;
    private IInitializeWarehouseTimestampJob initializeWarehouseTimestampJob;

    public PreviewPipelineStepSqlExpressionJob(IBootstrappingPreviewPipelinesJob previewDependenciesJob, IPreviewLoaderJob previewLoaderJob, IPreviewBeforeSelectedStepJob previewPrecedingStepsJob, IPreviewStepSqlExpressionJob previewSqlExpressionJob, IInitializeWarehouseTimestampJob initializeWarehouseTimestampJob)
        :base(previewDependenciesJob)
    {
        this.previewLoaderJob = previewLoaderJob;
        this.previewPrecedingStepsJob = previewPrecedingStepsJob;
        this.initializeWarehouseTimestampJob = initializeWarehouseTimestampJob;
        PreviewSqlExpressionJob = previewSqlExpressionJob;
    }

    public IPreviewStepSqlExpressionJob   PreviewSqlExpressionJob   { get; }
    public override JobErrorBehavior    ErrorBehavior           => JobErrorBehavior.Fail;

    /// <summary>
    /// The yield order sets the child order. The loader and preceding steps come before
    /// PreviewSqlExpressionJob, which relies on the preview state they leave in the shared context.
    /// </summary>
    protected override IEnumerable<IJob>  Children
    {
        get 
        {
            yield return initializeWarehouseTimestampJob;
            yield return PreviewDependenciesJob;
            yield return previewLoaderJob;
            yield return previewPrecedingStepsJob;
            yield return PreviewSqlExpressionJob;
        }
    }

    /// <summary>
    /// Returns the base class's dependency groups, followed by one group that pairs the loader job
    /// with the preceding-steps job.
    /// </summary>
    public override IEnumerable<PreviewJobGroup> PreviewJobGroups 
    {
        get
        {
            foreach (var jobGroup in GetPreviewDependencyJobGroups())
            {
                yield return jobGroup;
            }
            // The SQL expression and timestamp jobs are not part of any preview group.
            yield return new PreviewJobGroup(previewLoaderJob, previewPrecedingStepsJob);
        }
    }
}
