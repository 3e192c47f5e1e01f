/*
 * Database-level grant tying a role, by RoleID, to read and read-definition access; both enums are
 * always written, unset ones as their default member.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public class DatabasePermission
    {
        [XmlElement("ID")]
        public string Id { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("RoleID")]
        public string RoleId { get; set; }

        [XmlElement("Read")]
        public ReadAccess Read { get; set; }

        [XmlElement("ReadDefinition")]
        public ReadDefinitionAccess ReadDefinition { get; set; }
    }
}
