/*
 * Stands in for the configure-from-source step, built from the process-added-pipelines job when
 * that step's own job is null.
 */
using System;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs;

internal class ConfigurePipelinesFromSourceJobPlaceholderViewModel(IProcessAddedPipelinesJob dependency) : PlaceholderJobViewModel(dependency)
{
    public override Enum Code => AddPipelinesJobCode.ConfigurePipelinesFromSource;
}
