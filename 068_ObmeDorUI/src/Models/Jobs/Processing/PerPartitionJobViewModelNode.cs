/*
 * Shows the load of one partition in the job tree. Values come from that partition's
 * PartitionLoadInfo and from the overall materialize job. A partition counts as cancelled when the
 * overall job has an exception while the partition is still Running; a cancelled partition shows
 * no messages and has the Canceled result. Caption and Code follow the same branches on the
 * partition definition's Start, End and SpansPeriods, and both throw ArgumentOutOfRangeException
 * when the definition is null or has neither bound. Dates are formatted according to the
 * partition's Period.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using TimeFormatter = Pelvazo.Time.Formatting.TimeFormatter;
using ValidationRuleSet =
    ObmeDor.Core.DomainModel.Processing.IValidationJob<ObmeDor.Core.DomainModel.Validation.Model.
        IModelRuleSet>;

using JobGroup = ObmeDor.Core.Jobs.JobGroup;
using ProcessingJobText = ObmeDor.Core.DomainModel.Processing.ProcessingJobText;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class PerPartitionJobViewModelNode : IJobViewModelTreeNode
    {
        private readonly TimeFormatter.ITimeFormatter timeFormatter;
        private readonly ISourceMaterializationJobMessageViewModelsProvider messageProvider;

        private readonly Core.DomainModel.Pipelines.Loaders.IMaterializeFromDataSourceLoaderSourceJob materializeJob;
        private readonly string parentId;
        /// <summary>
        /// Position of this partition in the parent's list, used only to build Id.
        /// </summary>
        private readonly int index;
        private readonly PartitionLoadInfo partitionInfo;

        public PerPartitionJobViewModelNode(
            TimeFormatter.ITimeFormatter timeFormatter,
            ISourceMaterializationJobMessageViewModelsProvider messageProvider,
            Core.DomainModel.Pipelines.Loaders.IMaterializeFromDataSourceLoaderSourceJob materializeJob,
            string parentId,
            int index,
            PartitionLoadInfo partitionInfo)
        {
            this.timeFormatter = timeFormatter;
            this.messageProvider = messageProvider;
            this.materializeJob = materializeJob;
            this.parentId = parentId;
            this.index = index;
            this.partitionInfo = partitionInfo;
        }

        public IEnumerable<IJobViewModelTreeNode> ChildJobs { get; } = Array.Empty<IJobViewModelTreeNode>();

        /// <summary>
        /// An error detail takes priority. A cancelled partition without an error shows nothing.
        /// Any other partition shows the three progress messages, and ToEnumerable wraps the single
        /// error detail as a sequence.
        /// </summary>
        public IEnumerable<IJobMessageViewModelTreeNode> Messages =>
            this.partitionInfo.Error == null
                ? (this.IsCancelled ? Array.Empty<IJobMessageViewModelTreeNode>() : this.ProgressMessages())
                : this.messageProvider.CreatePartitionedExceptionDetailJobViewModel(this.Id, this.partitionInfo.Error, this.materializeJob).ToEnumerable();

        /// <summary>
        /// When the overall materialize job has failed, every partition reports Finished whatever
        /// its own state is. Otherwise the partition state is mapped by enum member name.
        /// </summary>
        public JobStateViewModel State =>
            this.materializeJob.Exception == null
                ? this.partitionInfo.State.ConvertByName<JobStateViewModel>()
                : JobStateViewModel.Finished;

        /// <summary>
        /// The order of precedence is Error, then Canceled, then Success.
        /// </summary>
        public JobResultViewModel Result => this.partitionInfo.Error != null ? JobResultViewModel.Error : this.IsCancelled ? JobResultViewModel.Canceled : JobResultViewModel.Success;

        /// <summary>
        /// For example, parentId "Load" and index 0 give "LoadPartition0".
        /// </summary>
        public string Id => $"{this.parentId}Partition{this.index}";

        public string ElapsedTime => this.timeFormatter.GetLongFormattedTime(this.partitionInfo.TimeTaken);

        /// <summary>
        /// The value is fractional: a TimeTaken of 90 seconds gives 1.5.
        /// </summary>
        public double? ElapsedTimeMinutes => this.partitionInfo.TimeTaken.TotalMinutes;

        public IStringFormatArguments CaptionArguments
        {
            get
            {
                // With Start set, a spanning partition that also has an End shows two values,
                // start and last included period. A spanning partition without an End, or any
                // non-spanning partition, shows only the start.
                var definition = this.partitionInfo.PartitionDefinition;
                if (definition != null)
                {
                    string[] values;
                    if (definition.Start.HasValue)
                    {
                        if (definition.SpansPeriods)
                        {
                            if (definition.End.HasValue)
                            {
                                // End is exclusive, so the second value is moved back one period
                                // and names the last period actually covered.
                                values = new[]
                                {
                                    this.CreateReadableDate(this.partitionInfo.PartitionDefinition.Start.Value),
                                    this.CreateReadableNonInclusiveDate(this.partitionInfo.PartitionDefinition.End.Value)
                                };
                            }
                            else
                            {
                                values = new[]
                                {
                                    this.CreateReadableDate(this.partitionInfo.PartitionDefinition.Start.Value)
                                };
                            }
                        }
                        else
                        {
                            values = new[]
                            {
                                this.CreateReadableDate(this.partitionInfo.PartitionDefinition.Start.Value)
                            };
                        }
                    }
                    else if (definition.End.HasValue)
                    {
                        values = new[]
                        {
                            this.CreateReadableDate(this.partitionInfo.PartitionDefinition.End.Value)
                        };
                    }
                    else
                    {
                        // A definition with neither Start nor End cannot be captioned.
                        throw new ArgumentOutOfRangeException();
                    }

                    return new StringFormatArguments(values);
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The branches match CaptionArguments. No Start gives PartitionLoadingBulkData. Spanning
        /// with an End gives PartitionLoadingDataSpans, and spanning without an End gives
        /// PartitionLoadingLastSpanningPartition. Non-spanning gives PartitionLoadingData.
        /// </summary>
        public Enum Code
        {
            get
            {
                var definition = this.partitionInfo.PartitionDefinition;
                if (definition != null)
                {
                    if (!definition.Start.HasValue)
                    {
                        if (!definition.End.HasValue)
                        {
                            throw new ArgumentOutOfRangeException();
                        }

                        return ProcessModelJobCode.PartitionLoadingBulkData;
                    }

                    return definition.SpansPeriods
                        ? definition.End.HasValue
                            ? ProcessModelJobCode.PartitionLoadingDataSpans
                            : ProcessModelJobCode.PartitionLoadingLastSpanningPartition
                        : ProcessModelJobCode.PartitionLoadingData;
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A lazy iterator: metrics are recalculated on each enumeration. Each message Id starts
        /// with a fixed tag followed by this node's Id, so messages stay unique across sibling
        /// partitions.
        /// </summary>
        private IEnumerable<IJobMessageViewModelTreeNode> ProgressMessages()
        {
            var (rowsToLoad, rowsPerSecond) = MaterializeMetricsHelper.CalculateSingleMetrics(this.partitionInfo.MaterializeInfo);

            yield return new JobMessageViewModel(
                "RowsCopied" + this.Id,
                new JobMessage(JobMessageType.Information,
                    ProcessingJobText.RowsCopied.FormatWith(rowsToLoad)));
            yield return new JobMessageViewModel(
                "Speed" + this.Id,
                new JobMessage(JobMessageType.Information,
                    ProcessingJobText.RowsCopiedSpeed.FormatWith(rowsPerSecond)));
            // IsHistoric chooses between the historical and the active partition text.
            yield return new JobMessageViewModel(
                "PartitionType" + this.Id,
                new JobMessage(JobMessageType.Information,
                    this.partitionInfo.IsHistoric
                        ? ProcessingJobText.HistoricalPartitionData
                        : ProcessingJobText.ActivePartitionData));
        }

        /// <summary>
        /// A partition still marked Running after the overall job has thrown will never finish, so
        /// it is treated as cancelled.
        /// </summary>
        private bool IsCancelled => this.materializeJob.Exception != null && this.partitionInfo.State == JobState.Running;

        /// <summary>
        /// Day gives the current culture's short date, Month gives the culture's year-month pattern
        /// ("Y"), and Year gives only the year number.
        /// </summary>
        private string CreateReadableDate(DateTime dateTime)
        {
            switch (this.partitionInfo.Period)
            {
                case Core.DomainModel.Pipelines.Loaders.PartitionPeriod.Day:
                    return dateTime.ToShortDateString();
                case Core.DomainModel.Pipelines.Loaders.PartitionPeriod.Month:
                    return dateTime.ToString("Y", System.Globalization.CultureInfo.CurrentCulture);
                case Core.DomainModel.Pipelines.Loaders.PartitionPeriod.Year:
                    return dateTime.Year.ToString();
                default:
                    // Any other period makes the caption throw.
                    throw new ArgumentOutOfRangeException("PartitionPeriod");
            }
        }

        /// <summary>
        /// Steps back one unit of the period before formatting. For example, with Month period an
        /// End on the first of a month shows the previous month, and with Year period End year N
        /// shows N-1.
        /// </summary>
        private string CreateReadableNonInclusiveDate(DateTime dateTime)
        {
            switch (this.partitionInfo.Period)
            {
                case Core.DomainModel.Pipelines.Loaders.PartitionPeriod.Day:
                    return dateTime.AddDays(-1).ToShortDateString();
                case Core.DomainModel.Pipelines.Loaders.PartitionPeriod.Month:
                    return dateTime.AddMonths(-1).ToString("Y", System.Globalization.CultureInfo.CurrentCulture);
                case Core.DomainModel.Pipelines.Loaders.PartitionPeriod.Year:
                    return (dateTime.Year - 1).ToString();
                default:
                    throw new ArgumentOutOfRangeException("PartitionPeriod");
            }
        }
    }
}
