/*
 * Alter command, written as the engine-namespace Alter root, that pairs an Object tag naming the
 * target with the cube permission definition to apply.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    [XmlRoot("Alter", IsNullable = false, Namespace = "http://schemas.microsoft.com/analysisservices/2003/engine")]
    public class CubePermissionAlter : Alter
    {
        [XmlElement(ElementName = "Object")]
        public CubePermissionObjectTag ObjectTag { get; set; }

        public CubePermissionObjectDefinition ObjectDefinition { get; set; }
    }
}
