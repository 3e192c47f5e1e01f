/*
 * Mirrors IDataSourceModelUpdater's update points for pipelines that load from data source tables.
 * The difference is in the new-columns step: it receives an updater candidate and the configured
 * data source, instead of a pipeline and column ids. All four methods are asynchronous and
 * cancellable, and return no value.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources
{
    public interface ISmartDataSourceModelUpdater
    {
        Task UpdateForNewSelectedColumns(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource,
                                         CancellationToken cancellationToken);

        Task UpdateForPipelineCreation(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
        Task UpdateForSolutionDeployment(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
        Task ConfigureFromSource(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);

    }
}
