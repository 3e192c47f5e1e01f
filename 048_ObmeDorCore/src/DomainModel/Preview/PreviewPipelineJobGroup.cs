/*
 * Groups the preview jobs for a pipeline into two shapes. The whole-pipeline shape holds a loader,
 * a steps job and a finalize job; the finalize-only shape holds just the finalize job. The
 * extension methods dispatch on which shape a group is, so callers can handle both without writing
 * type checks.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview;

public class WholePipelinePreviewPipelineJobGroup : IPreviewPipelineJobGroup
{
    public                 WholePipelinePreviewPipelineJobGroup(IPipeline pipeline, IPreviewLoaderJob previewLoaderJob, IPreviewPipelineStepsJob previewStepsJob, IFinalizePreviewJob finalizePreviewJob)
    {
        Pipeline = pipeline;
        PreviewLoaderJob = previewLoaderJob;
        PreviewStepsJob = previewStepsJob;
        FinalizePreviewJob = finalizePreviewJob;
    }

    public IPipeline                Pipeline           { get; }
    public IPreviewLoaderJob        PreviewLoaderJob   { get; }
    public IPreviewPipelineStepsJob PreviewStepsJob    { get; }
    public IFinalizePreviewJob      FinalizePreviewJob { get; }
    /// <summary>
    /// Yields loader, steps, then finalize. This sequence starts again on each enumeration and
    /// always returns the same three objects.
    /// </summary>
    public IEnumerable<IJob>        Jobs
    {
        get
        {
            yield return PreviewLoaderJob;
            yield return PreviewStepsJob;
            yield return FinalizePreviewJob;
        }
    }
}

public class FinalizeOnlyPreviewPipelineJobGroup : IPreviewPipelineJobGroup
{
    public           FinalizeOnlyPreviewPipelineJobGroup(IPipeline pipeline, IFinalizePreviewJob finalizePreviewJob)
    {
        Pipeline = pipeline;
        FinalizePreviewJob = finalizePreviewJob;
    }

    public IPipeline           Pipeline           { get; }
    public IFinalizePreviewJob FinalizePreviewJob { get; }
    /// <summary>
    /// A group of this kind yields a single job, with no loader or steps work.
    /// </summary>
    public IEnumerable<IJob>   Jobs               { get {
        yield return FinalizePreviewJob;
    } }
}

public static class PreviewPipelineJobGroupExtensions
{
    /// <summary>
    /// Dispatches on the runtime type and returns the chosen delegate's result. Any other
    /// IPreviewPipelineJobGroup implementation, or null, throws ArgumentOutOfRangeException.
    /// </summary>
    public static T Match<T>(this IPreviewPipelineJobGroup jobGroup, [InstantHandle]Func<WholePipelinePreviewPipelineJobGroup, T> wholePipeline, [InstantHandle]Func<FinalizeOnlyPreviewPipelineJobGroup, T> finalizeOnly)
    {
        return jobGroup switch
        {
            WholePipelinePreviewPipelineJobGroup wholePipelineGroup => wholePipeline(wholePipelineGroup),
            FinalizeOnlyPreviewPipelineJobGroup finalizeOnlyPipelineGroup => finalizeOnly(finalizeOnlyPipelineGroup),
            _ => throw new ArgumentOutOfRangeException(nameof(jobGroup)) 
        };
    }
    
    /// <summary>
    /// Works like Match but calls an action with no result. Unrecognised groups also throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static void Switch(this IPreviewPipelineJobGroup jobGroup, [InstantHandle]Action<WholePipelinePreviewPipelineJobGroup> wholePipeline, [InstantHandle]Action<FinalizeOnlyPreviewPipelineJobGroup> finalizeOnly)
    {
        switch (jobGroup)
        {
            case WholePipelinePreviewPipelineJobGroup wholePipelineGroup:
                wholePipeline(wholePipelineGroup);
                break;
            case FinalizeOnlyPreviewPipelineJobGroup finalizeOnlyPipelineGroup:
                finalizeOnly(finalizeOnlyPipelineGroup);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(jobGroup));
        }
    }
}
