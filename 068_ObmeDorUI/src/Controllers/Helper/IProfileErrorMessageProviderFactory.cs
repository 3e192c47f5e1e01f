/*
 * Creates a preview error message provider for one step within a given pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IProfileErrorMessageProviderFactory
    {
        IPreviewErrorMessageProvider Create(IPipeline pipeline, IStep step);
    }
}
