/*
 * Clears the permissions and members of the fixed warehouse role "PelvazoRole_OData" when that
 * role exists. It uses the executor from the operation context instead of opening its own.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse;

public class RestrictODataSqlUserJob : Job
{
    private readonly IWarehouseOperationContext _warehouseOperationContext;

    public RestrictODataSqlUserJob(
        IWarehouseOperationContext warehouseOperationContext)
    {
        _warehouseOperationContext = warehouseOperationContext;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            // Checking existence first makes a missing role a no-op rather than an error.
            if (_warehouseOperationContext.CommandExecutor.RoleExists("PelvazoRole_OData", cancellationToken))
            {
                _warehouseOperationContext.CommandExecutor.ResetRolePermissionsAndMembers("PelvazoRole_OData", cancellationToken);
            }
        }
        catch (WarehouseException ex)
        {
            logger.Warning(ex, "Failed to restrict odata role");
            // Storing the exception is what makes IsInError true; only WarehouseException is
            // handled this way.
            Exception = ex;
        }
    }

    public WarehouseException Exception { get; private set; }

    protected override bool IsInError => Exception != null;
}
