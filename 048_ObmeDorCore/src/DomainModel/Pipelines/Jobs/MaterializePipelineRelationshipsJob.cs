/*
 * Bootstrapping parent job that creates one relationship-materialization child per pipeline in the
 * model and exposes the children's warehouse failures. CreateChildren fills the child list, which
 * BootstrappedChildren then returns. Before that call the list is empty, so there are no children
 * and no errors.
 */
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class MaterializePipelineRelationshipsJob : BootstrappingJob, IMaterializePipelineRelationshipsJob
{
    private readonly IReadOnlyModel model;
    private readonly IWarehousePipelineRelationshipMaterializer warehousePipelineRelationshipMaterializer;
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private IReadOnlyList<MaterializePipelineRelationshipJob> _pipelineJobs;

    public MaterializePipelineRelationshipsJob(
        IReadOnlyModel model,
        IWarehousePipelineRelationshipMaterializer warehousePipelineRelationshipMaterializer,
        IWarehouseOperationContext warehouseOperationContext)
    {
        this.model = model;
        this.warehousePipelineRelationshipMaterializer = warehousePipelineRelationshipMaterializer;
        this.warehouseOperationContext = warehouseOperationContext;
        _pipelineJobs = [];
    }

    protected override IEnumerable<IJob> BootstrappedChildren => _pipelineJobs;

    /// <summary>
    /// The parent always fails on error, while each child picks Fail or Continue from its own
    /// pipeline.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>
    /// Recomputed on each enumeration from the children's stored exceptions, skipping children that
    /// succeeded.
    /// </summary>
    public IEnumerable<WarehouseException> WarehouseExceptions => _pipelineJobs.Select(job => job.WarehouseException).NotNull();

    protected override void CreateChildren(ILogger logger)
    {
        // ToArray fixes the child set once, so later changes to the model's pipelines do not alter
        // this run.
        _pipelineJobs = model.AllPipelines.Select(CreateMaterializePipelineRelationshipJob).ToArray();
    }

    private MaterializePipelineRelationshipJob CreateMaterializePipelineRelationshipJob(IPipeline pipeline)
    {
        // The model itself is passed as the child's IOptimizeForWarehouseReportingProvider.
        return new MaterializePipelineRelationshipJob(pipeline, warehousePipelineRelationshipMaterializer, model, warehouseOperationContext);
    }
}
