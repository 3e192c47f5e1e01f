/*
 * Runs the queued work pump end to end on an in-process queue. A host-level limiter, read from a
 * temporary settings file, allows one process at a time. The broker records each processed item
 * type and the highest number running at once, and throws for FailingItem after recording it. The
 * test runs the pump once and polls until the queue holds no item for these tasks. It then checks
 * the order, the peak of one and that every lock was released.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.BackgroundTasks.Queue.WorkPump;
using GarmeFen.Core.Persistence;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class WorkPumpTests
    {
        [Fact]
        public async Task Queued_items_are_run_by_their_own_type_one_at_a_time_under_the_host_limit_and_leave_the_queue()
        {
            var settingsFile = Path.GetTempFileName();
            // The limit of 1 written here is what the expected peak of one below depends on.
            File.WriteAllText(settingsFile, "{ \"MaxParallelProcesses\": 1 }");
            var queue = new InProcessWorkQueue();
            var broker = new Broker();
            var limiter = new HostLockedPump(new HostLevelWorkPumpLocks(), new WorkPumpSettingsProvider(new Paths(settingsFile)), Logger.None);
            var pump = new QueuedWorkPump(queue, limiter, broker, new CancellationTokenManager(), new Delay(), Logger.None);
            var items = new IWorkItem[] { new Item(), new Item(), new FailingItem() };
            queue.Enqueue(items);
            // True while any of the three tasks still has items queued. As a local function, it
            // reads the queue afresh on each poll.
            bool Waiting() => items.Any(item => queue.HasItemsForTask(item.TaskId));

            await pump.Run(CancellationToken.None);
            // Polls at most 100 times, 20 ms apart, about two seconds in all, because items may
            // still finish after Run returns.
            for (var i = 0; i < 100 && Waiting(); i++)
                await Task.Delay(20);

            Assert.Equal(new[] { typeof(Item), typeof(Item), typeof(FailingItem) }, broker.Processed.ToArray());
            Assert.Equal(1, broker.MostAtOnce);
            Assert.False(Waiting());
            // Every lock came back, the failed item's too: the limit of one is free again.
            Assert.Single(limiter.AcquireLocks(new WorkPumpRateLockRequest(new System.Collections.Generic.Dictionary<WorkItemType, int> { [WorkItemType.ModelProcess] = 2 })));
        }

        class Item : IWorkItem
        {
            public TaskId TaskId { get; } = TaskId.New();
            public Guid ConflictId { get; } = Guid.NewGuid();
            public WorkItemType WorkItemType => WorkItemType.ModelProcess;
            public IWorkItemLogInfo LogInfo => null;
        }

        class FailingItem : Item { }

        class Broker : IWorkBroker
        {
            public readonly ConcurrentQueue<Type> Processed = new();
            int _running;
            public int MostAtOnce;

            public async Task Process<T>(T workItem, CancellationToken cancellationToken) where T : IWorkItem
            {
                // Interlocked keeps the running count exact across concurrent calls, and
                // MostAtOnce holds the highest count seen.
                var now = Interlocked.Increment(ref _running);
                MostAtOnce = Math.Max(MostAtOnce, now);
                await Task.Delay(30);
                // The type is recorded before the throw, so the failing item still appears in
                // Processed.
                Processed.Enqueue(typeof(T));
                Interlocked.Decrement(ref _running);
                if (workItem is FailingItem)
                    throw new InvalidOperationException("fails");
            }
        }

        class Delay : IWorkPumpDelay
        {
            public Task Pause() => Task.Delay(10);
        }

        class Paths(string file) : IWorkPumpPathProvider
        {
            public string Settings => file;
        }
    }
}
