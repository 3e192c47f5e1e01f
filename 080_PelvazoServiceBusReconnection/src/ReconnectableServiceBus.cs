/*
 * Wraps a replaceable bus connection behind one IServiceBus facade. While no bus is connected,
 * calls are queued as pending messages and their callers get tasks that finish later; Reconnect
 * disposes the current bus, builds a new one, replays the queue against it in order and only then
 * makes it current. All reads and writes of the current bus and the disposed flag in the calls and
 * Dispose go through one lock, and after Dispose every call is dropped or answered with an empty
 * result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Reconnection
{
    public class ReconnectableServiceBus : IServiceBus
    {
        private IScheduler _scheduler;
        
        /// <summary>
        /// Null while disconnected, which is what sends callers down the queuing path.
        /// </summary>
        private IServiceBus _serviceBus;
        private readonly ConcurrentQueue<IPendingMessage> _pendingMessages;
        private readonly object _mutex;
        private bool _isDisposed;

        public ReconnectableServiceBus(IScheduler scheduler)
        {
            _scheduler = scheduler;
            
            _pendingMessages = new ConcurrentQueue<IPendingMessage>();
            _mutex = new object();
        }

        /// <summary>
        /// Between Stop and Start the facade is disconnected, so calls made in that gap are queued
        /// rather than lost.
        /// </summary>
        public void Reconnect(Func<IServiceBus> getNewServiceBus)
        {
            Stop();
            Start(getNewServiceBus);
        }

        private void Start(Func<IServiceBus> getNewServiceBus)
        {
            IServiceBus newServiceBus = null;
            if(!_isDisposed)
            {
                 // The factory runs outside the lock, so callers are not blocked while a
                 // connection is built; they queue instead.
                 newServiceBus = getNewServiceBus();
            }

            lock (_mutex)
            {
                if (newServiceBus == null)
                {
                    // A factory that returns null leaves the facade disconnected and the queue
                    // intact until the next Reconnect.
                    return;
                }

                if (!_isDisposed)
                {
                    IPendingMessage message;
                    // Draining the queue before assigning _serviceBus, under the lock, means new
                    // callers wait and cannot send ahead of older queued messages.
                    while (_pendingMessages.TryDequeue(out message))
                    {
                        message.Complete(newServiceBus);
                    }
                    
                    _serviceBus = newServiceBus;
                }
                else
                {
                    // Disposal happened while the factory ran, so the new bus is released instead
                    // of being kept.
                    newServiceBus.Dispose();
                }
            }
        }

        private void Stop()
        {
            IServiceBus serviceBus;
            lock (_mutex)
            {
                serviceBus = _serviceBus;
                _serviceBus = null;
            }
            
            // The old bus is disposed outside the lock so a slow shutdown does not hold up
            // callers.
            serviceBus?.Dispose();
        }

        public void Broadcast(IBusEvent busEvent)
        {
            lock (_mutex)
            {
                if (_isDisposed)
                {
                    return;
                }
                
                if (_serviceBus == null)
                {
                    var pendingMessage = new PendingEvent(busEvent);
                    _pendingMessages.Enqueue(pendingMessage);
                }
                else
                {
                    _serviceBus.Broadcast(busEvent);
                }
            }
        }

        public void SendCommand(IBusCommand command)
        {
            lock (_mutex)
            {
                if (_isDisposed)
                {
                    return;
                }
                
                if (_serviceBus == null)
                {
                    var pendingMessage = new PendingCommand(command);
                    _pendingMessages.Enqueue(pendingMessage);
                }
                else
                {
                    _serviceBus.SendCommand(command);
                }
            }
        }

        public Task<TResponse> Request<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request) 
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            lock (_mutex)
            {
                if (_isDisposed)
                {
                    // After disposal a request answers null at once rather than failing.
                    return Task.FromResult<TResponse>(null);
                }
                
                if (_serviceBus == null)
                {
                    var pendingRequest = new PendingRequest<TRequest, TResponse>(request);
                    _pendingMessages.Enqueue(pendingRequest);
                    return pendingRequest.Task;
                }
                
                return _serviceBus.Request(request);
            }
        }

        public Task<IEnumerable<TResponse>> MulticastRequest<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request, TimeSpan timeout)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            lock (_mutex)
            {
                if (_isDisposed)
                {
                    // Likewise, a multicast after disposal answers with an empty list.
                    return Task.FromResult<IEnumerable<TResponse>>(Enumerable.Empty<TResponse>());
                }
                
                if (_serviceBus == null)
                {
                    var pendingRequest = new PendingMulticastRequest<TRequest, TResponse>(request, timeout, _scheduler);
                    _pendingMessages.Enqueue(pendingRequest);
                    return pendingRequest.Task;
                }
                
                return _serviceBus.MulticastRequest(request, timeout);
            }
        }

        public void Dispose()
        {
            lock (_mutex)
            {
                if (!_isDisposed)
                {
                    _serviceBus?.Dispose();
                    _isDisposed = true;

                    // Queued messages are completed against this disposed facade, so requests
                    // finish with the same empty results as calls made after disposal.
                    IPendingMessage message;
                    // The lock is reentrant, so Complete can call back into this facade's methods
                    // from here; queued events and commands are simply dropped.
                    while (_pendingMessages.TryDequeue(out message))
                    {
                        message.Complete(this);
                    }
                }
            }
        }
    }
}
