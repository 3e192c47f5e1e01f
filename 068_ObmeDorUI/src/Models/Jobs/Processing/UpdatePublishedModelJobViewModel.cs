/*
 * Wraps an update-published-model job and supplies only an Id and the UpdatePublishedModel
 * processing code.
 */
using System;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class UpdatePublishedModelJobViewModel : JobViewModel
{
    public UpdatePublishedModelJobViewModel(UpdatePublishedModelJob job, ITimeFormatter timeFormatter)
        : base(job, timeFormatter)
    {
    }

    public override string Id => GetType().ToString();

    public override Enum Code => ProcessModelJobCode.UpdatePublishedModel;
}
