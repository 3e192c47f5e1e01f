/*
 * Shows the analytics population job as a plain node with a fixed code and a full type name Id. It
 * overrides neither children nor messages.
 */
using System;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class PopulateAnalyticsJobViewModel(IPopulateAnalyticsJob job, ITimeFormatter timeFormatter) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString();

    public override Enum Code => AddPipelinesJobCode.PopulateAnalytics;
}
