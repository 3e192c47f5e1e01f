using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    /// <summary>
    /// This is the object definition delivered with an alter/process command
    /// </summary>
    public class DatabaseObjectDefinition
    {
        /// <summary>
        /// No XmlElement attribute, so the element takes the property name, Database.
        /// </summary>
        public Database Database { get; set; }
    }
}
