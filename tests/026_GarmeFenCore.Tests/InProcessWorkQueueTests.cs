/*
 * Checks the in-process queue's conflict rule: of items sharing a conflict id, only one is handed
 * out at a time, and the next becomes available once the taken one is removed. Reset makes
 * dequeued but unremoved items available again.
 */
using System;
using System.Linq;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Persistence;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class InProcessWorkQueueTests
    {
        [Fact]
        public void A_dequeued_item_holds_back_items_of_the_same_conflict_until_it_is_removed()
        {
            var queue = new InProcessWorkQueue();
            var model = Guid.NewGuid();
            var first = new Item(model); var second = new Item(model); var other = new Item(Guid.NewGuid());
            // Enqueue numbers the records 1, 2, 3 in the order given.
            Assert.Equal(new[] { 1, 2, 3 }, queue.Enqueue(new IWorkItem[] { first, second, other }).Select(r => r.Id));

            var taken = queue.DequeueItems(10, WorkItemType.ModelProcess).ToList();
            // second shares first's conflict id and is held back while first is out; other has its
            // own id, so it is taken.
            Assert.Equal(new IWorkItem[] { first, other }, taken.Select(r => r.WorkItem));
            Assert.Empty(queue.DequeueItems(10, WorkItemType.ModelProcess));
            // The count covers only the waiting item, second, not the two handed out.
            Assert.Equal(1, queue.CountItems().Counts[WorkItemType.ModelProcess]);

            queue.RemoveItem(taken[0].Id);
            // Removing first's record leaves nothing queued for its task id.
            Assert.False(queue.HasItemsForTask(first.TaskId));
            Assert.Same(second, queue.DequeueItems(10, WorkItemType.ModelProcess).Single().WorkItem);

            queue.Reset();
            // After Reset, second and other, both dequeued but never removed, come back: two
            // items.
            Assert.Equal(2, queue.DequeueItems(10, WorkItemType.ModelProcess).Count());
        }

        /// <summary>
        /// Each instance gets a new task id; the conflict id comes from the constructor.
        /// </summary>
        class Item(Guid conflictId) : IWorkItem
        {
            public TaskId TaskId { get; } = TaskId.New();
            public Guid ConflictId => conflictId;
            public WorkItemType WorkItemType => WorkItemType.ModelProcess;
            public IWorkItemLogInfo LogInfo => null;
        }
    }
}
