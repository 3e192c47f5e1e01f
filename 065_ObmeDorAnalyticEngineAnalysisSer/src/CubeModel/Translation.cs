/*
 * Caption and description for one language, identified by the numeric Language value; used by
 * dimensions, hierarchies, levels and attribute relationships.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class Translation
    {
        [XmlElement("Language")]
        public int Language { get; set; }

        [XmlElement("Caption")]
        public string Caption { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }
    }
}
