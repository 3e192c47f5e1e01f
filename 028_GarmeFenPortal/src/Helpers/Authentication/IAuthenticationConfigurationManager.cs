/*
 * Reads the current SecurityConfiguration, creates a new one, and applies a changed one.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Authentication;

public interface IAuthenticationConfigurationManager
{
    SecurityConfiguration CurrentConfiguration();
    SecurityConfiguration CreateNewConfiguration();
    void ChangeConfiguration(SecurityConfiguration securityConfiguration);
}
