/*
 * Builds the message nodes shown under a job that materializes a pipeline source from a data
 * source. FromDataSourceMessages lazily walks GetMessages. For a skipped job it yields a skip
 * message. For a job that ran it yields at most one load-mode message, then load performance
 * messages, then at most one deletes message. An error message is added whenever the job holds an
 * exception, and the sequence passes through NotNull. Full-load-reason, performance and
 * exception-detail nodes come from the injected provider; the rest are built here, each with an id
 * made by joining fixed text to parentId.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    /// <summary>
    /// Registered with Autofac as a single shared instance under the interface, so it keeps no
    /// per-job state; everything job-specific arrives as arguments.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFromDataSourceMaterializationJobMessageViewModelsProvider) })]
    public class FromDataSourceMaterializationJobMessageViewModelsProvider : IFromDataSourceMaterializationJobMessageViewModelsProvider
    {
        private readonly ISourceMaterializationJobMessageViewModelsProvider _jobMessageViewModelsProvider;

        public FromDataSourceMaterializationJobMessageViewModelsProvider(
            ISourceMaterializationJobMessageViewModelsProvider messageProvider)
        {
            _jobMessageViewModelsProvider = messageProvider;
        }

        public IEnumerable<IJobMessageViewModelTreeNode> FromDataSourceMessages(
            IMaterializeFromDataSourceLoaderSourceJob fromDataSourceLoaderSourceJob, string parentId)
        {
            // GetMessages is an iterator, so nothing runs until the result is enumerated, and each
            // enumeration reads the job's state again.
            return GetMessages(fromDataSourceLoaderSourceJob, parentId).NotNull();
        }

        private IEnumerable<IJobMessageViewModelTreeNode> GetMessages(IMaterializeFromDataSourceLoaderSourceJob job,
            string parentId)
        {
            if (job.WasSkipped)
            {
                // Reads SkipReason.Value, so a job with WasSkipped set must also carry a skip
                // reason, or this throws. GetSkipMessage returns null for a reason it does not
                // list.
                yield return GetSkipMessage(parentId, job.SkipReason.Value);
            }
            else
            {
                // The three load-mode checks are exclusive and ordered: incremental wins over a
                // full-load reason, which wins over the not-preserving note. For example,
                // IncrementalLoad true with a FullLoadReason set yields only the incremental
                // message.
                if (job.MaterializeInfo.IncrementalLoad == true)
                {
                    yield return new JobMessageViewModel("IncrementalLoad" + parentId,
                        new JobMessage(JobMessageType.Information, ProcessingJobText.SourceIncrementalLoad));
                }
                else if (job.MaterializeInfo.FullLoadReason is { } fullLoadReason)
                {
                    yield return _jobMessageViewModelsProvider.CreateFullLoadReason(parentId, fullLoadReason);
                }
                else if (job.MaterializeInfo.PreservingTimestamps == false)
                {
                    yield return new JobMessageViewModel("NotPreserving" + parentId,
                        new JobMessage(JobMessageType.Information, ProcessingJobText.NotPreservingTimestamp));
                }

                // Performance messages always follow the load-mode message; GetSourceLoadInfo
                // gives an empty sequence when there is no load info.
                foreach (var loadInfo in GetSourceLoadInfo(parentId, job.MaterializeInfo))
                {
                    yield return loadInfo;
                }

                // Deletes report the RowsDeleted count when syncing. Otherwise they give a warning
                // only if source deletes are unsupported, and nothing when neither flag holds.
                if (job.MaterializeInfo.SynchronizingSourceDeletes == true)
                {
                    yield return new JobMessageViewModel("RowsDeleted" + parentId,
                        new JobMessage(JobMessageType.Information,
                            ProcessingJobText.RowsDeleted.FormatLocal(job.MaterializeInfo.RowsDeleted)));
                }
                else if (job.MaterializeInfo.SourceDeletesNotSupported == true)
                {
                    yield return new JobMessageViewModel("SourceDeletesNotSupported" + parentId,
                        new JobMessage(JobMessageType.Warning, ProcessingJobText.SourceDeletesNotSupported));
                }
            }

            // This check sits outside the skip branch, so a skipped job that also carries an
            // exception shows the skip message followed by the error.
            if (job.Exception is { } exception)
            {
                yield return CreateErrorMessage(job, parentId, exception);
            }
        }

        // LoadInfo is matched as either a single bulk load or a partitioned load. A null LoadInfo
        // falls through to an empty array, so the caller's foreach needs no null check.
        private IEnumerable<IJobMessageViewModelTreeNode> GetSourceLoadInfo(string parentId, MaterializeSourceInfo materializeInfo)
        {
            return materializeInfo.LoadInfo?.Match(
                single => _jobMessageViewModelsProvider.GetBulkPerformanceMessages(parentId, single),
                partitioned => _jobMessageViewModelsProvider.GetPartitionedPerformanceMessages(parentId, partitioned))
                ?? Array.Empty<IJobMessageViewModelTreeNode>();
        }

        // Reasons about offline sources, unavailable tables, licensing and storage limits become
        // warnings; already materialized, disabled and not selected are informational. All share
        // the id "Skipped" plus parentId.
        private static IJobMessageViewModelTreeNode GetSkipMessage(string parentId, DataSourceMigrationSkipReason skipReason)
        {
            return skipReason switch
            {
                DataSourceMigrationSkipReason.AlreadyMaterialized => new JobMessageViewModel("Skipped" + parentId,
                    new JobMessage(JobMessageType.Information,
                        ProcessingJobText.PipelineAlreadyMaterialized)),
                DataSourceMigrationSkipReason.DataSourceDisabled => new JobMessageViewModel("Skipped" + parentId,
                    new JobMessage(JobMessageType.Information, ProcessingJobText.DataSourceDisabled)),
                DataSourceMigrationSkipReason.DataSourceNotSelected => new JobMessageViewModel("Skipped" + parentId,
                    new JobMessage(JobMessageType.Information, ProcessingJobText.DataSourceNotSelected)),
                DataSourceMigrationSkipReason.DataSourceOffline => new JobMessageViewModel("Skipped" + parentId,
                    new JobMessage(Core.Jobs.JobMessageType.Warning, ProcessingJobText.DataSourceOffline)),
                DataSourceMigrationSkipReason.DataSourceTableUnavailable => new JobMessageViewModel("Skipped" + parentId,
                    new JobMessage(Core.Jobs.JobMessageType.Warning,
                        ProcessingJobText.DataSourceTableUnavailable)),
                DataSourceMigrationSkipReason.DataSourceNotLicensed => new JobMessageViewModel("Skipped" + parentId,
                    new JobMessage(Core.Jobs.JobMessageType.Warning, ProcessingJobText.DataSourceNotLicensed)),
                DataSourceMigrationSkipReason.WarehouseStorageLimitExceeded => new JobMessageViewModel("Skipped" + parentId,
                    new JobMessage(Core.Jobs.JobMessageType.Warning, ProcessingJobText.WarehouseStorageExceeded)),
                _ => null
            };
        }

        // Single loads, and jobs with no load info, get the full exception detail node.
        // Partitioned loads get only a generic error message whose id has the suffix
        // "PartitionException".
        private IJobMessageViewModelTreeNode CreateErrorMessage(IMaterializeFromDataSourceLoaderSourceJob job, string parentId, Exception exception)
        {
            return job.MaterializeInfo.LoadInfo?.Match(
                       single => _jobMessageViewModelsProvider.CreateExceptionDetailJobViewModel(parentId, exception, job),
                       partitioned => new JobMessageViewModel(parentId + "PartitionException",
                           new JobMessage(JobMessageType.Error,
                               ProcessingJobText.PartitionException)))
                   ?? _jobMessageViewModelsProvider.CreateExceptionDetailJobViewModel(parentId, exception, job);
        }
    }
}
