/*
 * Holds a single request made while disconnected and hands the caller a task right away; once a
 * bus is available, Complete sends the request and copies that bus's outcome into the caller's
 * task.
 */
using System.Threading.Tasks;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Reconnection
{
    internal class PendingRequest<TRequest, TResponse> : IPendingMessage
        where TRequest : class, IBusRequest<TRequest, TResponse>
        where TResponse : class
    {
        private IBusRequest<TRequest, TResponse> _request;
        /// <summary>
        /// Settled by the continuation in Complete; if Complete is never called, the caller's task
        /// never finishes.
        /// </summary>
        private readonly TaskCompletionSource<TResponse> _response;

        public PendingRequest(IBusRequest<TRequest, TResponse> request)
        {
            _request = request;
            _response = new TaskCompletionSource<TResponse>();
        }

        public void Complete(IServiceBus bus)
        {
            var taskToTransferResponse = bus.Request(_request);
            // A cancelled bus task (the bus went away before answering) cancels the caller's task.
            taskToTransferResponse.ContinueWith(t =>
            {
                if (t.IsCanceled)
                {
                    _response.SetCanceled();
                }
                else if (t.IsFaulted)
                {
                    // Unwraps the AggregateException so the caller sees the bus's own exception.
                    _response.SetException(t.Exception.InnerException);
                }
                else
                {
                    _response.SetResult(t.Result);
                }
            });
        }

        public Task<TResponse> Task => _response.Task;
    }
}
