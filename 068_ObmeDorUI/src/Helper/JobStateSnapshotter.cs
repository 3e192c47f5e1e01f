/*
 * Turns a running job progress task into a stream of progress view models. At start, and on each
 * full-progress request, it emits a full view model followed by timed diffs; a new request
 * replaces the running sequence. When the task ends, one last full view model is emitted. Any
 * error becomes a single full view model wrapping the exception. Timers and task observation run
 * on a scheduler that enters the thread web context around each action.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Logging;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Models;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.BackgroundTasks;

namespace ObmeDor.UI.Helper
{
    public class JobStateSnapshotter : IJobStateSnapshotter
    {
        private readonly IJobTreeSnapshotter jobTreeSnapshotter;
        private readonly IJobProgressViewModelFactory jobProgressViewModelFactory;
        private readonly ILogger logger;
        /// <summary>
        /// Holds the injected scheduler wrapped in the context-entering decorator, and is used for
        /// both the interval timer and the task-completion signal.
        /// </summary>
        private readonly IScheduler _scheduler;

        public JobStateSnapshotter(
            IJobTreeSnapshotter jobTreeSnapshotter,
            IJobProgressViewModelFactory jobProgressViewModelFactory,
            IScheduler scheduler,
            ILogger logger,
            IThreadWebContext threadWebContext)
        {
            this.jobTreeSnapshotter = jobTreeSnapshotter;
            this.jobProgressViewModelFactory = jobProgressViewModelFactory;
            this.logger = logger;
            _scheduler = new WithCultureProviderScheduler(scheduler, threadWebContext);
        }

        /// <summary>
        /// Forwards every Schedule overload's state and due time unchanged to the inner scheduler,
        /// wraps only the action, and passes Now straight through.
        /// </summary>
        private class WithCultureProviderScheduler : IScheduler
        {
            private readonly IScheduler _defaultScheduler;
            private readonly IThreadWebContext _threadWebContext;

            public WithCultureProviderScheduler(IScheduler defaultScheduler, IThreadWebContext threadWebContext)
            {
                _defaultScheduler = defaultScheduler;
                _threadWebContext = threadWebContext;
            }

            public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
                _defaultScheduler.Schedule(state, WrapAction(action));

            public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action) =>
                _defaultScheduler.Schedule(state, dueTime, WrapAction(action));

            public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
                _defaultScheduler.Schedule(state, dueTime, WrapAction(action));

            /// <summary>
            /// The inner scheduler's own argument is ignored and the action receives this wrapper
            /// instead, so anything it reschedules also runs in the context. The using block
            /// releases the context whether the action returns or throws.
            /// </summary>
            private Func<IScheduler, TState, IDisposable> WrapAction<TState>(Func<IScheduler, TState, IDisposable> action) =>
                (_, state) =>
                {
                    using (_threadWebContext.Context())
                    {
                        return action(this, state);
                    }
                };

            public DateTimeOffset Now => _defaultScheduler.Now;
        }

        public IObservable<IJobProgressViewModel> SnapshotProgressUntilFinished<T>(IJobProgressTask<T> progressTask, IObservable<Unit> fullProgressRequests,
            TimeSpan snapshotInterval) where T : class
        {
            // Tags every log entry from this stream with the task type and dispatch id.
            var progressLogger = logger
                .ForContext("JobProgressTask", progressTask.GetType())
                .ForContext(nameof(IJobProgressTask<T>.DispatchId), progressTask.DispatchId);

            // Created once per call and passed to every snapshot, including those taken after a
            // restart by a full-progress request.
            var jobViewModelSnapshots = new ConcurrentDictionary<string, JobViewModelSnapshot>();

            // StartWith starts the first sequence without waiting for a request. Switch drops the
            // old sequence when a new request arrives. TakeUntil stops the timed updates once the
            // task finishes. Defer takes the final snapshot only at that moment. If the task
            // faults, TakeUntil passes the error on, and Catch replaces the remainder with an
            // exception view model.
            return fullProgressRequests.StartWith(Unit.Default).Select(_ => CreateIncrementalProgress(progressTask, snapshotInterval, progressLogger, jobViewModelSnapshots))
                .Switch()
                .TakeUntil(progressTask.Task.ToObservable(_scheduler))
                .Concat(Observable.Defer(() => Observable.Return(CreateFullJobProgress(progressTask, progressLogger, jobViewModelSnapshots))))
                .Catch<IJobProgressViewModel, Exception>(e => CreateErrorProgress(e, progressTask, progressLogger));
        }

        /// <summary>
        /// Takes one snapshot at once and emits it as a full view model. After that, each interval
        /// tick takes a new snapshot and emits its diff against the snapshot before it.
        /// </summary>
        private IObservable<IJobProgressViewModel> CreateIncrementalProgress<T>(IJobProgressTask<T> progressTask, TimeSpan interval, ILogger progressLogger,
            ConcurrentDictionary<string, JobViewModelSnapshot> jobViewModelSnapshots) where T : class
        {
            var initialRootNodeSnapshot = CreateSnapshot(progressTask, jobViewModelSnapshots);
            var initialProgress = CreateFullJobProgress(initialRootNodeSnapshot, progressLogger, progressTask.ExtraInfo);
            return Observable.Interval(interval, _scheduler)
                .Select(_ => CreateSnapshot(progressTask, jobViewModelSnapshots))
                .Scan((previousChanges: initialRootNodeSnapshot, current: initialRootNodeSnapshot),
                    (previousChanges, current) => (previousChanges.current, current))
                .Select((changes, index) => CreatePartialJobProgress(changes.current, changes.previousChanges, index + 1, progressLogger))
                .StartWith(initialProgress);
        }

        /// <summary>
        /// Takes a new snapshot rather than reusing one; this builds the final view model after the
        /// task ends.
        /// </summary>
        private IJobProgressViewModel CreateFullJobProgress<T>(IJobProgressTask<T> progressTask, ILogger progressLogger,
            ConcurrentDictionary<string, JobViewModelSnapshot> jobViewModelSnapshots) where T : class
        {
            return CreateFullJobProgress(CreateSnapshot(progressTask, jobViewModelSnapshots), progressLogger, progressTask.ExtraInfo);
        }

        /// <summary>
        /// Logging happens only when the job view model logging switch is on, and @ tells Serilog
        /// to destructure the view model.
        /// </summary>
        private IJobProgressViewModel CreateFullJobProgress<T>(IJobViewModelTreeRootNode snapshot, ILogger progressLogger, T progressTaskExtraInfo)
            where T : class
        {
            var progressModel = CreateFullJobProgressViewModel(snapshot, progressTaskExtraInfo);
            progressLogger.WhenEnabled(ModellerSwitch.EnableJobViewModelLogging)
                .Debug("Creating full view model {@ViewModel}", progressModel);
            return progressModel;
        }

        /// <summary>
        /// Replaces the failed stream with one full view model over an exception root node.
        /// Subscribers then receive a final state instead of an error notification.
        /// </summary>
        private IObservable<IJobProgressViewModel> CreateErrorProgress<T>(Exception exception, IJobProgressTask<T> progressTask, ILogger progressLogger)
            where T : class
        {
            return Observable.Return(CreateFullJobProgress(new ExceptionRootJobViewModel(exception), progressLogger, progressTask.ExtraInfo));
        }

        /// <summary>
        /// Asks the task for a fresh view model tree on every call and snapshots it with the
        /// per-call cache.
        /// </summary>
        private JobTreeViewModelRootNodeSnapshot CreateSnapshot<T>(IJobProgressTask<T> progressTask,
            ConcurrentDictionary<string, JobViewModelSnapshot> jobViewModelSnapshots) where T : class
        {
            return jobTreeSnapshotter.SnapshotJobTree(progressTask.CreateViewModel(), jobViewModelSnapshots);
        }

        private IJobProgressViewModel CreatePartialJobProgress(
            IJobViewModelTreeRootNode currentSnapshot,
            IJobViewModelTreeRootNode previousSnapshot,
            int sequenceNumber,
            ILogger progressLogger
        )
        {
            var increment = CreateChangedJobProgressViewModel(currentSnapshot, previousSnapshot, sequenceNumber);
            progressLogger.WhenEnabled(ModellerSwitch.EnableJobViewModelLogging)
                .Debug("Creating partial view model {@ViewModel} with sequence number {SequenceNumber}", increment, increment.SequenceNumber);
            return increment;
        }

        private IJobProgressViewModel CreateFullJobProgressViewModel<T>(IJobViewModelTreeRootNode snapshot, T taskExtraInfo) where T : class
        {
            return jobProgressViewModelFactory.CreateFullJobProgressViewModel(snapshot, taskExtraInfo);
        }

        private IncrementalChangesJobProgressViewModel CreateChangedJobProgressViewModel(
            IJobViewModelTreeRootNode currentSnapshot,
            IJobViewModelTreeRootNode previousSnapshot,
            int sequenceNumber
        )
        {
            return jobProgressViewModelFactory.CreateChangedJobProgressViewModel(currentSnapshot, previousSnapshot, sequenceNumber);
        }
    }
}
