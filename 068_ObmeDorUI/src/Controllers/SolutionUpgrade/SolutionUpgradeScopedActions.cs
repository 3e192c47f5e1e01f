/*
 * Runs solution-upgrade steps that need model-, data-source- or pipeline-level services. Each
 * public method builds a child lifetime scope from the organization scope with the matching scope
 * factory, nesting pipeline scopes inside a model scope. It resolves the services it needs from
 * that scope and disposes the scope when done. The steps cover pipeline refresh and picklist
 * loading, ownership, warehouse renaming and upgrading, data source summaries and connection
 * tests, and cascading copied date settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using Serilog;
using GarmeFen.Core.Security;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Logging;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using ObmeDor.UICore;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class SolutionUpgradeScopedActions(ILifetimeScope organizationScope, 
    IResourceRepository resourceRepository,
    IDataSourceConnectionTester dataSourceConnectionTester,
    ILogger logger)
    : ISolutionUpgradeScopedActions
{
    public void MergeRefreshPipelines(ModelResource modelResource, IEnumerable<DataSourceResource> dataSourceResources)
    {
        // One model scope serves all data sources, while each data source scope is disposed at the
        // end of its loop iteration.
        using var modelScope = new ModelScopeFactory(organizationScope).Create(modelResource);
        foreach (var dataSource in dataSourceResources)
        {
            logger.Information("Refreshing pipelines for user added data source: {DataSource}", dataSource.Name.DefaultCultureValue);
            using var dataSourceScope = new DataSourceScopeFactory(modelScope).Create(dataSource);

            // Runs with CancellationToken.None, so the refresh cannot be cancelled from here.
            dataSourceScope
                .Resolve<IMergeRefreshDataSourcePipelinesJob<DependencyCycleCheckingRefreshPipelinesSchemasJob>>().Run(logger, CancellationToken.None);
        }
    }

    public void TakeOwnership(ModelResource modelResource)
    {
        IOwnershipTaker ownershipTaker;
        using (var modelScope = new ModelScopeFactory(organizationScope).Create(modelResource))
        {
            ownershipTaker = modelScope.Resolve<IOwnershipTaker>();

            // The taker is resolved once, and the call is retried with logging until it gives up
            // after three; it runs inside the using block so the scope is still alive.
            Configure.Run(Configure.Retry.LogTo(logger).GiveUpAfter(3), _ => ownershipTaker.TakeOwnership());
        }
    }

    public void RenameWarehouseAndCube(ModelResource modelResource, string newName, IWarehouseServerState warehouseServer, OrganizationId organizationId)
    {
        logger.Information("Renaming {ModelResource} as {NewName}", modelResource.Name.DefaultCultureValue, newName);
        using var modelScope = new ModelScopeFactory(organizationScope).Create(modelResource);
        modelScope.Resolve<ISolutionUpgradeWarehouseAndCubeRenamer>().RenameDataWarehouseAndCube(newName, warehouseServer, organizationId);
    }

    public async Task<WarehouseUpgradeResult> UpgradeWarehouse(ModelResource modelResource)
    {
        using var modelScope = new ModelScopeFactory(organizationScope).Create(modelResource);
        // Awaiting inside the using keeps the model scope alive until the upgrade finishes;
        // returning the task unawaited would dispose the scope too early.
        return await modelScope.Resolve<IWarehouseUpgrader>().UpgradeWarehouse();
    }

    public void RefreshDataSourceSummaries(IEnumerable<DataSourceResource> dataSourceResources, RestrictAccessLevels restrictAccessLevels)
    {
        foreach (var dataSourceResource in dataSourceResources)
        {
            logger.Information("Refreshing data source summaries: {DataSource}", dataSourceResource.Name.DefaultCultureValue);
            using (var dataSourceScope = new DataSourceScopeFactory(organizationScope).Create(dataSourceResource))
            {
                var configuration = dataSourceScope.Resolve<IConfiguredDataSource>();
                // Feeds the current connection status and source tables back through their update
                // methods, then records the read-only flag from restrictAccessLevels.
                configuration.UpdateConnectionStatus(configuration.LastKnownConnectionStatus);
                configuration.UpdateSourceTables(configuration.SourceTables);
                configuration.LastConnectionWasInReadOnlyMode = restrictAccessLevels.Value;
            }
            // The save runs after the data source scope has been disposed, once for each data
            // source.
            resourceRepository.SystemSave(dataSourceResource);
        }
    }

    public async Task<bool> IsNotConfigured(DataSourceResource dataSourceResource,
        CancellationToken cancellationToken)
    {
        using var dataSourceScope = new DataSourceScopeFactory(organizationScope).Create(dataSourceResource);
        var configuration = dataSourceScope.Resolve<IConfiguredDataSource>();

        // True when any connection test failed: for example, one failed check among several makes
        // the source count as not configured.
        return (await dataSourceConnectionTester.TestConnectionStatus(configuration, cancellationToken)).AnyFailed;
    }

    public Task LoadEnumPipelines(ModelResource modelResource, 
        IEnumerable<PipelineResource> pipelineResources,
        CancellationToken cancellationToken)
    {
        var supportsDeploymentFetching = pipelineResources
            .Where(pipeline => CanUpdateOnDeployment(pipeline.Data))
            .ToList();

        // With no eligible pipeline, no model scope is created and a completed task is returned.
        if (supportsDeploymentFetching.Any() is not true)
            return Task.CompletedTask;

        return InnerLoadEnumPipelines(modelResource, supportsDeploymentFetching, cancellationToken);
    }

    private static bool CanUpdateOnDeployment(IPipelineState pipeline)
    {
        // Picklists must be enabled, and after that only the fourth of the six loader cases passed
        // to Match qualifies.
        if (!(pipeline.PicklistConfiguration.Enabled))
            return false;
        
        return pipeline.Loader.Match<bool>(
            _ => false,
            _ => false,
            _ => false,
            _ => true,
            _ => false,
            _ => false);
    }

    private async Task InnerLoadEnumPipelines(ModelResource modelResource, List<PipelineResource> supportsDeploymentFetching, CancellationToken cancellationToken)
    {
        using var modelScope = new ModelScopeFactory(organizationScope).Create(modelResource);
        // Pipelines are updated one after another, each in its own pipeline scope nested in the
        // shared model scope.
        foreach (var pipelineResource in supportsDeploymentFetching)
        {
            using var pipelineScope = new PipelineScopeFactory(modelScope).Create(pipelineResource);
            var pipeline = pipelineScope.Resolve<IPipeline>();
            await pipelineScope.Resolve<PicklistUpdater>()
                .UpdateEnum(modelResource.Id, pipeline, cancellationToken);
        }
    }

    public void CascadeDatePipelineSettings(ModelResource modelResource, PipelineResource pipelineResource,
        IReadOnlyList<ColumnId> previousStagingColumnIds)
    {
        using var modelScope = new ModelScopeFactory(organizationScope).Create(modelResource);
        using var pipelineScope = new PipelineScopeFactory(modelScope).Create(pipelineResource);

        var pipeline = pipelineScope.Resolve<IPipeline<IFromDateSettingsLoader>>();
        var columnDifferenceUpdater = pipelineScope.Resolve<IColumnDifferenceUpdater>();
        var pipelineConfigurator = pipelineScope.Resolve<IDatePipelineConfigurator>();

        // The column differences against the staging ids taken before the settings changed are
        // applied first, and the date configurator then runs on the same pipeline.
        columnDifferenceUpdater.Update(previousStagingColumnIds, pipeline);
        pipelineConfigurator.ConfigurePipeline(pipeline);
    }
}
