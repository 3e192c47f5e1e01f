using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Writes the warehouse's diagnostic information to the log before a model is validated,
/// published and processed. A failure here does not stop the run.
/// </summary>
[InstancePerDependency]
public class LogDiagnosticInformationJob : Job
{
    private readonly IWarehouseConnectionProvider warehouseConnectionProvider;

    public LogDiagnosticInformationJob(IWarehouseConnectionProvider warehouseConnectionProvider)
    {
        this.warehouseConnectionProvider = warehouseConnectionProvider;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        using var executor = warehouseConnectionProvider.CreateCommandExecutor();
        logger.Information("Warehouse diagnostic information: {DiagnosticInformation}", executor.RetrieveDiagnosticInformation(cancellationToken));
    }
}
