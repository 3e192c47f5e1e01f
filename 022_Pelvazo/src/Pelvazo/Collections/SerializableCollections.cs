using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Pelvazo.Collections {

	/// <summary>
	/// A Serializable Dictionary class.
	/// </summary>
	/// <typeparam name="TKey">The Key type - usually a string.</typeparam>
	/// <typeparam name="TValue">The value.  This is the type that is serialized.</typeparam>
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : SimpleLockedDictionary<TKey, TValue>, IXmlSerializable {

		public SerializableDictionary() : base() { }
		public SerializableDictionary(IEnumerable<KeyValuePair<TKey, TValue>> dictionary) : base(dictionary) { }

		public XmlSchema GetSchema() { return null; }

		#region Dictionary As-Like Things

		//	Look, I get it.  It's a best practice to support TryGetValue and TryAdd.  I get it.
		//	But we've had these operations forever and placing them in terms of the indexer, Add, and Remove lets us
		//	be opinionated about constraints and ease maintenance.
		//		- Abstraction calls for a single point where setting/getting happens in terms of underlying storage.
		//		- A `Pelvazo.Collections.SerializableDictionary` is expected to *not* hold default values; that's wasted space.

		/// <summary>
		/// A wrapper around `.TryGetValue`, but returns the default value of T if not found.  This is analogous to a dictionary, except that in a
		/// dictionary a missing key throws a KeyNotFound exception.  But most applications of a SerializableDictionary definitely mean to treat a
		/// missing entry as if it wasn't a KeyValuePair in the Dictionary at all.
		/// </summary>
		public override TValue this[TKey key] {
			get {
				// A missing key reads as default(TValue) instead of throwing, which matches how
				// the setter drops defaults.
				if (!TryGetValue(key, out var result))
					return default(TValue);
				else
					return result;
			}
			set {
				// Assigning the default value removes the key, so an entry set through the indexer
				// never holds default(TValue).
				if (Object.Equals(value, default(TValue)))
					Remove(key);
				else
					base[key] = value;
			}
		}

		public override void Add(TKey key, TValue value) {
			// Add keeps the usual dictionary rule and throws on a duplicate key, unlike the
			// indexer.
			if (!TryAdd(key, value))
				throw new ArgumentException("An element with the same key already exists in the Dictionary.", "key");
		}

		public override bool Remove(TKey key) {
			// Returns false when the key was absent; nothing throws.
			return TryRemove(key, out var _);
		}

		/// <summary>
		/// Removes each key yielded by the supplied enumerable from this dictionary.
		/// </summary>
		/// <param name="keys">A sequence of keys to remove from this dictionary</param>
		public void RemoveRange(IEnumerable<TKey> keys) {
			// Keys that are absent are ignored.
			keys.ForEach((key) => TryRemove(key, out var _));
		}

		#endregion
		#region XML SERIALIZATION

		/// <summary>
		/// Read the contents out of an XML document into the actual dictionary...
		/// </summary>
		/// <param name="reader"></param>
		public void ReadXml(XmlReader reader) {
			var keySerializer = new XmlSerializer(typeof(TKey));
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();
			// Read on an empty element steps past it, so return here; reading on would consume the
			// parent's closing tag as if it were this dictionary's.
			if (wasEmpty) { return; }         // I should read the docs more closely. Apparently this is needed because if we don't inspect for emptyness first we'll pick up the parent node's closing tag in the descent.  LEARN BY DOING, FOLKS.
			var defaultValueType = typeof(TValue);
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				reader.ReadStartElement("Item", "");        // Item
				reader.ReadStartElement("Key", "");        // Key
				TKey key = (TKey)keySerializer.Deserialize(reader);    // consume whole element.    
				reader.ReadEndElement();

				// Since the type may have been taken by downcast as an `object`, we may need to account metadata for how to 
				// deserialize the actual values.  I've squeezed the type name in here as an `Attribute`, so that descendants into an `XmlSerializer` can take their own without
				// confusing the XML reading stream.
				var typeName = reader.GetAttribute("TypeName");
				var runtimeValueType = defaultValueType;
				// An unknown or missing type name falls back to TValue rather than failing the
				// load.
				if (!string.IsNullOrEmpty(typeName))
					runtimeValueType = TypeNameCompatibility.GetType(typeName) ?? runtimeValueType;

				// A value whose declared type cannot be assigned to TValue, or is neither TValue nor a type the suite's
				// files hold, is never kept, so its element is passed over unread.
				if (!defaultValueType.IsAssignableFrom(runtimeValueType) || (runtimeValueType != defaultValueType && !KnownTypeBinder.IsKnown(runtimeValueType))) {
					// Skip consumes the whole Value element, so the Item end tag below still lines
					// up.
					reader.Skip();                         // Value
				} else {
					reader.ReadStartElement("Value", "");      // Value
					var valueSerializer = new XmlSerializer(runtimeValueType);
					var returnValue = valueSerializer.Deserialize(reader);
					reader.ReadEndElement();

					// I guess this might throw, if the actual value in the XML text was *not* able to be assigned to the supplied value.. but... so be it?.
					this[key] = (TValue)returnValue;
				}

				reader.ReadEndElement();        // done with item
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// This method writes a simplistic read/write XML language for serializing a SerializableDictionary.
		/// The major thing this supports is a "Type" tag that can be specified for the actual REAL type stored in the Dictionary.  It goes further
		/// to cull the assembly and version metadata out, using the assumption that the calling text will natively support the underlying type.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer) {
			var keySerializer = new XmlSerializer(typeof(TKey));
			IEnumerable<TKey> keys;
			// Keys that are IComparable are sorted, so the same contents always write in the same
			// order. Other keys keep the enumeration order.
			if (typeof(TKey).GetInterfaces().Contains(typeof(System.IComparable)))
				keys = (keys = Keys).OrderBy(v => v);                          // Ascending by default
			else
				keys = (keys = Keys);
			
			// Write plain strings inside Item/Value tags
			foreach (TKey c in keys) {
				TValue value = this[c];

				// Null values are not written, so on reload those keys read back as missing, which
				// the indexer reports as default anyway.
				if (value == null)
					continue;

				writer.WriteStartElement("Item", "");
				writer.WriteStartElement("Key", "");
				keySerializer.Serialize(writer, c);
				writer.WriteEndElement();

				writer.WriteStartElement("Value", "");
				var runtimeType = value.GetType();
				// The runtime type is recorded so ReadXml can rebuild a subclass or a value held
				// as object.
				writer.WriteAttributeString("TypeName", runtimeType.SerializationSafeTypeName());
				var valueSerializer = new XmlSerializer(runtimeType);
				var rootAttribute = runtimeType.GetCustomAttributes(typeof(XmlRootAttribute), true).FirstOrDefault() as XmlRootAttribute;
				var namespaces = new XmlSerializerNamespaces();
				// Mapping the empty prefix stops XmlSerializer from emitting its default xsi/xsd
				// namespace declarations on every value.
				if (rootAttribute != null && rootAttribute.Namespace != null)
					namespaces.Add("", rootAttribute.Namespace);
				else
					namespaces.Add("", "");
				valueSerializer.Serialize(writer, value, namespaces);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		#endregion

	}

	[Serializable]
	public class SerializableHashSet<T> : HashSet<T>, IXmlSerializable {

		public SerializableHashSet() : base() { }
		public SerializableHashSet(IEnumerable<T> items) : base(items) { }
		/// <summary>
		/// This constructor is needed so binary deserialization of the HashSet base still works
		/// alongside the [Serializable] marker.
		/// </summary>
		protected SerializableHashSet(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }

		public XmlSchema GetSchema() { return null; }

		/// <summary>
		/// Read the contents out of an XML document into the actual hashset...
		/// </summary>
		/// <param name="reader"></param>
		public void ReadXml(XmlReader reader) {
			// The element format and type handling are left to DeserializeUnknownTypeCollection.
			// Add ignores duplicates, as HashSet does.
			foreach (T item in reader.DeserializeUnknownTypeCollection<T>()) { Add(item); }
		}

		/// <summary>
		/// This method writes a simplistic read/write XML language for serializing a SerializableHashSet.
		/// The major thing this supports is a "Type" tag that can be specified for the actual REAL type stored in the collection.  It goes further
		/// to cull the assembly and version metadata out, using the assumption that the calling text will natively support the underlying type.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer) {
			this.SerializeUnknownTypeCollection(writer);
		}
	}

	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{Key,nq} - {Value,nq}")]
	public class SerializableKeyValuePair<TKey, TValue> {
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor.
		/// </summary>
		public SerializableKeyValuePair() { }

		/// <summary>
		/// Convenience constructor to create a SerializableKeyValuePair with a particular Key and Value.
		/// </summary>
		/// <param name="key">The new item's key.  Note that a null key is *not* always appropriate.</param>
		/// <param name="value">The default value.  Null is often appropriate, but not guaranteed.</param>
		[SuppressParameterCheck("key", "It *probably* shouldn't be allowed to be null, but I'm adding this after the event and don't know how we're using it. My bad.")]
		[SuppressParameterCheck("value", "It's allowed to be null.")]
		public SerializableKeyValuePair(TKey key, TValue value) {
			Key = key;
			Value = value;
		}

		public TKey Key { get; set; }
		public TValue Value { get; set; }
	}

	[Serializable]
	[XmlRoot("dictionary")]
	public class SerializableSortedDictionary<TKey, TValue> : SortedDictionary<TKey, TValue>, IXmlSerializable {
		public SerializableSortedDictionary() : base() { }

		public XmlSchema GetSchema() { return null; }

		/// <summary>
		/// Read the contents out of an XML document into the actual dictionary...
		/// </summary>
		/// <param name="reader"></param>
		public void ReadXml(XmlReader reader) {
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
			var keyConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(TKey));
			var valueConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(TValue));

			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();

			if (wasEmpty)
				return;

			// Two item shapes are accepted. Item holds XmlSerializer output, while Entry holds
			// plain text parsed with the TypeDescriptor converters.
			while (reader.IsStartElement()) {
				if (!"Item".Equals(reader.Name) && !"Entry".Equals(reader.Name))
					throw new XmlException("Expected Item/Entry Element");

				var isEntry = "Entry".Equals(reader.Name);
				reader.ReadStartElement();
				reader.ReadStartElement("Key");

				TKey key = default(TKey);
				if (isEntry) {
					// After ReadStartElement("Key") the reader sits on the text node, so Value
					// holds the key text and Read moves past it.
					key = (TKey)keyConverter.ConvertFrom(reader.Value);
					reader.Read();
				} else
					key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();

				reader.ReadStartElement("Value");
				TValue value = default(TValue);
				if (isEntry) {
					value = (TValue)valueConverter.ConvertFrom(reader.Value);
					reader.Read();
				} else
					value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();

				// Add throws on a duplicate key, so a repeated key fails the whole load.
				Add(key, value);
				reader.ReadEndElement();
				reader.MoveToContent();
			}
			// This consumes the dictionary's own end tag, which leaves the reader after it.
			reader.ReadEndElement();
		}

		/// <summary>
		/// Consumes an orthodox XML serializer and serializes the sorted dictionary out as a dictionary-like structure.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer) {
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

			foreach (var key in Keys) {
				// Only the Item form is written, so Entry input is never reproduced on save. The
				// keys come out in SortedDictionary order.
				writer.WriteStartElement("Item");

				writer.WriteStartElement("Key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();

				writer.WriteStartElement("Value");
				var _ = this[key];
				valueSerializer.Serialize(writer, _);
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}
	}
}
