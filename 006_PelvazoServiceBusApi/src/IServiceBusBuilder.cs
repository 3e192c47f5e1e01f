/*
 * Declares a fluent builder: each Subscribe overload registers an event listener, a command
 * handler, or a synchronous or asynchronous request handler, and returns the builder so that calls
 * can be chained.
 */
namespace Pelvazo.ServiceBus.Api
{
	public interface IServiceBusBuilder
	{
		IServiceBusBuilder Subscribe<T>(IBusEventListener<T> eventListener) where T : class, IBusEvent;
		IServiceBusBuilder Subscribe<T>(IBusCommandHandler<T> commandHandler) where T : class,IBusCommand;
		IServiceBusBuilder Subscribe<TRequest, TResponse>(IBusRequestHandler<TRequest, TResponse> requestHandler)
			where TRequest : class, IBusRequest<TRequest, TResponse>
			where TResponse : class;
		IServiceBusBuilder Subscribe<TRequest, TResponse>(IAsyncBusRequestHandler<TRequest, TResponse> requestHandler)
			where TRequest : class, IBusRequest<TRequest, TResponse>
			where TResponse : class;
		/// <summary>
		/// Ends the chain by producing the IServiceBus.
		/// </summary>
		IServiceBus CreateBus();
	}
}
