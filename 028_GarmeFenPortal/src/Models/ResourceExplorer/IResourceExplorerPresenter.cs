/*
 * Supplies resource explorer nodes for favorites, public items, personal folders, a folder's
 * children and search results, and exposes the ids of the folders those views start from.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.ResourceExplorer
{
    public interface IResourceExplorerPresenter
    {
        IEnumerable<ResourceExplorerNode> FavoriteNodes();
        IEnumerable<ResourceExplorerNode> PublicNodes();
        IEnumerable<ResourceExplorerNode> PersonalFolders();
        /// <summary>
        /// The parent id is nullable, so a call can ask for children without a parent.
        /// </summary>
        IEnumerable<ResourceExplorerNode> Children(Guid? parentId);
        IEnumerable<ResourceExplorerNode> Search(string searchExpression, IEnumerable<Guid> searchRootResourceIds);
        /// <summary>
        /// Unlike Search, this returns one SearchResult rather than nodes, with a SearchType
        /// (Resource, Container or Tag) and an int search limit.
        /// </summary>
        SearchResult SearchFlat(string searchText, IEnumerable<string> resourceTypes, IEnumerable<string> searchTags, IEnumerable<Guid> searchRootResourceIds, SearchType searchType, string filterSearchText, int searchLimit);
        /// <summary>
        /// Only the personal folder id is nullable, so callers must handle a user who has none.
        /// </summary>
        Guid? PersonalFolderId { get; }
        Guid PublicFolderId { get; }
        Guid PersonalFoldersFolderId { get; }
    }
}
