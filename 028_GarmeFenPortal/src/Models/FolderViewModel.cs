/*
 * Builds folder listings for a resource's children or for the user's favorites. Both paths feed
 * ResourceProperties into one private Create, which keeps only accessible entries, sorts them and
 * turns each into a FolderItem through the item builder. It passes CanAccess along as the
 * predicate, so child counts include only entries that pass the same checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Models;

public class FolderViewModel
{
    public IEnumerable<FolderItem>? Items;
    /// <summary>
    /// One shared instance with an empty Items collection, for callers that have nothing to list.
    /// </summary>
    public static readonly FolderViewModel Empty = new FolderViewModel { Items = [] };
}

public class FolderViewModelBuilder(
    IFolderItemBuilder itemBuilder,
    ISecureResourceProvider resourceProvider,
    IUserProvider user,
    ISecurityService securityService,
    IConsumerViewCompatibility consumerViewCompatibility,
    IProfileOptions profileOptions
) : IFolderViewModelBuilder
{
    private IFolderItemBuilder _itemBuilder = itemBuilder;
    private ISecureResourceProvider _resourceProvider = resourceProvider;
    private IUserProvider _user = user;
    private ISecurityService _securityService = securityService;
    private IConsumerViewCompatibility _consumerViewCompatibility = consumerViewCompatibility;
    private IProfileOptions _profileOptions = profileOptions;

    public FolderViewModel Create(Guid resourceId) =>
        Create(
            _resourceProvider.SearchChildResourceProperties(
                resourceId,
                _user.User,
                []
            )
        );

    public FolderViewModel CreateFavorites() =>
        Create(_profileOptions.Favorites.Select(r => r.ResourceProperties));

    private FolderViewModel Create(IEnumerable<ResourceProperties> resources) =>
        new() { Items = CreateItems(resources) };

    /// <summary>
    /// Folders come first because OrderByDescending puts true before false, then names sort
    /// ascending; for example, report B, folder Z, report A becomes folder Z, report A, report B.
    /// Nothing runs until Items is enumerated.
    /// </summary>
    private IEnumerable<FolderItem> CreateItems(IEnumerable<ResourceProperties> resources) =>
        from r in resources.Where(CanAccess).OrderByDescending(IsFolder).ThenBy(ResourceName)
        select CreateFolderItem(r)!;

    /// <summary>
    /// The null check runs first so that the compatibility and open checks never receive a null
    /// entry.
    /// </summary>
    private bool CanAccess(ResourceProperties properties) =>
        properties is not null
        && _consumerViewCompatibility.IsSupported(properties)
        && _securityService.CanOpen(properties);

    private static bool IsFolder(ResourceProperties properties) =>
        properties.ResourceType == "Folder";

    private static string? ResourceName(ResourceProperties properties) => properties.Name.Value;

    private FolderItem? CreateFolderItem(ResourceProperties r) => _itemBuilder.BuildItem(r, CanAccess);
}
