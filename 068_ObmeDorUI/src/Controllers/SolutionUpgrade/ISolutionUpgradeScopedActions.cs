/*
 * Declares the per-model steps of a solution upgrade, each taking the ModelResource, data source
 * resources or pipeline resources it acts on. Three of them return Tasks: UpgradeWarehouse,
 * IsNotConfigured and LoadEnumPipelines. Only IsNotConfigured and LoadEnumPipelines accept a
 * CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public interface ISolutionUpgradeScopedActions
{
    void MergeRefreshPipelines(ModelResource modelResource, IEnumerable<DataSourceResource> dataSourceResources);
    void TakeOwnership(ModelResource modelResource);
    /// <summary>
    /// Besides the model, this also takes the warehouse server state and an OrganizationId, which
    /// no other member here takes.
    /// </summary>
    void RenameWarehouseAndCube(ModelResource modelResource, string newName, IWarehouseServerState warehouseServer, OrganizationId organizationId);
    Task<WarehouseUpgradeResult> UpgradeWarehouse(ModelResource modelResource);
    void RefreshDataSourceSummaries(IEnumerable<DataSourceResource> dataSourceResources, RestrictAccessLevels restrictAccessLevels);
    Task<bool> IsNotConfigured(DataSourceResource dataSourceResource, CancellationToken cancellationToken);
    Task LoadEnumPipelines(ModelResource modelResource, IEnumerable<PipelineResource> pipelineResources, CancellationToken cancellationToken);
    void CascadeDatePipelineSettings(ModelResource modelResource, PipelineResource pipelineResource, IReadOnlyList<ColumnId> previousStagingColumnIds);
}
