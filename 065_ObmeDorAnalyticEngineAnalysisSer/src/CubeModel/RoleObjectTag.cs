using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    /// <summary>
    /// This is an object tag for role ObjectDefinition for alter/process commands
    /// </summary>
    public class RoleObjectTag
    {
        /// <summary>
        /// Identifies the role to change through its role ID and the ID of its database.
        /// </summary>
        [XmlElement("RoleID")]
        public string RoleId { get; set; }

        [XmlElement("DatabaseID")]
        public string DatabaseId { get; set; }
    }
}
