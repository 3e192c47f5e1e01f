/*
 * One hierarchy level, tied by SourceAttributeID to the attribute it draws members from, with
 * translated captions.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    public class DimensionHierarchyLevel : NamedObject
    {
        [XmlElement("SourceAttributeID")]
        public string SourceAttributeId { get; set; }

        [XmlArray("Translations")]
        [XmlArrayItem("Translation")]
        public Translation[] Translations { get; set; }
    }
}
