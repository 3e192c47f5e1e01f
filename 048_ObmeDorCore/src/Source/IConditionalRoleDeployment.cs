/*
 * For the data source packages in AppliesTo, asynchronously decides whether a role should be
 * enabled when a configured data source is deployed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Source
{
	public interface IConditionalRoleDeployment
	{
		IEnumerable<DataSourcePackageId> AppliesTo { get; }
		Task<bool> ShouldEnableRoleOnDeploy(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
	}
}
