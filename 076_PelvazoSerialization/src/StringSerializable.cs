using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// Serializes a value to XML as its string form; the value is read back through T's
	/// constructor taking a string.
	/// </summary>
	[Serializable]
	public class StringSerializable<T> : IXmlSerializable where T : class
	{
		public StringSerializable()
		{
		}

		public StringSerializable(T value)
		{
			Value = value;
		}

		public T? Value { get; set; }

		public XmlSchema GetSchema() => null;

		public void ReadXml(XmlReader reader)
		{
			var text = reader.ReadElementContentAsString();
			Value = string.IsNullOrEmpty(text) ? null : (T)Activator.CreateInstance(typeof(T), text);
		}

		public void WriteXml(XmlWriter writer)
		{
			if (Value != null)
				writer.WriteString(Value.ToString());
		}

		public static implicit operator StringSerializable<T>(T value) => new StringSerializable<T>(value);

		public static implicit operator T?(StringSerializable<T>? serializable) => serializable?.Value;
	}
}
