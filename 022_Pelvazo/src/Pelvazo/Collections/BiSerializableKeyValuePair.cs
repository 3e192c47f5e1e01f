/*
 * Holds one dictionary entry for XML, with the key and the value each wrapped in
 * SerializableUnknownType. XmlSerializer uses the parameterless constructor when reading.
 */
namespace Pelvazo.Collections
{
    using System;
    using Pelvazo.Serialization;

    [Serializable]
    public class BiSerializableKeyValuePair<TKey, TValue>
    {
        public SerializableUnknownType<TKey> Key { get; set; }
        public SerializableUnknownType<TValue> Value { get; set; }

        public BiSerializableKeyValuePair() { }

        public BiSerializableKeyValuePair(TKey key, TValue value)
        {
            Key = new SerializableUnknownType<TKey>(key);
            Value = new SerializableUnknownType<TValue>(value);
        }
    }
}
