/*
 * Runs warehouse creation as a job. PerformAction asks the operation context's command executor to
 * create the warehouse using the owner's last known collation. A WarehouseException is logged as a
 * warning and stored instead of thrown, which makes IsInError true.
 */
using System;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.Helper.Warehouse;

public class CreateWarehouseJob : Job, ICreateWarehouseJob
{
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly IReadOnlyDatabaseOwner _owner;
    
    public CreateWarehouseJob(IWarehouseOperationContext warehouseOperationContext, IReadOnlyDatabaseOwner owner)
    {
        _warehouseOperationContext = warehouseOperationContext;
        _owner = owner;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override bool IsInError => WarehouseException != null;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            _warehouseOperationContext.CommandExecutor.CreateWarehouse(_owner.LastKnownCollation);
        }
        catch (WarehouseException ex)
        {
            logger.Warning((Exception) ex, "An error occurred whilst creating the warehouse");
            // The stored exception stays readable through the public property after the run.
            // Exceptions of other types are not caught here and propagate out of PerformAction.
            WarehouseException = ex;
        }
    }

    public WarehouseException WarehouseException { get; private set; }
}
