/*
 * Shows the model validation job as a node whose messages are its validation errors, each rendered
 * as an error message by the validation message provider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

public class ValidateModelJobViewModel(IValidationJob<IModelRuleSet> job, ITimeFormatter timeFormatter, IValidationMessageProvider validationMessageProvider) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString();

    public override Enum Code => ProcessModelJobCode.ValidateModel;

    /// <summary>
    /// Select uses its indexed overload here, so CreateJobMessageViewModel receives each error
    /// together with its zero-based position.
    /// </summary>
    public override IEnumerable<IJobMessageViewModelTreeNode> Messages => job.Errors.Select(CreateJobMessageViewModel);

    private JobMessageViewModel CreateJobMessageViewModel(IValidationResult error, int position)
    {
        // The position is formatted with the invariant culture, so an Id such as
        // ...ValidateModelJobViewModelValidationErrors3 does not depend on the user's locale.
        return new JobMessageViewModel(Id + "ValidationErrors" + position.ToString(CultureInfo.InvariantCulture), new JobMessage(JobMessageType.Error, validationMessageProvider.GetMessage(error)));
    }
}
