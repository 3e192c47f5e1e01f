/*
 * Asynchronous, cancellable contract for populating the analytics of a pipeline whose loader is a
 * from-data-source table loader.
 */
using System.Threading.Tasks;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation;

public interface IPipelineAnalyticsPopulator
{
  Task Populate(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
}
