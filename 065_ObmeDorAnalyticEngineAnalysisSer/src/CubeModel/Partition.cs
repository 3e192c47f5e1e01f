/*
 * A partition: its source binding, storage and processing modes, and proactive caching settings.
 * StorageMode has no ShouldSerialize method here, so it is always written, unlike on Dimension.
 */
using System.Xml.Serialization;
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class Partition : NamedObject
    {
        [XmlElement("Source")]
        public Binding Source { get; set; }

        [XmlElement("StorageMode")]
        public StorageMode StorageMode { get; set; }

        [XmlElement("ProcessingMode")]
        public ProcessingMode ProcessingMode { get; set; }

        [XmlElement("ProactiveCaching")]
        public ProactiveCaching ProactiveCaching { get; set; }
    }
}
