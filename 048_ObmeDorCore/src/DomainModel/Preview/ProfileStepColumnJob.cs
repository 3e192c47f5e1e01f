/*
 * Profiles one column of a step's output schema against the current preview table. It stores the
 * result in the step's DataInfo. Warehouse errors are logged and kept instead of being thrown.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

internal class ProfileStepColumnJob : Job, IProfileStepColumnJob
{
    private readonly IStep    step;
    private readonly ColumnId columnId;
    private readonly IPreviewTableIdProvider tableIdProvider;
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private readonly IColumnProfiler columnProfiler;

    public ProfileStepColumnJob(IStep step, ColumnId columnId, IPreviewTableIdProvider tableIdProvider, IWarehouseOperationContext warehouseOperationContext, IColumnProfiler columnProfiler)
    {
        this.step = step;
        this.columnId = columnId;
        this.tableIdProvider = tableIdProvider;
        this.warehouseOperationContext = warehouseOperationContext;
        this.columnProfiler = columnProfiler;
    }

    public WarehouseException? Exception { get; private set; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            // The column is looked up by id in the step's current schema. If that lookup returns
            // null, the job quietly does nothing.
            var column = step.GetSchema()[columnId];
            if (column != null)
            {
                // The table id is read from the provider at run time. The profile is stored under
                // column.Id, replacing any earlier entry for that column.
                step.DataInfo[column.Id] = columnProfiler.ProfileColumn(tableIdProvider.TableId, column, warehouseOperationContext.CommandExecutor, cancellationToken);
            }
        }
        catch (WarehouseException ex)
        {
            logger.Information(ex, "An error occurred whilst profiling column {ColumnId} on step {Step}", columnId, step.Name);

            // Only WarehouseException is captured. Other exceptions, including any from GetSchema,
            // propagate.
            Exception = ex;
        }
    }
}
