/*
 * Presents a pipeline as a warehouse operation with dependencies, for building dependency nodes.
 * Visitors are always dispatched to the pipeline overload.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.DomainModel.Processing;

internal class PipelineWithWarehouseDataDependencies : IWarehouseOperationWithDependencies
{
    private readonly IPipeline _pipeline;
    private readonly IScriptsModifyingPipelinesLookup _scriptsModifyingPipelinesLookup;

    internal PipelineWithWarehouseDataDependencies(IPipeline pipeline, IScriptsModifyingPipelinesLookup scriptsModifyingPipelinesLookup)
    {
        _pipeline = pipeline;
        _scriptsModifyingPipelinesLookup = scriptsModifyingPipelinesLookup;
    }

    public IDomainObject DomainObject => _pipeline;

    /// <summary>
    /// Rebuilt on each access. The scripts are those that modify any dependency pipeline, plus the
    /// pipeline's own data-script dependencies, with Distinct removing repeats. If A and B are both
    /// modified by script S, and S is also a direct dependency, S appears once. The pipelines are
    /// the dependency pipelines themselves.
    /// </summary>
    public IWarehouseOperationNodes Dependencies => new WarehouseOperationNodes(_pipeline.Dependencies
                                                                                         .SelectMany(_scriptsModifyingPipelinesLookup.GetScriptsModifyingPipeline)
                                                                                         .Concat(_pipeline.DataScriptDependencies)
                                                                                         .Distinct()
                                                                                         .ToArray(),
                                                                                _pipeline.Dependencies.ToArray());

    public void Accept(IWarehouseOperationVisitor visitor)
    {
        visitor.Visit(_pipeline);
    }

    public T Accept<T>(IWarehouseOperationVisitor<T> visitor)
    {
        return visitor.Visit(_pipeline);
    }
}
