/*
 * Represents one partition of a data-source materialization as a leaf of the job tree, built from
 * the partition's PartitionMaterializeInfo and the parent materialize job. State, result and
 * messages are recomputed from that info and the job's Exception on every property read. A
 * partition error gives a single error message; otherwise, unless the partition counts as
 * cancelled, three informational progress messages are produced. The caption shows the partition's
 * start date, or its end date when there is no start, formatted according to the partition period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class PerPartitionJobViewModelNode: IJobViewModelTreeNode
    {
        private ITimeFormatter _timeFormatter;
        private IMaterializeFromDataSourceLoaderSourceJob _materializeJob;
        private string _parentId;
        private int _index;
        private PartitionMaterializeInfo _partitionInfo;

        public PerPartitionJobViewModelNode(ITimeFormatter timeFormatter,
            IMaterializeFromDataSourceLoaderSourceJob materializeJob,
            string parentId,
            int index,
            PartitionMaterializeInfo partitionInfo)
        {
            _timeFormatter = timeFormatter;
            _materializeJob = materializeJob;
            _parentId = parentId;
            _index = index;
            _partitionInfo = partitionInfo;
        }

        /// <summary>
        /// Partitions are leaves, so they have no child jobs.
        /// </summary>
        public IEnumerable<IJobViewModelTreeNode> ChildJobs => Enumerable.Empty<IJobViewModelTreeNode>();

        public IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // The error check comes first: a partition with an error shows only its error
                // message, even when it also counts as cancelled.
                if (_partitionInfo.Error != null)
                {
                    var errorJobViewModelMessage = MaterializationJobViewModelHelper.CreateErrorJobViewModel(_materializeJob, Id, _partitionInfo.Error);
                    return errorJobViewModelMessage.ToEnumerable<IJobMessageViewModelTreeNode>();
                }

                // Cancelled partitions show no row counts or speed.
                if (!IsCancelled)
                {
                    return ProgressMessages();
                }

                return Enumerable.Empty<IJobMessageViewModelTreeNode>();
            }
        }

        public JobStateViewModel State
        {
            get
            {
                // While the parent job has no exception, the partition's own state is converted to
                // JobStateViewModel with ConvertByName. Once the job has an exception, every
                // partition reports Pending, whatever its own state.
                if (_materializeJob.Exception == null)
                {
                    return _partitionInfo.State.ConvertByName<JobStateViewModel>();
                }

                return JobStateViewModel.Pending;
            }
        }

        public JobResultViewModel Result
        {
            get
            {
                // The checks run in order: error gives Failed, then cancelled gives Cancelled, and
                // anything else gives Succeeded. So a partition still running without an error
                // also reports Succeeded.
                if (_partitionInfo.Error == null)
                {
                    if (!IsCancelled)
                    {
                        return JobResultViewModel.Succeeded;
                    }
                    return JobResultViewModel.Cancelled;
                }
                return JobResultViewModel.Failed;
            }
        }

        /// <summary>
        /// With parentId "Load" and index 3, the Id is "LoadPartition3". The progress message ids
        /// prefix this value.
        /// </summary>
        public string Id => $"{_parentId}Partition{_index}";

        public string ElapsedTime => _timeFormatter.GetLongFormattedTime(_partitionInfo.TotalTimeTaken);

        /// <summary>
        /// This is the raw minute count of TotalTimeTaken, so 90 seconds gives 1.5.
        /// </summary>
        public double? ElapsedTimeMinutes => _partitionInfo.TotalTimeTaken.TotalMinutes;

        public IStringFormatArguments CaptionArguments
        {
            get
            {
                // A partition without a Start is labelled by its End date. It is also the case
                // that Code marks as a delta partition.
                var startDateString = _partitionInfo.PartitionDefinition.Start.HasValue
                    ? CreateReadableDate(_partitionInfo.PartitionDefinition.Start.Value)
                    : CreateReadableDate(_partitionInfo.PartitionDefinition.End);
                return new StringFormatArguments(startDateString);
            }
        }

        /// <summary>
        /// A missing Start selects the delta code, which matches the caption falling back to End.
        /// </summary>
        public Enum Code => _partitionInfo.PartitionDefinition.Start.HasValue
            ? ProcessModelJobCode.MaterializeSourcePartition
            : ProcessModelJobCode.MaterializeSourcePartitionDelta;

        /// <summary>
        /// Each message Id puts a fixed tag in front of the node Id, so the three messages stay
        /// distinct from one another and unique per partition.
        /// </summary>
        private IEnumerable<IJobMessageViewModelTreeNode> ProgressMessages()
        {
            yield return new JobMessageViewModel($"RowsCopied{Id}",
                new JobMessage(JobMessageType.Information,
                    ProcessingJobText.RowsCopied.FormatWith(_partitionInfo.RowsCopied)));
            yield return new JobMessageViewModel($"Speed{Id}",
                new JobMessage(JobMessageType.Information,
                    ProcessingJobText.RowsCopiedSpeed.FormatWith(_partitionInfo.RowsPerSecond)));
            yield return
                new JobMessageViewModel($"PartitionType{Id}",
                    new JobMessage(JobMessageType.Information,
                        _partitionInfo.IsHistoric
                            ? ProcessingJobText.HistoricalPartitionData
                            : ProcessingJobText.ActivePartitionData));
        }

        /// <summary>
        /// A partition counts as cancelled only when the parent job has an exception and the
        /// partition state is Cancelled. In that case State reports Pending.
        /// </summary>
        private bool IsCancelled => _materializeJob.Exception != null && _partitionInfo.State == JobState.Cancelled;

        private string CreateReadableDate(DateTime dateTime)
        {
            // Day uses the culture's short date pattern, Month uses the "Y" year-month pattern,
            // and Year shows only the year number. Any other period throws
            // ArgumentOutOfRangeException out of CaptionArguments.
            switch (_partitionInfo.Period)
            {
                case PartitionPeriod.Day:
                    return dateTime.ToShortDateString();
                case PartitionPeriod.Month:
                    return dateTime.ToString("Y");
                case PartitionPeriod.Year:
                    return dateTime.Year.ToString();
                default:
                    throw new ArgumentOutOfRangeException(nameof(PartitionPeriod));
            }
        }
    }
}
