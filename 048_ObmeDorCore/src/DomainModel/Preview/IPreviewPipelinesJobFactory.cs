/*
 * Declares assembling a preview pipelines job from pipeline job groups and data script process
 * jobs that already exist.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal interface IPreviewPipelinesJobFactory
    {
        IPreviewPipelinesJob CreateJob(IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobGroups, IReadOnlyList<IProcessScriptJob<IDataScript>> dataScriptJobs);
    }
}
