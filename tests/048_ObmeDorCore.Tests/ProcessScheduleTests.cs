using System.Collections;
using NodaTime;
using ObmeDor.Core.DomainModel;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class ProcessScheduleTests
    {
        private static Instant Utc(int day, int hour) => Instant.FromUtc(2024, 1, day, hour, 0);

        /// <summary>
        /// Only Mondays at 09:00 (1 January 2024 is a Monday): after the Monday run nothing fires
        /// during the week; the next Monday at 09:00 does.
        /// </summary>
        [Fact]
        public void A_daily_schedule_fires_on_its_next_enabled_day_only()
        {
            var days = new BitArray(7) { [(int)System.DayOfWeek.Monday] = true };
            var schedule = new DailySchedule(days, new LocalTime(9, 0), DateTimeZone.Utc);

            Assert.False(schedule.ShouldFire(Utc(1, 9), Utc(2, 10)));
            Assert.False(schedule.ShouldFire(Utc(1, 9), Utc(8, 8)));
            Assert.True(schedule.ShouldFire(Utc(1, 9), Utc(8, 9)));
        }
    }
}
