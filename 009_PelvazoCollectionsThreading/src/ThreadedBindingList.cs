/*
 * A BindingList raises its AddingNew and ListChanged notifications on a captured
 * SynchronizationContext. Calls from other threads are sent synchronously to that context. On that
 * context, an event raised while another is being delivered is queued and delivered after the
 * outer one finishes. Until InitEventNotificationContext captures a context, events are raised on
 * the calling thread.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Pelvazo.Collections.Threading
{
    public class ThreadedBindingList<T> : BindingList<T>
    {
        private readonly Queue<EventTargetDelegate> _queuedEvents = new Queue<EventTargetDelegate>();
        private SynchronizationContext _syncContext;
        private int _eventNotificationDepth;

        /// <summary>
        /// Call on the thread whose context should receive events; if Current is null there,
        /// nothing is captured and events are not marshalled.
        /// </summary>
        public void InitEventNotificationContext()
        {
            _syncContext = SynchronizationContext.Current;
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            OnEventWorker(() => BaseOnAddingNew(e));
        }

        private void BaseOnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            OnEventWorker(() => BaseOnListChanged(e));
        }

        private void BaseOnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
        }

        private void OnEventWorker(EventTargetDelegate eventTargetDelegate)
        {
            if (_syncContext != null && _syncContext != SynchronizationContext.Current)
            {
                // Send blocks the caller until the recursive call finishes on the context thread,
                // where the branch below applies.
                _syncContext.Send(o => OnEventWorker(eventTargetDelegate), null);
                return;
            }

            if (_syncContext != null && _syncContext == SynchronizationContext.Current)
            {
                try
                {
                    _eventNotificationDepth++;
                    // Only the outermost call delivers. It also drains events queued by handlers,
                    // including ones queued during the drain, so delivery follows raise order.
                    if (_eventNotificationDepth == 1)
                    {
                        eventTargetDelegate();

                        while (_queuedEvents.Any())
                        {
                            _queuedEvents.Dequeue()();
                        }
                    }
                    else
                    {
                        _queuedEvents.Enqueue(eventTargetDelegate);
                    }
                }
                finally
                {
                    _eventNotificationDepth--;
                }
            }
            else // No synchronization context: raise the event directly
            {
                eventTargetDelegate();
            }
        }

        public void RaiseListChanged(ListChangedEventArgs e)
        {
            OnListChanged(e);
        }

        private delegate void EventTargetDelegate();
    }
}
