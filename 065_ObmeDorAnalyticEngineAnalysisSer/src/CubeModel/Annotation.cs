using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    /// <summary>
    /// A name and value pair attached to a named object; the constants below are the names this
    /// code writes.
    /// </summary>
    public class Annotation
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Value")]
        public AnnotationValue Value { get; set; }

        public const string ModellerDescription = "Modeller.Description";

        public const string IsCreatedByModeller = "Modeller.IsCreatedByModeller";
    }

    public class AnnotationValue
    {
        /// <summary>
        /// The empty namespace keeps the element unqualified inside the engine namespace.
        /// </summary>
        [XmlElement("boolean", Namespace = "")]
        public bool? BooleanValue { get; set; }

        /// <summary>
        /// A null string is left out by XmlSerializer without a ShouldSerialize method, unlike the
        /// nullable bool above.
        /// </summary>
        [XmlElement("string", Namespace = "")]
        public string StringValue { get; set; }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeBooleanValue()
        {
            return BooleanValue.HasValue;
        }
    }
}
