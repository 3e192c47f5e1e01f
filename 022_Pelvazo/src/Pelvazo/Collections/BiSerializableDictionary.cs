/*
 * A dictionary, built on SimpleLockedDictionary, in which a missing key and a default value mean
 * the same thing, and which XmlSerializer can read and write. WriteXml wraps the entries in a
 * BiSerializableKeyValuePairCollection and serializes that. ReadXml deserializes the same type and
 * replays each pair through the indexer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Serialization;

namespace Pelvazo.Collections {
	[Serializable]
	public class BiSerializableDictionary<TKey, TValue> : SimpleLockedDictionary<TKey, TValue>, IXmlSerializable {
		public BiSerializableDictionary () {}

		public BiSerializableDictionary (
			[NotNull] IEnumerable<KeyValuePair<TKey, TValue>> collection)
				: base (collection) {}

		/// <summary>
		/// Hides the base indexer. Reading a missing key gives default(TValue), and assigning
		/// default(TValue) removes the key, so this indexer never stores a default value.
		/// </summary>
		public new TValue this[TKey key] {
			get {
				TValue value;
				if (!TryGetValue (key, out value))
					return default(TValue);
				return value;
			}
			set {
				if (Equals (value, default(TValue))) {
					Remove (key);
					return;
				}

				base[key] = value;
			}
		}

		/// <summary>
		/// TryAdd reports a duplicate key by returning false, and that is turned into an
		/// ArgumentException naming the key parameter.
		/// </summary>
		public override void Add (TKey key, TValue value) {
			var exists = !TryAdd (key, value);

			if (exists)
				throw new ArgumentException (
					"An element with the same key already exists in the Dictionary.",
					"key");
		}

		public override bool Remove (TKey key) {
			TValue _;
			return TryRemove (key, out _);
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema () {
			return null;
		}

		/// <summary>
		/// An empty element holds no pairs, so the reader is only moved past it. Otherwise the
		/// inner collection is read and the wrapper's end element consumed.
		/// </summary>
		public void ReadXml (XmlReader reader) {
			// Captured before Read, because Read moves the reader off the element.
			var wasEmpty = reader.IsEmptyElement;
			reader.Read ();

			if (wasEmpty)
				return;

			ReadKeyValuePairXml (reader);

			reader.ReadEndElement ();
		}

		void ReadKeyValuePairXml (XmlReader reader) {
			var keyValuePairs = new GenericXmlSerializer<BiSerializableKeyValuePairCollection<TKey, TValue>> ().Deserialize (reader);
			if (keyValuePairs == null || keyValuePairs.KeyValuePairs == null)
				return;

			// Written through this indexer, so pairs with a default value remove their key instead
			// of adding it, and for a repeated key the last value wins.
			foreach (var newKeyValuePair in keyValuePairs.KeyValuePairs)
				this[newKeyValuePair.Key.Value] = newKeyValuePair.Value.Value;
		}

		public void WriteXml (XmlWriter writer) {
			var pairs = new BiSerializableKeyValuePairCollection<TKey, TValue> (this);
			var xmlSerializer = new XmlSerializer (typeof (BiSerializableKeyValuePairCollection<TKey, TValue>));
			xmlSerializer.Serialize (writer, pairs);
		}

		#endregion
	}
}
