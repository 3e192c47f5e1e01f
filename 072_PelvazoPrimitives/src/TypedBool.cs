/*
 * Serves as a base for strongly typed booleans. A subclass wraps a bool and gets equality limited
 * to its own runtime type, ordering with false before true, comparison operators and an implicit
 * conversion back to bool. For JSON, the nested converter writes the bare bool. On reading, it
 * rebuilds the concrete subclass by passing the bool to its constructor through reflection. XML
 * goes through IXmlSerializable as element text, which needs the protected parameterless
 * constructor.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;


namespace Pelvazo.Primitives
{
    [JsonConverter(typeof(TypedBoolConverter))]
    public abstract class TypedBool : IComparable, IXmlSerializable
    {
        private class TypedBoolConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var typedBool = (TypedBool)value;
                writer.WriteValue(typedBool.Value);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                            JsonSerializer serializer)
            {
                // Convert.ToBoolean accepts a JSON boolean or a string such as "true"; a null
                // token gives false.
                var converted = Convert.ToBoolean(reader.Value, CultureInfo.InvariantCulture);
                // This Activator overload binds only public constructors, so each concrete
                // subclass needs a public constructor that takes a bool.
                return Activator.CreateInstance(objectType, converted);
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(TypedBool).IsAssignableFrom(objectType);
            }
        }

        /// <summary>
        /// The private setter lets ReadXml fill the value after the parameterless constructor has
        /// run.
        /// </summary>
        public bool Value { get; private set; }


        protected TypedBool(bool value)
        {
            Value = value;
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so two different subclasses holding the same
            // bool are never equal.
            if (obj.GetType() != GetType()) return false;
            return ((TypedBool)obj).Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            // The type check runs before the cast, so a null argument gets through and this value
            // sorts after it.
            if (obj != null && obj.GetType() != GetType()) throw new ArgumentException(string.Format("Object is not a {0}", GetType()));
            return CompareTo(obj as TypedBool);
        }


        private int CompareTo<T>(T obj) where T : TypedBool
        {
            // Null sorts first. Otherwise bool.CompareTo puts false before true.
            if (obj == null) return 1;
            return Value.CompareTo(obj.Value);
        }

        public static bool operator <=(TypedBool left, TypedBool right)
        {
            // <= is defined as not >, so null <= x is true for any x.
            return !(left > right);
        }

        public static bool operator >(TypedBool left, TypedBool right)
        {
            if (left == null) return false;
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(TypedBool left, TypedBool right)
        {
            return !(left < right);
        }

        public static bool operator <(TypedBool left, TypedBool right)
        {
            if (right == null) return false;
            // a < b is evaluated as b.CompareTo(a) > 0. So x < null is false, and null < non-null
            // is true.
            return right.CompareTo(left) > 0;
        }

        public static bool operator ==(TypedBool left, TypedBool right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TypedBool left, TypedBool right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        public static implicit operator bool(TypedBool typedValue)
        {
            // A null reference converts to false.
            return typedValue?.Value ?? false;
        }

        // needed for serialization
        [ForXmlSerializationOnly]
        protected TypedBool()
        {

        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // ReadElementString consumes the whole element. bool.Parse accepts "True" or "false"
            // in any case and throws on other text.
            Value = bool.Parse(reader.ReadElementString());
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes "True" or "False", which ReadXml reads back through bool.Parse.
            writer.WriteString(Value.ToString());
        }
    }
}
