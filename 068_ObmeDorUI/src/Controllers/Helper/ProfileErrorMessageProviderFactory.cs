/*
 * Builds a preview error message provider for a pipeline and step by passing both into a new
 * ProfileErrorMessageProvider on each call.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Controllers.Helper
{
	public class ProfileErrorMessageProviderFactory : IProfileErrorMessageProviderFactory
	{
		public IPreviewErrorMessageProvider Create(IPipeline pipeline, IStep step)
		{
			return new ProfileErrorMessageProvider(pipeline, step);
		}
	}
}
