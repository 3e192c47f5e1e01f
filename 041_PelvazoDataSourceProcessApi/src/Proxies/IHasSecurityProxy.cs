/*
 * Declares two WAMP procedures: SecurityGroups lists the security groups for the settings, and
 * SecurityGroupMembers lists the members of one of those groups.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IHasSecurityProxy
    {
        [WampProcedure("IHasSecurityProxySecurityGroups")]
        Task<IReadOnlyList<SecurityGroup>> SecurityGroups(
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);

        /// <summary>
        /// A group is identified here by both an id and a type string, so callers must pass both
        /// values for the group whose members they want.
        /// </summary>
        [WampProcedure("IHasSecurityProxySecurityGroupMembers")]
        Task<IReadOnlyList<SecurityGroupMember>> SecurityGroupMembers(
            string groupId,
            string groupType,
            DataSourceSettingCollection settings,
            CancellationToken cancellationToken);
    }
}
