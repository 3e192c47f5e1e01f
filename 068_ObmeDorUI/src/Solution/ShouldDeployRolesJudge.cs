/*
 * Decides, from the primary data source's package id, whether roles should be deployed and whether
 * they should be enabled. The first conditional role deployment whose AppliesTo contains that
 * package id governs both answers. When none matches, roles are neither deployed nor enabled, and
 * ShouldEnableRoles returns false without awaiting anything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Solution
{
    public class ShouldDeployRolesJudge : IShouldDeployRolesJudge, IShouldEnableRolesJudge
    {
        private readonly IConfiguredDataSource _primaryDataSource;
        private readonly IReadOnlyCollection<IConditionalRoleDeployment> _conditionalRoleDeployments;

        public ShouldDeployRolesJudge(
            IEnumerable<IConditionalRoleDeployment> conditionalRoleDeployments,
            IConfiguredDataSource primaryDataSource)
        {
            this._primaryDataSource = primaryDataSource;
            this._conditionalRoleDeployments = conditionalRoleDeployments.ToList();
        }

        public bool ShouldDeployRoles => GetConditionalRoleDeployment() != null;

        public async Task<bool> ShouldEnableRoles(CancellationToken cancellationToken)
        {
            var deployment = GetConditionalRoleDeployment();
            if (deployment == null)
            {
                return false;
            }
            return await deployment.ShouldEnableRoleOnDeploy(this._primaryDataSource, cancellationToken).ConfigureAwait(false);
        }

        private IConditionalRoleDeployment GetConditionalRoleDeployment()
        {
            // Order matters: when several deployments list the same package id, FirstOrDefault
            // picks the earliest one in the sequence given to the constructor.
            return this._conditionalRoleDeployments.FirstOrDefault(d => d.AppliesTo.Contains(this._primaryDataSource.PackageId));
        }
    }
}
