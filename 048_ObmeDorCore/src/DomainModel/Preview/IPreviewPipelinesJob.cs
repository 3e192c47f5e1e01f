/*
 * Declares a job that holds two read-only lists: the preview job groups for its pipelines and the
 * process jobs for its data scripts.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewPipelinesJob : IJob
    {
        IReadOnlyList<IPreviewPipelineJobGroup> PreviewPipelineJobGroups { get; }
        IReadOnlyList<IProcessScriptJob<IDataScript>> ProcessScriptJobs { get; }
    }
}
