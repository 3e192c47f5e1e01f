namespace Pelvazo.ServiceBus.Api
{
	/// <summary>
	/// Marks a request that expects responses of type TResponse. TRequest names the request type
	/// itself, so the bus can infer both types from the request object.
	/// </summary>
	public interface IBusRequest<TRequest, TResponse>
	{
	}
}
