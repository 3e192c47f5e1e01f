/*
 * Checks that the modeller's timed activity logger writes one record, and only when the logger it
 * creates is disposed. The record takes the activity's name, the activity's details as they stand
 * at disposal, and the start and end times from the time provider.
 */
using System;
using System.Collections.Generic;
using Moq;
using ObmeDor.UI.ActivityLogging;
using Pelvazo.ActivityLogging;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModellerTimedActivityLoggerFactoryTests
    {
        // ModellerModule's activity logger: a processing job's activity reaches the portal's activity log when it ends.
        [Fact]
        public void An_activity_is_logged_when_it_ends_with_the_details_it_has_then_and_the_times_it_was_given()
        {
            var details = new List<IActivityDetail>
            {
                new ActivityDetail("Pipelines", new ActivityDetailValueGroup(new IActivityDetailValue[] { new SimpleActivityDetailValue("Sales"), new SimpleActivityDetailValue("Customer") }))
            };
            var start = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var activity = Mock.Of<IActivity>(a => a.Name == "Process Model" && a.Details == details);
            var times = Mock.Of<IActivityTimeProvider>(t => t.StartTime == start && t.EndTime == start.AddSeconds(3));
            TimedActivityRecord logged = null;
            var activityLogger = new Mock<IActivityLogger>();
            // The callback captures the record passed to Log, so the assertions after the using
            // block can inspect it.
            activityLogger.Setup(l => l.Log(It.IsAny<TimedActivityRecord>())).Callback<TimedActivityRecord>(r => logged = r);

            using (new ModellerTimedActivityLoggerFactory(activityLogger.Object, new IActivityLogInfoSetter[0]).Create(activity, times))
            {
                // This detail is added after the logger is created, yet must appear in the record,
                // so details are read at disposal; nothing is logged before then.
                details.Add(new ActivityDetail("Result", "Success"));
                Assert.Null(logged);
            }

            Assert.Equal("Process Model", logged.Task);
            // Each detail becomes a "name: value" line, a value group is written in square
            // brackets with comma-separated items, and the lines are joined with the environment
            // newline.
            Assert.Equal("Pipelines: [Sales, Customer]" + Environment.NewLine + "Result: Success", logged.Details);
            Assert.Equal(new DateTimeOffset(start), logged.StartTime);
            // Duration is in milliseconds: an end three seconds after the start gives 3000.
            Assert.Equal(3000, logged.Duration);
        }
    }
}
