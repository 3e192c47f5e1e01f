/*
 * Builds the tree node for the batch configure-from-source job. Its children are one node per
 * pipeline job, in the job's order, followed by a single relationship-detection node that is given
 * a new validation message provider.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class ConfigurePipelinesFromSourceJobViewModel(IConfigurePipelinesFromSourceJob job, ITimeFormatter timeFormatter = null)
    : JobViewModel(job, timeFormatter)
{
    /// <summary>
    /// Stored so that every child built lazily in ChildJobs gets the same formatter as this node.
    /// </summary>
    private readonly ITimeFormatter _timeFormatter = timeFormatter;

    /// <summary>
    /// There is no per-instance suffix, so all instances of this type share one Id.
    /// </summary>
    public override string Id => GetType().ToString();

    public override Enum Code => AddPipelinesJobCode.ConfigurePipelinesFromSource;

    public override IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get
        {
            foreach (var configurePipelineFromSourceJob in job.ConfigurePipelineFromSourceJobs)
                yield return new ConfigurePipelineFromSourceJobViewModel(configurePipelineFromSourceJob, _timeFormatter);

            // This node is yielded last, after all the per-pipeline nodes, even when the pipeline
            // job list is empty.
            yield return new ValidatingSourceRelationshipDetectionJobViewModel(job.RelationshipDetectionJob, _timeFormatter, new ValidationMessageProvider());
        }
    }
}
