/*
 * Empty event type; it implements a bus-event interface, so its type alone carries meaning.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Security
{
	public class AuthenticationSettingsChanged : IAuthenticationSettingsChanged, IBusEvent
    {
	}
}
