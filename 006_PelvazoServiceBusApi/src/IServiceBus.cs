/*
 * Declares a disposable bus that sends events and commands without waiting for a reply, and offers
 * two kinds of request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelvazo.ServiceBus.Api
{
	public interface IServiceBus : IDisposable
	{
		void Broadcast(IBusEvent busEvent);
		void SendCommand(IBusCommand command);

		Task<TResponse> Request<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request)
			where TRequest : class, IBusRequest<TRequest, TResponse>
			where TResponse : class;

		/// <summary>
		/// Returns every response collected within the given timeout as one task, where Request
		/// returns a single response.
		/// </summary>
		Task<IEnumerable<TResponse>> MulticastRequest<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request,
			TimeSpan timeout) where TRequest : class, IBusRequest<TRequest, TResponse>
			where TResponse : class;
		
	}
	
}
