/*
 * Creates a pipeline reference from its stored reference state.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel
{
    public interface IPipelineReferenceFactory
    {
        IPipelineReference CreatePipelineReference(IPipelineReferenceState referenceState);
    }
}
