/*
 * Shows the loader primary-key detection job as a node. Its messages combine the validation errors
 * with any data-source or warehouse exceptions from the preview jobs behind primary-key detection.
 * Validation errors come first. Then, preview job by preview job, its data-source exception comes
 * before its warehouse exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs;

internal class ValidatingLoaderPrimaryKeyDetectionJobViewModel(IValidatingLoaderPrimaryKeyDetectionJob detectionJob, IValidationMessageProvider validationMessageProvider, ITimeFormatter timeFormatter = null) : JobViewModel(detectionJob, timeFormatter)
{
    public override string Id => GetType().ToString();

    public override Enum Code => AddPipelinesJobCode.DetectPrimaryKeys;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            foreach (var m in ValidationMessages)
                yield return m;

            // Each preview job can add zero, one or two exceptions. Their Ids add the pipeline's
            // Id and a DataSource or Warehouse suffix, so the two exceptions of one pipeline get
            // distinct keys.
            foreach (var previewJob in from job in detectionJob.PrimaryKeyDetectionJob.DetectLoaderPrimaryKeyFromPreviewJobs
                                       select job.PreviewLoaderJob)
            {
                if (previewJob.DataSourceException is not null)
                {
                    yield return new JobExceptionViewModel(previewJob.DataSourceException, Id + previewJob.Pipeline.Id + "DataSource");
                }
                if (previewJob.WarehouseException is not null)
                {
                    yield return new JobExceptionViewModel(previewJob.WarehouseException, Id + previewJob.Pipeline.Id + "Warehouse");
                }
            }
        }
    }

    /// <summary>
    /// Each error Id is this node's Id, then ValidationErrors, then the error's index, so the first
    /// error ends in ValidationErrors0. The text comes from the message provider.
    /// </summary>
    private IEnumerable<IJobMessageViewModelTreeNode> ValidationMessages => detectionJob.ValidationJob.Errors.Select((error, pos) => new JobMessageViewModel(Id + "ValidationErrors" + pos, new JobMessage(JobMessageType.Error, validationMessageProvider.GetMessage(error))));
}
