/*
 * Shows the publish step of a single pipeline, with the pipeline's name as caption argument and at
 * most one message, the warehouse exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class PublishPipelineJobViewModel(IPublishPipelineJob publishPipelineJob, ITimeFormatter timeFormatter) : JobViewModel(publishPipelineJob, timeFormatter)
{
    /// <summary>
    /// Appending the pipeline id keeps nodes for different pipelines apart, since the type name
    /// alone would repeat.
    /// </summary>
    public override string Id => GetType().ToString() + publishPipelineJob.Pipeline.Id;

    public override Enum Code => ProcessModelJobCode.PublishPipeline;

    /// <summary>
    /// The caption uses the pipeline's display name in the default culture.
    /// </summary>
    public override IStringFormatArguments CaptionArguments =>
        new StringFormatArguments(publishPipelineJob.Pipeline.Name.Display.DefaultCultureValue);

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            if (publishPipelineJob.WarehouseException is not null)
            {
                yield return new JobExceptionViewModel(publishPipelineJob.WarehouseException, Id);
            }
        }
    }
}
