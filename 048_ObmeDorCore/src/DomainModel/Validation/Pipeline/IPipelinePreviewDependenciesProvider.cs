/*
 * Gathers the warehouse operation nodes that a pipeline preview depends on, in three scopes: the
 * whole pipeline, one step, or the part before a step. Each step is identified by its Guid id.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelinePreviewDependenciesProvider
    {
        IWarehouseOperationNodes GetDependencies(IPipeline pipeline);

        IWarehouseOperationNodes GetDependenciesForStep(IPipeline pipeline, Guid stepId);

        IWarehouseOperationNodes GetDependenciesBeforeStep(IPipeline pipeline, Guid stepId);
    }
}
