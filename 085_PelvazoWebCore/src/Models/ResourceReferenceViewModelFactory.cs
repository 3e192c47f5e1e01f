/*
 * Builds resource reference view models from ResourceProperties, taking type info, paths, URLs,
 * icons and visibility rules from the injected services. Create makes a fresh model and fills it
 * through Populate. Populate can also fill a model made elsewhere, such as a
 * ResourceInfoViewModel, and it overwrites every base field. GetResourceDisplayName supplies the
 * display name, and it replaces the stored name with an incoming or original label when the
 * resource is one side of a conflict.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Conflicts;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.Models
{
	public class ResourceReferenceViewModelFactory : IResourceReferenceViewModelFactory
	{
		private readonly IResourceUrlResolver resourceUrlResolver;
		private readonly IResourceIconProvider iconProvider;
		private readonly IResourceTypeInfoManager typeInfoManager;
		private readonly IResourceVisibilityFilters resourceVisibilityFilters;
		private readonly IUserResourceService resourceService;
		private readonly IConflictResourceService conflictResourceService;
		private readonly IResourcePathFactory resourcePathFactory;

		public ResourceReferenceViewModelFactory(
			IResourceUrlResolver resourceUrlResolver,
			IResourceIconProvider iconProvider,
			IResourceTypeInfoManager typeInfoManager,
			IResourceVisibilityFilters resourceVisibilityFilters,
			IUserResourceService resourceService,
			IConflictResourceService conflictResourceService,
			IResourcePathFactory resourcePathFactory)
		{
			this.resourceUrlResolver = resourceUrlResolver;
			this.iconProvider = iconProvider;
			this.typeInfoManager = typeInfoManager;
			this.resourceVisibilityFilters = resourceVisibilityFilters;
			this.resourceService = resourceService;
			this.conflictResourceService = conflictResourceService;
			this.resourcePathFactory = resourcePathFactory;
		}

		public ResourceReferenceViewModel Create(ResourceProperties resourceProperties)
		{
			var resourceViewModel = new ResourceReferenceViewModel();
			this.Populate(resourceViewModel, resourceProperties);
			return resourceViewModel;
		}

		public void Populate(ResourceReferenceViewModel model, ResourceProperties resourceProperties)
		{
			// Type info decides IsContainer, which sets the model flag and also controls the
			// HasChildren lookup below.
			var typeInfo = typeInfoManager.GetTypeInfo(resourceProperties.ResourceType);
			var isContainer = typeInfo.IsContainer;

			model.ResourceId = resourceProperties.Id;
			model.ResourceType = resourceProperties.ResourceType;

			model.Name = GetResourceDisplayName(resourceProperties);
			model.Description = resourceProperties.Description.Value;

			model.FolderPathWithName = resourceProperties.FolderPathWithName;
			model.EscapedPath = resourcePathFactory.Create(resourceProperties).EscapedPath;
			model.DesignerUrl = this.resourceUrlResolver.Portal(resourceProperties);

			model.IconUrl = this.iconProvider.GetIconUrl(resourceProperties);
			model.IconName = this.iconProvider.GetIconName(resourceProperties);

			// Non-containers always get false. A container gets its stored HasChildren unless the
			// visibility filters hide its descendants, in which case it also gets false. The
			// filter is consulted only for containers because && short-circuits.
			model.HasChildren = isContainer && !resourceVisibilityFilters.ShouldHideDescendants(resourceProperties) ? resourceProperties.HasChildren : false;
			model.IsContainer = isContainer;

			model.Created = resourceProperties.Created;
			// The null-conditional leaves the name null when there is no creator or modifier, as
			// the model's CanBeNull marking allows.
			model.CreatedBy = resourceProperties.CreatedBy?.Name;

			model.Modified = resourceProperties.Modified;
			model.ModifiedBy = resourceProperties.ModifiedBy?.Name;

			model.IsConflicted = resourceProperties.IsConflicted;
		}

		private string GetResourceDisplayName(ResourceProperties resourceProperties)
		{
			if (conflictResourceService.IsConflictedResource(resourceProperties))
			{
				// The parent of a conflicted resource is read as a ConflictResource; the cast
				// throws InvalidCastException if the parent is some other resource type.
				var conflictResource = (ConflictResource)resourceService.GetResourceForRead(resourceProperties.Parent.Id);
				var isIncomingResource = resourceProperties.Id == conflictResource.IncomingResource.Id;

				return isIncomingResource ? CoreResourceText.Label_Incoming : CoreResourceText.Label_Original;
			}

			return resourceProperties.Name.Value;
		}
	}
}
