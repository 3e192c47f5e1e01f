/*
 * Gets the source lookups for the virtual companies of one virtual table in a configured data
 * source, asynchronously, and can be stopped by a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
	public interface IDynamicsAxVirtualCompanyLookups
	{
		Task<IEnumerable<SourceLookup>> GetVirtualCompanyLookups(IConfiguredDataSource dataSource, VirtualTableId sourceTable, CancellationToken cancellationToken);
	}
}
