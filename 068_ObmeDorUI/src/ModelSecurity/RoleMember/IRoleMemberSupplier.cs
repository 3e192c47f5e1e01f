/*
 * A named role-member source identified by a virtual provider id. It lists the provider ids it
 * covers and offers an asynchronous, cancellable search.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface IRoleMemberSupplier
    {
        string Name { get; }
        
        VirtualProviderId Id { get; }
        
        IEnumerable<ProviderId> ProviderIds { get; }

        Task<IEnumerable<IModelSecuritySearchResult>> Search(string query,
            CancellationToken cancellationToken);
    }
}
