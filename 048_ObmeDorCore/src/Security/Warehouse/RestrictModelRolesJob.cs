/*
 * Opens a warehouse command executor, reads every published role through a repository built on it,
 * and asks the roles manager to restrict each role's access. A WarehouseException anywhere in that
 * sequence stops the loop, is logged as a warning and is kept in Exception, which makes IsInError
 * true.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse;

public class RestrictModelRolesJob : Job
{
    private readonly IPublishedModelRolesRepositoryFactory _publishedRolesRepositoryFactory;
    private readonly IWarehouseModelRolesManager _warehouseModelRolesManager;
    private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;

    public RestrictModelRolesJob(
        IPublishedModelRolesRepositoryFactory publishedRolesRepositoryFactory,
        IWarehouseModelRolesManager warehouseModelRolesManager,
        IWarehouseConnectionProvider warehouseConnectionProvider)
    {
        _publishedRolesRepositoryFactory = publishedRolesRepositoryFactory;
        _warehouseModelRolesManager = warehouseModelRolesManager;
        _warehouseConnectionProvider = warehouseConnectionProvider;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            // Disposed when the try block exits, including when an exception is thrown. The
            // repository built on it reads through this same executor.
            using var executor = _warehouseConnectionProvider.CreateCommandExecutor();
            var publishedRolesRepository = _publishedRolesRepositoryFactory.Create(executor);
            foreach (var publishedRole in publishedRolesRepository.GetAll(cancellationToken))
            {
                // The token is passed to both the read and each restriction. Roles handled before
                // a failure stay restricted, because the loop is not rolled back.
                _warehouseModelRolesManager.RestrictPublishedRoleAccess(publishedRole, cancellationToken);
            }
        }
        catch (WarehouseException ex)
        {
            logger.Warning(ex, "Failed to clear permissions on existing roles");
            // Only WarehouseException is captured here; any other exception type propagates out of
            // PerformAction.
            Exception = ex;
        }
    }

    public WarehouseException Exception { get; private set; }

    protected override bool IsInError => Exception != null;
}
