/*
 * Read access for one cube dimension, given by CubeDimensionID, with optional per-attribute
 * permissions inside an AttributePermissions wrapper.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public class CubeDimensionPermission
    {
        [XmlElement("CubeDimensionID")]
        public string CubeDimensionId { get; set; }

        [XmlElement("Read")]
        public ReadAccess Read { get; set; }

        [XmlArray("AttributePermissions")]
        [XmlArrayItem("AttributePermission")]
        public AttributePermission[] AttributePermissions { get; set; }
    }
}
