/*
 * Finds the pipelines whose preview came back as a sample. For each job group it reads the preview
 * result from the finalize job if there is one, otherwise from the preview-steps job.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Preview;

using System.Collections.Generic;

public static class PreviewJobSampledPipelineProvider
{
    public static IEnumerable<IPipeline> GetSampledPipelines(IPreviewPipelineStepJob previewPipelineStepJob)
        => previewPipelineStepJob.PreviewJobGroups
            .Where(g => GetPreviewResult(g)?.IsSample ?? false)
            .Select(g => g.Pipeline);
    
    /// <summary>
    /// The finalize job wins over the steps job. A group with neither job yields null, which counts
    /// as not sampled.
    /// </summary>
    private static PreviewResult? GetPreviewResult(PreviewJobGroup jobGroup)
    {
        if (jobGroup.FinalizePreviewJob != null) return jobGroup.FinalizePreviewJob.PreviewResult;
        if (jobGroup.PreviewStepsJob != null) return jobGroup.PreviewStepsJob.PreviewResult;
        return null;
    }
}
