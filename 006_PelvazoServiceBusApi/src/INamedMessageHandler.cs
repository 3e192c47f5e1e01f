/*
 * Declares a handler that exposes a name through a read-only property.
 */
namespace Pelvazo.ServiceBus.Api
{
	public interface INamedMessageHandler
	{
		string HandlerName { get; }
	}
}
