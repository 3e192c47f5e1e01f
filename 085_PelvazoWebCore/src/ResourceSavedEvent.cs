/*
 * Client event for a saved resource. On top of the shared resource fields it carries the save
 * type, the original id and parent id, an icon URL, the folder path with name and a conflicted
 * flag.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class ResourceSavedEvent : ResourceEvent
    {
        public ResourceSavedEvent(ResourceProperties resourceProperties, SaveType saveType, Guid originalId, Guid originalParentId, string iconUrl)
            : base(resourceProperties)
        {
            // SaveType, both original ids and the icon URL come from the caller.
            // FolderPathWithName and IsConflicted are taken from the same properties object the
            // base constructor reads.
            SaveType = saveType;
            OriginalId = originalId;
            OriginalParentId = originalParentId;
            IconUrl = iconUrl;
            FolderPathWithName = resourceProperties.FolderPathWithName;
            IsConflicted = resourceProperties.IsConflicted;
        }

        public SaveType SaveType { get; }
        public Guid OriginalId { get; }
        public Guid OriginalParentId { get; }
        public string IconUrl { get; }
        public string FolderPathWithName { get; }
        /// <summary>
        /// IsConflicted can still be changed after construction, unlike the other added properties.
        /// </summary>
        public bool IsConflicted { get; set; }
    }
}
