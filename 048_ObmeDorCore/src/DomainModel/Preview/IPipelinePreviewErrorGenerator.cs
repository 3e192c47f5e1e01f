/*
 * Declares turning the outcomes of preview jobs into error records at four levels: per pipeline
 * job group, per pipeline loader, per steps job and per process script job.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPipelinePreviewErrorGenerator
    {
        IEnumerable<PipelinePreviewError> CreatePipelinePreviewErrors(IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobGroups);
        /// <summary>
        /// Takes the loader job as a Maybe rather than a bare reference, the same way
        /// CreateStepError takes its steps job.
        /// </summary>
        PipelinePreviewError CreatePreviewError(IPipeline pipeline, Maybe<IPreviewLoaderJob> previewLoaderJob);

        StepPreviewError CreateStepError(Maybe<IPreviewStepsJob> previewStepsJob);

        IEnumerable<ProcessScriptPreviewError> CreateScriptPreviewErrors(IEnumerable<IProcessScriptJob<IDataScript>> processScriptJobs);
    }
}
