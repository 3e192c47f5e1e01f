using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Pelvazo.Collections;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class BackgroundTaskBuilderTests
    {
        /// <summary>
        /// A task's message log, stored out of order, is replayed in time order: a status message before the task
        /// message is ignored, the task message makes the task, and cancelling then cancel leave it cancelled at the
        /// cancel message's time.
        /// </summary>
        [Fact]
        public void ReplaysTheLogInTimeOrder()
        {
            var taskId = new TaskId(Guid.NewGuid());
            var start = new DateTime(2026, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            var records = new TaskMessageRecords(taskId, new[]
            {
                Record(start.AddMinutes(3), new CancelMessage()),
                Record(start.AddMinutes(-1), new CancellingMessage()),
                Record(start, new StartMessage()),
                Record(start.AddMinutes(2), new CancellingMessage()),
            });

            var task = (PlainTask)new BackgroundTaskBuilder(new TaskStatusAccumulator()).Build(records).OrNull();

            Assert.Equal(taskId, task.Id);
            Assert.Equal(new[] { "cancelling", "cancelled" }, task.Changes);
            Assert.Equal(TaskStatus.Cancelled, task.Status);
            Assert.Equal(start.AddMinutes(3), task.EndTime);
        }

        private static MessageRecord Record(DateTime time, IMessage message) => new MessageRecord(MessageId.New(), MessageId.None, time, message);

        private class StartMessage : ITaskMessage
        {
            public ITask CreateTask(TaskId id, DateTime queuedTime) => new PlainTask { Id = id, QueuedTime = queuedTime };
        }

        private class PlainTask : ITask
        {
            public List<string> Changes { get; } = new List<string>();
            public TaskId Id { get; set; }
            public Guid SourceId => Guid.Empty;
            public string SourceName => null;
            public string ResourceTypeName => null;
            public string Trigger => null;
            public string TriggerOptions => null;
            public TaskStatus Status { get; private set; }
            public DateTime QueuedTime { get; set; }
            public DateTime? DeferredTime => null;
            public DateTime? StartTime => null;
            public DateTime? EndTime { get; private set; }
            public int? NumberOfAttempts { get; set; }
            public IEnumerable<ITaskFailureContext> FailureReasons => Array.Empty<ITaskFailureContext>();
            public void MarkAsCancelled(DateTime timestamp) { Changes.Add("cancelled"); Status = TaskStatus.Cancelled; EndTime = timestamp; }
            public void MarkAsCancelling() { Changes.Add("cancelling"); Status = TaskStatus.Cancelling; }
        }
    }
}
