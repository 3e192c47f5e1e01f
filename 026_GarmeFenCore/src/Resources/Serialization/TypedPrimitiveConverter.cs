using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources.Serialization
{
    /// <summary>
    /// System.Text.Json counterpart of the typed primitives' own Json.NET converters: a TypedString,
    /// TypedGuid, TypedInt, ... is written as its bare Value and read back through the subclass's
    /// one-argument constructor.
    /// </summary>
    public class TypedPrimitiveConverter : JsonConverterFactory
    {
        private static readonly Type[] PrimitiveBases =
        {
            typeof(TypedString), typeof(TypedGuid), typeof(TypedInt), typeof(TypedLong),
            typeof(TypedBool), typeof(TypedVersion), typeof(TypedHash64)
        };

        public override bool CanConvert(Type typeToConvert) => PrimitiveBases.Any(b => b.IsAssignableFrom(typeToConvert));

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        {
            var primitiveBase = PrimitiveBases.First(b => b.IsAssignableFrom(typeToConvert));
            return (JsonConverter)Activator.CreateInstance(typeof(Converter<>).MakeGenericType(typeToConvert), primitiveBase);
        }

        private class Converter<T> : JsonConverter<T>
        {
            private readonly MemberInfo _value;
            private readonly Type _valueType;

            public Converter(Type primitiveBase)
            {
                _value = primitiveBase.GetMember("Value", BindingFlags.Public | BindingFlags.Instance).First();
                _valueType = _value is FieldInfo field ? field.FieldType : ((PropertyInfo)_value).PropertyType;
            }

            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                var value = JsonSerializer.Deserialize(ref reader, _valueType, options);
                return (T)Activator.CreateInstance(typeToConvert, value);
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                var primitive = _value is FieldInfo field ? field.GetValue(value) : ((PropertyInfo)_value).GetValue(value);
                JsonSerializer.Serialize(writer, primitive, _valueType, options);
            }
        }
    }
}
