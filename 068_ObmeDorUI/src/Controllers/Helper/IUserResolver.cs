/*
 * Resolves one security group member into a read-only list of users whose entries may be null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using ObmeDor.DataSource.Security;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IUserResolver
    {
        Task<IReadOnlyList<User?>> Users(SecurityGroupMember memberName);
    }
}
