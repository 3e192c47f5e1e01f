/*
 * Lists which data source packages a conditional role applies to, and decides asynchronously
 * whether to enable it on deploy.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Source;

public interface IHasConditionalRoleDeployment
{
   IEnumerable<DataSourcePackageId> AppliesTo { get; }
   Task<bool> ShouldEnableRoleOnDeploy(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
