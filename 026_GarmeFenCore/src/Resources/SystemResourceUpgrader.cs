/*
 * Upgrades embedded system-content XML resources and rebuilds their search-metadata files on disk.
 * For every assembly from the provider, each embedded .xml resource under a "SystemContent."
 * folder is grouped by that folder and loaded. A resource whose schema version is below the
 * current one for its type is upgraded and written back through the embedded-resource writer. A
 * search-metadata element is then built for every resource, and the elements for a folder replace
 * the contents of that folder's SearchMetadata.xml file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Persistence.SearchFilters;
using Pelvazo.Collections;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Serialization;
using Pelvazo.Reflection;

namespace GarmeFen.Core.Resources
{
    public class SystemResourceUpgrader
    {
        private IPelvazoAssemblyProvider pelvazoAssemblyProvider;
        private IResourceUpgrader resourceUpgrader;
        private IResourceSchemaVersions resourceSchemaVersions;
        private IEmbeddedResourceXmlWriter embeddedResourceXmlWriter;

        public SystemResourceUpgrader(IPelvazoAssemblyProvider pelvazoAssemblyProvider, IResourceUpgrader resourceUpgrader, 
            IResourceSchemaVersions resourceSchemaVersions, IEmbeddedResourceXmlWriter embeddedResourceXmlWriter)
        {
            this.pelvazoAssemblyProvider = pelvazoAssemblyProvider;
            this.resourceUpgrader = resourceUpgrader;
            this.resourceSchemaVersions = resourceSchemaVersions;
            this.embeddedResourceXmlWriter = embeddedResourceXmlWriter;
        }

        /// <summary>
        /// Includes the trailing dot. It serves both as the filter substring and as the end of each
        /// group key.
        /// </summary>
        private const string SystemContentFolder = "SystemContent.";

        private const string SearchMetadataFileName = "SearchMetadata.xml";

        public void Upgrade()
        {
            foreach (var assembly in pelvazoAssemblyProvider.Assemblies)
            {
                foreach (var folderGroup in ResourcesBySystemContentFolder(assembly))
                {
                    // ToList loads and upgrades every resource in the folder before the file is
                    // written. A resource that fails to load throws before that folder's
                    // SearchMetadata.xml is touched.
                    var folderSearchMetadata = folderGroup.Select(r => UpdatedSearchMetadata(assembly, r)).ToList();
                    SaveSearchMetadataFile(assembly, folderGroup.Key, folderSearchMetadata);
                }
            }
        }

        private static IEnumerable<IGrouping<string, string>> ResourcesBySystemContentFolder(Assembly assembly)
        {
            // The key runs up to and including the first "SystemContent.", matched
            // case-insensitively. For example, "A.B.SystemContent.Roles.X.xml" gets the key
            // "A.B.SystemContent.", so nested subfolders share one group and one metadata file.
            return SystemContentResourceNames(assembly).GroupBy(n => n.Substring(0, n.IndexOf(SystemContentFolder, StringComparison.OrdinalIgnoreCase) + SystemContentFolder.Length));
        }

        private static IEnumerable<string> SystemContentResourceNames(Assembly assembly)
        {
            // Keeps .xml names containing "SystemContent." and excludes the SearchMetadata.xml
            // files themselves, so output files are not read back as resources.
            return assembly.GetManifestResourceNames()
              .Where(resourceName =>
                  resourceName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)
                  && resourceName.IndexOf(SystemContentFolder, StringComparison.OrdinalIgnoreCase) > -1
                  // Search metadata files are handled separately
                  && !resourceName.EndsWith(SearchMetadataFileName, StringComparison.OrdinalIgnoreCase));
        }

        private XElement UpdatedSearchMetadata(Assembly assembly, string resourceName)
        {
            var resourceXml = assembly.LoadEmbeddedXml(resourceName).Root;
            // Only resources below the current version are upgraded and rewritten; the others are
            // only loaded.
            var resource =
                ResourceRequiresUpgrade(resourceXml) ?
                    UpgradedResource(resourceName, resourceXml, assembly) :
                    LoadResource(resourceName, resourceXml);
            return ResourceSearchMetadata(resourceName, resource);
        }

        private Resource UpgradedResource(string resourceName, XElement resourceXml, Assembly assembly)
        {
            // The target version is the current schema version for the resource's type name. The
            // throwing provider makes any upgrade step that needs another resource fail with
            // NotSupportedException.
            var upgradeResult = resourceUpgrader.UpgradeResource(resourceXml, resourceSchemaVersions.Current[ResourceXml.ResourceTypeName(resourceXml)], new ThrowingResourceXmlProvider(), new ResourceUpgradeStrategy());
            var resource = LoadResource(resourceName, upgradeResult.UpgradedXml);
            // Writes the upgraded resource back before its metadata is generated, so the stored
            // XML and the metadata match.
            embeddedResourceXmlWriter.Write(assembly, resourceName, resource);
            return resource;
        }

        private bool ResourceRequiresUpgrade(XElement resourceXml)
        {
            // A strict less-than comparison: resources at or above the current version load
            // unchanged.
            return ResourceXml.GetSchemaVersion(resourceXml)
                < resourceSchemaVersions.Current[ResourceXml.ResourceTypeName(resourceXml)];
        }

        private static Resource LoadResource(string resourceName, XElement upgradedXml)
        {
            var resource = Resource.LoadResource(upgradedXml);
            // Resource.LoadResource reports failure by returning a NullResource rather than
            // throwing. Its Description text is carried into the exception message.
            if (resource is NullResource)
            {
                throw new InvalidOperationException($"Failed to load {resourceName}. {resource.Description.DefaultCultureValue}");
            }

            return resource;
        }

        public static XElement ResourceSearchMetadata(string resourceName, Resource resource)
        {
            var searchMetadata = resource.GenerateSearchMetadata();
            searchMetadata.SetAttributeValue("EmbeddedResourceName", resourceName);
            var serializedProperties = resource.Properties.Serialize(ResourceXml.ResourceSerializerNamespaces);
            // The generated metadata's properties element is swapped for the freshly serialized
            // Properties, written with ResourceXml's serializer namespaces.
            ResourceXml.GetPropertiesElement(searchMetadata).ReplaceWith(serializedProperties);
            return searchMetadata;
        }

        private static void SaveSearchMetadataFile(Assembly assembly, string folder, IEnumerable<XElement> folderSearchMetadata)
        {
            // Resolves a writable file for folder + "SearchMetadata.xml" (for example
            // "A.B.SystemContent.SearchMetadata.xml"). A null result means the folder has no such
            // embedded resource.
            var searchMetadataFileName = assembly.GetEmbeddedResourceSourceFileName(folder + SearchMetadataFileName);
            if (searchMetadataFileName == null)
            {
                throw new InvalidOperationException("SearchMetadata.xml resource missing from " + folder + ".");
            }
            var root = new XDocument(new XElement("ListOfSearchMetadata"));
            folderSearchMetadata.ForEach(root.Root.Add);
            // WriteAllText overwrites the whole file with a ListOfSearchMetadata root holding one
            // element per resource, in folder-group order.
            File.WriteAllText(searchMetadataFileName, root.ToString());
        }

        /// <summary>
        /// Passed to the upgrader so that system content is upgraded from its own XML alone; both
        /// lookups throw NotSupportedException.
        /// </summary>
        private class ThrowingResourceXmlProvider : IResourceXmlProvider
        {
            public XElement GetResourceXml(Guid resourceId, bool includeDeleted = true)
            {
                throw new NotSupportedException("System content shouldn't need to access other resources in order to upgrade");
            }

            public IEnumerable<XElement> GetChildResourceXml(Guid parentResourceId, bool includeDeleted = true)
            {
                throw new NotSupportedException("System content shouldn't need to access child resources in order to upgrade");
            }
        }
    }
}
