/*
 * View model base for job groups that takes state and elapsed time from a group state provider and
 * formats the time with the given formatter.
 */
using System;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UICore.JobViewModels
{
    public abstract class JobGroupViewModel : BaseJobViewModel
    {
        private IJobGroupStateProvider JobGroupStateProvider { get; }

        private ITimeFormatter TimeFormatter { get; }

        protected JobGroupViewModel(IJobGroupStateProvider jobStateProvider, ITimeFormatter timeFormatter)
            : base(jobStateProvider)
        {
            JobGroupStateProvider = jobStateProvider;
            TimeFormatter = timeFormatter;
        }

        /// <summary>
        /// Null while the group is Pending, so no time is shown before anything starts.
        /// </summary>
        public override string ElapsedTime => JobGroupStateProvider.State == JobStateViewModel.Pending ?
            null :
            TimeFormatter.GetLongFormattedTime(ElapsedTimeSpan);

        protected override TimeSpan ElapsedTimeSpan => JobGroupStateProvider.ElapsedTime;
    }
}
