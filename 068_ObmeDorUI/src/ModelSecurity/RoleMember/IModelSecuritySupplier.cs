/*
 * Asynchronously searches for role members by query within one virtual provider, taking a
 * cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface IModelSecuritySupplier
    {
        Task<IEnumerable<IModelSecuritySearchResult>> Search(VirtualProviderId virtualProviderId, string query, CancellationToken cancellationToken);
    }
}
