/*
 * Any type implementing the non-generic IDictionary, which includes Dictionary<TKey,TValue>, gets
 * an array contract. Such dictionaries are written as JSON arrays of entries instead of
 * string-keyed objects.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Pelvazo.JsonSerialization
{
    public class PersistedJsonContractResolver : DefaultContractResolver
    {
        public override JsonContract ResolveContract(Type type) =>
            typeof(IDictionary).IsAssignableFrom(type) ? CreateArrayContract(type) : base.ResolveContract(type);
    }
}
