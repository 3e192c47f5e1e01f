using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Serilog;
using GarmeFen.Core.Resources.Serialization;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Operations related to serialized Resource XML
    /// </summary>
    public static class ResourceXml
    {
        /// <summary>
        /// Resource XML namespace prefix
        /// </summary>
        public const string ResourceNamespace = "urn:Schemas-Pelvazo-BI-Resource";

        /// <summary>
        /// Writes the version as an attribute on Properties, so GetSchemaVersion reads it back
        /// first. Throws InvalidOperationException when there is no Properties element.
        /// </summary>
        public static void SetSchemaVersion(this XElement resourceXml, Version version)
        {
            resourceXml.GetPropertiesElement().SetAttributeValue("SchemaVersion", version.ToString());
        }

        /// <summary>
        /// Get version from Resource XML
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        public static Version GetSchemaVersion(this XElement resourceXml)
        {
            // Lookup order matters: the Properties attribute wins over the JsonVersion element,
            // which wins over the namespaced SchemaVersion element. A malformed value in the first
            // one found throws and later sources are not tried.
            XAttribute schemaVersionAttribute = resourceXml.GetPropertiesElement().Attribute("SchemaVersion");
            if (schemaVersionAttribute != null)
                return Version.Parse(schemaVersionAttribute.Value);

            XElement jsonVersionElement = resourceXml.Element("JsonVersion");
            if (jsonVersionElement != null)
                return Version.Parse(jsonVersionElement.Value);

            // This element holds only a single number, so ".0" is appended to make it parseable;
            // "3" becomes version 3.0.
            XElement schemaVersionElement = resourceXml.Element((XNamespace)ResourceNamespace + "SchemaVersion");
            if (schemaVersionElement != null)
                return Version.Parse(schemaVersionElement.Value + ".0");

            // With no version recorded anywhere, the resource is treated as schema 1.0.
            return new Version(1, 0);
        }

        /// <summary>
        /// Take a user-supplied XML document and convert it to a Resource object.
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        /// <returns>Resource object</returns>
        public static Resource Deserialize(XElement resourceXml)
        {
            // Resolved outside the try so the catch can use resourceType.Name; a missing
            // ResourceType attribute throws here without being logged.
            Type resourceType = ResourceTypeManager.GetResourceType(resourceXml.ResourceTypeName());
            try
            {
                var serializer = new XmlSerializer(resourceType);
                using (XmlReader reader = resourceXml.CreateReader())
                {
                    var resource = (Resource)serializer.Deserialize(reader);
                    // Runs after XmlSerializer has filled the object, so the hook sees fully
                    // populated state.
                    resource.OnDeserialize();
                    return resource;
                }
            }
            catch (Exception e)
            {
                // Logs and rethrows with the original stack; the version lookup here can itself
                // throw if the version text is malformed.
                Log.Error(e, "Failed to deserialize {ResourceName} {ResourceType} {ResourceVersions}", resourceXml.ResourceName(), resourceType.Name, resourceXml.GetSchemaVersion());
                throw;
            }
        }

        /// <summary>
        /// Find the name of the resource type that a resource XML element is serialized as.
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        public static string ResourceTypeNameSafe(this XElement resourceXml)
        {
            var properties = resourceXml.GetPropertiesElementSafe();
            return properties == null ? null : properties.ResourceTypeNameInProperties();
        }

        /// <summary>
        /// Find the name of the resource type that a resource XML element is serialized as.
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        public static string ResourceTypeName(this XElement resourceXml)
        {
            // Unlike ResourceTypeNameSafe, this throws when either the Properties element or its
            // ResourceType attribute is missing.
            return resourceXml.GetPropertiesElement().ResourceTypeNameInProperties() ?? throw new InvalidOperationException("resourceXml Properties has no ResourceType attribute");
        }

        /// <summary>
        /// Extracts the ResourceType from a serialized Properties element.
        /// </summary>
        public static string ResourceTypeNameInProperties(this XElement propertiesElement)
        {
            return propertiesElement.Attribute("ResourceType")?.Value;
        }

        /// <summary>
        /// Throws InvalidOperationException when Properties or its Id attribute is missing; an
        /// empty Id value is returned as is.
        /// </summary>
        public static string ResourceId(this XElement resourceXml)
        {
            XAttribute idAttribute = resourceXml.GetPropertiesElement().Attribute("Id");
            if (idAttribute == null)
                throw new InvalidOperationException("resourceXml Properties has no Id attribute");
            return idAttribute.Value;
        }

        /// <summary>
        /// Find the names for the resource represented by this XML.
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        public static string ResourceNameSafe(this XElement resourceXml)
        {
            var properties = resourceXml.GetPropertiesElementSafe();
            return properties == null ? null : properties.ResourceNameInProperties();
        }

        /// <summary>
        /// Find the names for the resource represented by this XML.
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        /// <exception cref="T:System.InvalidOperationException">resourceXml has no Properties element</exception>
        public static string ResourceName(this XElement resourceXml)
        {
            return resourceXml.GetPropertiesElement().ResourceNameInProperties();
        }

        /// <summary>
        /// Extracts the ResourceName from a serialized Properties element.
        /// </summary>
        static string ResourceNameInProperties(this XElement propertiesElement)
        {
            // Returns the DefaultCultureValue of the first Name element that has one, or null when
            // none does.
            return propertiesElement.Elements((XNamespace)ResourceNamespace + "Name").Attributes("DefaultCultureValue").Values().FirstOrDefault();
        }

        /// <summary>
        /// Gets the ResourceProperties deserialized from the Properties element in serialized resource xml.
        /// If there's somehow serialized resource xml without the properties, returns null.
        /// </summary>
        public static ResourceProperties GetResourcePropertiesSafe(this XElement resourceXml)
        {
            try
            {
                return resourceXml.GetResourceProperties();
            }
            catch 
            {
                // Any failure, including a missing Properties element, yields the properties of a
                // NullResource built from the raw XML.
                return NullResource.MakeFromFailedXml(resourceXml.ToString(), FailureReason.Unknown, null).Properties;
            }
        }

        /// <summary>
        /// Gets the ResourceProperties deserialized from the Properties element in serialized resource xml.
        /// If there is no Properties element, raises an exception.
        /// </summary>
        public static ResourceProperties GetResourceProperties(this XElement resourceXml)
        {
            var serializer = new GenericXmlSerializer<ResourceProperties>();
            using (XmlReader reader = resourceXml.GetPropertiesElement().CreateReader())
            {
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Gets the Properties element from resource XML. Raises an exception if the element doesn't exist.
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        public static XElement GetPropertiesElement(this XElement resourceXml)
        {
            // Only the namespaced Properties element counts; an un-namespaced Properties element
            // is not found.
            return resourceXml.GetPropertiesElementSafe() ?? throw new InvalidOperationException("resourceXml has no Properties element");
        }

        /// <summary>
        /// Gets the Properties element from resource XML. Returns null if the element doesn't exist.
        /// </summary>
        /// <param name="resourceXml">Resource XML</param>
        static XElement GetPropertiesElementSafe(this XElement resourceXml)
        {
            return resourceXml.Element((XNamespace)ResourceNamespace + "Properties");
        }

        /// <summary>
        /// Determine the serialized resource XML within a DisconnectedResourceItem XML element, usually a full serialized resource.
        /// </summary>
        /// <param name="disconnectedResourceItem">DisconnectedResourceItem XML element</param>
        public static XElement DisconnectedItemResourceElement(this XDocument disconnectedResourceItem)
        {
            XElement root = disconnectedResourceItem.Root;
            if (root == null)
                return null;
            // Returns null when the root is absent or has no SerializableResource child element;
            // more than one candidate also gives the SingleOrDefaultIfMore result rather than an
            // exception.
            return root.Elements("SerializableResource").Elements().SingleOrDefaultIfMore();
        }

        /// <summary>
        /// Builds a new instance on each get, mapping the empty prefix to the resource namespace so
        /// output carries no prefix.
        /// </summary>
        public static XmlSerializerNamespaces ResourceSerializerNamespaces
        {
            get
            {
                var ns = new XmlSerializerNamespaces();
                ns.Add("", ResourceNamespace);
                return ns;
            }
        }
    }
}
