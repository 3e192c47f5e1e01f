/*
 * Combines an input schema refresh with clearing display and description staging overrides into
 * one aggregate job. It exposes the inner refresh job's pipeline and error, so callers can treat
 * it as a plain IRefreshPipelineInputSchemaJob.
 */
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineLoaderInputSchemaAndCaptionsJob : AggregateJob, IRefreshPipelineInputSchemaJob
{
    private readonly IRefreshPipelineInputSchemaJob _refreshPipelineInputSchemaJob;
    private readonly ClearDisplayAndDescriptionStagingOverridesJob _clearStagingOverridesJob;

    public RefreshPipelineLoaderInputSchemaAndCaptionsJob(
        IRefreshPipelineInputSchemaJob refreshPipelineInputSchemaJob,
        ClearDisplayAndDescriptionStagingOverridesJob clearStagingOverridesJob)
    {
        _refreshPipelineInputSchemaJob = refreshPipelineInputSchemaJob;
        _clearStagingOverridesJob = clearStagingOverridesJob;
    }

    /// <summary>
    /// Fail is reported as the aggregate's error behavior, rather than Continue.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    public IPipeline Pipeline => _refreshPipelineInputSchemaJob.Pipeline;
    /// <summary>
    /// The inner refresh job supplies both the error and the pipeline; the staging-override job
    /// adds neither.
    /// </summary>
    public Loaders.RefreshSourceSchemaError ErrorMessage => _refreshPipelineInputSchemaJob.ErrorMessage;

    protected override IEnumerable<IJob> Children
    {
        get
        {
            // Children are yielded in this order: the schema refresh first, then clearing staging
            // overrides.
            yield return _refreshPipelineInputSchemaJob;
            yield return _clearStagingOverridesJob;
        }
    }
}
