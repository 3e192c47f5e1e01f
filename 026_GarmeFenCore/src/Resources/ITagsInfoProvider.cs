/*
 * Tag queries: inherited tags paired with their source, tags available to a resource or an
 * organization, and the resource acting as tag root.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;

// ReSharper disable InconsistentNaming
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable FieldCanBeMadeReadOnly.Global

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Mutable struct with public fields, so copies made by assignment or enumeration don't share
    /// later edits.
    /// </summary>
    public struct TagInfo
    {
        public string Tag;
        public ResourceProperties Source;
    }

    public interface ITagsInfoProvider
    { 
        IEnumerable<TagInfo> InheritedTags(ResourceProperties resourceProperties);
        IEnumerable<string> AvailableTags(ResourceProperties resourceProperties);

        IEnumerable<string> AvailableTags(Organization organization);

        ResourceProperties TagRoot(ResourceProperties resourceProperties);
    }
}
