/*
 * Base for aggregate preview jobs that read their work from a bootstrapping job. It exposes that
 * job's bootstrap error, its script processing jobs and its pipeline job groups as PreviewJobGroup
 * values. Each accessor yields nothing while the bootstrapping job has not produced a preview
 * pipelines job, so reading them before bootstrapping, or after it failed, gives empty sequences.
 * PreviewJobGroup flattens a pipeline's loader, steps and finalize jobs into one ordered Jobs
 * sequence.
 */
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

internal abstract class PreviewJob : AggregateJob, IPreviewJob
{
    protected readonly IBootstrappingPreviewPipelinesJob PreviewDependenciesJob;

    public abstract IEnumerable<PreviewJobGroup> PreviewJobGroups { get; }

    protected PreviewJob(IBootstrappingPreviewPipelinesJob previewDependenciesJob)
    {
        PreviewDependenciesJob = previewDependenciesJob;
    }
    
    /// <summary>
    /// Non-null when dependency construction failed; in that case the two sequences below are
    /// empty.
    /// </summary>
    public WarehouseException? BootstrapException => PreviewDependenciesJob.Exception;

    /// <summary>
    /// Lazy iterator: PreviewPipelinesJob is checked at enumeration time, not when the property is
    /// read.
    /// </summary>
    public IEnumerable<IProcessScriptJob<IDataScript>> ProcessScriptJobs
    {
        get
        {
            if (PreviewDependenciesJob.PreviewPipelinesJob != null)
            {
                foreach (var processScriptJob in PreviewDependenciesJob.PreviewPipelinesJob.ProcessScriptJobs)
                {
                    yield return processScriptJob;
                }
            }
        }
    }

    /// <summary>
    /// Wraps each pipeline job group using the first constructor below, so the finalize job is
    /// carried along.
    /// </summary>
    protected IEnumerable<PreviewJobGroup> GetPreviewDependencyJobGroups()
    {
        if (PreviewDependenciesJob.PreviewPipelinesJob != null)
        {
            foreach (var jobGroup in PreviewDependenciesJob.PreviewPipelinesJob.PreviewPipelineJobGroups)
            {
                yield return new PreviewJobGroup(jobGroup);
            }
        }
    }
}

public class PreviewJobGroup
{
    public IPipeline Pipeline { get; }

    public IPreviewLoaderJob? PreviewLoaderJob { get; }

    public IPreviewStepsJob? PreviewStepsJob { get; }

    public IFinalizePreviewJob? FinalizePreviewJob { get; }

    /// <summary>
    /// Loader and steps jobs are taken only when the group matches the whole-pipeline case; the
    /// other case leaves both null and keeps only the finalize job.
    /// </summary>
    public PreviewJobGroup(IPreviewPipelineJobGroup jobGroup)
    {
        Pipeline = jobGroup.Pipeline;
        PreviewLoaderJob = jobGroup.Match(
            wholePipelinePreviewGroup => wholePipelinePreviewGroup.PreviewLoaderJob,
            _ => default(IPreviewLoaderJob));
        PreviewStepsJob = jobGroup.Match(
            wholePipelinePreviewGroup => wholePipelinePreviewGroup.PreviewStepsJob,
            _ => default(IPreviewStepsJob));
        FinalizePreviewJob = jobGroup.FinalizePreviewJob;
    }

    /// <summary>
    /// Loader-only groups have neither steps nor a finalize job.
    /// </summary>
    public PreviewJobGroup(IPreviewLoaderJob previewLoaderJob)
    {
        Pipeline = previewLoaderJob.Pipeline;
        PreviewLoaderJob = previewLoaderJob;
    }

    public PreviewJobGroup(IPreviewLoaderJob previewLoaderJob, IPreviewStepsJob previewStepsJob)
    {
        Pipeline = previewLoaderJob.Pipeline;
        PreviewLoaderJob = previewLoaderJob;
        PreviewStepsJob = previewStepsJob;
    }

    /// <summary>
    /// Yields in loader, steps, finalize order and skips any null job, so a group can yield zero to
    /// three jobs.
    /// </summary>
    public IEnumerable<IJob> Jobs
    {
        get
        {
            if (PreviewLoaderJob != null)
            {
                yield return PreviewLoaderJob;
            }

            if (PreviewStepsJob != null)
            {
                yield return PreviewStepsJob;
            }

            if (FinalizePreviewJob != null)
            {
                yield return FinalizePreviewJob;
            }
        }
    }
}
