using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// A tree of resources detached from persistence, as exported and imported: the root items
    /// with their children, and the supporting resources (resources the tree refers to from
    /// elsewhere) under one supporting folder item that stands among the roots.
    /// </summary>
    [Serializable]
    public class DisconnectedResourceSet
    {
        public const string SupportingFolderName = "Supporting Resources";

        public DisconnectedResourceSet()
        {
        }

        /// <summary>
        /// Builds the tree from the prepared set: a resource whose parent is in the set becomes
        /// that item's child, the others are roots.
        /// </summary>
        public DisconnectedResourceSet(IPreparedResourceSet preparedResourceSet)
        {
            var resources = preparedResourceSet.Resources.DistinctBy(r => r.Id).ToList();
            var items = resources.ToDictionary(r => r.Id, r => new DisconnectedResourceItem<Resource>(r, null, false));
            foreach (var item in items.Values)
            {
                if (item.OriginalParentId != Guid.Empty && items.TryGetValue(item.OriginalParentId, out var parent))
                {
                    parent.Children.Add(item);
                }
                else
                {
                    SerializableRootResources.Add(item);
                }
            }

            var rootParent = SerializableRootResources.Select(r => r.Resource).FirstOrDefault(r => !r.Properties.IsRoot)?.Parent;
            Metadata.RootFolderPath = rootParent?.Properties.FolderPathWithName;

            foreach (var item in AllResourceItems)
            {
                item.ReplaceRelativePath(GeneratePathFromRootTo(item));
            }

            var supporting = preparedResourceSet.SupportingResources.Where(r => !items.ContainsKey(r.Id)).DistinctBy(r => r.Id)
                .Select(r => new DisconnectedResourceItem<Resource>(r, rootParent == null ? r.NameConflictKey.ToEnumerable() : ResourceHelper.GetRelativePath(rootParent, r), false))
                .ToList();
            if (supporting.Any())
            {
                AddSupportingResources(supporting);
            }
        }

        public DisconnectedResourceSetMetadata Metadata { get; set; } = new DisconnectedResourceSetMetadata();

        /// <summary>The root items, the supporting folder among them, as they are written out.</summary>
        public List<DisconnectedResourceItem<Resource>> SerializableRootResources { get; set; } = new List<DisconnectedResourceItem<Resource>>();

        public ICollection<DisconnectedResourceItem<Resource>> RootResources => SerializableRootResources;

        /// <summary>Every item of the tree, parents before children.</summary>
        public IEnumerable<DisconnectedResourceItem<Resource>> AllResourceItems => RootResources.TreePreorder(i => i.Children);

        public IEnumerable<Resource> AllResources => AllResourceItems.Select(i => i.Resource);

        /// <summary>The folder item holding the supporting resources, null when there are none.</summary>
        public DisconnectedResourceItem<Resource> SupportingFolder { get; set; }

        public IEnumerable<DisconnectedResourceItem<Resource>> SupportingResourceItems =>
            SupportingFolder?.Children ?? Enumerable.Empty<DisconnectedResourceItem<Resource>>();

        public IEnumerable<Resource> SupportingResources => SupportingResourceItems.Select(i => i.Resource);

        /// <summary>The set's own resources: every resource but the supporting folder and what it holds.</summary>
        public IEnumerable<Resource> Resources =>
            RootResources.Where(r => r != SupportingFolder).TreePreorder(i => i.Children).Select(i => i.Resource);

        /// <summary>
        /// Removes every item the predicate matches (with what it holds) from the tree at once and
        /// returns the removed items' resources.
        /// </summary>
        public IReadOnlyList<Resource> RemoveWhere(Func<DisconnectedResourceItem<Resource>, bool> predicate)
        {
            var removed = new List<Resource>();
            RemoveWhere(SerializableRootResources, predicate, removed);
            if (SupportingFolder != null && !SerializableRootResources.Contains(SupportingFolder))
            {
                SupportingFolder = null;
            }
            return removed;
        }

        private static void RemoveWhere(ICollection<DisconnectedResourceItem<Resource>> items, Func<DisconnectedResourceItem<Resource>, bool> predicate, List<Resource> removed)
        {
            removed.AddRange(items.Extract(predicate).Select(i => i.Resource));
            foreach (var item in items)
            {
                RemoveWhere(item.Children, predicate, removed);
            }
        }

        /// <summary>Puts the items under the supporting folder, which is made (as a root) when missing.</summary>
        public void AddSupportingResources(IEnumerable<DisconnectedResourceItem<Resource>> supportingResources)
        {
            if (SupportingFolder == null)
            {
                SupportingFolder = new DisconnectedResourceItem<Resource>(new Folder(SupportingFolderName), new[] { SupportingFolderName }, true);
                SerializableRootResources.Add(SupportingFolder);
            }
            foreach (var item in supportingResources)
            {
                SupportingFolder.Children.Add(item);
            }
        }

        /// <summary>The name keys from the root item down to the item; empty when the item isn't in the tree.</summary>
        public IEnumerable<string> GeneratePathFromRootTo(DisconnectedResourceItem<Resource> item)
        {
            return PathTo(RootResources, item) ?? Enumerable.Empty<string>();
        }

        private static IEnumerable<string> PathTo(IEnumerable<DisconnectedResourceItem<Resource>> items, DisconnectedResourceItem<Resource> target)
        {
            foreach (var item in items)
            {
                if (item == target)
                {
                    return new[] { item.Resource.NameConflictKey };
                }
                var below = PathTo(item.Children, target);
                if (below != null)
                {
                    return below.Prepend(item.Resource.NameConflictKey).ToList();
                }
            }
            return null;
        }
    }
}
