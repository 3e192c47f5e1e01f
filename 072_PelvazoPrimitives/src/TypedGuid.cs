using System;
using Newtonsoft.Json;

namespace Pelvazo.Primitives
{
    /// <summary>
    /// Base of the Guid-based ids, so ids of different kinds are not mixed up. Serialized in JSON
    /// as a bare Guid string.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(TypedGuidConverter))]
    public abstract class TypedGuid : IComparable
    {
        private class TypedGuidConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var typedGuid = (TypedGuid)value;
                writer.WriteValue(typedGuid.Value);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                            JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;

                var converted = reader.Value is Guid guid ? guid : Guid.Parse((string)reader.Value);
                // The subclass needs a public constructor taking one Guid.
                return Activator.CreateInstance(objectType, converted);
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(TypedGuid).IsAssignableFrom(objectType);
            }
        }

        /// <summary>
        /// For XmlSerializer, which fills Value after construction.
        /// </summary>
        protected TypedGuid()
        {
        }

        protected TypedGuid(Guid value)
        {
            Value = value;
        }

        /// <summary>
        /// Settable only so XmlSerializer can read ids back; code treats ids as immutable.
        /// </summary>
        public Guid Value { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Equal guids in different subclasses stay unequal.
            if (obj.GetType() != GetType()) return false;
            return ((TypedGuid)obj).Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            // Mixing subclasses throws; null sorts first.
            if (obj == null) return 1;
            if (obj.GetType() != GetType()) throw new ArgumentException(string.Format("Object is not a {0}", GetType()));
            return Value.CompareTo(((TypedGuid)obj).Value);
        }

        public static bool operator ==(TypedGuid left, TypedGuid right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TypedGuid left, TypedGuid right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static implicit operator Guid(TypedGuid typedValue)
        {
            // A null id converts to Guid.Empty.
            return typedValue?.Value ?? Guid.Empty;
        }
    }
}
