/*
 * Turns a value into text by Base64-encoding the bytes from the compressed-JSON extension (at
 * fastest compression), and back again; Clone round-trips a value through both.
 */
using System;
using System.IO.Compression;
using Pelvazo.JsonSerialization;

namespace GarmeFen.Core.Resources
{
    public class JsonDataSerializer<T> : IJsonDataSerializer<T> {
        public string Serialize(T data) => Convert.ToBase64String(data.PelvazoToPersistedCompressedJson(CompressionLevel.Fastest));

        public T Deserialize(string serializedValue) => Convert.FromBase64String(serializedValue).PelvazoFromPersistedCompressedJson<T>();

        public T Clone(T data) => Deserialize(Serialize(data));
    }
}
