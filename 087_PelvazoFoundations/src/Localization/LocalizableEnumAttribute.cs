using System;

namespace Pelvazo.Localization
{
    /// <summary>
    /// The enum's members have localized names in the resource class <see cref="ResourceType"/>
    /// (a generated text class with a static ResourceManager property).
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, Inherited = false)]
    public sealed class LocalizableEnumAttribute : Attribute
    {
        public LocalizableEnumAttribute(Type resourceType)
        {
            ResourceType = resourceType ?? throw new ArgumentNullException(nameof(resourceType));
        }

        public Type ResourceType { get; }
    }
}
