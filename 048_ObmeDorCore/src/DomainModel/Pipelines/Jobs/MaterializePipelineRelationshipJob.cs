/*
 * Materializes one pipeline's relationship constraints into the warehouse as a single pipeline
 * job. The run step passes the pipeline, the operation context's command executor and the
 * reporting-optimization provider to the relationship materializer. A WarehouseException is
 * caught, logged as a warning and kept on the job, so the job is marked in error without throwing.
 * Whether that error stops the wider run depends on the pipeline's configured error mode.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

internal class MaterializePipelineRelationshipJob : PipelineJob
{
    private readonly IWarehousePipelineRelationshipMaterializer warehousePipelineRelationshipMaterializer;
    private readonly IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider;
    private readonly IWarehouseOperationContext warehouseOperationContext;

    public MaterializePipelineRelationshipJob(
        IPipeline pipeline,
        IWarehousePipelineRelationshipMaterializer warehousePipelineRelationshipMaterializer,
        IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider,
        IWarehouseOperationContext warehouseOperationContext)
            : base(pipeline)
    {
        this.warehousePipelineRelationshipMaterializer = warehousePipelineRelationshipMaterializer;
        this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        this.warehouseOperationContext = warehouseOperationContext;
    }

    public override JobErrorBehavior ErrorBehavior
    {
        get
        {
            // Every mode other than Continue makes a failure here fatal, so only pipelines set to
            // Continue let the run go on past this job.
            if (Pipeline.ErrorConfiguration.ErrorMode != PipelineErrorMode.Continue)
            {
                return JobErrorBehavior.Fail;
            }

            return JobErrorBehavior.Continue;
        }
    }

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Materializing Pipeline {PipelineName} Relationship constraints to Warehouse", Pipeline.Name.Display);

        // Only WarehouseException is caught; any other exception leaves this method unhandled.
        try
        {
            warehousePipelineRelationshipMaterializer.MaterializeRelationships(Pipeline, warehouseOperationContext.CommandExecutor, optimizeForWarehouseReportingProvider, logger, cancellationToken);
        }
        catch (WarehouseException e)
        {
            logger.Warning(e, "An error occurred while publishing the pipeline relationship");
            // Kept so IsInError and the parent job's WarehouseExceptions can report the failure
            // after the run.
            WarehouseException = e;
        }

        return Task.CompletedTask;
    }

    public WarehouseException? WarehouseException { get; private set; }

    protected override bool IsInError => WarehouseException != null;
}
