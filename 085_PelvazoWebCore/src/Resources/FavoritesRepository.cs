using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
	/// <summary>
	/// The current user's favorites, kept in the profile options of the current organization
	/// (IProfileOptions.Favorites) and saved through the profile service after each change.
	/// </summary>
	public class FavoritesRepository :
		IFavoritesRepository
	{
		private readonly IProfileOptions _profileOptions;
		private readonly IProfileService _profileService;
		private readonly IInsecureResourceService _insecureResourceService;

		public FavoritesRepository(IProfileOptions profileOptions, IProfileService profileService, IInsecureResourceService insecureResourceService)
		{
			_profileOptions = profileOptions;
			_profileService = profileService;
			_insecureResourceService = insecureResourceService;
		}

		public bool IsFavorite(Guid resourceId)
		{
			return _profileOptions.Favorites.Any(favorite => favorite.Id == resourceId);
		}

		public void Add(Guid resourceId)
		{
			Add(new[] { resourceId });
		}

		public void Add(IEnumerable<Guid> resourceIds)
		{
			foreach (var resourceId in resourceIds)
			{
				_profileOptions.AddFavorite(new ResourceReference<Resource>(resourceId));
			}
			_profileOptions.Save(_profileService);
		}

		public void Remove(Guid resourceId)
		{
			Remove(new[] { resourceId });
		}

		public void Remove(IEnumerable<Guid> resourceIds)
		{
			foreach (var resourceId in resourceIds)
			{
				_profileOptions.RemoveFavorite(new ResourceReference<Resource>(resourceId));
			}
			_profileOptions.Save(_profileService);
		}

		public void CleanupDeleted()
		{
			// A favourite whose resource no longer resolves is gone (as the favourite trees read it).
			var deleted = _profileOptions.Favorites
				.Select(favorite => favorite.Id)
				.Where(id => _insecureResourceService.GetResourceProperties(id) == null)
				.ToList();
			if (deleted.Count > 0)
			{
				Remove(deleted);
			}
		}
	}
}
