/*
 * Shows one pipeline's profiling job as a node. Its Id is made unique by appending the pipeline's
 * Id, and its only possible message is the job's exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class ProfilePipelineJobViewModel(IProfileLoaderJob job, ITimeFormatter timeFormatter) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString() + job.Pipeline.Id;

    public override Enum Code => AddPipelinesJobCode.ProfilePipeline;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // Nothing is yielded when profiling raised no exception. Otherwise the exception node
            // reuses this node's Id.
            if (job.Exception is not null)
            {
                yield return new JobExceptionViewModel(job.Exception, Id);
            }
        }
    }
}
