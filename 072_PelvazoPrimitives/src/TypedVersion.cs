/*
 * Serves as a base for strongly typed System.Version values. It provides equality limited to the
 * same runtime type, ordering by Version.CompareTo, comparison operators and a string form. JSON
 * carries the version text, such as "1.2.3". Reading parses that text with Version.Parse and
 * rebuilds the concrete subclass by reflection through its Version constructor.
 */
using System;
using Newtonsoft.Json;
using Pelvazo.Attributes;


namespace Pelvazo.Primitives
{
    [JsonConverter(typeof(TypedVersionConverter))]
    public abstract class TypedVersion : IComparable
    {
        private class TypedVersionConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var typedString = (TypedVersion)value;
                // Version.ToString writes only the components that were set, so "1.2" stays "1.2"
                // after a round trip.
                writer.WriteValue(typedString.Value.ToString());
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                            JsonSerializer serializer)
            {
                // Version.Parse needs two to four numeric components, so a JSON null or "1"
                // throws.
                var converted = Version.Parse((string)reader.Value);
                return Activator.CreateInstance(objectType, converted);
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(TypedVersion).IsAssignableFrom(objectType);
            }
        }

        public readonly Version Value;
        protected TypedVersion([NotNull] Version value)
        {
            Value = value;
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            // The static object.Equals handles a null Value on either side and otherwise uses
            // Version's value equality.
            return Equals(((TypedVersion)obj).Value, Value);
        }

        public override int GetHashCode()
        {
            // A null Value hashes to 0.
            if (Value == null) return 0;
            return GetValueHashCode;
        }
        private int GetValueHashCode => Value.GetHashCode();

        public int CompareTo(object obj)
        {
            if (obj != null && obj.GetType() != GetType()) throw new ArgumentException(string.Format("Object is not a {0}", GetType()));
            return CompareTo(obj as TypedVersion);
        }

        private int CompareTo<T>(T obj) where T : TypedVersion
        {
            // A null argument equals this only when Value is also null. Otherwise this sorts after
            // it.
            if (obj == null)
            {
                if (Value == null) return 0;
                return 1;
            }
            // Compares component by component, and an unset component counts lower than zero, so
            // 1.2 sorts before 1.2.0.
            return Value.CompareTo(obj.Value);
        }
        public static bool operator <=(TypedVersion left, TypedVersion right)
        {
            return !(left > right);
        }

        public static bool operator >(TypedVersion left, TypedVersion right)
        {
            if (left == null) return false;
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(TypedVersion left, TypedVersion right)
        {
            return !(left < right);
        }

        public static bool operator <(TypedVersion left, TypedVersion right)
        {
            if (right == null) return false;
            // a < b becomes b.CompareTo(a) > 0, so a null right side gives false.
            return right.CompareTo(left) > 0;
        }

        public static bool operator ==(TypedVersion left, TypedVersion right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TypedVersion left, TypedVersion right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
