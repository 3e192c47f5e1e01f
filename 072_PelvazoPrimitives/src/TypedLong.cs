/*
 * Serves as a base for strongly typed 64-bit integers. Subclasses wrap a long and get equality
 * limited to the same runtime type, numeric ordering with null first, all comparison operators and
 * an implicit conversion to long. JSON carries a bare number. On reading, the converter rebuilds
 * the concrete subclass through reflection, passing the value to its long constructor.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;


namespace Pelvazo.Primitives
{
    [JsonConverter(typeof(TypedLongConverter))]
    public abstract class TypedLong : IComparable
    {
        public readonly long Value;

        protected TypedLong(long value)
        {
            Value = value;
        }

        private class TypedLongConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var typedLong = (TypedLong)value;
                writer.WriteValue(typedLong.Value);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                            JsonSerializer serializer)
            {
                // This is an unboxing cast, so only a token the reader delivers as a boxed long is
                // accepted. A string, floating-point or null token throws instead of converting.
                var converted = (long)reader.Value;
                // Each subclass needs a public constructor taking a long, since this Activator
                // overload binds only public constructors.
                return Activator.CreateInstance(objectType, converted);
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(TypedLong).IsAssignableFrom(objectType);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so different subclasses with equal values are
            // unequal.
            if (obj.GetType() != GetType()) return false;
            return ((TypedLong)obj).Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            // A null argument passes the check, and this value sorts after it.
            if (obj != null && obj.GetType() != GetType()) throw new ArgumentException(string.Format("Object is not a {0}", GetType()));
            return CompareTo(obj as TypedLong);
        }

        private int CompareTo<T>(T obj) where T : TypedLong
        {
            if (obj == null) return 1;
            return Value.CompareTo(obj.Value);
        }

        public static bool operator <=(TypedLong left, TypedLong right)
        {
            // <= is not >. For 9 and 4, 9 > 4 is true, so 9 <= 4 is false.
            return !(left > right);
        }

        public static bool operator >(TypedLong left, TypedLong right)
        {
            if (left == null) return false;
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(TypedLong left, TypedLong right)
        {
            return !(left < right);
        }

        public static bool operator <(TypedLong left, TypedLong right)
        {
            if (right == null) return false;
            // Flipped comparison: x < null is false, and null < non-null is true.
            return right.CompareTo(left) > 0;
        }

        public static bool operator ==(TypedLong left, TypedLong right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TypedLong left, TypedLong right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        public static implicit operator long(TypedLong typedValue)
        {
            // Null converts to 0L.
            return typedValue?.Value ?? 0L;
        }
    }
}
