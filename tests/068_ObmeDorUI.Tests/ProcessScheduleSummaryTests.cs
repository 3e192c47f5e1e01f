/*
 * Builds the schedule summary for a process configuration on a daily schedule and looks for its
 * run time among the string values under the property nodes. The culture provider mock supplies an
 * empty CultureSet.
 */
using System;
using System.Collections;
using System.Linq;
using GarmeFen.Core.Cultures;
using Moq;
using NodaTime;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Models.ModelProcess;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ProcessScheduleSummaryTests
    {
        // The run time of a daily schedule is shown on the 24-hour clock, so an afternoon run reads as afternoon.
        [Fact]
        public void A_daily_schedule_in_the_afternoon_shows_its_run_time_on_the_24_hour_clock()
        {
            // All seven days set in the BitArray, with the run at 15:30 in UTC.
            var schedule = new DailySchedule(new BitArray(7, true), new LocalTime(15, 30), DateTimeZone.Utc);
            var configuration = new ProcessConfiguration(Guid.NewGuid(), "Nightly", null, true, schedule, ProcessEmailTrigger.Failure, null);
            var cultures = Mock.Of<ICultureProvider>(c => c.CultureSet == new CultureSet());

            var nodes = new ProcessScheduleSummaryBuilder(cultures).Build(configuration).ToList();

            // Gathers the string values under every property node, so the test does not depend on
            // which property holds the time.
            var times = nodes.OfType<PropertyNode>().SelectMany(p => p.Children.OfType<StringNode>()).Select(s => s.Value);
            // "15:30" rather than a 3 o'clock form shows the time is written on the 24-hour clock.
            Assert.Contains("15:30", times);
        }
    }
}
