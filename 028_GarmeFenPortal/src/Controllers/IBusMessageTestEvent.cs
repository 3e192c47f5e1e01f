/*
 * A service bus event type that adds the name of a machine.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Controllers
{
	public interface IBusMessageTestEvent : IBusEvent
	{
		string MachineName { get; }
	}
}
