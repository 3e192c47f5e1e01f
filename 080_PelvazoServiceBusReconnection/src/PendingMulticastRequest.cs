/*
 * Holds a multicast request made while disconnected and gives the caller a task that ends with
 * whichever comes first: the responses from a bus that receives the request later, or an empty
 * list after the timeout plus a small allowance. The deadline counts from construction, so a bus
 * that connects late gets only the time left.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Reconnection
{
    internal static class PendingMulticastRequest
    {
        /// <summary>
        /// Extra margin added to the fallback timer so a real bus, given the remaining timeout, can
        /// answer before the empty fallback wins.
        /// </summary>
        internal static readonly TimeSpan Allowance = TimeSpan.FromMilliseconds(200);
    }
    
    internal class PendingMulticastRequest<TRequest, TResponse> : IPendingMessage
        where TRequest : class, IBusRequest<TRequest, TResponse>
        where TResponse : class
    {
        private readonly IBusRequest<TRequest, TResponse> _request;
        private readonly TimeSpan _timeout;
        private readonly IScheduler _scheduler;

        private readonly DateTimeOffset _endTime;
        private readonly Subject<IEnumerable<TResponse>> _realResponses;
        private readonly IObservable<IEnumerable<TResponse>> _firstResponse;

        public PendingMulticastRequest(IBusRequest<TRequest, TResponse> request, TimeSpan timeout, IScheduler scheduler)
        {
            _request = request;
            _timeout = timeout;
            _scheduler = scheduler;
            
            _endTime = _scheduler.Now + timeout;
            _realResponses = new Subject<IEnumerable<TResponse>>();
            // Amb forwards whichever source signals first and drops the other, so a real answer
            // beats the fallback or the fallback beats a late answer.
            _firstResponse = Observable.Amb(_realResponses, TimeoutResponse());
        }

        private IObservable<IEnumerable<TResponse>> TimeoutResponse()
        {
            var timeoutResponse = Observable.Return(new TResponse[] { } as IEnumerable<TResponse>);
            
            var timeoutTime = _timeout + PendingMulticastRequest.Allowance;
            var timeoutResponseDelayed = timeoutResponse.Delay(timeoutTime, _scheduler);

            return timeoutResponseDelayed;
        }

        public void Complete(IServiceBus bus)
        {
            // Example: timeout 5 s, created at 0 s: completed at 2 s, the bus gets 3 s; completed
            // at 6 s, nothing is sent and the caller gets the empty fallback at 5.2 s.
            var remainingTimeout = _endTime - _scheduler.Now;
            if (remainingTimeout <= TimeSpan.Zero)
            {
                return;
            }
            
            var taskToTransferResponse = bus.MulticastRequest(_request, remainingTimeout);
            taskToTransferResponse.ContinueWith(UseResults);
        }

        public Task<IEnumerable<TResponse>> Task => _firstResponse.ToTask();

        private void UseResults(Task<IEnumerable<TResponse>> t)
        {
            if (t.IsFaulted)
            {
                _realResponses.OnError(t.Exception.InnerException);
            }
            else
            {
                _realResponses.OnNext(t.Result);
            }
            
            _realResponses.OnCompleted();
        }
    }
}
