// Stand-in for Swashbuckle.Core's SchemaRegistry (not served): describes a CLR type as a Swagger 2.0 schema. Simple
// types map to their type/format, enums to their names, sequences to arrays, and other types are registered once
// under Definitions (public instance properties, camel-cased as the API's JSON is) and answered by reference; each
// registered schema passes through the schema filters given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Swashbuckle.Swagger
{
    public class SchemaRegistry
    {
        private readonly IEnumerable<ISchemaFilter> _schemaFilters;

        public SchemaRegistry(IEnumerable<ISchemaFilter> schemaFilters = null)
        {
            _schemaFilters = schemaFilters ?? Enumerable.Empty<ISchemaFilter>();
        }

        public IDictionary<string, Schema> Definitions { get; } = new Dictionary<string, Schema>();

        public Schema GetOrRegister(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;

            var primitive = Primitive(type);
            if (primitive != null) return primitive;

            // Enums always become their names as strings here, whereas Swashbuckle's own registry
            // gives an enum's integer values unless it is set to describe enums as strings.
            if (type.IsEnum)
                return new Schema { type = "string", @enum = Enum.GetNames(type).ToList() };

            var itemType = type.IsArray ? type.GetElementType() : SequenceItemType(type);
            if (itemType != null)
                return new Schema { type = "array", items = GetOrRegister(itemType) };

            var id = type.Name;
            if (!Definitions.ContainsKey(id))
            {
                var schema = new Schema { type = "object", properties = new Dictionary<string, Schema>() };
                // Registered before its properties, so a type that refers to itself ends in a reference.
                Definitions[id] = schema;
                foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetIndexParameters().Length == 0))
                {
                    schema.properties[CamelCase(property.Name)] = GetOrRegister(property.PropertyType);
                }
                foreach (var filter in _schemaFilters)
                {
                    filter.Apply(schema, this, type);
                }
            }

            return new Schema { @ref = "#/definitions/" + id };
        }

        private static Schema Primitive(Type type)
        {
            if (type == typeof(string) || type == typeof(char)) return new Schema { type = "string" };
            if (type == typeof(bool)) return new Schema { type = "boolean" };
            if (type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort) || type == typeof(int) || type == typeof(uint))
                return new Schema { type = "integer", format = "int32" };
            if (type == typeof(long) || type == typeof(ulong)) return new Schema { type = "integer", format = "int64" };
            if (type == typeof(float)) return new Schema { type = "number", format = "float" };
            if (type == typeof(double) || type == typeof(decimal)) return new Schema { type = "number", format = "double" };
            if (type == typeof(DateTime) || type == typeof(DateTimeOffset)) return new Schema { type = "string", format = "date-time" };
            if (type == typeof(Guid)) return new Schema { type = "string", format = "uuid" };
            if (type == typeof(byte[])) return new Schema { type = "string", format = "byte" };
            if (type == typeof(object)) return new Schema { type = "object" };
            return null;
        }

        private static Type SequenceItemType(Type type)
        {
            // A dictionary does not count as a sequence here, so it is registered like any other
            // class, by its public properties, whereas Swashbuckle describes a dictionary as an
            // object with additionalProperties.
            if (!typeof(IEnumerable).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type)) return null;
            var sequence = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return sequence?.GetGenericArguments()[0] ?? typeof(object);
        }

        private static string CamelCase(string name) => name.Length == 0 ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);
    }
}
