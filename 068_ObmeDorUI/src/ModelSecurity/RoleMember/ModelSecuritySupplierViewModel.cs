/*
 * Presents a role member supplier to the UI as plain strings: its virtual id, the ids of the
 * providers behind it, and its name.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.ModelSecurity.RoleMember;

public class ModelSecuritySupplierViewModel
{
    private readonly IRoleMemberSupplier _provider;

    public ModelSecuritySupplierViewModel(IRoleMemberSupplier provider)
    {
        _provider = provider;
    }

    public string VirtualProviderId => (string)_provider.Id;

    public List<string> ProviderIds => _provider.ProviderIds.Select(p => (p).ToString()).ToList();

    public string Name => _provider.Name;
}
