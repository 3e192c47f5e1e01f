/*
 * Defines the data shapes describing a resource's properties page: identity, audit times and
 * users, paths and URLs, own and inherited tags, ancestry, and permission flags. The records and
 * the tag class hold no logic beyond construction and defaults.
 */
using Pelvazo.Attributes;
using GarmeFen.Portal.Models;
using System;
using System.Collections.Generic;
namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// The last three parameters have defaults, so callers can omit them and get a null
    /// IsUserModified, a false CopilotEnabled and a null CopilotDescription.
    /// </summary>
    [UsedInTypeScript]
    public record ResourcePropertiesViewModel(bool IsRoot,
        string Name,
        string Description,
        string ResourceType,
        string ResourceTypeCaption,
        string Notes,
        DateTime CreatedTime,
        string CreatedBy,
        DateTime LastModified,
        string ModifiedBy,
        ResourcePathViewModel ResourcePath,
        string LocalizedPath,
        string PortalUrl,
        string ViewerUrl,
        string SolutionInfo,
        IEnumerable<TagModel> Tags,
        IEnumerable<TagModel> InheritedTags,
        bool IsTagRoot,
        IEnumerable<AncestorModel> Ancestry,
        bool CanManageResource,
        bool CanManageSecurity,
        bool IsReadOnly,
        bool? IsUserModified = null,
        bool CopilotEnabled = false,
        string? CopilotDescription = null);

    /// <summary>
    /// Each ancestor entry pairs its Id and Path with whether it is a tag root.
    /// </summary>
    [UsedInTypeScript]
    public record AncestorModel(Guid Id, string Path, bool IsTagRoot);

    [UsedInTypeScript]
    public class TagModel
    {
        public TagModel(string name, string inheritedFrom)
        {
            Name = name;
            InheritedFrom = inheritedFrom;
        }
        public string Name { get; set; }
        public string InheritedFrom { get; set; }
        /// <summary>
        /// Chains to the two-argument constructor, so a tag built without arguments starts with an
        /// empty Name and a null InheritedFrom until the settable properties are assigned.
        /// </summary>
        public TagModel() : this(string.Empty, null)
        { }
    }
}
