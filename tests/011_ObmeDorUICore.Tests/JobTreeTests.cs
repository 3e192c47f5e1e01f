/*
 * Checks how job outcomes appear in the UI's job tree view models. It covers an AggregateException
 * shown as a finished, failed root with one message per inner exception. It also covers a group
 * whose result turns to error as soon as a continue-on-error job fails, even while another job is
 * still pending. Finally it checks that a progress task's awaited Task faults when its job's work
 * was cancelled.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore.JobViewModels;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UICore.Tests
{
    public class JobTreeTests
    {
        [Fact]
        public async Task A_failed_job_shows_its_exception_messages_in_the_tree()
        {
            var job = JobBuilder.Create(() => throw new AggregateException(
                new InvalidOperationException("source offline"), new TimeoutException("query timed out")));
            // RunAsync lets the job's AggregateException out unchanged, and that exception is what
            // the root view model is built from.
            var failure = await Assert.ThrowsAsync<AggregateException>(() => job.RunAsync(Logger.None, CancellationToken.None));

            var root = new ExceptionRootJobViewModel(failure);

            Assert.Equal(JobStateViewModel.Finished, root.State);
            Assert.Equal(JobResultViewModel.Error, root.Result);
            Assert.Empty(root.ChildJobs);
            var message = Assert.Single(root.Messages);
            Assert.Equal(JobMessageTypeViewModel.Error, message.MessageType);
            // Inner exceptions become child messages in their original order, with ids built from
            // their index, such as "Exception0Exception".
            Assert.Equal(new[] { "source offline", "query timed out" }, message.ChildMessages.Select(m => m.Message));
            Assert.Equal(new[] { "Exception0Exception", "Exception1Exception" }, message.ChildMessages.Select(m => m.Id));
        }

        [Fact]
        public async Task A_group_reports_an_error_when_a_job_that_lets_the_others_continue_fails()
        {
            var failing = JobBuilder.Create(() => throw new InvalidOperationException(), JobErrorBehavior.Continue);
            var pending = JobBuilder.Create(() => { });
            // JobErrorBehavior.Continue lets the group go on after the failure, so the second job
            // can still run.
            var group = new AggregateJobStateProvider(new JobGroup(new[] { failing, pending }));
            await Assert.ThrowsAsync<InvalidOperationException>(() => failing.RunAsync(Logger.None, CancellationToken.None));

            // The group is still running because the pending job has not run, but its result
            // already shows the error.
            Assert.Equal(JobStateViewModel.Running, group.State);
            Assert.Equal(JobResultViewModel.Error, group.Result);

            await pending.RunAsync(Logger.None, CancellationToken.None);
            Assert.Equal(JobStateViewModel.Finished, group.State);
        }

        /// <summary>
        /// A minimal progress task, needed only because JobProgressTask is abstract; it builds no
        /// view model.
        /// </summary>
        private class ProgressTask : JobProgressTask<IJob>
        {
            public ProgressTask(IJob job) : base(job) { }
            public override string DispatchId => "dispatch";
            public override IJobViewModelTreeRootNode CreateViewModel() => null;
        }

        [Fact]
        public async Task A_job_whose_work_was_cancelled_completes_the_task_that_callers_await()
        {
            // Task.Run with an already cancelled token gives a cancelled task, and Wait turns that
            // into an AggregateException thrown from the job's work.
            var task = new ProgressTask(JobBuilder.Create(() => Task.Run(() => { }, new CancellationToken(true)).Wait()));

            await Assert.ThrowsAsync<AggregateException>(() => task.Run(Logger.None, CancellationToken.None));

            // The task callers await ends faulted rather than staying incomplete.
            Assert.True(task.Task.IsFaulted);
        }
    }
}
