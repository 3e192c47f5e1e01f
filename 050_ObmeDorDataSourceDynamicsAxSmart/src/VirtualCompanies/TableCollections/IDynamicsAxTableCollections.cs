/*
 * Gets the table collection for one virtual table of a configured data source, asynchronously, and
 * can be stopped by a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections
{
	public interface IDynamicsAxTableCollections
	{
		Task<TableCollection> GetTableCollection(
			IConfiguredDataSource dataSource,
			VirtualTableId tableId,
			CancellationToken cancellationToken
		);
	}
}
