/*
 * Data source id held as one byte and written as an XML attribute.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class DataSourceId
    {
        [XmlAttribute]
        public byte Id { get; set; }
    }
}
