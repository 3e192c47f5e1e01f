/*
 * Declares creating an error message provider scoped to one step of a pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IStepPreviewErrorMessageProviderFactory
    {
        IPreviewErrorMessageProvider CreateErrorMessageProvider(IPipeline pipeline, System.Guid stepId);
    }
}
