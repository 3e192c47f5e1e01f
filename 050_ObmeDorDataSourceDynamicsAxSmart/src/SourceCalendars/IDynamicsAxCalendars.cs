/*
 * Gets the calendars of a configured data source as a read-only list, asynchronously, and can be
 * stopped by a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars
{
	public interface IDynamicsAxCalendars
	{
		Task<IReadOnlyList<DynamicsAxCalendar>> GetCalendars(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
	}
}
