/*
 * Looks up localized display text for classes, properties, categories and property descriptions. A
 * type's LocalizableClassAttribute, searched with inheritance, supplies a ResourceManager and key
 * prefixes. Each lookup builds a resource key from a prefix plus a name and asks that
 * ResourceManager for it. Every method returns null when the type has no such attribute. Otherwise
 * each method has its own fallback when the key is missing. The attribute is looked up once per
 * type through a shared concurrent cache.
 */
using System;
using System.Collections.Concurrent;
using System.Resources;
using System.Linq;
using Serilog;
using Pelvazo.Attributes;

namespace Pelvazo.Reflection
{
    public static class LocalizableClassUtils
    {
        /// <summary>
        /// Types without the attribute are cached with a null value too, so the reflection search
        /// runs once per type either way.
        /// </summary>
        private static 
            readonly 
            ConcurrentDictionary<Type, LocalizableClassAttribute> AttributeCache = new ConcurrentDictionary<Type, LocalizableClassAttribute>();
        
        private static LocalizableClassAttribute CachedGetLocalizableClassAttribute(Type type) =>
            AttributeCache.GetOrAdd(type, GenerateLocalizableClassAttribute);
        
        /// <summary>
        /// Passing true also finds the attribute on base classes. When no attribute exists, the
        /// result is null.
        /// </summary>
        private static LocalizableClassAttribute GenerateLocalizableClassAttribute(Type type)
            => (LocalizableClassAttribute)
                type.GetCustomAttributes(typeof(LocalizableClassAttribute), true)
                    .FirstOrDefault();

        /// <summary>
        /// A null instance throws NullReferenceException from GetType.
        /// </summary>
        public static string LocalClassText(this object instance, bool useDefaultIfNotFound)
        {
            var type = instance.GetType();
            var resourceAttribute = CachedGetLocalizableClassAttribute(type);
            if (resourceAttribute == null) return null;

            var friendlyName = type.GetInstantiatedFriendlyName();
            // For a List<int> instance the key is ClassPrefix followed by "List_Int32". If the
            // resource is missing and useDefaultIfNotFound is true, "List_Int32" itself is
            // returned.
            var text = resourceAttribute.ResourceManager.GetString(resourceAttribute.ClassPrefix + friendlyName);
            if (text == null && useDefaultIfNotFound) text = friendlyName;
            return text;
        }

        public static string LocalClassText(this object instance) 
            => instance.LocalClassText(true);
        
        public static string LocalPropertyText(this object instance, string property) 
            => instance.GetType().LocalPropertyText(property);

        public static string LocalPropertyText(this Type type, string property)
        {
            var resourceAttribute = CachedGetLocalizableClassAttribute(type);
            // A missing property resource falls back to the raw property name.
            return resourceAttribute == null
                ? null
                : resourceAttribute.ResourceManager.GetString(resourceAttribute.PropertyPrefix + property)
                ?? property;
        }

        public static string LocalCategoryText(this object instance, string category)
        {
            var type = instance.GetType();
            var resourceAttribute = CachedGetLocalizableClassAttribute(type);
            // A missing category resource falls back to the raw category string.
            return resourceAttribute == null
                ? null
                : resourceAttribute.ResourceManager.GetString(resourceAttribute.CategoryPrefix + category)
                ?? category;
        }

        public static string LocalPropertyDescription(this object instance, string property)
            => instance.GetType().LocalPropertyDescription(property);

        public static string LocalPropertyDescription(this Type type, string property)
        {
            var resourceAttribute = CachedGetLocalizableClassAttribute(type);
            // The key is PropertyPrefix + property + DescriptionSuffix. A missing description
            // yields an empty string, not the name.
            return resourceAttribute == null
                ? null
                : resourceAttribute.ResourceManager.GetString(
                      resourceAttribute.PropertyPrefix
                      + property
                      + resourceAttribute.DescriptionSuffix)
                  ?? "";
        }
    }
}
