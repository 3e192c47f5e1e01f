/*
 * Lists the system content embedded in the product's assemblies by reading every manifest resource
 * whose name ends with the search-metadata index name, in any letter case, and yielding one info
 * for each child element of that index's root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// The system content the product's assemblies embed: one entry per element of each "…SystemContent.SearchMetadata.xml"
    /// index (the ListOfSearchMetadata SystemResourceUpgrader writes).
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISystemContentInfoProvider) })]
    public class SystemContentInfoProvider : ISystemContentInfoProvider
    {
        private const string SearchMetadataIndex = "SystemContent.SearchMetadata.xml";
        private readonly IPelvazoAssemblyProvider assemblyProvider;

        public SystemContentInfoProvider(IPelvazoAssemblyProvider assemblyProvider)
        {
            this.assemblyProvider = assemblyProvider;
        }

        // The query is deferred and rereads the embedded XML on every enumeration. An index
        // without a root yields nothing, and each element is copied into its own document, because
        // LINQ to XML clones an element that already has a parent.
        public IEnumerable<ISystemContentResourceInfo> GetSystemContentInfo() =>
            from assembly in assemblyProvider.Assemblies
            from name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(SearchMetadataIndex, StringComparison.OrdinalIgnoreCase))
            from element in assembly.LoadEmbeddedXml(name).Root?.Elements() ?? Enumerable.Empty<XElement>()
            select (ISystemContentResourceInfo) new SystemContentResourceInfo(assembly, new XDocument(element));
    }
}
