/*
 * Wraps a service bus so that every broadcast, command and request is logged at debug level before
 * it is passed to the inner bus. Request replies are logged after they arrive. Exceptions from the
 * inner bus propagate unchanged, since no exception strategy applies here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    internal class LoggingServiceBus : IServiceBus, IDisposable
    {
        private readonly ILogger _log;
        private readonly IServiceBus _innerBus;

        public LoggingServiceBus(ILogger log, IServiceBus innerBus)
        {
            _log = log;
            _innerBus = innerBus;
        }

        public void Broadcast(IBusEvent busEvent)
        {
            // The $ string turns the doubled braces into single ones, so the logger receives
            // "Broadcasting {MessageType} event" with the runtime type name filling the
            // placeholder.
            Log(busEvent, $"Broadcasting {{MessageType}} event", busEvent.GetType().Name);
            _innerBus.Broadcast(busEvent);
        }

        public void SendCommand(IBusCommand command)
        {
            Log(command, $"Sending {{MessageType}} command", command.GetType().Name);
            _innerBus.SendCommand(command);
        }

        public async Task<TResponse> Request<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            Log(request, $"Sending {{MessageType}} request", request.GetType().Name);
            // If the inner request throws, the received entry is skipped and the exception reaches
            // the caller.
            var response = await _innerBus.Request(request);
            Log(request, $"Received {{@Response}} response to {{MessageType}} request", response,
                request.GetType().Name);
            return response;
        }

        public async Task<IEnumerable<TResponse>> MulticastRequest<TRequest, TResponse>(
            IBusRequest<TRequest, TResponse> request, TimeSpan timeout)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            Log(request, $"Sending {{MessageType}} multicast request for {{Timeout}}", request.GetType().Name,
                timeout);
            var responses = await _innerBus.MulticastRequest(request, timeout);
            // Placeholders are filled by position, so responses and the type name must stay in
            // this order.
            Log(request, $"Received {{@Response}} responses to {{MessageType}} multicast request.", responses,
                request.GetType().Name);
            return responses;
        }

        private void Log(object message, string template, params object[] propertyValues)
        {
            _log.ForContext("Message", message, true).Debug(template, propertyValues);
        }

        /// <summary>
        /// Requires the inner bus to implement IDisposable; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable) _innerBus).Dispose();
        }
    }
}
