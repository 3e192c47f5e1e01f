/*
 * Pairs a model reference with a pipeline reference.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
public interface IModelPipelineReferenceState
{
    IModelReferenceState ModelReference { get; }

    IPipelineReferenceState PipelineReference { get; }
}
}
