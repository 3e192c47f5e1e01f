/*
 * Returns the available role-member suppliers as an enumerable sequence.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface IRoleMemberSupplierProvider
    {
        IEnumerable<IRoleMemberSupplier> Suppliers();
    }
}
