/*
 * Exposes an interval schedule to the UI as an interval count and start and end times of day,
 * writing edits back into the wrapped IntervalSchedule. Each setter mutates the schedule and then
 * stamps LastModified on the owning ProcessConfiguration with the clock's current instant. Start
 * and End travel as full date-time strings: reads attach the time of day to the default LocalDate,
 * and writes keep only the time-of-day part of the parsed text.
 */
using System.Globalization;
using NodaTime;
using NodaTime.Text;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Models.ModelProcess
{
    [UsedInTypeScript]
    public class IntervalScheduleViewModel : IProcessScheduleViewModel
    {
        private readonly IntervalSchedule _intervalSchedule;
        private readonly ProcessConfiguration _processConfig;
        private readonly IClock _clock;

        public IntervalScheduleViewModel(IntervalSchedule intervalSchedule, ProcessConfiguration processConfig, IClock clock)
        {
            _intervalSchedule = intervalSchedule;
            _processConfig = processConfig;
            _clock = clock;
        }

        public int Interval {
            get => _intervalSchedule.Interval;
            set
            {
                // The value is stored as given, with no range check at this layer.
                _intervalSchedule.Interval = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }
        
        public string Start
        {
            // The time of day is put on the default date so the full pattern can format it, giving
            // that date followed by the time, for example 06:00:00.
            get => DateTimePattern.Format(default(LocalDate) + _intervalSchedule.Start);
            set
            {
                // Throws if the text does not match the pattern; the date part is dropped and only
                // the time of day is stored.
                _intervalSchedule.Start = DateTimePattern.Parse(value).Value.TimeOfDay;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        public string End
        {
            get => DateTimePattern.Format(default(LocalDate) + _intervalSchedule.End);
            set
            {
                _intervalSchedule.End = DateTimePattern.Parse(value).Value.TimeOfDay;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        /// <summary>
        /// Expression-bodied, so a new pattern is created on every access rather than cached.
        /// </summary>
        private static LocalDateTimePattern DateTimePattern => LocalDateTimePattern.Create("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        public ScheduleKind Kind => ScheduleKind.Interval;

        public string TimeZone
        {
            get => _intervalSchedule.TimeZone.Id;
            set
            {
                // An id unknown to the tz database makes the provider indexer throw, so no null
                // zone is stored.
                _intervalSchedule.TimeZone = DateTimeZoneProviders.Tzdb[value];
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }
    }
}
