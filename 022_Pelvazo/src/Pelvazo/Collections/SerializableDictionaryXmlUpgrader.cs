/*
 * Converts SerializableDictionary XML into BiSerializableDictionary XML by deserializing the old
 * form, copying each pair and serializing the new dictionary with an empty namespace set and an
 * optional element name.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Pelvazo.Serialization;

namespace Pelvazo.Collections {
	public static class SerializableDictionaryXmlUpgrader {
		public static XElement UpgradeToBiSerializableDictionary<TOldKey, TNewKey, TValue> (XElement oldDictionaryXml, string nameOverride = null)
			where TOldKey : TNewKey {
			var oldDictionary = oldDictionaryXml.Deserialize<SerializableDictionary<TOldKey, TValue>> ();

			var newDictionary = new BiSerializableDictionary<TNewKey, TValue> ();
			foreach (KeyValuePair<TOldKey, TValue> kv in oldDictionary)
				newDictionary[kv.Key] = kv.Value;

			return newDictionary.Serialize (new System.Xml.Serialization.XmlSerializerNamespaces (), nameOverride);
		}
	}
}
