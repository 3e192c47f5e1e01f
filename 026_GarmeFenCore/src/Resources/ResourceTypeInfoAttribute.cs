/*
 * A class attribute that names the ResourceTypeInfo-derived type describing the class it marks.
 */
using System;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ResourceTypeInfoAttribute : Attribute
    {
        public Type TypeInfo { get; }

        public ResourceTypeInfoAttribute(Type typeInfo)
        {
            TypeInfo = typeInfo;

            // TypeInfo is assigned before this check, but a throwing constructor yields no
            // attribute instance.
            if (!typeof(ResourceTypeInfo).IsAssignableFrom(typeInfo))
                throw new ArgumentException("The given type must implement ResourceTypeInfo");
        }
    }
}
