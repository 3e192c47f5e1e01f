using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Bus event: the authentication settings changed; carries no data.
    /// </summary>
    public interface IAuthenticationSettingsChanged : IBusEvent
    {
    }
}
