/*
 * Adds elapsed time to single-job view models, read from the job's own start and end times.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UICore.JobViewModels
{
    public abstract partial class JobViewModel : BaseJobViewModel
    {
        private IJob Job { get; }

        private ITimeFormatter TimeFormatter { get; }

        public override string ElapsedTime => Job.State == JobState.Pending ?
            null :
            TimeFormatter.GetLongFormattedTime(ElapsedTimeSpan);

        /// <summary>
        /// An unstarted job gives zero; a started job without an end counts up to now.
        /// </summary>
        protected override TimeSpan ElapsedTimeSpan => Job.StartTime is null
            ? TimeSpan.Zero
            : (Job.EndTime ?? DateTime.UtcNow) - Job.StartTime.Value;
    }
}
