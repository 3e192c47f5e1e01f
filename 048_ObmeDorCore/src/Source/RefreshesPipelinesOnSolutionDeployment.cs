/*
 * Refreshes a pipeline's configuration during solution deployment. Only data-source table loaders
 * are acted on: first the data source model is updated, then the timestamp column selection. Every
 * other loader kind finishes at once with a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.Source;

using Autofac.AttributeExtensions;

/// <summary>
/// The Autofac attribute gives each resolution its own instance.
/// </summary>
[InstancePerDependency]
public class RefreshesPipelinesOnSolutionDeployment : IRefreshesPipelinesOnSolutionDeployment
{
    private readonly IDataSourceModelUpdater dataSourceModelUpdater;
    private readonly DataSourceTimestampColumnSelector dataSourceTimestampColumnSelector;

    public RefreshesPipelinesOnSolutionDeployment(
        IDataSourceModelUpdater dataSourceModelUpdater,
        DataSourceTimestampColumnSelector dataSourceTimestampColumnSelector)
    {
        this.dataSourceModelUpdater = dataSourceModelUpdater;
        this.dataSourceTimestampColumnSelector = dataSourceTimestampColumnSelector;
    }

    public async Task RefreshPipelineConfiguration(IPipeline pipeline, CancellationToken cancellationToken)
    {
        // The two Match calls run in sequence, so the model update is fully awaited before the
        // timestamp step begins; ConfigureAwait(false) avoids resuming on a captured context.
        await pipeline.Match(
            dataSourceTableLoader => dataSourceModelUpdater.UpdateForSolutionDeployment(dataSourceTableLoader, cancellationToken),
            dataSourceQueryLoader => Task.CompletedTask,
            dateSettingsLoader => Task.CompletedTask,
            dataEntryLoader => Task.CompletedTask,
            pipelineLoader => Task.CompletedTask,
            warehouseQueryLoader => Task.CompletedTask
        ).ConfigureAwait(false);
        
        // Second pass updates the timestamp column choice for the same table loader, while the
        // other pipeline kinds again return at once.
        await pipeline.Match(
            dataSourceTableLoader => dataSourceTimestampColumnSelector.Update(dataSourceTableLoader),
            dataSourceQueryLoader => Task.CompletedTask,
            dateSettingsLoader => Task.CompletedTask,
            dataEntryLoader => Task.CompletedTask,
            pipelineLoader => Task.CompletedTask,
            warehouseQueryLoader => Task.CompletedTask
        ).ConfigureAwait(false);
    }
}
