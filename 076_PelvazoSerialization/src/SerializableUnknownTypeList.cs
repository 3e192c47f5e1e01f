using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// A list whose items' concrete types are only known at run time: each item is written as an
	/// Item element naming its type (see XmlSerializationExtensions.SerializeUnknownTypeCollection).
	/// </summary>
	[Serializable]
	public class SerializableUnknownTypeList<T> : List<T>, IXmlSerializable
	{
		public SerializableUnknownTypeList()
		{
		}

		public SerializableUnknownTypeList(IEnumerable<T> items)
			: base(items ?? new List<T>())
		{
		}

		public XmlSchema? GetSchema() => null;

		public void ReadXml(XmlReader reader)
		{
			Clear();
			AddRange(reader.DeserializeUnknownTypeCollection<T>());
		}

		public void WriteXml(XmlWriter writer) => this.SerializeUnknownTypeCollection(writer);
	}

	/// <summary>
	/// A keyed collection whose items' concrete types are only known at run time; written like
	/// SerializableUnknownTypeList.
	/// </summary>
	[Serializable]
	public abstract class SerializableUnknownTypeKeyedCollection<TKey, TItem> : KeyedCollection<TKey, TItem>, IXmlSerializable
	{
		public XmlSchema? GetSchema() => null;

		public void ReadXml(XmlReader reader)
		{
			Clear();
			foreach (var item in reader.DeserializeUnknownTypeCollection<TItem>())
				Add(item);
		}

		public void WriteXml(XmlWriter writer) => this.SerializeUnknownTypeCollection(writer);
	}
}
