/*
 * Tests the work bus against a list-backed queue, the real token manager and a messenger factory
 * that records each message with its task id. Enqueueing adds queue records. Cancelling one task
 * removes only its records, signals its token and sends it a cancelling message. CancelAll then
 * empties the queue and cancels every remaining task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.BackgroundTasks.Queue.WorkPump;
using GarmeFen.Core.Persistence;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class WorkBusTests
    {
        [Fact]
        public void Enqueued_items_go_on_the_queue_and_cancel_takes_only_that_task_off_and_stops_it()
        {
            var queue = new ListQueue();
            var tokens = new CancellationTokenManager();
            var messages = new List<(TaskId, IMessage)>();
            var bus = new WorkBus(queue, tokens, new Messengers(messages));
            var a = new Item(); var b = new Item();

            // Enqueueing a single item returns a result carrying that item's own TaskId. The list
            // form then adds the second record, giving two.
            var result = bus.Enqueue(a);
            bus.Enqueue(new IWorkItem[] { b });
            Assert.True(result.Success);
            Assert.Equal(a.TaskId, result.TaskId);
            Assert.Equal(2, queue.Records.Count);

            // Taking a's token before cancelling models a task that is already running, so Cancel
            // must reach that same token.
            using (var running = tokens.GetOrCreateTaskToken(a.TaskId))
            {
                // Cancel returns a task. Wait makes the assertions run only after it has finished.
                bus.Cancel(a.TaskId).Wait();
                Assert.True(running.Token.IsCancellationRequested);
            }
            Assert.Same(b, queue.Records.Single().WorkItem);
            // b keeps its record and its token stays uncancelled, which shows Cancel acts only on
            // the given task id.
            Assert.False(tokens.HasBeenCancelled(b.TaskId));
            Assert.IsType<CancellingMessage>(messages.Single(m => m.Item1.Equals(a.TaskId)).Item2);

            // CancelAll must mark b cancelled even though nobody took a token for b beforehand.
            bus.CancelAll().Wait();
            Assert.Empty(queue.Records);
            Assert.True(tokens.HasBeenCancelled(b.TaskId));
        }

        class Item : IWorkItem
        {
            public TaskId TaskId { get; } = TaskId.New();
            public Guid ConflictId => Guid.Empty;
            public WorkItemType WorkItemType => WorkItemType.ModelProcess;
            public IWorkItemLogInfo LogInfo => null;
        }

        class Messengers(List<(TaskId, IMessage)> sent) : IMessengerFactory
        {
            /// <summary>
            /// Every messenger appends to the one shared list and tags each entry with its task id,
            /// so the test can tell which task got which message.
            /// </summary>
            public IMessenger ForTask(TaskId taskId) => new Messenger(taskId, sent);
            class Messenger(TaskId id, List<(TaskId, IMessage)> sent) : IMessenger
            {
                /// <summary>
                /// Returns itself, so sends can be chained.
                /// </summary>
                public IMessenger Send(IMessage message) { sent.Add((id, message)); return this; }
            }
        }

        class ListQueue : IWorkQueue
        {
            public readonly List<QueueRecord> Records = new();
            /// <summary>
            /// Without a given time, the items are due now in UTC.
            /// </summary>
            public IEnumerable<EnqueueResult> Enqueue(IEnumerable<IWorkItem> items) => Enqueue(items, DateTime.UtcNow);
            public IEnumerable<EnqueueResult> Enqueue(IEnumerable<IWorkItem> items, DateTime next)
            {
                foreach (var item in items)
                {
                    // Ids are the list size plus one, so a and b get 1 and 2.
                    var record = new QueueRecord(Records.Count + 1, next, item);
                    Records.Add(record);
                    // yield return makes Enqueue lazy: records are added only as the caller
                    // enumerates the results. The count of two therefore shows that the bus
                    // enumerates them.
                    yield return new EnqueueResult(record.Id, item.TaskId);
                }
            }
            public void RemoveTaskItems(TaskId taskId) => Records.RemoveAll(r => r.TaskId.Equals(taskId));
            /// <summary>
            /// Collects the task ids before clearing, so the caller learns which tasks lost their
            /// items.
            /// </summary>
            public IEnumerable<TaskId> RemoveAllItems() { var ids = Records.Select(r => r.TaskId).ToList(); Records.Clear(); return ids; }
            public IEnumerable<QueueRecord> DequeueItems(int maxEntries, WorkItemType type) => throw new NotImplementedException();
            public IEnumerable<QueueRecord> DequeueForOverride(int maxEntries, WorkItemType type) => throw new NotImplementedException();
            public bool HasItemsForTask(TaskId taskId) => throw new NotImplementedException();
            public WorkPumpRateLockRequest CountItems() => throw new NotImplementedException();
            public WorkPumpRateLockRequest CountItemsForOverride() => throw new NotImplementedException();
            public void RemoveItem(int id) => throw new NotImplementedException();
            public void Reset() => throw new NotImplementedException();
            public void ResetOwnedItems() => throw new NotImplementedException();
        }
    }
}
