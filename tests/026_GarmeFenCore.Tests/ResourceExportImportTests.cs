/*
 * Round-trips a small resource tree through the zipped-XML export serializer and back through
 * DisconnectedResourceSetFactory. The tree is a folder with a sub-folder and a blob, plus one
 * supporting folder and a root folder path in the metadata. The serializer and the factory share
 * one item serializer, built from a type manager that knows only Folder and Blob. Parent links are
 * set by id alone, so the read-back tree shows that the nesting is rebuilt from those ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Resources.ImportExport;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class ResourceExportImportTests
    {
        /// <summary>
        /// A set written by the zipped-XML export serializer comes back through the resource set factory with the
        /// same tree: the folder with its sub-folder and blob, the supporting folder and the root folder path.
        /// </summary>
        [Fact]
        public void ExportedSetReadsBackThroughTheFactory()
        {
            var types = new FolderAndBlobTypes();
            ResourceTypeInfoManager.Instance = types;
            // The upgrader and the helper use the same type manager, so deserialized type names
            // resolve to Folder or Blob.
            var helper = new DisconnectedResourceSetDeserializerHelper(new ResourceUpgrader(types), types);
            var itemSerializer = new UnsignedXmlDisconnectedResourceItemSerializer(helper);
            var serializer = new ZippedXmlDisconnectedResourceSetSerializer(new ZipFolderStructureGenerator(), itemSerializer);
            // The same item serializer writes and reads each item, so both sides use one format.
            var factory = new DisconnectedResourceSetFactory(new ZipDisconnectedResourceSetDeserializer(itemSerializer), itemSerializer);

            var folder = new Folder("Sales");
            var sub = ChildOf(new Folder("North"), folder);
            // The blob is a child of the sub-folder, which is a child of the folder, giving a
            // three-level path.
            var blob = ChildOf(new Blob { Name = new Localization.LocalizableString("Report") }, sub);
            // The second argument holds supporting resources, which are kept apart from the
            // exported tree.
            var set = new DisconnectedResourceSet(new DirectlyPreparedResourceSet(new Resource[] { folder, sub, blob }, new[] { new Folder("Shared") }));
            set.Metadata.RootFolderPath = "Public/Exports";

            var read = factory.Create(serializer.Serialize(set, ExportVersion.Latest));

            // RootResources also includes the supporting folder, so it is excluded to get the
            // exported root.
            var root = read.RootResources.Single(r => r != read.SupportingFolder);
            Assert.Equal(folder.Id, root.Resource.Id);
            Assert.True(root.IsContainer);
            var readSub = root.Children.Single();
            Assert.Equal("North", readSub.Resource.Name.DefaultCultureValue);
            var readBlob = readSub.Children.Single();
            Assert.IsType<Blob>(readBlob.Resource);
            Assert.Equal(blob.Id, readBlob.Id);
            // The original path is the upper-cased names from the root down: Sales, North, Report.
            Assert.Equal(new[] { "SALES", "NORTH", "REPORT" }, readBlob.OriginalRelativePath);
            Assert.Equal(new[] { "Shared" }, read.SupportingResources.Select(r => r.Name.DefaultCultureValue));
            Assert.Equal("Public/Exports", read.Metadata.RootFolderPath);
        }

        /// <summary>
        /// Sets only the parent reference by id and returns the same child, so a tree can be built
        /// inline.
        /// </summary>
        private static T ChildOf<T>(T child, Resource parent) where T : Resource
        {
            child.Properties.Parent = new PersistedObjectReference<Resource>(parent.Id);
            return child;
        }

        /// <summary>
        /// A type manager that knows only Folder and Blob. Any type name other than "Folder" is
        /// treated as Blob. The CanBeChildOf and CanBeDescendantOf checks throw, so the round trip
        /// passes only if it never calls them.
        /// </summary>
        private class FolderAndBlobTypes : IResourceTypeInfoManager
        {
            public IEnumerable<Type> ResourceTypes => new[] { typeof(Folder), typeof(Blob) };
            public ResourceTypeInfo GetTypeInfo(Type type) => type == typeof(Folder) ? new FolderTypeInfo() : new BlobTypeInfo();
            public Type GetType(string resourceTypeName) => resourceTypeName == nameof(Folder) ? typeof(Folder) : typeof(Blob);
            public ResourceTypeInfo GetTypeInfo(string resourceTypeName) => GetTypeInfo(GetType(resourceTypeName));
            public bool CanBeChildOf(Resource c, Resource p) => throw new NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, ResourceProperties p) => throw new NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, IEnumerable<ResourceProperties> p) => throw new NotSupportedException();
            public bool CanBeDescendantOf(string c, string p) => throw new NotSupportedException();
        }
    }
}
