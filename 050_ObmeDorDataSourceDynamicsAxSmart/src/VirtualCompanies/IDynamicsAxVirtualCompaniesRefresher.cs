/*
 * Refreshes virtual companies, asynchronously, for one pipeline and one configured data source,
 * and can be stopped by a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
	public interface IDynamicsAxVirtualCompaniesRefresher
	{
		Task RefreshVirtualCompanies(IPipeline pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken);
	}
}
