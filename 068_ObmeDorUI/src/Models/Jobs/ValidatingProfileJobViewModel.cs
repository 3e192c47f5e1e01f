/*
 * Shows the preview-and-profile step. Its children are one group node per profile pipeline job
 * group of the inner profiling job, and its messages are the validation job's errors rendered as
 * error messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class ValidatingProfileJobViewModel(IValidatingProfilePipelineLoadersJob job, ITimeFormatter timeFormatter, IValidationMessageProvider validationMessageProvider) : JobViewModel(job, timeFormatter)
{
    private readonly ITimeFormatter _timeFormatter = timeFormatter;

    public override string Id => GetType().ToString();

    public override Enum Code => AddPipelinesJobCode.PreviewAndProfilePipelines;

    /// <summary>
    /// The groups are projected lazily, so every enumeration of ChildJobs creates new group view
    /// models that share this node's formatter.
    /// </summary>
    public override IEnumerable<IJobViewModelTreeNode> ChildJobs => job.ProfilePipelineLoadersJob.ProfilePipelineJobGroups.Select(g => new ProfilePipelineJobGroupViewModel(g, _timeFormatter));

    /// <summary>
    /// Each error Id appends ValidationErrors and the error's position to this node's Id. The text
    /// comes from the message provider.
    /// </summary>
    public override IEnumerable<IJobMessageViewModelTreeNode> Messages => job.ValidationJob.Errors.Select((error, pos) => new JobMessageViewModel(Id + "ValidationErrors" + pos, new JobMessage(JobMessageType.Error, validationMessageProvider.GetMessage(error))));
}
