/*
 * Array wrapper for dictionary entries, typed as "Items" for XML, with each entry written as a
 * repeated "Item" element because of XmlElement on the field.
 */
namespace Pelvazo.Collections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    

    [Serializable]
    [XmlType("Items")]
    public class BiSerializableKeyValuePairCollection<TKey, TValue>
    {
        public BiSerializableKeyValuePairCollection() { }

        public BiSerializableKeyValuePairCollection(IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
        {
            // ToArray copies the entries at construction, so later changes to the source do not
            // reach this collection.
            KeyValuePairs = 
                keyValuePairs
                .Select(kv => new BiSerializableKeyValuePair<TKey, TValue>(kv.Key, kv.Value))
                .ToArray();
        }

        [XmlElement("Item")]
        public BiSerializableKeyValuePair<TKey, TValue>[] KeyValuePairs;
    }
}
