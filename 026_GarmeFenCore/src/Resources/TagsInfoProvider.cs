/*
 * Works out which tags a resource inherits and which tags are available to it, both bounded by a
 * tag root. The tag root is the first ancestry entry that is marked as a tag root, is the
 * organization's public folder, or has the personal folders folder as its parent. Available tags
 * come from the root's subtree. A switch chooses between one tag query and gathering the tag list
 * of the root and every descendant.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources;

[InstancePerDependency(As = new[] { typeof(ITagsInfoProvider) })]
public class TagsInfoProvider(IUserResourceService resourceService, IResourceTypeInfoManager typeInfoManager)
    : ITagsInfoProvider
{
    public IEnumerable<TagInfo> InheritedTags(ResourceProperties resourceProperties)
    {
        var tagRoot = TagRoot(resourceProperties);
        
        // Only ancestry entries up to and including the tag root count, and only those whose type
        // lets tags be inherited. DistinctBy keeps the first source met for each tag.
        return tagRoot is not null
            ? resourceProperties.AncestryProperties.Before(tagRoot).Append(tagRoot)
                .Where(r => typeInfoManager.GetTypeInfo(r.ResourceType).ShouldTagsBeInherited)
                .SelectMany(p => p.TagList.Select(t => new TagInfo{ Tag = t, Source = p }))
                .DistinctBy(t => t.Tag)
            : [];
    }

    public IEnumerable<string> AvailableTags(ResourceProperties resourceProperties)
    {
        var tagRoot = TagRoot(resourceProperties);
        return GetTags(tagRoot).Distinct();
    }
    
    public IEnumerable<string> AvailableTags(Organization org)
        => resourceService.GetRootResourceProperties(org, IncludeRootFolders.All)
            .SelectMany(GetTags)
            .Distinct();

    // A null root gives no tags. The fallback branch yields a tag once per resource carrying it,
    // which is why callers apply Distinct.
    private IEnumerable<string> GetTags(ResourceProperties tagRoot)
        => tagRoot is null
            ? []
            : CoreSwitch.AvailableTagsQuery.Enabled
                ? resourceService.ResourceTags(tagRoot.Id)
                : resourceService.SearchDescendantResourceProperties(tagRoot.Id)
                    .Append(tagRoot)
                    .SelectMany(p => p.TagList);

    public ResourceProperties TagRoot(ResourceProperties resourceProperties)
    {
        var org = resourceProperties.Policy.Value?.Organization.Value;
        var publicFolderId = org?.PublicFolderReference?.Id;
        var personalFoldersFolderId = org?.PersonalFoldersFolder?.Id;
        
        return resourceProperties.AncestryProperties
            .FirstOrDefault(p =>
                p.IsTagRoot
                || p.Id == publicFolderId
                || p.Parent.Id == personalFoldersFolderId);
    }
}
