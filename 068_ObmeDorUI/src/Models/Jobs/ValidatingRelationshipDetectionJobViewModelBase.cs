/*
 * Base for relationship-detection nodes whose job wraps a validation job. It fixes the Id to the
 * runtime type name and turns each validation error, by its position, into an error message with
 * text from the validation message provider.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal abstract class ValidatingRelationshipDetectionJobViewModelBase<T>(IValidatingRelationshipDetectionJob<T> job, ITimeFormatter timeFormatter, IValidationMessageProvider validationMessageProvider)
    : JobViewModel(job, timeFormatter)
    where T : IRelationshipDetectionJob
{
    /// <summary>
    /// GetType returns the runtime derived type, so each subclass gets its own Id rather than the
    /// base class name.
    /// </summary>
    public override string Id => GetType().ToString();

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages => job.ValidationJob.Errors.Select((error, pos) => new JobMessageViewModel(Id + "ValidationErrors" + pos, new JobMessage(JobMessageType.Error, validationMessageProvider.GetMessage(error))));
}
