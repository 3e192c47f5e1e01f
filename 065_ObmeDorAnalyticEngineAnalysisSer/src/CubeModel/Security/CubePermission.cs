/*
 * Grants one role, named by RoleID, read, source-data and definition access on a cube, with
 * per-dimension permissions nested beneath.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security
{
    public class CubePermission
    {
        [XmlElement("ID")]
        public string Id { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("RoleID")]
        public string RoleId { get; set; }

        /// <summary>
        /// Access enums here have no ShouldSerialize methods, so they are always written, and an
        /// unset value goes out as the enum's default member.
        /// </summary>
        [XmlElement("Read")]
        public ReadAccess Read { get; set; }

        [XmlElement("ReadSourceData")]
        public ReadSourceDataAccess ReadSourceData { get; set; }

        [XmlElement("ReadDefinition")]
        public ReadDefinitionAccess ReadDefinition { get; set; }

        [XmlArray("DimensionPermissions")]
        [XmlArrayItem("DimensionPermission")]
        public CubeDimensionPermission[] DimensionPermissions { get; set; }
    }
}
