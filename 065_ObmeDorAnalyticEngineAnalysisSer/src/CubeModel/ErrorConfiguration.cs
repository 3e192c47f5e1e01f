/*
 * Key error settings: the limit, the action once it is reached, and the action on a missing key;
 * all three are always written.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class ErrorConfiguration
    {
        [XmlElement("KeyErrorLimit")]
        public int KeyErrorLimit { get; set; }

        [XmlElement("KeyErrorLimitAction")]
        public KeyErrorLimitAction KeyErrorLimitAction { get; set; }

        [XmlElement("KeyNotFound")]
        public KeyNotFoundAction KeyNotFound { get; set; }
    }
}
