/*
 * Renames or deletes a tag across a root resource and its descendants. ModifyTag collects the root
 * plus descendants that match the filter, then drops those lying under a child-tag manager. It
 * checks that the user can manage every remaining resource and then applies the change to each.
 * The Guid overloads load the root for write through the insecure service before the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources;

public class TagsModifier(
    IInsecureResourceService insecureResourceService,
    ISecurityService securityService,
    IResourceTagManager resourceTagManager,
    IResourceTypeInfoManager typeInfoManager)
    : ITagsModifier
{
    private readonly IInsecureResourceService _insecureResourceService = insecureResourceService;
    private readonly ISecurityService _securityService = securityService;
    private readonly IResourceTagManager _resourceTagManager = resourceTagManager;
    private readonly IResourceTypeInfoManager _typeInfoManager = typeInfoManager;

    public void RenameTag(string oldTagName, string newTagName, Guid renameRoot)
        => ModifyTag(_insecureResourceService.GetResourceForWrite(renameRoot),
            oldTagName,
            r => _resourceTagManager.RenameTag(r, oldTagName, newTagName));

    public void RenameTag(string oldTagName, string newTagName, Resource renameRoot)
        => ModifyTag(renameRoot, oldTagName, r
            => _resourceTagManager.RenameTag(r, oldTagName, newTagName));

    public void DeleteTag(string tag, Guid deletionRoot)
        => ModifyTag(_insecureResourceService.GetResourceForWrite(deletionRoot),
            tag,
            r => _resourceTagManager.DeleteTag(r, tag));

    public void DeleteTag(string tag, Resource deletionRoot)
        => ModifyTag(deletionRoot, tag, r
            => _resourceTagManager.DeleteTag(r, tag));

    private void ModifyTag(Resource modificationRoot, string tag, Action<Resource> modifyResource)
    {
        var directlyAffectedResources = NotManagedByAnotherResource(ResourcesThatCareAboutTag(modificationRoot, tag));

        // The whole set is checked before the loop, so one unmanageable resource throws before any
        // resource is modified.
        if (UserDoesNotHavePermissionToManage(directlyAffectedResources))
            throw new CannotManageTaggedResourcesException();

        // The root instance passed in is modified in place, while every other resource is cloned
        // before modifyResource receives it.
        foreach (var r in directlyAffectedResources)
            modifyResource(r.Id == modificationRoot.Id ? r : r.Clone());
    }

    private List<Resource> ResourcesThatCareAboutTag(Resource modificationRoot, string tag)
        => _insecureResourceService.SearchDescendantResources(modificationRoot.Id, ResourceFilter(tag))
            .Append(modificationRoot)
            .ToList();

    /// <summary>
    /// The wider filter is used only when some registered resource type implements
    /// IManageChildTags. It then also finds managers that do not carry the tag themselves.
    /// </summary>
    private ISearchFilter ResourceFilter(string tag)
        => _typeInfoManager.ResourceTypes.Any(typeof(IManageChildTags).IsAssignableFrom)
            ? SearchFilter.Or(new ExactTagFilter(tag), new DerivedResourceTypesFilter(typeof(IManageChildTags)))
            : new ExactTagFilter(tag);

    private static List<Resource> NotManagedByAnotherResource(List<Resource> resourcesThatCareAboutTag)
    {
        var resourcesThatManageChildTags = ResourcesThatManageChildTags(resourcesThatCareAboutTag);
        // Drops every resource whose ancestry contains the id of a collected IManageChildTags
        // resource. With no such resource collected, the list is returned unchanged.
        return resourcesThatManageChildTags.Any()
            ? resourcesThatCareAboutTag
                .Where(r => r.AncestryProperties.None(a => resourcesThatManageChildTags.Contains(a.Id)))
                .ToList()
            : resourcesThatCareAboutTag;
    }

    private static HashSet<Guid> ResourcesThatManageChildTags(List<Resource> resourcesThatCareAboutTag)
        => resourcesThatCareAboutTag
            .Where(r => r is IManageChildTags)
            .Select(r => r.Id)
            .ToHashSet();

    /// <summary>
    /// Any stops at the first resource that CanManageResources rejects, and an empty set passes.
    /// </summary>
    private bool UserDoesNotHavePermissionToManage(IEnumerable<Resource> directlyAffectedResources)
        => directlyAffectedResources.Any(r => !_securityService.CanManageResources(r));
}
