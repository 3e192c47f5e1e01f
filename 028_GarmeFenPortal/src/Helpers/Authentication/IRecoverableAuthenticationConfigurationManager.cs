/*
 * Changes authentication configuration from a view model, returning an AuthConfigChangeResult, and
 * resets it using a token string.
 */
using System.Threading.Tasks;
using GarmeFen.Portal.Models;

namespace GarmeFen.Portal.Helpers.Authentication;

public interface IRecoverableAuthenticationConfigurationManager
{
    Task<AuthConfigChangeResult> ChangeConfiguration(SecurityConfigurationViewModel securityConfiguration);
    void ResetConfiguration(string token);
}
