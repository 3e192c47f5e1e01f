/*
 * Searches a resource's ancestors for the owning model resource, like the global provider does,
 * but returns an empty Maybe instead of throwing when none exists.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using System.Linq;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
	class ResourceModelAncestorService : IResourceModelAncestorService
	{
		private readonly IInsecureResourceService _ResourceService;

		public ResourceModelAncestorService(IInsecureResourceService insecureResourceService)
		{
			_ResourceService = insecureResourceService;
		}

		public Maybe<IModelResource> FindAncestorModelResource(IResource resource)
		{
			// The concrete ModelResource is found first and is then exposed through its
			// IModelResource interface.
			return ResourceHelper.FindResourceInAncestors<ModelResource>(resource.Resource(), _ResourceService)
				.Select(m => m as IModelResource);
		}
	}
}
