/*
 * Returns the published-model resource belonging to one fixed model resource, or null when none
 * exists, by delegating the lookup to IFindPublishedModelResource.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{
	public class PublishedModelResourceProvider : IPublishedModelResourceProvider
	{
		private readonly IModelResource modelResource;
		private readonly IFindPublishedModelResource findPublishedModelResource;

		public PublishedModelResourceProvider(IModelResource modelResource, IFindPublishedModelResource findPublishedModelResource)
		{
			this.modelResource = modelResource;
			this.findPublishedModelResource = findPublishedModelResource;
		}

		public PublishedModelResource GetPublishedModelResource()
		{
			// OrNull turns an empty Maybe into null, and the published-model update job relies on
			// that null to skip deleting an earlier publish.
			return findPublishedModelResource.GetPublishedModelResource(modelResource).OrNull();
		}
	}
}
