/*
 * A static facade over the single ResourceTypeInfoManager instance that maps between resource type
 * names, Type objects, their type info and localized names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Resources
{
    public static class ResourceTypeManager
    {
        /// <summary>
        /// Read on every access, so each call uses whatever Instance returns at that moment.
        /// </summary>
        private static IResourceTypeInfoManager TypeInfoManager => ResourceTypeInfoManager.Instance;

        public static IEnumerable<string> LocalizedResourceTypeNames => ResourceTypes.Select(GetLocalizedResourceTypeName);

        public static IEnumerable<Type> ResourceTypes => TypeInfoManager.ResourceTypes;

        public static ResourceTypeInfo? GetTypeInfo(string resourceTypeName)
        {
            return GetTypeInfo(TypeInfoManager.GetType(resourceTypeName));
        }

        public static ResourceTypeInfo? GetTypeInfo(Type? resourceType)
        {
            return TypeInfoManager.GetTypeInfo(resourceType);
        }

        public static Type? GetResourceType(string resourceTypeName)
        {
            return TypeInfoManager.GetType(resourceTypeName);
        }

        /// <summary>
        /// Uses the short class name only, without namespace or generic arguments.
        /// </summary>
        public static string GetResourceTypeName(Type type)
        {
            return type.Name;
        }

        public static string GetLocalizedResourceTypeName(Type type)
        {
            return TypeInfoManager.GetTypeInfo(type).LocalizedName;
        }

        /// <summary>
        /// Resolves the name to a Type first, then reuses the Type overload, which reads
        /// LocalizedName from that type's info.
        /// </summary>
        public static string? GetLocalizedResourceTypeName(string? resourceTypeName)
        {
            return GetLocalizedResourceTypeName(GetResourceType(resourceTypeName));
        }
    }
}
