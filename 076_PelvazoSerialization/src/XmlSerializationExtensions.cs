using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// XmlSerializer to and from XElements, and lists of values whose concrete types are only
	/// known at run time.
	/// </summary>
	public static class XmlSerializationExtensions
	{
		private const string ItemElementName = "Item";
		private const string TypeNameAttributeName = "TypeName";

		// XmlSerializers built with a root attribute are not cached by the framework.
		private static readonly ConcurrentDictionary<(Type, string?), XmlSerializer> Serializers = new ConcurrentDictionary<(Type, string?), XmlSerializer>();

		/// <summary>
		/// Serializes value as its static type T, or as its own type where T is abstract or an interface (a resource
		/// written through Resource.Serialize); rootElementName, when given, replaces the name of the root element
		/// (keeping the type's [XmlRoot] namespace), and the value is then written as its own type.
		/// </summary>
		public static XElement Serialize<T>(this T value, XmlSerializerNamespaces? namespaces = null, string? rootElementName = null)
		{
			var document = new XDocument();
			using (var writer = document.CreateWriter())
			{
				// A node under a given name is written as the value's own type (an interface-typed value such as a
				// resource's connection can't be written as its static type); a root left unnamed keeps the static type unless
				// that type is abstract.
				GetSerializer((rootElementName != null || typeof(T).IsAbstract) && value != null ? value.GetType() : typeof(T), rootElementName).Serialize(writer, value, namespaces);
			}

			return document.Root!;
		}

		/// <summary>
		/// Adds value, serialized under elementName, to element (nothing for a null value) and
		/// returns element.
		/// </summary>
		public static XElement AddSerializedNode<T>(this XElement element, T value, XmlSerializerNamespaces? namespaces, string elementName)
		{
			if (value != null)
			{
				element.Add(value.Serialize(namespaces, elementName));
			}

			return element;
		}

		public static T Deserialize<T>(this XElement element)
		{
			using var reader = element.CreateReader();
			return (T)GetSerializer(typeof(T), null).Deserialize(reader);
		}

		/// <summary>
		/// Writes each value as an Item element naming the value's runtime type; null values are
		/// left out.
		/// </summary>
		public static void SerializeUnknownTypeCollection<T>(this IEnumerable<T> values, XmlWriter writer)
		{
			foreach (var value in values)
			{
				if (value == null)
					continue;

				writer.WriteStartElement(ItemElementName);
				new SerializableUnknownType<T>(value).WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads the Item elements that SerializeUnknownTypeCollection wrote, from the element
		/// the reader stands on, and moves past that element's end.
		/// </summary>
		public static IReadOnlyList<T> DeserializeUnknownTypeCollection<T>(this XmlReader reader)
		{
			var values = new List<T>();
			reader.MoveToContent();
			var isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (isEmpty)
				return values;

			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				var typeName = reader.GetAttribute(TypeNameAttributeName);
				var type = TypeNameCompatibility.GetType(typeName) is { } named && (named == typeof(T) || KnownTypeBinder.IsKnown(named))
					? named
					: throw new UnknownTypeDoesNotExistException(typeName);
				reader.ReadStartElement();
				values.Add((T)new XmlSerializer(type).Deserialize(reader));
				reader.ReadEndElement();
			}

			reader.ReadEndElement();
			return values;
		}

		// A root renamed keeps the namespace the type's [XmlRoot] gives it (the search metadata root is read as
		// r:SearchMetadata by every search filter).
		private static XmlSerializer GetSerializer(Type type, string? rootElementName) =>
			Serializers.GetOrAdd((type, rootElementName), key => key.Item2 == null
				? new XmlSerializer(key.Item1)
				: new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2)
				{
					Namespace = ((XmlRootAttribute?)Attribute.GetCustomAttribute(key.Item1, typeof(XmlRootAttribute)))?.Namespace
				}));
	}
}
