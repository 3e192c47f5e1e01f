/*
 * Gives a typed front to StringXmlSerializer. Each constructor builds one wrapped instance for
 * typeof(T) with the chosen overrides, extra types, root or default namespace. Every Serialize and
 * Deserialize overload forwards straight to that instance. Deserialize results are cast to T, so
 * the object the wrapped serializer returns decides whether the cast succeeds.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Pelvazo.Serialization
{
	public class GenericXmlSerializer<T>
	{
		#region Member Variables

		/// <summary>
		/// Set once by whichever constructor ran and never replaced, so all calls on one instance
		/// share the same configuration.
		/// </summary>
		private StringXmlSerializer _serializer;

		#endregion

		#region Constructors

		public GenericXmlSerializer()
		{
			_serializer = new StringXmlSerializer (typeof (T));
		}

		public GenericXmlSerializer(string defaultNamespace)
		{
			_serializer = new StringXmlSerializer (typeof (T), defaultNamespace);
		}

		public GenericXmlSerializer(Type[] extraTypes)
		{
			_serializer = new StringXmlSerializer (typeof (T), extraTypes);
		}

		public GenericXmlSerializer(XmlAttributeOverrides overrides)
		{
			_serializer = new StringXmlSerializer (typeof (T), overrides);
		}

		public GenericXmlSerializer(XmlRootAttribute root)
		{
			_serializer = new StringXmlSerializer (typeof (T), root);
		}

		/// <summary>
		/// The only constructor that combines all four settings; each of the others passes just one
		/// of them.
		/// </summary>
		public GenericXmlSerializer(XmlAttributeOverrides overrides, Type[] extraTypes, XmlRootAttribute root, string defaultNamespace)
		{
			_serializer = new StringXmlSerializer (typeof (T), overrides, extraTypes, root, defaultNamespace);
		}

		#endregion

		#region Methods

		/// <summary>
		/// The only Serialize overload that returns a value; the others return nothing and take
		/// their destination as the first argument.
		/// </summary>
		public string Serialize(T inputObject)
		{
			return _serializer.Serialize (inputObject);
		}

		public void Serialize(Stream stream, T inputObject)
		{
			_serializer.Serialize (stream, inputObject);
		}

		public void Serialize(Stream stream, T inputObject, XmlSerializerNamespaces namespaces)
		{
			_serializer.Serialize (stream, inputObject, namespaces);
		}

		public void Serialize(TextWriter textWriter, T inputObject)
		{
			_serializer.Serialize (textWriter, inputObject);
		}

		public void Serialize(TextWriter textWriter, T inputObject, XmlSerializerNamespaces namespaces)
		{
			_serializer.Serialize (textWriter, inputObject, namespaces);
		}

		public void Serialize(XmlWriter xmlWriter, T inputObject)
		{
			_serializer.Serialize (xmlWriter, inputObject);
		}

		public void Serialize(XmlWriter xmlWriter, T inputObject, XmlSerializerNamespaces namespaces)
		{
			_serializer.Serialize (xmlWriter, inputObject, namespaces);
		}

		public void Serialize(XmlWriter xmlWriter, T inputObject, XmlSerializerNamespaces namespaces, string encodingStyle)
		{
			_serializer.Serialize (xmlWriter, inputObject, namespaces, encodingStyle);
		}


		/// <summary>
		/// A returned object that is not a T throws InvalidCastException here. A null result passes
		/// through when T is a reference type.
		/// </summary>
		public T Deserialize(string xml)
		{
			return (T) _serializer.Deserialize (xml);
		}

		public T Deserialize(Stream stream)
		{
			return (T) _serializer.Deserialize (stream);
		}

		public T Deserialize(TextReader textReader)
		{
			return (T)_serializer.Deserialize (textReader);
		}

		public T Deserialize(XmlReader xmlReader)
		{
			return (T)_serializer.Deserialize (xmlReader);
		}

		public T Deserialize(XmlReader xmlReader, XmlDeserializationEvents events)
		{
			return (T)_serializer.Deserialize (xmlReader, events);
		}

		public T Deserialize(XmlReader xmlReader, string encodingStyle)
		{
			return (T)_serializer.Deserialize (xmlReader, encodingStyle);
		}

		public T Deserialize(XmlReader xmlReader, string encodingStyle, XmlDeserializationEvents events)
		{
			return (T)_serializer.Deserialize (xmlReader, encodingStyle, events);
		}

		#endregion
	}
}
