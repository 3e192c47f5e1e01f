/*
 * Read-only implementation that captures both references from its primary constructor and exposes
 * them unchanged.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public class ModelPipelineReferenceState(IModelReferenceState modelReference, IPipelineReferenceState pipelineReference) : IModelPipelineReferenceState
{
    public IModelReferenceState ModelReference { get; } = modelReference;
    public IPipelineReferenceState PipelineReference { get; } = pipelineReference;
}
