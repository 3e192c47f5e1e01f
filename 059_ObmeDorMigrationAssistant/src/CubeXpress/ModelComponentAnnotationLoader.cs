/*
 * Deserializes a typed object from the XML held in an AMO component's annotation, reading it
 * through an XmlNodeReader into GenericXmlSerializer.
 */
using System.Xml;
using Microsoft.AnalysisServices;
using Pelvazo.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    public class ModelComponentAnnotationLoader
    {
        public T GetAnnotation<T>(ModelComponent modelComponent, string annotationKey)
        {
            // A missing key and a null value both return default(T), which is null for reference
            // types, rather than throwing.
            if (!modelComponent.Annotations.Contains(annotationKey) || modelComponent.Annotations[annotationKey].Value == null)
            {
                return default(T);
            }

            return DeserializeFromAnnotation<T>(modelComponent.Annotations[annotationKey]);
        }

        private static T DeserializeFromAnnotation<T>(Annotation node)
        {
            using (var reader = new XmlNodeReader(node.Value))
            {
                return new GenericXmlSerializer<T>().Deserialize(reader);
            }
        }
    }
}
