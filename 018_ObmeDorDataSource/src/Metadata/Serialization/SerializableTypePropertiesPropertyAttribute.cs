/*
 * Attribute for properties that can optionally name a converter factory type; when no type is
 * given, ConverterFactoryType stays null.
 */
using System;

namespace ObmeDor.DataSource.Metadata.Serialization
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SerializableTypePropertiesPropertyAttribute : Attribute
    {
        public SerializableTypePropertiesPropertyAttribute(Type converterFactoryType = null)
        {
            ConverterFactoryType = converterFactoryType;
        }

        public Type ConverterFactoryType { get; private set; }
    }
}
