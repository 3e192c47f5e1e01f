/*
 * Builds a DisconnectedResourceSet from resources given out of parent order. It checks that the
 * set orders them parent first, places supporting resources apart, builds upper-case name paths
 * and tracks non-folder descendants. It then removes the blob and checks that the tree no longer
 * holds it.
 */
using System;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class DisconnectedResourceSetTests
    {
        /// <summary>
        /// A prepared set becomes a tree (children under the parent they name, supporting resources under the
        /// supporting folder root); removing items takes them out of the tree and leaves the folder with no
        /// non-folder descendants.
        /// </summary>
        [Fact]
        public void BuildsTheTreeAndRemovesItems()
        {
            ResourceTypeInfoManager.Instance = new BlobTests.BlobOnlyTypes();
            var folder = new Folder("Sales");
            var sub = ChildOf(new Folder("North"), folder);
            var blob = ChildOf(new Blob { Name = new Localization.LocalizableString("Report") }, sub);
            var supporting = new Folder("Shared");

            // The list is given as blob, folder, sub, yet Resources comes back as folder, sub,
            // blob, so the set orders by the Parent links that ChildOf sets.
            var set = new DisconnectedResourceSet(new DirectlyPreparedResourceSet(new Resource[] { blob, folder, sub }, new[] { supporting }));

            // RootResources also holds the supporting folder, which is why it is excluded here to
            // find the Sales root.
            var root = set.RootResources.Single(r => r != set.SupportingFolder);
            Assert.Same(folder, root.Resource);
            Assert.Equal(new Resource[] { folder, sub, blob }, set.Resources.ToArray());
            Assert.Equal(new Resource[] { supporting }, set.SupportingResources.ToArray());
            Assert.Equal(new[] { "SALES", "NORTH", "REPORT" }, set.GeneratePathFromRootTo(set.AllResourceItems.Single(i => i.Resource == blob)));
            Assert.True(root.HasNonFolderDescendants);

            var removed = set.RemoveWhere(i => i.Resource is Blob);

            Assert.Equal(new Resource[] { blob }, removed);
            Assert.False(root.HasNonFolderDescendants);
            Assert.DoesNotContain(blob, set.AllResources);
        }

        /// <summary>
        /// Links child to parent only by id, through a persisted reference, so the set has to
        /// resolve parents from the resources it is given.
        /// </summary>
        private static T ChildOf<T>(T child, Resource parent) where T : Resource
        {
            child.Properties.Parent = new PersistedObjectReference<Resource>(parent.Id);
            return child;
        }
    }
}
