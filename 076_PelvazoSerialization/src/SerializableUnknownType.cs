/*
 * Wraps a value whose runtime type may differ from T so it can go through XmlSerializer: writing
 * records the runtime type's name in a TypeName attribute and serializes the value with a
 * serializer built for that type. Reading resolves that name back to a type and deserializes only
 * if it is exactly T or accepted by KnownTypeBinder, otherwise it throws
 * UnknownTypeDoesNotExistException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Pelvazo.Serialization
{
    [Serializable]
    public class SerializableUnknownType<T> : IXmlSerializable
    {
        public bool HasValue => this.Value != null;

        public T? Value { get; set; }

        public SerializableUnknownType()
        {
        }

        public SerializableUnknownType(T value)
        {
            this.Value = value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            var typeName = reader.GetAttribute("TypeName");

            // A missing or empty TypeName is what WriteXml produces for a null Value, so the
            // element is skipped and Value keeps its current value.
            if (string.IsNullOrEmpty(typeName))
            {
                reader.Skip();
                return;
            }
            var type = TypeNameCompatibility.GetType(typeName);
            // Any resolved type other than T that KnownTypeBinder does not accept is rejected
            // before a serializer is ever built for it.
            if (type == null || (type != typeof(T) && !KnownTypeBinder.IsKnown(type)))
            {
                throw new UnknownTypeDoesNotExistException(typeName);
            }
            // Consuming the wrapper's start tag leaves the reader on the payload element; the end
            // tag is consumed after it.
            reader.ReadStartElement();
            var serializer = new XmlSerializer(type);
            Value = (T) serializer.Deserialize(reader);
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            if (Value == null)
                return;
            var type = Value.GetType();
            writer.WriteAttributeString("TypeName", type.SerializationSafeTypeName());
            var serializer = new XmlSerializer(type);

            var rootAttribute = (XmlRootAttribute) type.GetCustomAttributes(typeof(XmlRootAttribute), true).FirstOrDefault();
            // With no XmlRoot namespace, the empty prefix mapped to an empty namespace stops
            // XmlSerializer from adding its default xsi and xsd declarations.
            var ns = rootAttribute?.Namespace != null 
                ? new XmlSerializerNamespaces(new[] {new XmlQualifiedName("", rootAttribute.Namespace)}) 
                : new XmlSerializerNamespaces(new[] {new XmlQualifiedName("", "")});

            serializer.Serialize(writer, Value, ns);
        }

        /// <summary>
        /// Converting a null wrapper throws NullReferenceException, because Value is read from it.
        /// </summary>
        public static implicit operator T(SerializableUnknownType<T> thisObj) => thisObj.Value!;

        public static implicit operator SerializableUnknownType<T>(T thisObj) =>
			new SerializableUnknownType<T>(thisObj);

    }

    public static class SerializableUnknownType
    {
        /// <summary>
        /// A null value gives a null wrapper, and GetValue maps it back to null.
        /// </summary>
        public static SerializableUnknownType<T>? Serializable<T>(this T value) where T : class =>
			value == null ? null : new SerializableUnknownType<T>(value);

        public static T GetValue<T>(this SerializableUnknownType<T>? serializable) where T : class =>
	        serializable == null ? default : serializable.Value!;
    }


    public class UnknownTypeDoesNotExistException : Exception
    {
        public UnknownTypeDoesNotExistException(string name)
        {
	        TypeName = name;
        }

        public string TypeName { get; }

        public override string Message => "Could not deserialize unknown type: '" + TypeName + "'";
    }
}
