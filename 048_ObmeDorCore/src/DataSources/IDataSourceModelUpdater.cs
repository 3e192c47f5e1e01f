/*
 * Updates a pipeline that loads from a data source table at four points: when columns are newly
 * selected, when the pipeline is created, when a solution is deployed, and when the pipeline is
 * configured from its source. All four methods are asynchronous and cancellable, and return no
 * value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DataSources
{
    public interface IDataSourceModelUpdater
    {
        Task UpdateForNewlySelectedColumns(IPipeline<IFromDataSourceTableLoader> pipeline,
                                           IReadOnlyList<ColumnId> columnsToBeAdded, CancellationToken cancellationToken);
        Task UpdateForPipelineCreation(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
        Task ConfigurePipelineFromSource(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
        Task UpdateForSolutionDeployment(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken);
    }
}
