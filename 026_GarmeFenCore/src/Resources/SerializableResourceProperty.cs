/*
 * Lets XmlSerializer carry a whole resource inside a wrapper element. Reading loads the inner
 * element as an XDocument and rebuilds the resource with Resource.LoadResource; writing emits the
 * resource's own serialized XML.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public class SerializableResourceProperty<T> : IXmlSerializable where T : Resource
    {
        public SerializableResourceProperty() { }

        public SerializableResourceProperty(T resource)
        {
            Resource = resource;
        }

        public T Resource { get; set; }

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement();
                var document = XDocument.Load(reader.ReadSubtree());

                Resource = (T)GarmeFen.Core.Resources.Resource.LoadResource(document.Root);

                // The two calls consume the resource element's end tag and then the wrapper's.
                reader.ReadEndElement();
                reader.ReadEndElement();
            }
            else
                reader.Read();
        }

        /// <summary>
        /// A null Resource writes nothing inside the wrapper.
        /// </summary>
        public void WriteXml(XmlWriter writer) => Resource?.Serialize().WriteTo(writer);
    }
}
