using System;
using Pelvazo.Localization;

namespace Pelvazo.Attributes
{
    /// <summary>
    /// Names the resource whose texts describe the class, its properties and categories (for
    /// property grids): keys are ClassPrefix + class name, PropertyPrefix + property name (with
    /// DescriptionSuffix for its description) and CategoryPrefix + category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class LocalizableClassAttribute : Attribute
    {
        public LocalizableClassAttribute(Type resourceType)
        {
            ResourceManager = ResourceManagerProvider.GetResourceManager(resourceType);
        }

        public IResourceManager ResourceManager { get; }

        public string ClassPrefix { get; set; } = "Class_";

        public string PropertyPrefix { get; set; } = "Property_";

        public string CategoryPrefix { get; set; } = "Category_";

        public string DescriptionSuffix { get; set; } = "_Description";
    }
}
