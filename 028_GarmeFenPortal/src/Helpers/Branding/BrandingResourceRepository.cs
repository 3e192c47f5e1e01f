/*
 * Stores and looks up branding resources by slot inside an organization's branding folder. Each
 * slot maps to a fixed resource name through GetResourceName. Every lookup and save first calls
 * GetOrCreate on the folder provider, so even a read can create the folder. Get casts the found
 * resource, Find returns only its id, Save reuses the id of any resource already in the slot, and
 * Delete removes the slot's resource when there is one.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.Branding
{
	public static class BrandingResourceExtensions
	{
		public static string GetResourceName(this BrandingResource brandingResource)
		{
			switch (brandingResource)
			{
				case BrandingResource.Folder: return "Branding";
				case BrandingResource.Theme: return "DefaultTheme";
				case BrandingResource.LogoLightBackground: return "LogoLightBackground";
				case BrandingResource.LogoDarkBackground: return "LogoDarkBackground";
				case BrandingResource.FavIcon: return "FavIcon";
				case BrandingResource.HomeScreenIcon: return "HomeScreenIcon";
				case BrandingResource.Watermark: return "Watermark";
				case BrandingResource.LoadingSplash: return "LoadingSplash";
				// Any BrandingResource value without a case here throws
				// ArgumentOutOfRangeException on every lookup, save or delete for that slot.
				default: throw new System.ArgumentOutOfRangeException(nameof(brandingResource));
			}
		}
	}

	public partial class BrandingResourceRepository : IBrandingResourceRepository
	{
		private readonly IInsecureResourceService _insecureResourceService;
		private readonly IBrandingFolderProvider _brandingFolderProvider;
		private readonly IResourceRepository _resourceRepository;

		public BrandingResourceRepository(
			IInsecureResourceService insecureResourceService,
			IBrandingFolderProvider brandingFolderProvider,
			IResourceRepository resourceRepository)
		{
			_insecureResourceService = insecureResourceService;
			_brandingFolderProvider = brandingFolderProvider;
			_resourceRepository = resourceRepository;
		}

		public Maybe<T> Get<T>(BrandingResource brandingResource) where T : Resource
		{
			var resource = Find(_brandingFolderProvider.GetOrCreate(), brandingResource);
			// An absent resource stays an empty Maybe; a stored resource that is not a T makes the
			// cast throw.
			return resource.Select(r => (T) r);
		}

		/// <summary>
		/// The resource stored under the slot's name in the organization's branding folder.
		/// </summary>
		private Maybe<Resource> Find(Folder folder, BrandingResource brandingResource)
			=> Maybe.From(_insecureResourceService.GetResourceForRead(folder.Id, brandingResource.GetResourceName()));

		public Maybe<System.Guid> Find(BrandingResource brandingResource)
		{
			var resource = Find(_brandingFolderProvider.GetOrCreate(), brandingResource);
			return resource.Select(r => r.Id);
		}

		public void Save(Resource resource, BrandingResource brandingResource)
		{
			var folder = _brandingFolderProvider.GetOrCreate();
			resource.Parent = folder;
			resource.Name = new LocalizableString(brandingResource.GetResourceName());
			// Copying the existing resource's id onto the new one ties the save to the resource
			// already in the slot, instead of adding a second resource under the same name.
			Find(folder, brandingResource).Do(r => resource.Id = r.Id);
			_resourceRepository.SaveOrCreate(resource);
		}

		public bool Delete(BrandingResource brandingResource)
		{
			// Returns true only when a resource was found and passed to the repository's Delete.
			// An empty slot returns false without touching the repository.
			return Maybe.Or(Get<Resource>(brandingResource).Select(r =>
			{
				_resourceRepository.Delete(r);
				return true;
			}), false);
		}
	}
}
