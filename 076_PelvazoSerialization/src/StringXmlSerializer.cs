/*
 * Adds string-based overloads to XmlSerializer. Serialize writes into a StringWriter and returns
 * its text, Deserialize reads from a StringReader, and the constructors only pass their arguments
 * on to the base class.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// An XmlSerializer that also writes to and reads from strings.
	/// </summary>
	public class StringXmlSerializer : XmlSerializer
	{
		public StringXmlSerializer(Type type) : base(type) { }

		public StringXmlSerializer(Type type, string defaultNamespace) : base(type, defaultNamespace) { }

		public StringXmlSerializer(Type type, Type[] extraTypes) : base(type, extraTypes) { }

		public StringXmlSerializer(Type type, XmlAttributeOverrides overrides) : base(type, overrides) { }

		public StringXmlSerializer(Type type, XmlRootAttribute root) : base(type, root) { }

		public StringXmlSerializer(Type type, XmlAttributeOverrides overrides, Type[] extraTypes, XmlRootAttribute root, string defaultNamespace)
			: base(type, overrides, extraTypes, root, defaultNamespace) { }

		public string Serialize(object inputObject)
		{
			// A StringWriter reports UTF-16, so the XML declaration names utf-16 whatever encoding
			// the string is later saved in.
			using var writer = new StringWriter();
			Serialize(writer, inputObject);
			return writer.ToString();
		}

		public object Deserialize(string xml)
		{
			using var reader = new StringReader(xml);
			// Returns object; the caller casts it to the type given to the constructor.
			return Deserialize(reader);
		}
	}
}
