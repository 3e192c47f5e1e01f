/*
 * Declares a marker attribute for permission action fields, classes or enums that carries the
 * feature key on which the action is deprecated.
 */
namespace GarmeFen.Core.Security
{
    using System;

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Enum)]
    public sealed class DeprecatedPermissionActionAttribute : Attribute
    {
        public DeprecatedPermissionActionAttribute(string deprecatedOnFeatureKey)
        {
            // The key is stored exactly as passed, and a null key is kept as null.
            DeprecatedOnFeatureKey = deprecatedOnFeatureKey;
        }

        public string DeprecatedOnFeatureKey { get; private set; }
    }
}
