/*
 * Placeholder for the preview-and-profile step, built from the process-added-pipelines job and
 * carrying the same code as the real profiling node.
 */
using System;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs;

internal class ValidatingProfileJobPlaceholderViewModel(IProcessAddedPipelinesJob dependency) : PlaceholderJobViewModel(dependency)
{
    public override Enum Code => AddPipelinesJobCode.PreviewAndProfilePipelines;
}
