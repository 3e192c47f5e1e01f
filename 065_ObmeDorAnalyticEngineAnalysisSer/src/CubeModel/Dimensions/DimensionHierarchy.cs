/*
 * Named hierarchy of a dimension: its levels, serialized in array order, and its translated
 * captions.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    public class DimensionHierarchy : NamedObject
    {
        [XmlArray("Translations")]
        [XmlArrayItem("Translation")]
        public Translation[] Translations { get; set; }

        [XmlArray("Levels")]
        [XmlArrayItem("Level")]
        public DimensionHierarchyLevel[] Levels { get; set; }
    }
}
