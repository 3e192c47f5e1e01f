using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Models
{
	/// <summary>
	/// Builds the info model a resource view hands its client script: the reference fields, then what the current
	/// user may do with the resource and how it is linked (viewer link, permalinks, home page, favourite, downloads).
	/// </summary>
	public class ResourceInfoViewModelFactory : IResourceInfoViewModelFactory
	{
		private readonly IResourceReferenceViewModelFactory referenceViewModelFactory;
		private readonly IResourceUrlResolver resourceUrlResolver;
		private readonly IResourceViewIndex resourceViewIndex;
		private readonly ISecurityService securityService;
		private readonly IUserProvider currentUser;
		private readonly IPermalinksRepository permalinks;
		private readonly IProfileOptions profileOptions;
		private readonly IFavoritesRepository favoritesRepository;
		private readonly IDownloadOptionItemProvider downloadOptionItemProvider;

		public ResourceInfoViewModelFactory(
			IResourceReferenceViewModelFactory referenceViewModelFactory,
			IResourceUrlResolver resourceUrlResolver,
			IResourceViewIndex resourceViewIndex,
			ISecurityService securityService,
			IUserProvider currentUser,
			IPermalinksRepository permalinks,
			IProfileOptions profileOptions,
			IFavoritesRepository favoritesRepository,
			IDownloadOptionItemProvider downloadOptionItemProvider)
		{
			this.referenceViewModelFactory = referenceViewModelFactory;
			this.resourceUrlResolver = resourceUrlResolver;
			this.resourceViewIndex = resourceViewIndex;
			this.securityService = securityService;
			this.currentUser = currentUser;
			this.permalinks = permalinks;
			this.profileOptions = profileOptions;
			this.favoritesRepository = favoritesRepository;
			this.downloadOptionItemProvider = downloadOptionItemProvider;
		}

		public ResourceInfoViewModel Create(Resource resource)
		{
			var model = new ResourceInfoViewModel();
			Populate(model, resource);
			return model;
		}

		public void Populate(ResourceInfoViewModel model, Resource resource)
		{
			var properties = resource.Properties;
			referenceViewModelFactory.Populate(model, properties);

			// Only a stored resource can have permalinks; a new, unsaved one has none.
			model.IsPersisted = resource.IsPersisted;
			model.PermalinkCount = model.IsPersisted ? permalinks.LinksForResource(properties, currentUser.User).Count : 0;
			model.IsHomePage = profileOptions.ResourceHomepage?.Id == resource.Id;
			model.IsFavorite = favoritesRepository.IsFavorite(resource.Id);
			model.Notes = resource.Notes;
			model.CanManageResources = securityService.CanManageResources(properties, currentUser.User);
			model.CanManageSecurity = securityService.CanManageSecurity(resource);

			// The viewer link and the downloads both need distribute rights, as in the resource context menu; the
			// viewer link also needs the type's view to support the consumer view.
			if (securityService.CanDistribute(properties, currentUser.User))
			{
				model.DownloadOptions = downloadOptionItemProvider.DownloadItems(properties).ToList();
				if (resourceViewIndex[properties.ResourceType].ConsumerViewSupported)
				{
					model.ViewerUrl = resourceUrlResolver.ConsumerPage(properties);
				}
			}
		}
	}
}
