/*
 * Declares two organization-scoped lookups of visible model servers. One returns the server
 * resources themselves; the other returns only their resource properties.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IModelServersProvider{
    IReadOnlyList<MicrosoftModelServerResource> FindAllVisibleModelServers(OrganizationId organizationId);

    IReadOnlyList<ResourceProperties> FindAllVisibleModelServerProperties(OrganizationId organizationId);
}
