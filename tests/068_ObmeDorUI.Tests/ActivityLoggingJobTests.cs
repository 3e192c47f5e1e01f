/*
 * Runs a materialize-result job through its activity-logging wrapper, using a recording logger
 * factory. The test checks that the inner job runs between the factory's start and the disposal
 * that ends the activity. The factory keeps the activity and time provider it receives, so the
 * test can confirm that the activity gained a Result detail from the inner job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Processing;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ActivityLoggingJobTests
    {
        // ActivityLoggingJobFactory wraps each processing job so its run is logged as a timed activity.
        [Fact]
        public async Task A_wrapped_job_runs_inside_its_timed_activity_which_carries_the_jobs_result_and_times()
        {
            var events = new List<string>();
            // A fixed start time lets the test check that the time provider handed to the logger
            // reports the inner job's StartTime.
            var started = new DateTime(2026, 1, 2, 3, 4, 5);
            var inner = new Mock<IMaterializeResultJob>();
            // Each run appends "run", so its place between "start" and "end" shows where the
            // wrapper runs the inner job.
            inner.Setup(j => j.RunAsync(It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>())).Returns(() => { events.Add("run"); return Task.CompletedTask; });
            inner.Setup(j => j.Result).Returns(JobResult.Success);
            inner.Setup(j => j.StartTime).Returns(started);
            inner.Setup(j => j.FailureReasons).Returns(Enumerable.Empty<ITaskFailureContext>());
            // The activity starts with no details, so the Result detail checked later appears only
            // after the wrapped run.
            var activity = new JobActivity(Mock.Of<IActivity>(a => a.Name == "Process Model/Materialize" && a.Details == new IActivityDetail[0]),
                                           inner.Object, Mock.Of<ITaskFailureReasonBuilder>(), new CultureSet());
            var loggers = new Loggers(events);

            var job = new MaterializeResultActivityLoggingJob(inner.Object, activity, loggers);
            await job.RunAsync(Logger.None, CancellationToken.None);

            Assert.Equal(new[] { "start", "run", "end" }, events);
            Assert.Same(activity, loggers.Activity);
            Assert.Equal(started, loggers.Times.StartTime);
            var result = Assert.Single(loggers.Activity.Details, d => d.Key == "Result");
            Assert.Equal("Success", ((SimpleActivityDetailValue)result.Value).Value);
            Assert.Equal(JobResult.Success, job.Result);
        }

        /// <summary>
        /// Create keeps its arguments, logs "start" and returns an End whose Dispose logs "end".
        /// The expected event order therefore requires the wrapper to dispose that object after the
        /// inner run.
        /// </summary>
        class Loggers(List<string> events) : IModellerTimedActivityLoggerFactory
        {
            public IActivity Activity;
            public IActivityTimeProvider Times;

            public IDisposable Create(IActivity activity, IActivityTimeProvider timeProvider)
            {
                Activity = activity;
                Times = timeProvider;
                events.Add("start");
                return new End(events);
            }

            class End(List<string> events) : IDisposable
            {
                public void Dispose() => events.Add("end");
            }
        }
    }
}
