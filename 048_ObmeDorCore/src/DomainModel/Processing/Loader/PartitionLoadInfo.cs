/*
 * Tracks the load of one partition period: whether it is historic, its run state and timing, an
 * optional error and copy statistics. Start and Complete stamp UTC times, which TimeTaken turns
 * into a duration.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;
using Pelvazo.Threading;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public class PartitionLoadInfo
    {
        /// <summary>
        /// The constructor is private, so these factories are the only way to create an instance
        /// and set IsHistoric.
        /// </summary>
        public static PartitionLoadInfo HistoricInfo(PartitionDefinition definition, PartitionPeriod period)
        {
            return new PartitionLoadInfo(isHistoric: true, definition, period);
        }

        public static PartitionLoadInfo ActiveInfo(PartitionDefinition definition, PartitionPeriod period)
        {
            return new PartitionLoadInfo(isHistoric: false, definition, period);
        }

        public void Start()
        {
            State = JobState.Running;
            StartTime = DateTime.UtcNow;
        }

        public void Complete()
        {
            State = JobState.Finished;
            FinishTime = DateTime.UtcNow;
        }

        public PartitionDefinition PartitionDefinition { get; }
        public PartitionPeriod Period { get; }
        public bool IsHistoric { get; }
        public JobState State { get; private set; }
        public Exception? Error { get; set; }

        public MaterializeInfo MaterializeInfo { get; } = new MaterializeInfo();

        /// <summary>
        /// A finished load reports the fixed span. A load never started reports zero, including one
        /// completed without Start. A running load reports the time so far, for example 30 seconds
        /// for one started 30 seconds ago.
        /// </summary>
        public TimeSpan TimeTaken
        {
            get
            {
                if (FinishTime.HasValue && StartTime.HasValue)
                {
                    return FinishTime.Value - StartTime.Value;
                }

                if (!StartTime.HasValue)
                {
                    return TimeSpan.Zero;
                }

                return DateTime.UtcNow - StartTime.Value;
            }
        }

        private DateTime? StartTime { get; set; }
        private DateTime? FinishTime { get; set; }

        private PartitionLoadInfo(bool isHistoric, PartitionDefinition partitionDefinition, PartitionPeriod period)
        {
            PartitionDefinition = partitionDefinition;
            Period = period;
            IsHistoric = isHistoric;
        }

    }
}
