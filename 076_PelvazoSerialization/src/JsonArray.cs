/*
 * Holds a JSON array as a list of loosely typed items. Values converts each item lazily through
 * JsonObject.ConvertTo, so conversion errors surface during enumeration. DeepClone copies nested
 * objects and arrays.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Serialization
{
    public class JsonArray : List<object>
    {
        public JsonArray()
        {
        }

        public JsonArray(IEnumerable<object> collection)
            : base(collection)
        {
        }

        public IEnumerable<T> Values<T>() => this.Select(v => JsonObject.ConvertTo<T>(v));

        public JsonArray DeepClone() => new JsonArray(this.Select(v => JsonObject.DeepCloneObject(v)));
    }
}
