using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Models.Preview;

/// <summary>
/// Gives a step's preview the error texts of its pipeline (errors from another pipeline name that pipeline); one
/// class for the modeller's interface and the core's copy of it (the classification explorer's).
/// </summary>
[SingleInstance(As = new[] { typeof(IStepPreviewErrorMessageProviderFactory), typeof(ObmeDor.Core.DomainModel.Preview.IStepPreviewErrorMessageProviderFactory) })]
public class StepPreviewErrorMessageProviderFactory : IStepPreviewErrorMessageProviderFactory, ObmeDor.Core.DomainModel.Preview.IStepPreviewErrorMessageProviderFactory
{
    public IPreviewErrorMessageProvider CreateErrorMessageProvider(IPipeline pipeline, Guid stepId)
    {
        return new PipelinePreviewErrorMessageProvider(pipeline);
    }
}
