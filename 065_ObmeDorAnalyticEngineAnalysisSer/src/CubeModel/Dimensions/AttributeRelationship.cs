/*
 * One link from a dimension attribute to another attribute, given by AttributeID, with the
 * relationship type, a name and per-language translations.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    public class AttributeRelationship
    {
        [XmlElement("AttributeID")]
        public string AttributeId { get; set; }

        [XmlElement("RelationshipType")]
        public AttributeRelationshipType RelationshipType { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlArray("Translations")]
        [XmlArrayItem("Translation")]
        public Translation[] Translations { get; set; }
    }
}
