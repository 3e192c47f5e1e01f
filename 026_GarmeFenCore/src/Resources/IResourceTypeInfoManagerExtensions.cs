using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public static class IResourceTypeInfoManagerExtensions
    {
        /// <summary>
        /// Returns an IEnumerable of all the types in the TypesInfoManager that derive from the given base type
        /// </summary>
        public static IReadOnlyList<Type> DerivedTypes(this IResourceTypeInfoManager resourceTypeInfoManager, Type baseType)
        {
            if (resourceTypeInfoManager == null)
            {
                throw new ArgumentNullException(nameof(resourceTypeInfoManager));
            }

            // An empty result throws instead of returning an empty list, so callers always receive
            // at least one type.
            var types = resourceTypeInfoManager.ResourceTypes.Where(t => baseType.IsAssignableFrom(t)).ToArray();
            if (types.None())
                throw new ArgumentException("No resource types derive from given base type", nameof(baseType));

            return types;
        }
    }
}
