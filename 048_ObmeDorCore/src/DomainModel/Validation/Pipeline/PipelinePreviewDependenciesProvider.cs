/*
 * Works out which data scripts and pipelines a pipeline preview depends on by handing a seed set
 * of nodes to the warehouse dependency provider. GetDependencies seeds with the pipeline itself
 * and then strips it from the result. The step variants seed with the data script dependencies,
 * the loader dependencies and the dependencies of the steps up to a chosen step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class PipelinePreviewDependenciesProvider : IPipelinePreviewDependenciesProvider
{
    IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider _dependenciesProvider;

    public PipelinePreviewDependenciesProvider(
        IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider
    )
    {
        _dependenciesProvider = warehouseDataOperationsDependenciesProvider;
    }

    public IWarehouseOperationNodes GetDependencies(IPipeline pipeline)
    {
        // The seed is the pipeline alone with no data scripts, and ExcludeRootPipeline then
        // removes the pipeline from what comes back.
        var input = new WarehouseOperationNodes(Enumerable.Empty<IDataScript>().ToList(), pipeline.ToEnumerable());

        var operationNodes = _dependenciesProvider.GetAllDependencyNodes(input);

        return ExcludeRootPipeline(operationNodes, pipeline);
    }

    public IWarehouseOperationNodes GetDependenciesForStep(IPipeline pipeline, Guid stepId)
    {
        // Takes the steps before stepId plus that step: for steps A, B, C and the id of B, both A
        // and B are used.
        return GetDependenciesFor(
            pipeline,
            pipeline.Steps.TakeWhile(s => s.Id != stepId).Append(pipeline[stepId])
        );
    }

    public IWarehouseOperationNodes GetDependenciesBeforeStep(IPipeline pipeline, Guid stepId)
    {
        // Leaves out the step itself: for A, B, C and the id of B, only A is used, and an id that
        // matches no step takes every step.
        return GetDependenciesFor(pipeline, pipeline.Steps.TakeWhile(s => s.Id != stepId));
    }

    IWarehouseOperationNodes GetDependenciesFor(
        IPipeline pipeline,
        IEnumerable<IStep> selectedSteps
    )
    {
        // Unlike GetDependencies, this result keeps the root pipeline if the provider returns it.
        var pipelines = selectedSteps
            .SelectMany(s => s.Dependencies)
            .Concat(pipeline.Loader.Dependencies);
        var input = new WarehouseOperationNodes(
            pipeline.DataScriptDependencies,
            pipelines.ToList()
        );

        return _dependenciesProvider.GetAllDependencyNodes(input);
    }

    static IWarehouseOperationNodes ExcludeRootPipeline(
        IWarehouseOperationNodes operationNodes,
        IPipeline pipeline
    )
    {
        return new WarehouseOperationNodes(
            operationNodes.DataScripts,
            operationNodes.Pipelines.Except(pipeline.ToEnumerable()).ToList()
        );
    }
}
