/*
 * Describes one system content resource embedded in an assembly, driven by a search metadata
 * document. The embedded resource name and the resource properties are each read from the metadata
 * root only on first use, then cached through Lazy; GetResourceXml loads the embedded XML by that
 * cached name on every call.
 */
using System;
using System.Reflection;
using System.Xml.Linq;
using GarmeFen.Core.Resources.Serialization;
using Pelvazo.Reflection;

namespace GarmeFen.Core.Resources
{
    public class SystemContentResourceInfo : ISystemContentResourceInfo
    {
        public Assembly Assembly { get; }
        public SystemContentResourceInfo(Assembly assembly, XDocument searchMetadata)
        {
            Assembly = assembly;
            SearchMetadata = searchMetadata;

            _embeddedResourceName = new Lazy<string>(FindEmbeddedResourceName);
            _resourceProperties = new Lazy<ResourceProperties>(FindResourceProperties);
        }

        public Guid Id => ResourceProperties.Id;
        public XDocument SearchMetadata { get; }

        private readonly Lazy<string> _embeddedResourceName;
        private readonly Lazy<ResourceProperties> _resourceProperties;

        public ResourceProperties ResourceProperties => _resourceProperties.Value;

        private string FindEmbeddedResourceName() => SearchMetadata.Root?.Attribute("EmbeddedResourceName")?.Value;

        /// <summary>
        /// Id depends on this, so the first read of Id deserializes the properties from the
        /// Properties element under the metadata root.
        /// </summary>
        private ResourceProperties FindResourceProperties() => SearchMetadata.Root.GetResourceProperties();
        public XElement GetResourceXml() => Assembly.LoadEmbeddedXml(EmbeddedResourceName).Root;
        public string EmbeddedResourceName => _embeddedResourceName.Value;
    }
}
