/*
 * Base for serialized objects carrying ID, Name, Description and Annotations, which are written
 * ahead of each subclass's own elements.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public abstract class NamedObject
    {
        [XmlElement("ID")]
        public string Id { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlArray("Annotations")]
        [XmlArrayItem("Annotation")]
        public Annotation[] Annotations { get; set; }
    }
}
