using System.ComponentModel;
using System.Xml.Serialization;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    /// <summary>
    /// The nullable fields below are written only when set, so the server keeps its own defaults
    /// for anything left out.
    /// </summary>
    public class DimensionAttribute : NamedObject
    {
        [XmlElement("Usage")]
        public DimensionAttributeUsage? Usage { get; set; }

        [XmlArray("KeyColumns")]
        [XmlArrayItem("KeyColumn")]
        public DataItem[] KeyColumns { get; set; }

        [XmlElement("NameColumn")]
        public DataItem NameColumn { get; set; }

        [XmlArray("Translations")]
        [XmlArrayItem("Translation")]
        public AttributeTranslation[] Translations { get; set; }

        [XmlArray("AttributeRelationships")]
        [XmlArrayItem("AttributeRelationship")]
        public AttributeRelationship[] AttributeRelationships { get; set; }

        [XmlElement("AttributeHierarchyEnabled")]
        public bool? AttributeHierarchyEnabled { get; set; }

        [XmlElement("AttributeHierarchyVisible")]
        public bool? AttributeHierarchyVisible { get; set; }

        [XmlElement("AttributeHierarchyOrdered")]
        public bool? AttributeHierarchyOrdered { get; set; }

        /// <summary>
        /// Left out when Regular because of DefaultValue.
        /// </summary>
        [XmlElement("Type")]
        [DefaultValue(AttributeType.Regular)]
        public AttributeType AttributeType { get; set; }

        /// <summary>
        /// Sent unconditionally; it is left out only while null.
        /// </summary>
        [XmlElement("OrderByAttributeID")]
        public string OrderByAttributeId { get; set; }

        /// <summary>
        /// Both the initializer and DefaultValue are Name, so OrderBy is written only when it is
        /// changed; the two must stay equal.
        /// </summary>
        [XmlElement("OrderBy")]
        [DefaultValue(OrderBy.Name)]
        public OrderBy OrderBy { get; set; } = OrderBy.Name;

        /// <summary>
        /// Left out while null.
        /// </summary>
        [XmlElement("ValueColumn")]
        public DataItem ValueColumn { get; set; }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeUsage()
        {
            return Usage.HasValue;
        }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeAttributeHierarchyEnabled()
        {
            return AttributeHierarchyEnabled.HasValue;
        }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeAttributeHierarchyVisible()
        {
            return AttributeHierarchyVisible.HasValue;
        }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeAttributeHierarchyOrdered()
        {
            return AttributeHierarchyOrdered.HasValue;
        }
    }
}
