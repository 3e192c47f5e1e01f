/*
 * Configures source calendars, asynchronously, on a pipeline whose loader type is
 * IFromDataSourceTableLoader, and can be stopped by a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars
{
	public interface IDynamicsAxSourceCalendarsPipelineUpdater
	{
		Task ConfigureSourceCalendars(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
	}
}
