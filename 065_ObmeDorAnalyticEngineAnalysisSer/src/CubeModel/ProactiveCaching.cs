/*
 * Proactive caching settings whose intervals and latency are plain strings written verbatim, so
 * callers must supply text already in the server's expected form, plus a separate source Binding.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class ProactiveCaching
    {
        [XmlElement("SilenceInterval")]
        public string SilenceInterval { get; set; }

        [XmlElement("Latency")]
        public string Latency { get; set; }

        [XmlElement("SilenceOverrideInterval")]
        public string SilenceOverrideInterval { get; set; }

        [XmlElement("ForceRebuildInterval")]
        public string ForceRebuildInterval { get; set; }

        [XmlElement("Source")]
        public Binding Source { get; set; }
    }
}
