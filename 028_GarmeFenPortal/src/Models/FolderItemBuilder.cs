/*
 * Builds a FolderItem from a resource's properties. It takes the escaped path from the path
 * factory and the icon and download-only flag from the resource view index, and it counts children
 * only for container types.
 */
using System;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Models;

public class FolderItemBuilder(
    IUserProvider user,
    ISecureResourceProvider resourceProvider,
    IResourceViewIndex resourceViewIndex,
    IResourcePathFactory pathFactory,
    IResourceTypeInfoManager typeInfoManager
) : IFolderItemBuilder
{
    private IUserProvider _user = user;
    private ISecureResourceProvider _resourceProvider = resourceProvider;
    private IResourceViewIndex _resourceViewIndex = resourceViewIndex;
    private IResourcePathFactory _pathFactory = pathFactory;
    private IResourceTypeInfoManager _typeInfoManager = typeInfoManager;

    /// <summary>
    /// For container types the count searches this resource's children for the current user with an
    /// empty filter list and counts those the predicate accepts; for example, five children with
    /// two rejected gives three. Non-containers get zero without any search.
    /// </summary>
    public FolderItem? BuildItem(ResourceProperties properties, Func<ResourceProperties, bool> predicate) =>
        new()
        {
            Id = properties.Id,
            Path = CreateResourcePath(properties),
            Name = properties.Name.Value,
            Description = properties.Description.Value,
            ResourceTypeName = properties.ResourceType,
            Icon = _resourceViewIndex[properties.ResourceType].IconPath(properties).IconName(),
            ChildCount = _typeInfoManager.GetTypeInfo(properties.ResourceType).IsContainer
                ? _resourceProvider
                    .SearchChildResourceProperties(
                        properties.Id,
                        _user.User,
                        []
                    )
                    .Count(predicate)
                : 0,
            IsDownload = _resourceViewIndex.IsDownloadOnly(properties.ResourceType)
        };

    private string CreateResourcePath(ResourceProperties properties) =>
        _pathFactory.Create(properties).EscapedPath;
}
