using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// One resource of a <see cref="DisconnectedResourceSet"/> with its children, detached from
    /// persistence.
    /// </summary>
    [Serializable]
    public class DisconnectedResourceItem<TResource> where TResource : Resource
    {
        public DisconnectedResourceItem()
        {
        }

        public DisconnectedResourceItem(TResource resource, IEnumerable<string> originalRelativePath, bool isContainer)
        {
            Resource = resource;
            OriginalRelativePath = originalRelativePath?.ToList() ?? new List<string>();
            IsContainer = isContainer;
            OriginalParentId = resource == null || resource.Properties.IsRoot ? Guid.Empty : resource.ParentId;
        }

        [XmlIgnore]
        public TResource Resource { get; set; }

        [XmlIgnore]
        public Guid Id => Resource.Id;

        /// <summary>The parent the resource had where it was taken from.</summary>
        public Guid OriginalParentId { get; set; }

        /// <summary>The path (name keys, ".." for a parent) from the set's root folder to the resource.</summary>
        [XmlArrayItem("Part")]
        public List<string> OriginalRelativePath { get; set; } = new List<string>();

        /// <summary>The item stands for a container whose children are kept as items of their own.</summary>
        public bool IsContainer { get; set; }

        /// <summary>The resource came in through a link to a resource outside the exported tree.</summary>
        public bool ImportedFromLink { get; set; }

        [XmlIgnore]
        public ICollection<DisconnectedResourceItem<TResource>> Children { get; } = new List<DisconnectedResourceItem<TResource>>();

        [XmlIgnore]
        public bool HasNonFolderDescendants => Children.Any(c => !(c.Resource is Folder) || c.HasNonFolderDescendants);

        public void ReplaceRelativePath(IEnumerable<string> relativePath)
        {
            OriginalRelativePath = relativePath.ToList();
        }
    }
}
