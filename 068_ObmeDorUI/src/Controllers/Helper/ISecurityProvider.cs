/*
 * Provides asynchronous, cancellable security lookups: one call lists security groups, the other
 * lists the members of a single group identified by its id and a group type string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.DataSource.Security;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface ISecurityProvider
    {
        Task<IEnumerable<SecurityGroupMember>> SecurityGroupMembers(SecurityGroupId groupId, string groupType, CancellationToken cancellationToken);
        Task<IEnumerable<SecurityGroup>> SecurityGroups(CancellationToken cancellationToken);
    }
}
