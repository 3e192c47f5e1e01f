/*
 * Collects the ids of the providers returned by GetSecurityProviders into a new list on each call.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember;

internal class ProviderIdsProvider : IProviderIdsProvider
{
    private readonly IModelSecurityProviders _modelSecurityProviders;

    public ProviderIdsProvider(IModelSecurityProviders modelSecurityProviders)
    {
        _modelSecurityProviders = modelSecurityProviders;
    }

    public IReadOnlyList<ProviderId> ProviderIds()
    {
        return _modelSecurityProviders.GetSecurityProviders().Select(p => p.Id).ToList();
    }
}
