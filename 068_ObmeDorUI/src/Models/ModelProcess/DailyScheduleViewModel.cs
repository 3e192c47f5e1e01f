/*
 * Exposes a daily schedule to the UI as a run time string, seven weekday flags and a time zone id,
 * and writes edits straight back into the wrapped DailySchedule. Every setter changes the schedule
 * first and then stamps LastModified on the owning ProcessConfiguration with the injected clock's
 * current instant, so the configuration records the change; getters leave the stamp alone. The
 * time of day travels as a full date-time string in the invariant "yyyy-MM-dd HH:mm:ss" form, so
 * it needs a date part both ways. The weekday flags map onto Days by index, with Sunday at 0
 * through Saturday at 6.
 */
using System.Globalization;
using NodaTime;
using NodaTime.Text;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Models.ModelProcess
{
    [UsedInTypeScript]
    public class DailyScheduleViewModel : IProcessScheduleViewModel
    {
        /// <summary>
        /// The schedule being edited; it is not copied, so every setter mutates the caller's
        /// object.
        /// </summary>
        private readonly DailySchedule _dailySchedule;
        /// <summary>
        /// The configuration that owns the schedule, kept only so setters can update its
        /// LastModified.
        /// </summary>
        private readonly ProcessConfiguration _processConfig;
        private readonly IClock _clock;
        /// <summary>
        /// Built once per instance with the invariant culture, so the text format does not depend
        /// on the thread's culture.
        /// </summary>
        private readonly LocalDateTimePattern _localDateTimePattern;

        public DailyScheduleViewModel(DailySchedule dailySchedule, ProcessConfiguration processConfig, IClock clock)
        {
            _dailySchedule = dailySchedule;
            _processConfig = processConfig;
            _clock = clock;
            _localDateTimePattern = LocalDateTimePattern.Create("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public string Time
        {
            // The stored value is only a time of day, so it is attached to the default LocalDate
            // to make a formattable date-time; a time of 14:30 comes out as that default date
            // followed by 14:30:00.
            get => _localDateTimePattern.Format(default(LocalDate) + _dailySchedule.Time);
            set
            {
                // Parsing requires the full pattern and throws if the text does not match; any
                // date part is discarded and only the time of day, such as 08:15:00, is stored.
                _dailySchedule.Time = _localDateTimePattern.Parse(value).Value.TimeOfDay;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        /// <summary>
        /// Days is indexed from Sunday at 0, so this flag and the six below must keep the indexes 0
        /// through 6 in weekday order.
        /// </summary>
        public bool RunsOnSunday
        {
            get => _dailySchedule.Days[0];
            set
            {
                _dailySchedule.Days[0] = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        public bool RunsOnMonday
        {
            get => _dailySchedule.Days[1];
            set
            {
                _dailySchedule.Days[1] = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        public bool RunsOnTuesday
        {
            get => _dailySchedule.Days[2];
            set
            {
                _dailySchedule.Days[2] = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        public bool RunsOnWednesday
        {
            get => _dailySchedule.Days[3];
            set
            {
                _dailySchedule.Days[3] = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        public bool RunsOnThursday
        {
            get => _dailySchedule.Days[4];
            set
            {
                _dailySchedule.Days[4] = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        public bool RunsOnFriday
        {
            get => _dailySchedule.Days[5];
            set
            {
                _dailySchedule.Days[5] = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        public bool RunsOnSaturday
        {
            get => _dailySchedule.Days[6];
            set
            {
                _dailySchedule.Days[6] = value;
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }

        /// <summary>
        /// Fixed, letting clients tell the daily wrapper apart from the interval one through the
        /// shared interface.
        /// </summary>
        public ScheduleKind Kind => ScheduleKind.Daily;

        public string TimeZone
        {
            get => _dailySchedule.TimeZone.Id;
            set
            {
                // An id unknown to the tz database makes the provider indexer throw, so no null
                // zone is stored.
                _dailySchedule.TimeZone = DateTimeZoneProviders.Tzdb[value];
                _processConfig.LastModified = _clock.GetCurrentInstant();
            }
        }
    }
}
