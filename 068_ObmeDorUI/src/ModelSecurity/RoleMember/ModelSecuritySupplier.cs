using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// Searches role members through the supplier (of those the supplier provider lists) whose virtual id the client
    /// names.
    /// </summary>
    public class ModelSecuritySupplier : IModelSecuritySupplier
    {
        private readonly IRoleMemberSupplierProvider _roleMemberSupplierProvider;

        public ModelSecuritySupplier(IRoleMemberSupplierProvider roleMemberSupplierProvider)
        {
            _roleMemberSupplierProvider = roleMemberSupplierProvider;
        }

        public Task<IEnumerable<IModelSecuritySearchResult>> Search(VirtualProviderId virtualProviderId, string query, CancellationToken cancellationToken)
        {
            return _roleMemberSupplierProvider.Suppliers().First(s => s.Id.Equals(virtualProviderId)).Search(query, cancellationToken);
        }
    }
}
