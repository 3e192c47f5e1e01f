/*
 * A role member given by name and security identifier string; a null value is omitted from the
 * XML.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public class Member
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Sid")]
        public string Sid { get; set; }
    }
}
