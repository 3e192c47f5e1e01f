using System;
using System.Xml;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    /// <summary>
    /// Holds the xs schema, an extra element named by Name, and the diffgram.
    /// </summary>
    [XmlRoot("Schema")]
    public class DataSourceViewSchema
    {
        [XmlElement("schema", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public DataSourceViewXsSchema Schema { get; set; }

        [XmlElement("diffgram",
            Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1")]
        public DataSourceViewSchemaDiffgram Diffgram { get; set; }

        [XmlIgnore]
        public string Name { get; set; }

        /// <summary>
        /// In order for the whole thing to work properly, I have to explicitly add the xml node for the
        /// dsv - I can't do it running context and this is the only way I know to do that with
        /// serialization, contrary to its purpose.
        /// </summary>
        [XmlAnyElement]
        public XmlNode[] View
        {
            get
            {
                // Without a name, no extra element is written.
                if (String.IsNullOrWhiteSpace(Name))
                {
                    return null;
                }

                var document = new XmlDocument();
                // Produces an empty element with no namespace; Name must be a valid XML name or
                // CreateElement throws.
                XmlElement viewElement = document.CreateElement(Name);
                return new XmlNode[] {viewElement};
            }
            // Incoming elements are discarded on read, so Name is never restored by
            // deserialization.
            set
            {
                // This is needed as a noop otherwise the serializer has a fit
            }            
        }
    }
}
