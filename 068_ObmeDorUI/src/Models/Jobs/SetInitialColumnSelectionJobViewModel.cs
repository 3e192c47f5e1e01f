/*
 * Shows the initial column selection job as a plain node with the full type name as Id and a fixed
 * code. It overrides neither children nor messages.
 */
using System;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class SetInitialColumnSelectionJobViewModel(ISetInitialColumnSelectionJob job, ITimeFormatter timeFormatter) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString();

    public override Enum Code => AddPipelinesJobCode.SetInitialColumnSelection;
}
