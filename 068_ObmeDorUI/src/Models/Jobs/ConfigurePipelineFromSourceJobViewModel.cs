/*
 * Wraps one per-pipeline configure-from-source job as a job tree node. Its Id appends the
 * pipeline's Id to the full type name so that sibling nodes stay distinct, and its single caption
 * argument is the pipeline's display name in the default culture.
 */
using System;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class ConfigurePipelineFromSourceJobViewModel(IConfigurePipelineFromSourceJob job, ITimeFormatter timeFormatter = null) : JobViewModel(job, timeFormatter)
{
    public override string Id => GetType().ToString() + job.Pipeline.Id;

    public override Enum Code => AddPipelinesJobCode.ConfigurePipelineFromSource;

    public override IStringFormatArguments CaptionArguments => new StringFormatArguments(job.Pipeline.Name.Display.DefaultCultureValue);
}
