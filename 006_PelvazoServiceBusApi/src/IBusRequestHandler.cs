/*
 * Declares a synchronous request handler that answers one request with a sequence of zero or more
 * responses.
 */
using System.Collections.Generic;

namespace Pelvazo.ServiceBus.Api
{
	public interface IBusRequestHandler<in TRequest, out TResponse>
		where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class
	{
		IEnumerable<TResponse> Respond(TRequest request);

		
	}
}
