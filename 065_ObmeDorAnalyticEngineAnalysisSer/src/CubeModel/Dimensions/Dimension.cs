using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    /// <summary>
    /// UnknownMember, ErrorConfiguration and Language are always written when set or non-nullable;
    /// StorageMode and StringStoresCompatibilityLevel are written only when not at their defaults.
    /// </summary>
    public class Dimension : NamedObject
    {
        [XmlElement("Source")]
        public Binding Source { get; set; }

        [XmlElement("UnknownMember")]
        public UnknownMemberVisibility UnknownMember { get; set; }

        [XmlElement("ErrorConfiguration")]
        public ErrorConfiguration ErrorConfiguration { get; set; }

        [XmlElement("StorageMode")]
        public StorageMode StorageMode { get; set; }

        /// <summary>
        /// An int that is always written, so zero is sent when it is not set.
        /// </summary>
        [XmlElement("Language")]
        public int Language { get; set; }

        [XmlArray("Translations")]
        [XmlArrayItem("Translation")]
        public Translation[] Translations { get; set; }

        /// <summary>
        /// XmlIgnore has no effect on a const, since XmlSerializer never writes constants.
        /// </summary>
        [XmlIgnore]
        public const string DefaultUnknownMemberName = "Unknown";

        /// <summary>
        /// Not filled from DefaultUnknownMemberName here; it is left out while null.
        /// </summary>
        [XmlElement("UnknownMemberName")]
        public string UnknownMemberName { get; set; }

        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public DimensionAttribute[] Attributes { get; set; }

        [XmlArray("Hierarchies")]
        [XmlArrayItem("Hierarchy")]
        public DimensionHierarchy[] Hierarchies { get; set; }

        [XmlElement("ProactiveCaching")]
        public ProactiveCaching ProactiveCaching { get; set; }

        /// <summary>
        /// DefaultValue makes XmlSerializer leave out Type when the value is Regular.
        /// </summary>
        [XmlElement("Type")]
        [DefaultValue(DimensionType.Regular)]
        public DimensionType DimensionType { get; set; }

        /// <summary>
        /// Sent in the ddl300 namespace, whose prefix is declared below.
        /// </summary>
        [XmlElement(ElementName = "StringStoresCompatibilityLevel", Namespace = "http://schemas.microsoft.com/analysisservices/2011/engine/300")]
        public int StringStoresCompatibilityLevel { get; set; }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeStringStoresCompatibilityLevel()
        {
            // Zero means not set, so the element is left out.
            return StringStoresCompatibilityLevel != default(int);
        }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeStorageMode()
        {
            // The enum's default member is never written, so it cannot be sent explicitly.
            return StorageMode != default(StorageMode);
        }

        /// <summary>
        /// This is a necessary workaround for .Net bug with setting XmlSerialzierNamespaces
        /// declaratively
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Namespaces { get; set; } = new XmlSerializerNamespaces(new[]
        {
            new XmlQualifiedName("ddl300", "http://schemas.microsoft.com/analysisservices/2011/engine/300")
        });
    }
}
