/*
 * Compares the warehouse's published model roles with the model's enabled roles and, for each
 * published role not among them, drops the role in the warehouse and deletes its published record.
 * One command executor is opened per run, and the repository factory binds the published-roles
 * repository to it, so reads and deletions go through that same executor. A WarehouseException
 * ends the run early, is logged as a warning and is kept in Exception, which IsInError reports.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Drops the published roles the model no longer has (or no longer enables) from the warehouse and
/// forgets them, before PublishModelRolesJob publishes the current ones.
/// </summary>
public class DropOldModelRolesJob : Job, IDropOldModelRolesJob
{
    private readonly IPublishedModelRolesRepositoryFactory _publishedRolesRepositoryFactory;
    private readonly IWarehouseModelRolesManager _warehouseModelRolesManager;
    private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
    private readonly IReadOnlyList<IModelRole> _modelRoles;

    public DropOldModelRolesJob(
        IPublishedModelRolesRepositoryFactory publishedRolesRepositoryFactory,
        IWarehouseModelRolesManager warehouseModelRolesManager,
        IWarehouseConnectionProvider warehouseConnectionProvider,
        IReadOnlyList<IModelRole> modelRoles)
    {
        _publishedRolesRepositoryFactory = publishedRolesRepositoryFactory;
        _warehouseModelRolesManager = warehouseModelRolesManager;
        _warehouseConnectionProvider = warehouseConnectionProvider;
        _modelRoles = modelRoles;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    public WarehouseException Exception { get; private set; }

    protected override bool IsInError => Exception != null;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            using var executor = _warehouseConnectionProvider.CreateCommandExecutor();
            var publishedRolesRepository = _publishedRolesRepositoryFactory.Create(executor);
            // Only enabled roles count; e.g. enabled A and disabled B give {A}, so a published B
            // is dropped as well.
            var currentRoleIds = new HashSet<System.Guid>(_modelRoles.Where(r => r.IsEnabled).Select(r => r.Id));
            // ToList takes a snapshot of the published rows, so removing records inside the loop
            // does not change what is being enumerated.
            foreach (var publishedRole in publishedRolesRepository.GetAll(cancellationToken).ToList())
            {
                if (currentRoleIds.Contains(publishedRole.RoleId))
                    continue;

                // The warehouse role goes first; if DropRole throws, RemovePublishedRole is not
                // reached and the record stays.
                _warehouseModelRolesManager.DropRole(publishedRole.RoleId, cancellationToken);
                publishedRolesRepository.RemovePublishedRole(publishedRole.RoleId);
            }
        }
        catch (WarehouseException ex)
        {
            logger.Warning(ex, "Failed to drop old roles");
            // Roles after the failing one are not processed; the ones already handled stay
            // dropped.
            Exception = ex;
        }
    }
}
