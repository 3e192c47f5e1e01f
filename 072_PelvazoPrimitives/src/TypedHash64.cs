/*
 * Serves as a base for strongly typed wrappers around Hash64. Equality holds only between
 * instances of the same runtime type, and ordering follows the underlying ulong. The nested
 * converter reads the hash back and rebuilds the concrete subclass through reflection, passing the
 * parsed Hash64 to its constructor.
 */
using System;
using Newtonsoft.Json;

namespace Pelvazo.Primitives
{
    /// <summary>
    /// Serialized in JSON through Hash64, which the writer is given as its string form.
    /// </summary>
    [JsonConverter(typeof(TypedHash64Converter))]
    public abstract class TypedHash64 : IComparable
    {
        public readonly Hash64 Value;

        protected TypedHash64(Hash64 value)
        {
            Value = value;
        }

        private class TypedHash64Converter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var typedHash = value as TypedHash64;
                if (typedHash != null)
                {
                    writer.WriteValue(typedHash.Value.ToString());
                    return;
                }

                // A null value, or anything that is not a TypedHash64, is written as JSON null,
                // and ReadJson turns that back into a zero hash.
                writer.WriteNull();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                            JsonSerializer serializer)
            {
                // A non-string token, JSON null included, yields default(Hash64), which equals
                // Hash64.Identity. Malformed text makes Hash64.Parse throw.
                var converted = reader.Value is string r ? Hash64.Parse(r) : default;
                // This Activator overload binds only public constructors, so each subclass needs a
                // public constructor taking a Hash64.
                return Activator.CreateInstance(objectType, converted);
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(TypedHash64).IsAssignableFrom(objectType);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so different subclasses holding the same hash
            // are unequal.
            if (obj.GetType() != GetType()) return false;
            return ((TypedHash64)obj).Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(TypedHash64 left, TypedHash64 right)
        {
            return Equals(left, right);
        }

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            if (!(obj.GetType() == GetType()))
            {
                throw new ArgumentException("Object must be of type " + GetType().FullName);
            }

            var typeObject = (TypedHash64)obj;
            // Orders by the ulong, e.g. hash 5 before hash 10, even though the JSON strings would
            // sort "10" before "5".
            return Value.CompareTo(typeObject.Value);
        }

        public static bool operator !=(TypedHash64 left, TypedHash64 right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
