/*
 * Serializes any object to indented XML text with no XML declaration. It uses an XmlSerializer
 * built for the object's runtime type and an explicit, empty namespace collection.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public static class SerializationHelper
    {
        public static string Serialize(object toSerialize)
        {
            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = true
            };
            var returnObj = new StringBuilder();
            using (var stringWriter = XmlWriter.Create(returnObj, settings))
            {
                // Using GetType means a derived object is serialized with its own members; a null
                // argument throws here.
                var serializer = new XmlSerializer(toSerialize.GetType());
                serializer.Serialize(stringWriter, toSerialize, new XmlSerializerNamespaces());
            }

            // Read after the writer is disposed so all output has been flushed into the builder.
            return returnObj.ToString();
        }
    }
}
