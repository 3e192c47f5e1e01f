/*
 * Gives the IBranding for the current request or for a given organization.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Branding;

public interface IBrandingProvider
{
    IBranding ForRequest();
    IBranding For(IOrganization organization);
}
