/*
 * Finds the published-model resource stored beneath a model resource, returning either the
 * resource or only its properties, each wrapped in a Maybe. The public overloads accept
 * ResourceProperties or an IModelResource and reduce both to the Id, which the two private methods
 * search with. The class is registered as a single shared instance and holds no state apart from
 * the resource service.
 */
using System;
using System.Linq;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{

	[SingleInstance(As = new[] { typeof(IFindPublishedModelResource) })]
	public class FindPublishedModelResource : IFindPublishedModelResource
	{
		private readonly IInsecureResourceService insecureResourceService;

		public FindPublishedModelResource(IInsecureResourceService insecureResourceService)
		{
			this.insecureResourceService = insecureResourceService;
		}

		public Maybe<PublishedModelResource> GetPublishedModelResource(ResourceProperties modelResourceProperties)
		{
			return GetPublishedModelResource(modelResourceProperties.Id);
		}

		public Maybe<PublishedModelResource> GetPublishedModelResource(IModelResource modelResource)
		{
			return GetPublishedModelResource(modelResource.Id);
		}

		public Maybe<ResourceProperties> GetPublishedModelResourceProperties(ResourceProperties modelResourceProperties)
		{
			return GetPublishedModelResourceProperties(modelResourceProperties.Id);
		}

		public Maybe<ResourceProperties> GetPublishedModelResourceProperties(IModelResource modelResource)
		{
			return GetPublishedModelResourceProperties(modelResource.Id);
		}

		// Searches the model's descendants filtered to PublishedModelResource. SingleOrDefault
		// yields an empty Maybe when nothing matches and throws when more than one matches.
		private Maybe<PublishedModelResource> GetPublishedModelResource(Guid modelResourceId)
		{
			return insecureResourceService
				.SearchDescendantResources(modelResourceId, new CachedResourceTypeFilter<PublishedModelResource>())
				.Cast<PublishedModelResource>()
				.SingleOrDefault()
				.Maybe();
		}

		// Uses the same filter and the same single-match rule as the resource lookup, but returns
		// properties directly, so no cast is needed.
		private Maybe<ResourceProperties> GetPublishedModelResourceProperties(Guid modelResourceId)
		{
			return insecureResourceService
				.SearchDescendantResourceProperties(modelResourceId, new CachedResourceTypeFilter<PublishedModelResource>())
				.SingleOrDefault()
				.Maybe();
		}
	}
}
