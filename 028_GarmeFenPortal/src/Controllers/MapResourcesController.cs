/*
 * Serves the client-side dialog that remaps referenced resources to replacement resources.
 * LoadReferenceTree builds the tree of referenced resources once and caches it in the shared
 * IMapResourcesContext. MapResource then previews a mapping against that cached tree and validates
 * it against the resources that depend on the old id. It also recursively pairs tree children with
 * children of the replacement by name and type. ApplyChanges rewrites the dependents' references,
 * saves them, and clears the cached tree so the next load rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Pages;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;

namespace GarmeFen.Portal.Controllers
{
	/// <summary>
	/// The shared lock lets previews run together. ApplyChanges raises its own lock to exclusive
	/// because it writes resources.
	/// </summary>
	[ViewStateController]
	[Lock(LockType.Shared)]
	public class MapResourcesController : Controller
	{
		/// <summary>
		/// Carries a technical message for logs and a localized message for the user. Because it
		/// derives from LocalizedException, MapResource logs it before rethrowing.
		/// </summary>
		public class MapResourcesException : LocalizedException
		{
			public MapResourcesException(string technicalMessage, string advancedMessage)
				: base(technicalMessage, advancedMessage)
			{ }

			public MapResourcesException(string technicalMessage, string advancedMessage, Exception innerException)
				: base(technicalMessage, advancedMessage, innerException)
			{}
		}

		private readonly IMapResourcesContext mapResourcesContext;
		private readonly IReferencedResourceTreeBuilder referencedResourceTreeBuilder;
		private readonly ISecureResourceProvider secureResourceProvider;
		private readonly IUserProvider user;
		private readonly ILogger logger;
		private readonly IReferencesProvider referencesProvider;
		private readonly IResourceRepository resourceRepository;
		private readonly IResourceAncestryService resourceAncestryService;

		public MapResourcesController([NotNull] IMapResourcesContext mapResourcesContext,
			[NotNull] IReferencedResourceTreeBuilder referencedResourceTreeBuilder,
			[NotNull] ISecureResourceProvider secureResourceProvider, [NotNull] IUserProvider user,
			[NotNull] ILogger logger, [NotNull] IReferencesProvider referencesProvider,
			[NotNull] IResourceRepository resourceRepository, IResourceAncestryService resourceAncestryService)
		{
			this.mapResourcesContext = mapResourcesContext;
			this.referencedResourceTreeBuilder = referencedResourceTreeBuilder;
			this.secureResourceProvider = secureResourceProvider;
			this.user = user;
			this.logger = logger;
			this.referencesProvider = referencesProvider;
			this.resourceRepository = resourceRepository;
			this.resourceAncestryService = resourceAncestryService;
		}

		public JsonResult LoadReferenceTree()
		{
			// The tree is built only on the first call and reused until ApplyChanges resets it to
			// null.
			if(mapResourcesContext.ReferencedResourceTreeRootNodes == null)
				mapResourcesContext.ReferencedResourceTreeRootNodes = referencedResourceTreeBuilder.Build();

			return Json(mapResourcesContext.ReferencedResourceTreeRootNodes);
		}

		public JsonResult MapResource(Guid oldId, Guid newId)
		{
			MapResourceResult result;

			try
			{
				// Maps each referenced resource id to the resources that depend on it. The lookup
				// is used for validation and is recomputed on every call.
				var referenceLookup = referencesProvider.GetDependents();

				result = MapResourceResult(oldId, newId, referenceLookup);
			}
			catch(LocalizedException e)
			{
				// Only localized failures, such as a missing replacement or a type mismatch, are
				// logged here. Any exception is still rethrown to the client.
				logger.Warning(e, "Failed to map resource from {OldId} to {NewId}", oldId, newId);
				throw;
			}

			return Json(result);
		}

		[Lock(LockType.Exclusive)]
		public void ApplyChanges(ClientResourceMapping[] resourceMappings)
		{
			var referenceLookup = referencesProvider.GetDependents();

			// ToList forces every UpdateReference call before anything is saved. So if any
			// replacement is missing, the exception aborts the request with no writes. DistinctBy
			// saves a resource dependent on several mapped ids only once. A null array maps
			// nothing.
			var updatedResourcesAndChildren = resourceMappings.EmptyIfNull().SelectMany(mapping => UpdateReference(referenceLookup, mapping.OldId, mapping.NewId)).DistinctBy(resource => resource.Id).ToList();

			if(updatedResourcesAndChildren.Any())
			{
				updatedResourcesAndChildren.ForEach(resource => resourceRepository.SaveOrCreate(resource, ResourceRevision.NoRevision));
				// The cached tree no longer matches the updated references, so it is dropped. The
				// next LoadReferenceTree rebuilds it.
				mapResourcesContext.ReferencedResourceTreeRootNodes = null;
			}
		}

		private IEnumerable<Resource> UpdateReference(ILookup<Guid, Resource> dependents, Guid oldId, Guid newId)
		{
			// The lookup goes through the current user, so a replacement the user cannot access is
			// treated as not found.
			var replacingResource = secureResourceProvider.GetResourceProperties(newId, user.User);
			if(replacingResource == null)
			{
				throw new MapResourcesException("Resource not found", PageText.Message_NotFound);
			}

			var affectedResources = dependents[oldId].ToList();
			ResourceHelper.UpdateAllReferences(affectedResources, oldId, replacingResource);
			return affectedResources;
		}

		private MapResourceResult MapResourceResult(Guid oldId, Guid newId, ILookup<Guid, Resource> dependents)
		{
			// Reads the cached tree without building it, so LoadReferenceTree must have run first
			// in the same context. Single throws if the old id is absent or appears more than
			// once.
			var resourceNode = mapResourcesContext.ReferencedResourceTreeRootNodes.AsTree()
				.PreOrderTree().Single(node => node.Id == oldId);


			var mappedResource = secureResourceProvider.GetResourceProperties(newId, user.User);
			return MapResourceResult(resourceNode, mappedResource, dependents);
		}

		private MapResourceResult MapResourceResult(ReferencedResourceTreeNode resourceNode, ResourceProperties mappedResource, ILookup<Guid, Resource> dependents)
		{
			var result = new MapResourceResult
			{
				ResourceMapping = MapInfo(resourceNode, mappedResource, true, dependents)
			};

			return result;
		}

		private static void ValidateMapping(ReferencedResourceTreeNode resourceNode, ResourceProperties mappedResource,
			ILookup<Guid, Resource> dependents)
		{
			try
			{
				if(mappedResource == null)
				{
					throw new MapResourcesException("Resource not found", PageText.Message_NotFound);
				}

				if(mappedResource.ResourceType != resourceNode.ResourceTypeName)
				{
					throw new MapResourcesException("Resource types do not match ('" + mappedResource.ResourceType + "' != '" + resourceNode.ResourceTypeName + "')", ImportText.Message_MappedResourceDoesNotMatchResourceType);
				}

				// Dependents are cloned so the trial reference update does not change the
				// resources held by the lookup. Only the clones are checked with
				// ValidateForPersistence.
				var dependentResources = dependents[resourceNode.Id].Select(resource => resource.Clone()).ToList();

				ResourceHelper.UpdateAllReferences(dependentResources, resourceNode.Id, mappedResource);
				dependentResources.ForEach(resource => resource.ValidateForPersistence());
			}
			catch(InvalidResourceStateException e)
			{
				// Persistence-validation failures are rewrapped so callers only need to handle
				// MapResourcesException.
				throw new MapResourcesException(e.LogMessage, e.AdvancedErrorMessage, e);
			}
		}

		/// <summary>
		/// Turns a validation failure into false, so child mappings that do not fit can be dropped
		/// quietly.
		/// </summary>
		private static bool ValidateMappingSafe(ReferencedResourceTreeNode resourceNode, ResourceProperties mappedResource, ILookup<Guid, Resource> dependents)
		{
			try
			{
				ValidateMapping(resourceNode, mappedResource, dependents);
				return true;
			}
			catch(MapResourcesException)
			{
				return false;
			}
		}

		/// <summary>
		/// With ensureValidMapping true, which is used only at the root, an invalid mapping throws
		/// and reaches the client. Children pass false, so an invalid child returns null and is
		/// filtered out by ChildrenMapInfo. The recursion follows the reference tree downward.
		/// </summary>
		private ResourceMapping MapInfo(ReferencedResourceTreeNode resourceNode, ResourceProperties mappedResource, bool ensureValidMapping, ILookup<Guid, Resource> dependents)
		{
			if(ensureValidMapping)
				ValidateMapping(resourceNode, mappedResource, dependents);

			if(!ValidateMappingSafe(resourceNode, mappedResource, dependents))
				return null;

			var mapping = new ResourceMapping
			{
				SelfMapInfo = MapInfo(mappedResource),
				ReferenceId = resourceNode.Id
			};

			mapping.ChildrenMappings.AddRange(ChildrenMapInfo(resourceNode, mappedResource, dependents));

			return mapping;
		}

		private IEnumerable<ResourceMapping> ChildrenMapInfo(ReferencedResourceTreeNode parentNode, ResourceProperties parentResource, ILookup<Guid, Resource> dependents)
		{
			// Leaf nodes return early, which avoids a child search on the repository.
			if(parentNode.Children.None()) return Array.Empty<ResourceMapping>();

			var childResources = secureResourceProvider
				.SearchChildResourceProperties(parentResource.Id, user.User)
				.ToList();

			// For example, if root A maps to B and A's tree child is a Report named "Sales", it
			// pairs with B's child Report named "Sales". If there is no such child,
			// MatchingResource gives null, validation fails, and that branch is omitted.
			return parentNode.Children.Select(node => MapInfo(node, MatchingResource(childResources, node), false, dependents)).NotNull();
		}

		private static ResourceProperties MatchingResource(IEnumerable<ResourceProperties> childResources, ReferencedResourceTreeNode node)
		{
			// Matching requires both name and resource type, and takes the first hit if several
			// match.
			return childResources.FirstOrDefault(properties => properties.Name.Value == node.Name && properties.ResourceType == node.ResourceTypeName);
		}

		private ResourceInfo MapInfo(ResourceProperties resourceProperties)
		{
			return new ResourceInfo
			{
				ResourceId = resourceProperties.Id,
				Name = resourceProperties.Name.Value,
				LocalizedPath = this.resourceAncestryService.LocalizedResourcePath(resourceProperties)
			};
		}
	}

	/// <summary>
	/// Pairs the old and new ids sent by the client when applying changes.
	/// </summary>
	public class ClientResourceMapping
	{
		public Guid OldId { get; set; }
		public Guid NewId { get; set; }
	}

	public class MapResourceResult
	{
		public ResourceMapping ResourceMapping { get; set; }
	}

	public class ResourceMapping
	{
		public Guid ReferenceId { get; set; }
		public ResourceInfo SelfMapInfo { get; set; }
		/// <summary>
		/// Child mappings only contain children that matched and validated, so the list may be
		/// shorter than the tree node's children.
		/// </summary>
		public IList<ResourceMapping> ChildrenMappings { get; } = new List<ResourceMapping>();
	}
}
