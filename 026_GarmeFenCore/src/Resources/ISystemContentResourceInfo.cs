/*
 * Describes one system content item held as an embedded resource in an Assembly: id, resource
 * name, search metadata document, properties, and a method returning its XML.
 */
using System.Reflection;
using System.Xml.Linq;

namespace GarmeFen.Core.Resources
{
    public interface ISystemContentResourceInfo
    {
        System.Guid Id { get; }
        Assembly Assembly { get; }
        string EmbeddedResourceName { get; }
        XDocument SearchMetadata { get; }
        ResourceProperties ResourceProperties { get; }
        XElement GetResourceXml();
    }
}
