/*
 * Finds the model resource that owns a given resource by searching its ancestors through the
 * resource service, and throws ModelResourceNotFoundException when no ancestor is a model
 * resource.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Helper
{
	public class GlobalModelResourceProvider : IGlobalModelResourceProvider
	{
		private readonly IInsecureResourceService _ResourceService;

		public GlobalModelResourceProvider(IInsecureResourceService insecureResourceService)
		{
			_ResourceService = insecureResourceService;
		}
		public Resources.ModelResource FindModelResource(Resource resource)
		{
			return ResourceHelper.FindResourceInAncestors<Resources.ModelResource>(resource, _ResourceService)
				.OrThrow(new Resources.ModelResourceNotFoundException());
		}

	}
}
