/*
 * Serves as a base for strongly typed integers. Subclasses wrap an int and get equality limited to
 * the same runtime type, numeric ordering with null first, all comparison operators and an
 * implicit conversion to int. JSON carries a bare number. On reading, the converter rebuilds the
 * concrete subclass through reflection, passing the value to its int constructor.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;


namespace Pelvazo.Primitives
{
    [JsonConverter(typeof(TypedIntConverter))]
    public abstract class TypedInt:IComparable
    {
        private class TypedIntConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var typedInt = (TypedInt)value;
                writer.WriteValue(typedInt.Value);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                            JsonSerializer serializer)
            {
                // JSON integers arrive as long, and Convert.ToInt32 narrows them. A null token
                // gives 0, and a number outside the int range throws OverflowException.
                var converted = Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture);
                // The subclass needs a public constructor taking an int, since this Activator
                // overload binds only public ones.
                return Activator.CreateInstance(objectType, converted);
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(TypedInt).IsAssignableFrom(objectType);
            }
        }

        public readonly int Value;
        protected TypedInt(int value)
        {
            Value = value;
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so two subclasses holding 7 are not equal.
            if (obj.GetType() != GetType()) return false;
            return ((TypedInt)obj).Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
        public int CompareTo(object obj)
        {
            // A null argument passes the type check, and this value then sorts after it.
            if (obj != null && obj.GetType() != GetType()) throw new ArgumentException(string.Format("Object is not a {0}", GetType()));
            return CompareTo(obj as TypedInt);
        }


        private int CompareTo<T>(T obj) where T : TypedInt
        {
            if (obj == null) return 1;
            return Value.CompareTo(obj.Value);
        }

        public static bool operator <=(TypedInt left, TypedInt right)
        {
            // <= means not >. For 3 and 5, 3 > 5 is false, so 3 <= 5 is true, and null <= anything
            // is true.
            return !(left > right);
        }

        public static bool operator >(TypedInt left, TypedInt right)
        {
            if (left == null) return false;
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(TypedInt left, TypedInt right)
        {
            return !(left < right);
        }

        public static bool operator <(TypedInt left, TypedInt right)
        {
            if (right == null) return false;
            // a < b is evaluated as b.CompareTo(a) > 0, so a null right side gives false.
            return right.CompareTo(left) > 0;
        }

        public static bool operator ==(TypedInt left, TypedInt right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TypedInt left, TypedInt right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        public static implicit operator int(TypedInt typedValue)
        {
            // Null converts to 0, so a missing wrapper and a wrapper of zero read the same.
            return typedValue?.Value ?? 0;
        }
    }
}
