/*
 * Produces the message nodes shown under a source materialization job. The job's variant picks the
 * body. Table and query loaders report why they were skipped, or else give progress messages,
 * while date and data-entry loaders go straight to progress messages. An error message built from
 * the job's exception is appended last, and null entries are dropped. Each message id is a fixed
 * prefix joined to the parent id, which ties the id to its node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.UICore.Localization;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Jobs
{
    public class SourceMaterializationJobMessageViewModelsProvider : ISourceMaterializationJobMessageViewModelsProvider
    {
        public SourceMaterializationJobMessageViewModelsProvider()
        {
        }

        public IEnumerable<IJobMessageViewModelTreeNode> GetMaterializationMessages(
            IMaterializeSourceJob parentJob,
            string parentId,
            MaterializeSourceInfo materializeInfo,
            Exception parentJobException)
        {
            // The appended exception node can be null, as can a skip message for an unhandled
            // reason; NotNull filters such entries out.
            return parentJob.Match<IEnumerable<IJobMessageViewModelTreeNode>>(
                table => FromDataSourceMessages(parentId, table, materializeInfo),
                query => FromDataSourceMessages(parentId, query, materializeInfo),
                date => GetProgressMessages(parentId, date, materializeInfo),
                dataEntry => GetProgressMessages(parentId, dataEntry, materializeInfo)
            ).Concat(ExceptionMessage(parentJob, parentId, parentJobException)).NotNull();
        }

        private static IEnumerable<IJobMessageViewModelTreeNode> FromDataSourceMessages(string parentId, IMaterializeFromDataSourceLoaderSourceJob fromDataSourceLoaderSourceJob, MaterializeSourceInfo materializeInfo)
        {
            // A skipped table or query job reports only its skip reason. SkipReason is read with
            // .Value, so any skipped job must carry a reason.
            if (!fromDataSourceLoaderSourceJob.WasSkipped)
                return GetProgressMessages(parentId, fromDataSourceLoaderSourceJob, materializeInfo);
            // Turns a null skip message into an empty sequence rather than yielding null.
            return GetSkipMessage(parentId, fromDataSourceLoaderSourceJob.SkipReason.Value).ToEnumerableOrEmpty();
        }

        private static IJobMessageViewModelTreeNode GetSkipMessage(string parentId, DataSourceMigrationSkipReason skipReason)
        {
            // Already materialized, disabled and not selected are informational. Offline, table
            // unavailable and not licensed are warnings. All of them use the Skipped id prefix.
            switch (skipReason)
            {
                case DataSourceMigrationSkipReason.AlreadyMaterialized:
                    return new JobMessageViewModel("Skipped" + parentId,
                        new JobMessage(JobMessageType.Information, Core.DomainModel.Processing.ProcessingJobText.PipelineAlreadyMaterialized));

                case DataSourceMigrationSkipReason.DataSourceDisabled:
                    return new JobMessageViewModel("Skipped" + parentId,
                        new JobMessage(JobMessageType.Information, Core.DomainModel.Processing.ProcessingJobText.DataSourceDisabled));

                case DataSourceMigrationSkipReason.DataSourceNotSelected:
                    return new JobMessageViewModel("Skipped" + parentId,
                        new JobMessage(JobMessageType.Information, Core.DomainModel.Processing.ProcessingJobText.DataSourceNotSelected));

                case DataSourceMigrationSkipReason.DataSourceOffline:
                    return new JobMessageViewModel("Skipped" + parentId,
                        new JobMessage(JobMessageType.Warning, Core.DomainModel.Processing.ProcessingJobText.DataSourceOffline));

                case DataSourceMigrationSkipReason.DataSourceTableUnavailable:
                    return new JobMessageViewModel("Skipped" + parentId,
                        new JobMessage(JobMessageType.Warning, Core.DomainModel.Processing.ProcessingJobText.DataSourceTableUnavailable));

                case DataSourceMigrationSkipReason.DataSourceNotLicensed:
                    return new JobMessageViewModel("Skipped" + parentId,
                        new JobMessage(JobMessageType.Warning, Core.DomainModel.Processing.ProcessingJobText.DataSourceNotLicensed));

                // Any other reason produces no message.
                default:
                    return null;
            }
        }

        private static IEnumerable<IJobMessageViewModelTreeNode> GetProgressMessages(string parentId, IMaterializeSourceJob materializeSourceJob, MaterializeSourceInfo materializeInfo)
        {
            // A job in the Skipped state gets no progress messages at all.
            if (materializeSourceJob.State != JobState.Skipped)
            {
                // An incremental load takes precedence over a full-load reason. A full load with
                // no recorded reason adds no load-type message, and both branches use the
                // IncrementalLoad prefix.
                if (materializeInfo.IncrementalLoad)
                {
                    yield return new JobMessageViewModel("IncrementalLoad" + parentId,
                        new JobMessage(JobMessageType.Information, Core.DomainModel.Processing.ProcessingJobText.SourceIncrementalLoad));
                }
                else if (materializeInfo.FullLoadReason != null)
                {
                    yield return new JobMessageViewModel("IncrementalLoad" + parentId,
                        new JobMessage(JobMessageType.Information, Core.DomainModel.Processing.ProcessingJobText.SourceFullLoad.FormatWith(materializeInfo.FullLoadReason.ReasonText)));
                }

                // The row count and speed are added for every non-skipped job, even when the
                // values are zero.
                yield return new JobMessageViewModel("RowsCopied" + parentId,
                    new JobMessage(JobMessageType.Information, Core.DomainModel.Processing.ProcessingJobText.RowsCopied.FormatLocal(materializeInfo.TotalRowsCopied)));

                yield return new JobMessageViewModel("Speed" + parentId,
                    new JobMessage(JobMessageType.Information, Core.DomainModel.Processing.ProcessingJobText.RowsCopiedSpeed.FormatLocal(materializeInfo.TotalRowsPerSecond)));
            }
        }

        private static IJobMessageViewModelTreeNode ExceptionMessage(IMaterializeSourceJob parentJob, string parentId, Exception parentJobException)
        {
            // For a non-partitioned materialization, the shared helper builds the error from the
            // full exception. For a partitioned one, only a generic partition error text is shown
            // and the exception is not passed. Null materialization info yields null.
            return parentJobException.Safe(exception =>
                parentJob.MaterializeInfo.MaterializationInfo?.Match<IJobMessageViewModelTreeNode>(
                    single => MaterializationJobViewModelHelper.CreateErrorJobViewModel(parentJob, parentId, exception),
                    partitions => CreatePartitionErrorMessage(parentId)));
        }

        private static IJobMessageViewModelTreeNode CreatePartitionErrorMessage(string parentId)
        {
            // Unlike the other ids here, this one puts the parent id first and the suffix second.
            return new JobMessageViewModel(parentId + "PartitionException",
                new JobMessage(JobMessageType.Error, Core.DomainModel.Processing.ProcessingJobText.PartitionException));
        }
    }
}
