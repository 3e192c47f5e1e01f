using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Runs an IResourcePropertiesUpgrader as a resource upgrade step: it gets the resource type's
    /// element under the properties' ExtendedProperties (named by ResourceTypePropertiesName, as
    /// FolderTypeInfo writes FolderResourceProperties there) and the resource's JsonString read as a
    /// JsonObject, which is written back afterwards. A resource lacking either passes unchanged.
    /// </summary>
    public class ResourcePropertiesUpgraderAdapter : ResourceUpgrade
    {
        private static readonly XName ExtendedPropertiesName = XName.Get("ExtendedProperties", "urn:Schemas-Pelvazo-BI-Resource");
        private readonly IJsonObjectSerializer _serializer;
        private readonly IResourcePropertiesUpgrader _upgrader;

        public ResourcePropertiesUpgraderAdapter(IResourcePropertiesUpgrader upgrader)
            : this(new JsonObjectSerializer(), upgrader)
        {
        }

        protected ResourcePropertiesUpgraderAdapter(IJsonObjectSerializer serializer, IResourcePropertiesUpgrader upgrader)
        {
            _serializer = serializer;
            _upgrader = upgrader;
        }

        public override Version FromVersion => _upgrader.FromVersion;

        public override Version ToVersion => _upgrader.ToVersion;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
            => Apply(resourceXml, _upgrader.Upgrade);

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
            => Apply(resourceXml, _upgrader.Downgrade);

        private ResourceUpgradeResult Apply(XElement resourceXml, Action<XElement, JsonObject> change)
        {
            var typeProperties = resourceXml.GetPropertiesElement()?.Element(ExtendedPropertiesName)?.Element(_upgrader.ResourceTypePropertiesName);
            var jsonStringElement = resourceXml.Element(XName.Get("JsonString"));
            var json = jsonStringElement == null ? null : _serializer.Deserialize(jsonStringElement.Value);
            if (typeProperties == null || json == null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            change(typeProperties, json);
            jsonStringElement.SetValue(_serializer.Serialize(json));
            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
