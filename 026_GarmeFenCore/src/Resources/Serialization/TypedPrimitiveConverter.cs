using System;
using System.ComponentModel;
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

        public override bool CanConvert(Type typeToConvert) => PrimitiveBases.Any(b => b.IsAssignableFrom(typeToConvert)) || ListElementType(typeToConvert) != null;

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        {
            if (ListElementType(typeToConvert) is { } elementType)
                return (JsonConverter)Activator.CreateInstance(typeof(ListConverter<,>).MakeGenericType(typeToConvert, elementType));
            var primitiveBase = PrimitiveBases.First(b => b.IsAssignableFrom(typeToConvert));
            return (JsonConverter)Activator.CreateInstance(typeof(Converter<>).MakeGenericType(typeToConvert), primitiveBase);
        }

        /// <summary>
        /// A concrete TypedList (e.g. a stored member tuple): the element type, when the list is built
        /// from its elements by a public one-argument constructor.
        /// </summary>
        private static Type ListElementType(Type type)
        {
            if (type.IsAbstract)
                return null;
            for (var t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(TypedList<>))
                {
                    var elementType = t.GetGenericArguments()[0];
                    return type.GetConstructor(new[] { typeof(System.Collections.Generic.IEnumerable<>).MakeGenericType(elementType) }) != null ? elementType : null;
                }
            }
            return null;
        }

        /// <summary>
        /// A TypedList is written as a JSON array of its elements and read back through its
        /// constructor.
        /// </summary>
        private class ListConverter<TList, TElement> : JsonConverter<TList> where TList : TypedList<TElement>
        {
            public override TList Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                (TList)Activator.CreateInstance(typeToConvert, JsonSerializer.Deserialize<TElement[]>(ref reader, options));

            public override void Write(Utf8JsonWriter writer, TList value, JsonSerializerOptions options) =>
                JsonSerializer.Serialize(writer, value.ToArray(), options);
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

            // As a dictionary key (the stored cell set records key by unique name): the value's
            // invariant text, read back through the value type's converter.
            public override T ReadAsPropertyName(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                var value = TypeDescriptor.GetConverter(_valueType).ConvertFromInvariantString(reader.GetString());
                return (T)Activator.CreateInstance(typeToConvert, value);
            }

            public override void WriteAsPropertyName(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                var primitive = _value is FieldInfo field ? field.GetValue(value) : ((PropertyInfo)_value).GetValue(value);
                writer.WritePropertyName(TypeDescriptor.GetConverter(_valueType).ConvertToInvariantString(primitive));
            }
        }
    }
}
