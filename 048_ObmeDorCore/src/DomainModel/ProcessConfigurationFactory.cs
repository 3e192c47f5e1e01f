/*
 * Creates a new process configuration with defaults: the boolean argument false, a default daily
 * schedule, email sent on failure, and the current UTC time as its instant.
 */
using NodaTime;

namespace ObmeDor.Core.DomainModel
{
    public class ProcessConfigurationFactory
    {
        private DailyScheduleFactory dailyScheduleFactory;

        public ProcessConfigurationFactory(DailyScheduleFactory dailyScheduleFactory)
        {
            this.dailyScheduleFactory = dailyScheduleFactory;
        }

        /// <summary>
        /// The clock is read on each call, so configurations built one after another carry
        /// different instants.
        /// </summary>
        public ProcessConfiguration Create(System.Guid id,string name, ScheduledProcessOptions scheduledProcessOptions) => 
            new ProcessConfiguration(id, name, scheduledProcessOptions, false, dailyScheduleFactory.Create(), ProcessEmailTrigger.Failure, Instant.FromDateTimeUtc(System.DateTime.UtcNow));
    }
}
