/*
 * Alter command whose Object tag names a role within a database and whose ObjectDefinition carries
 * the role definition to apply.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    [XmlRoot("Alter", IsNullable = false, Namespace = "http://schemas.microsoft.com/analysisservices/2003/engine")]
    public class RoleAlter : Alter
    {
        [XmlElement(ElementName = "Object")]
        public RoleObjectTag ObjectTag { get; set; }

        public RoleObjectDefinition ObjectDefinition { get; set; }
    }
}
