/*
 * Declares a handler that answers a bus request with an observable stream of responses.
 */
using System;

namespace Pelvazo.ServiceBus.Api
{
	public interface IAsyncBusRequestHandler<in TRequest, out TResponse>
		where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class
	{
		IObservable<TResponse> Respond(TRequest request);
	}
}
