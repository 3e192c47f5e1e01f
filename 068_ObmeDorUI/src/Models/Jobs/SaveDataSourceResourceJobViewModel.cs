/*
 * Shows the data-source save job as a plain node with the common save code and the full type name
 * as Id. Both root trees above use this node.
 */
using System;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class SaveDataSourceResourceJobViewModel(ISaveDataSourceResourceJob job, ITimeFormatter timeFormatter) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString();

    public override Enum Code => CommonJobCode.SaveDataSource;
}
