/*
 * Runs each supplied repeated task in its own async loop: wait at a shared gate, run the task,
 * wait its interval, and repeat until the shared cancellation source is cancelled. Start and
 * StartPaused launch every loop at once and then await AllTasksStopped over the loop tasks. Pause
 * and Continue reset and set the one gate that each loop passes before every run. Dispose cancels
 * the loops and waits a bounded time for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Utilities;

namespace Pelvazo.Threading
{
    public class RepeatedTaskRunner : IDisposable, IRepeatedTaskRunner
    {
        private static readonly TimeSpan MinInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// The gate shared by all loops: set means running, reset means paused. It starts unset, so
        /// StartPaused holds every loop until Continue is called.
        /// </summary>
        private readonly ManualResetEventSlim _going = new ManualResetEventSlim();
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly IEnumerable<IRepeatedTask> _repeatedTasks;
        private readonly IDelayer _delayer;
        private readonly ILogger _logger;
        /// <summary>
        /// Maps each task to its loop task. It stays null until StartTasks, which is why later code
        /// checks it for null.
        /// </summary>
        private Dictionary<IRepeatedTask, Task> _runningTasks;
        private bool _disposed;
        private bool _started;

        public TimeSpan CancelTimeout { get; set; } = TimeSpan.FromSeconds(30);

        public RepeatedTaskRunner(IEnumerable<IRepeatedTask> repeatedTasks, IDelayer delayer, ILogger logger)
        {
            _repeatedTasks = repeatedTasks;
            _delayer = delayer;
            _logger = logger;
        }

        public bool StartAfterDelay { get; set; }

        public Task Start()
        {
            return StartTasks(true);
        }

        public Task StartPaused()
        {
            return StartTasks(false);
        }

        private async Task StartTasks(bool startRunning)
        {
            // A second Start or StartPaused returns at once without starting the loops again.
            if (_started)
            {
                return;
            }
            if (startRunning)
            {
                _going.Set();
            }
            _started = true;
            _logger.Information("RepeatedTaskRunner has started");
            try
            {
                // ToDictionary calls StartRunning for each task, so each loop starts immediately;
                // duplicate tasks make ToDictionary throw ArgumentException, which is logged and
                // rethrown below.
                _runningTasks = _repeatedTasks.ToDictionary(task => task, StartRunning);
                await AllTasksStopped().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.Error(e, "An error occured while attempting to start all tasks in RepeatedTaskRunner");
                throw;
            }
        }

        public void Pause()
        {
            _logger.Information("RepeatedTaskRunner is paused");
            _going.Reset();
        }

        public void Continue()
        {
            _logger.Information("RepeatedTaskRunner is running");
            _going.Set();
        }

        private async Task StartRunning(IRepeatedTask task)
        {
            // Blocks while paused; the token lets cancellation end the wait.
            await _going.WaitAsync(_cancellationTokenSource.Token).ConfigureAwait(false);
            // With StartAfterDelay set, the first run waits one full delay and then checks the
            // gate again in case Pause was called meanwhile.
            if (StartAfterDelay)
            {
                _logger.Debug("Starting repeated task {TaskName} after initial delay of {Delay}", task.GetType().Name, task.Interval);
                await DelayForTask(task, _cancellationTokenSource.Token).ConfigureAwait(false);
                await _going.WaitAsync(_cancellationTokenSource.Token).ConfigureAwait(false);
            }
            else
            {
                _logger.Debug("Starting repeated task {TaskName}", task.GetType().Name);
            }
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    _logger.Verbose("Running repeated task {TaskName}", task.GetType().Name);
                    await task.Run(_cancellationTokenSource.Token).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Exception while running repeated task {TaskName}", task.GetType().Name);
                    // Errors are normally only logged and the loop carries on; when AlwaysThrow is
                    // true, the rethrow ends this loop and faults its task.
                    if (e.AlwaysThrow())
                    {
                        throw;
                    }
                }
                await DelayForTask(task, _cancellationTokenSource.Token).ConfigureAwait(false);
                await _going.WaitAsync(_cancellationTokenSource.Token).ConfigureAwait(false);
            }
        }

        private Task DelayForTask(IRepeatedTask task, CancellationToken cancellationToken)
        {
            // Example: an Interval of 200 ms gives 1 s and an Interval of 5 s gives 5 s; a zero or
            // negative Interval also gives 1 s, so no task can spin.
            var delay = TimeSpan.FromTicks(Math.Max(task.Interval.Ticks, MinInterval.Ticks));
            _logger.Verbose("Delaying repeated task {TaskName} for {Delay}", task.GetType().Name, delay);
            return _delayer.Delay(delay, cancellationToken);
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // Cancel first, because the loops still use the token source and the gate, and those
            // are disposed only afterwards.
            CancelTasks();
            _cancellationTokenSource.Dispose();
            _going.Dispose();
            _runningTasks?.Clear();
            _disposed = true;
        }

        private void CancelTasks()
        {
            _cancellationTokenSource.Cancel();
            // Setting the gate releases any loop blocked on a pause so it can observe
            // cancellation.
            _going.Set();
            if (_runningTasks == null || _runningTasks.None())
            {
                return;
            }
            _logger.ForContext("TaskList", _runningTasks.Keys.Select(t => t.GetType().Name), true)
                .Information("Cancelling repeated tasks");
            var allTasksFinished = AllTasksStopped();
            // Blocks the disposing thread for up to CancelTimeout, 30 s by default; on timeout it
            // only logs and leaves the loops unfinished.
            if (allTasksFinished.Wait(CancelTimeout))
            {
                // TaskCanceledException is dropped because cancellation is the expected way loops
                // end; any other faults are rethrown together.
                Exception[] exceptions = allTasksFinished.Result.SelectMany(t => t.Exception?.InnerExceptions ?? Enumerable.Empty<Exception>())
                                                                .Where(e => !(e is TaskCanceledException))
                                                                .ToArray();
                if(exceptions.Any())
                {
                    throw new AggregateException(exceptions);
                }
            }
            else
            {
                _logger.Error("Failed waiting for outstanding repeated tasks to be cancelled");
            }
        }

        /// <summary>
        /// If Start was never called, this is an already finished task with an empty array, so
        /// callers need no null check.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not possible")]
        private Task<Task[]> AllTasksStopped() => _runningTasks?.Values.Select(t => t.Completion()).All() ?? Task.FromResult(Array.Empty<Task>());
    }
}
