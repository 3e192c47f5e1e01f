/*
 * Builds folder view models either for a resource id or for favorites.
 */
using System;

namespace GarmeFen.Portal.Models;

public interface IFolderViewModelBuilder
{
    FolderViewModel Create(Guid resourceId);
    FolderViewModel CreateFavorites();
}
