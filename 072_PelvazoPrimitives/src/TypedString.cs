/*
 * Serves as a base for strongly typed strings, whose wrapped value may be null. Equality, ordering
 * and hashing all follow one StringComparison, which is ordinal unless a subclass overrides
 * ComparisonType and GetValueHashCode together, as CaseInsensitiveTypedString does. Equality also
 * requires the same runtime type. JSON carries the bare string, and the converter rebuilds the
 * concrete subclass through its string constructor by reflection.
 */
using System;
using Newtonsoft.Json;


namespace Pelvazo.Primitives
{
    [JsonConverter(typeof(TypedStringConverter))]
    public abstract class TypedString:IComparable
    {
        private class TypedStringConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var typedString = (TypedString)value;
                writer.WriteValue(typedString.Value);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                            JsonSerializer serializer)
            {
                // A JSON null gives a null Value, and a non-string token makes the cast throw.
                var converted = (string)reader.Value;
                return Activator.CreateInstance(objectType, converted);
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(TypedString).IsAssignableFrom(objectType);
            }
        }

        public readonly string Value;
        protected TypedString(string value)
        {
            Value = value;
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            // Both sides share ComparisonType, because the runtime types already match.
            return string.Equals(((TypedString)obj).Value, Value, ComparisonType);
        }

        public override int GetHashCode()
        {
            // A null Value hashes to 0, so GetValueHashCode overrides can assume a non-null Value.
            if (Value == null) return 0;
            return GetValueHashCode;
        }
        /// <summary>
        /// Overrides must stay consistent with ComparisonType: values that compare equal must hash
        /// alike.
        /// </summary>
        protected virtual int GetValueHashCode => Value.GetHashCode();

        public int CompareTo(object obj)
        {
            if (obj != null && obj.GetType() != GetType()) throw new ArgumentException(string.Format("Object is not a {0}", GetType()));
            return CompareTo(obj as TypedString);
        }

        protected int CompareTo<T>(T obj) where T : TypedString
        {
            // A null argument counts as equal only when this Value is also null. Otherwise this
            // sorts after it.
            if (obj == null)
            {
                if (Value == null) return 0;
                return 1;
            }
            // string.Compare puts a null Value before any string, e.g. null against "a" gives a
            // negative result.
            return string.Compare(Value, obj.Value, ComparisonType);
        }

        /// <summary>
        /// Ordinal compares character codes, so "B" sorts before "a" (66 &lt; 97).
        /// </summary>
        protected virtual StringComparison ComparisonType => StringComparison.Ordinal;
        public static bool operator <=(TypedString left, TypedString right)
        {
            return !(left > right);
        }

        public static bool operator >(TypedString left, TypedString right)
        {
            if (left == null) return false;
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(TypedString left, TypedString right)
        {
            return !(left < right);
        }

        public static bool operator <(TypedString left, TypedString right)
        {
            if (right == null) return false;
            // a < b becomes b.CompareTo(a) > 0, so x < null is always false.
            return right.CompareTo(left) > 0;
        }

        public static bool operator ==(TypedString left, TypedString right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TypedString left, TypedString right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value;
        }

        public static implicit operator string (TypedString typedValue)
        {
            // A null wrapper gives a null string, unlike the numeric wrappers, which give 0.
            return typedValue?.Value;
        }
    }
}
