using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Published when the portal's authentication settings change; listeners (the cookie options,
	/// the identity providers' issuers) read them again.
	/// </summary>
	public interface IAuthenticationSettingsChanged : IBusEvent
	{
	}
}
