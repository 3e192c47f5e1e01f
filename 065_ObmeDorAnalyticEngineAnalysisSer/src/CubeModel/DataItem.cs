using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    /// <summary>
    /// Column description used for keys, names and values; DataType is always written, while the
    /// nullable fields are written only when set.
    /// </summary>
    public class DataItem
    {
        [XmlElement("DataType")]
        public CubeDataType DataType { get; set; }

        [XmlElement("DataSize")]
        public int? DataSize { get; set; }

        /// <summary>
        /// Nullable, so the element is left out unless a value is chosen.
        /// </summary>
        [XmlElement("NullProcessing")]
        public ColumnNullProcessing? NullProcessing { get; set; }

        [XmlElement("Source")]
        public Binding Source { get; set; }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeDataSize()
        {
            return DataSize.HasValue;
        }

        /// <summary>
        /// This uses XMLSerializer's "ShouldSerializeXXXX" to make sure that only
        /// the set element is serializer to xml, or else one gets extra tags like
        /// "int" with xsi:nill set to true which cannot be deserialized by the
        /// AS deserializer
        /// </summary>
        public bool ShouldSerializeNullProcessing()
        {
            return NullProcessing.HasValue;
        }

        /// <summary>
        /// Written only when set, through the method below.
        /// </summary>
        [XmlElement("InvalidXmlCharacters")]
        public InvalidXmlCharacters? InvalidXmlCharacters { get; set; }

        /// <summary>
        /// Same rule as the other ShouldSerialize methods: an unset value is left out rather than
        /// written as a nil element.
        /// </summary>
        public bool ShouldSerializeInvalidXmlCharacters()
        {
            return this.InvalidXmlCharacters.HasValue;
        }
    }
}
