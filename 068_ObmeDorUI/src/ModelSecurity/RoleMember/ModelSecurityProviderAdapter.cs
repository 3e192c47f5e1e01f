/*
 * Wraps a single role member provider as a role member supplier, so it can be listed and searched
 * alongside other suppliers. The supplier's virtual id is built from the provider's own id, and
 * each search result is tagged with both ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Security;
using Pelvazo.Text;
using ProviderId = ObmeDor.Core.Security.ProviderId;

namespace ObmeDor.UI.ModelSecurity.RoleMember;

public class ModelSecurityProviderAdapter(IRoleMemberProvider roleMemberProvider) : IRoleMemberSupplier
{
    public string Name => roleMemberProvider.Name;

    public VirtualProviderId Id => new((string)roleMemberProvider.Id!);

    public IEnumerable<ProviderId> ProviderIds => roleMemberProvider.Id.ToEnumerable();

    public async Task<IEnumerable<IModelSecuritySearchResult>> Search(string query, CancellationToken cancellationToken)
    {
        // Each result carries the underlying provider id and this adapter's virtual id.
        return (await roleMemberProvider.Search(query, cancellationToken).ConfigureAwait(false)).Select(m => new ModelSecuritySearchResult(m, roleMemberProvider.Id, Id));
    }
}
