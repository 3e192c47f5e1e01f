/*
 * Tracks the state of one publication rule run as a background task, driven by status messages.
 * Starts mark it running, each completion message adds a distinct id, failure messages set a flag,
 * and cancellation calls set cancelled or cancelling. The end time is set when the count of
 * distinct completion ids reaches the expected total, or directly on outright failure or
 * cancellation. Status is not stored but derived from these flags on every read.
 */
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;
using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class PublicationTask : IPublicationTask
    {
        private GarmeFen.Core.BackgroundTasks.TaskId _id;
        private DateTime _queuedTime;
        private Guid _publicationRuleId;
        private string _publicationRuleName;
        private string _trigger;
        /// <summary>
        /// The expected number of publications; it can be 0 at construction and is replaced through
        /// UpdateTotalPublications.
        /// </summary>
        private int _publications;

        /// <summary>
        /// Guards only the completion set and the end-time check in CompletedPublication; the other
        /// mark methods write their fields without it.
        /// </summary>
        private readonly object _mutex;
        private DateTime? _startTime;
        private DateTime? _endTime;
        private readonly HashSet<Guid> _publicationCompletionIds;
        private bool _hasStarted;
        private bool _hasFailed;
        private bool _isCancelled;
        private bool _isCancelling;
        private readonly List<ITaskFailureContext> _failureReasons;

        public PublicationTask(
            GarmeFen.Core.BackgroundTasks.TaskId id,
            DateTime queuedTime,
            Guid publicationRuleId,
            string publicationRuleName,
            string trigger,
            int publications)
        {
            _id = id;
            _queuedTime = queuedTime;
            _publicationRuleId = publicationRuleId;
            _publicationRuleName = publicationRuleName;
            _trigger = trigger;
            _publications = publications;

            _mutex = new object();
            _publicationCompletionIds = new HashSet<Guid>();
            _failureReasons = new List<ITaskFailureContext>();
        }

        public TaskId Id => _id;

        public Guid SourceId => _publicationRuleId;

        public string SourceName => _publicationRuleName;

        public string ResourceTypeName => "PublicationRule";

        public string Trigger => _trigger;

        public string TriggerOptions => null;

        /// <summary>
        /// The checks run in priority order: cancelled beats failed, failed beats complete, and
        /// complete beats cancelling. A run that fails and then finishes all its publications
        /// therefore still reports Failed.
        /// </summary>
        public TaskStatus Status
        {
            get
            {
                if (_isCancelled)
                {
                    return TaskStatus.Cancelled;
                }
                if (_hasFailed)
                {
                    return TaskStatus.Failed;
                }
                if (this.IsComplete())
                {
                    return TaskStatus.Succeeded;
                }
                if (_isCancelling)
                {
                    return TaskStatus.Cancelling;
                }
                if (_hasStarted)
                {
                    return TaskStatus.Running;
                }
                return TaskStatus.Queued;
            }
        }

        public DateTime QueuedTime => _queuedTime;

        public DateTime? DeferredTime { get; private set; }

        public DateTime? StartTime => _startTime;

        public DateTime? EndTime => _endTime;

        public int? NumberOfAttempts { get; set; }

        public IEnumerable<ITaskFailureContext> FailureReasons => _failureReasons;

        public void CompletedPublication(Guid messageId, DateTime timestamp)
        {
            lock (_mutex)
            {
                _publicationCompletionIds.Add(messageId);
                // The end time is set only when the distinct count equals the total exactly. With
                // 3 expected, the ids A, B, A, C set it on C. A total of 0 never matches, because
                // the count is at least 1 after Add.
                if (!_isCancelled && _publicationCompletionIds.Count == _publications)
                {
                    _endTime = timestamp;
                }
            }
        }

        public void MarkAsRunning(DateTime timestamp)
        {
            _hasStarted = true;
            // Keeps the first start time: later calls, such as one per recipient, find a value
            // already set and leave it unchanged.
            _startTime = _startTime.GetValueOrDefault(timestamp);
        }

        public void MarkHasFailure()
        {
            // Sets only the flag; unlike MarkAsFailed, it leaves the end time to completion
            // counting.
            _hasFailed = true;
        }

        public void MarkAsCancelled(DateTime timestamp)
        {
            _isCancelled = true;
            _endTime = timestamp;
        }

        public void MarkAsCancelling()
        {
            _isCancelling = true;
        }

        public void MarkAsFailed(DateTime timestamp)
        {
            _hasFailed = true;
            _endTime = timestamp;
        }

        public void MarkAsDeferred(DateTime timestamp)
        {
            DeferredTime = timestamp;
        }

        public void MarkAsFailedForReasons(DateTime timestamp, IEnumerable<ITaskFailureContext> reasons)
        {
            MarkAsFailed(timestamp);
            // The task is marked failed before the reasons are added, so a null reasons sequence
            // throws with the failed state already set.
            _failureReasons.AddRange(reasons);
        }

        public void UpdateTotalPublications(int totalPublications)
        {
            // Completions already counted are not rechecked here; the end time is set only when a
            // later completion makes the count equal the new total.
            _publications = totalPublications;
        }
    }
}
