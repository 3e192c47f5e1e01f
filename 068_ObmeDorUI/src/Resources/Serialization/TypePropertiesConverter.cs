/*
 * Turns a domain object into a list of named property values tagged with its assembly-qualified
 * type name, and rebuilds an object of that type from such a list. Both directions walk the
 * hierarchy from the runtime type up to, but not including, object, and handle only properties
 * marked with SerializableTypePropertiesPropertyAttribute. A value goes through the attribute's
 * converter factory when one is named, otherwise through built-in handling of enums, Guids, the
 * listed simple types and a JSON round trip. Reading applies the mirror-image rules.
 */
namespace ObmeDor.UI.Resources.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    using Pelvazo.Exceptions;
    using Pelvazo.JsonSerialization;
    using ObmeDor.DataSource.Metadata.Serialization;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.SerializationModel;
    using Pelvazo.Serialization;

    public class TypePropertiesConverter<TDomainModel> : ReferenceTypeConverter<TDomainModel, STypeProperties>, ITypePropertiesConverter<TDomainModel>
        where TDomainModel : class
    {
        /// <summary>
        /// DeclaredOnly restricts each lookup to one hierarchy level, and NonPublic reaches private
        /// base-class properties that a lookup on the derived type would not return.
        /// </summary>
        private const BindingFlags PropertySearchBindingFlags = BindingFlags.Public
                                                                | BindingFlags.NonPublic
                                                                | BindingFlags.Instance
                                                                | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Values of these exact types are stored through Convert.ChangeType; any other non-enum,
        /// non-Guid type, including bool or decimal, goes through the JSON round trip instead.
        /// </summary>
        private static readonly HashSet<Type> SimpleTypes
            = new HashSet<Type>
                  {
                      typeof(char),
                      typeof(string),
                      typeof(short),
                      typeof(int),
                      typeof(long),
                      typeof(DateTime),
                  };

        protected override STypeProperties ToSerializationModelWhenNotNull(TDomainModel domainModel)
        {
            var domainModelType = domainModel.GetType();
            var typeProperties = new STypeProperties
                                     {
                                         AssemblyQualifiedName = domainModelType.GetAssemblyQualifiedNameWithoutVersionInformation(),
                                     };

            var propertyValuesByName = new Dictionary<string, object>();

            // Starts at the runtime type, not TDomainModel, so properties of derived classes are
            // included; the walk stops before object.
            for (var currentType = domainModelType;
                 currentType != typeof(object);
                 currentType = currentType.BaseType)
            {
                AddProperties(domainModel, currentType, propertyValuesByName);
            }

            // Dictionary order is not guaranteed, so readers of the list must match entries by Key
            // rather than by position.
            typeProperties.Properties = propertyValuesByName
                .Select(kv => new STypeProperty { Key = kv.Key, Value = kv.Value })
                .ToList();

            return typeProperties;
        }

        protected override TDomainModel ToDomainModelWhenNotNull(STypeProperties serializationModel)
        {
            Type domainModelType;
            TDomainModel domainModel;
            try
            {
                // Passing true makes an unresolvable name throw here. CreateInstance needs a
                // parameterless constructor, and a failed cast to TDomainModel is caught by the
                // same handler.
                domainModelType = Type.GetType(serializationModel.AssemblyQualifiedName, true);
                domainModel = (TDomainModel)Activator.CreateInstance(domainModelType);
            }
            catch (Exception ex)
            {
                // Exceptions that AlwaysThrow flags keep their original type; every other failure
                // is wrapped with the type name as context.
                if (ex.AlwaysThrow())
                {
                    throw;
                }

                throw new TypeInitializationException(serializationModel.AssemblyQualifiedName, ex);
            }

            // ToDictionary throws if the list holds the same key twice.
            var propertyValuesByName = serializationModel.Properties.ToDictionary(p => p.Key, p => (object)p.Value);

            // Most derived level first, so an entry is taken by the first level that declares a
            // property with that name.
            for (var currentType = domainModelType;
                 currentType != typeof(object);
                 currentType = currentType.BaseType)
            {
                SetPropertiesOnDomainModel(currentType, domainModel, propertyValuesByName);
            }

            return domainModel;
        }

        private static void AddProperties(TDomainModel domainModel, Type currentType, IDictionary<string, object> propertyValuesByName)
        {
            var relevantProperties = currentType
                .GetProperties(PropertySearchBindingFlags)
                .Where(p => p.IsDefined(typeof(SerializableTypePropertiesPropertyAttribute)));

            foreach (var property in relevantProperties)
            {
                // A name already present means a level closer to the runtime type declared the
                // same property name, which would make the flat key ambiguous.
                if (propertyValuesByName.ContainsKey(property.Name))
                {
                    throw new InvalidOperationException(
                        "There are more than one private property with the same name in the class hierarchy: "
                        + property.Name);
                }

                propertyValuesByName.Add(property.Name, GetSerializedValue(property, property.GetValue(domainModel)));
            }
        }

        private static object GetSerializedValue(PropertyInfo property, object value)
        {
            var propertyConverter = CreatePropertyConverter(property);
            if (propertyConverter != null)
            {
                return propertyConverter.ToSerializationModel(value);
            }

            return GetSerializedValueFromObject(property, value);
        }

        private static object GetSerializedValueFromObject(PropertyInfo property, object value)
        {
            if (value == null)
            {
                return null;
            }

            // For a nullable enum the underlying enum type is used, so the name is stored.
            // Enum.GetName returns null for a value with no single named member.
            if (GetConversionType(property.PropertyType).IsEnum)
            {
                return Enum.GetName(GetConversionType(property.PropertyType), value);
            }

            if (IsGuidOrSubclass(property))
            {
                return value.ToString();
            }

            return DeepCloneValueIfRequired(property, value);
        }

        private static object DeepCloneValueIfRequired(PropertyInfo property, object value)
        {
            var conversionType = GetConversionType(property.PropertyType);
            // For example an int? holding 5 unwraps to int, is found in SimpleTypes and is stored
            // as the int 5.
            if (!IsSimpleType(conversionType))
            {
                return DeepClone(value);
            }

            return Convert.ChangeType(value, conversionType, CultureInfo.InvariantCulture);
        }

        private static object DeepClone(object value)
        {
            // Writes the value as persisted JSON and reads it back as object, so the stored entry
            // is not the property's own reference.
            return value.PelvazoToPersistedJson().PelvazoFromPersistedJson<object>();
        }

        private static bool IsSimpleType(Type type)
        {
            return SimpleTypes.Contains(type);
        }

        private static bool IsGuidOrSubclass(PropertyInfo property)
        {
            var type = GetConversionType(property.PropertyType);
            return type == typeof(Guid) || type.IsSubclassOf(typeof(Guid));
        }

        private static void SetPropertiesOnDomainModel(
            Type currentType,
            TDomainModel domainModel,
            IDictionary<string, object> propertyValuesByName)
        {
            // Keys are copied to a list first because entries are removed inside the loop, which
            // would break enumeration of the dictionary itself.
            var serializedPropertyNames = propertyValuesByName.Select(kv => kv.Key).ToList();

            foreach (var serializedPropertyName in serializedPropertyNames)
            {
                var property = currentType.GetProperty(
                    serializedPropertyName,
                    PropertySearchBindingFlags);

                // A null result means the name is not declared on this level; entries matched by
                // no level are ignored silently.
                if (property != null)
                {
                    var propertyValue = propertyValuesByName[serializedPropertyName];
                    property.SetValue(domainModel, GetDomainValue(property, propertyValue));
                    // Removing the entry stops a base level that declares the same name from
                    // setting it again.
                    propertyValuesByName.Remove(serializedPropertyName);
                }
            }
        }

        private static object GetDomainValue(PropertyInfo property, object value)
        {
            var propertyConverter = CreatePropertyConverter(property);
            if (propertyConverter != null)
            {
                return propertyConverter.ToDomainModel(value);
            }

            return GetDomainValueFromObject(property, value);
        }

        private static object GetDomainValueFromObject(PropertyInfo property, object value)
        {
            if (value == null)
            {
                return null;
            }

            // Enums were written as names, so a string is expected here; a non-string value fails
            // the cast.
            if (GetConversionType(property.PropertyType).IsEnum)
            {
                return Enum.Parse(GetConversionType(property.PropertyType), (string)value);
            }

            if (IsGuidOrSubclass(property))
            {
                return Guid.Parse((string)value);
            }

            // Narrows values such as a long read back from storage to the declared type, for
            // example 5L to int 5; a value out of range throws OverflowException.
            return Convert.ChangeType(
                value,
                GetConversionType(property.PropertyType),
                CultureInfo.InvariantCulture);
        }

        private static Type GetConversionType(Type propertyType)
        {
            // Unwraps Nullable<T> to T, for example int? to int; null values never reach the
            // conversion because callers return early.
            if (propertyType.IsGenericType
                && propertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return propertyType.GetGenericArguments()[0];
            }

            return propertyType;
        }

        private static INonGenericSerializationConverter CreatePropertyConverter(PropertyInfo property)
        {
            // When writing, only decorated properties reach here; when reading, properties are
            // matched by name alone, so a matching undecorated property throws here.
            var attributeType = property
                .GetCustomAttribute<SerializableTypePropertiesPropertyAttribute>()
                ?? throw new InvalidOperationException(
                    "The property is not decorated with " + nameof(SerializableTypePropertiesPropertyAttribute));

            // No factory type selects the built-in enum, Guid and simple-type handling.
            if (attributeType.ConverterFactoryType == null)
            {
                return null;
            }

            // A new factory is created for each property value converted, and the factory type
            // must have a parameterless constructor.
            var converterFactory = (ITypePropertiesPropertyConverterFactory)Activator.CreateInstance(attributeType.ConverterFactoryType);
            return converterFactory.CreatePropertyConverter();
        }

        private static string GetDomainModelVersion(Type domainModelType)
        {
            return domainModelType.GetCustomAttribute<TypePropertiesVersionAttribute>(false)?.TypePropertiesVersion;
        }
    }
}
