/*
 * Narrows an inner directory provider's assemblies to those carrying at least one assembly-level
 * attribute whose exact type is in a filter list, and caches each assembly's verdict. An empty
 * filter passes every assembly through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelvazo.Collections;
using Pelvazo.Reflection.Assemblies;

namespace GarmeFen.Portal.Helpers
{
    public class AttributeFilteredAssemblyProvider : IPelvazoAssemblyProvider
    {
        private readonly IDirectoryAssemblyProvider m_InnerProvider;
        private readonly IReadOnlyCollection<Type> m_AttributeFilter;
        private readonly SimpleLockedDictionary<Assembly, bool> _assembliesMatchingFilter;

        public AttributeFilteredAssemblyProvider(IDirectoryAssemblyProvider innerProvider, IReadOnlyCollection<Type> attributeFilter)
        {
            m_InnerProvider = innerProvider;
            m_AttributeFilter = attributeFilter;
            _assembliesMatchingFilter = new SimpleLockedDictionary<Assembly, bool>();
        }

        /// <summary>
        /// Evaluated lazily on each enumeration. With an empty filter the inner sequence is
        /// returned unchanged, so nothing is rejected.
        /// </summary>
        public IEnumerable<Assembly> Assemblies => m_AttributeFilter.Any() ? m_InnerProvider.Assemblies.Where(IsMatchingAssembly) : m_InnerProvider.Assemblies;

        private bool IsMatchingAssembly(Assembly assembly)
        {
            // The attribute scan runs once per assembly; later checks read the cached result.
            return _assembliesMatchingFilter.GetOrAdd(assembly, AssemblyHasFilterAttribute);
        }

        private bool AssemblyHasFilterAttribute(Assembly assembly)
        {
            // Intersect compares Type objects by equality, so an attribute derived from a filtered
            // type does not match.
            return assembly
                .GetCustomAttributes(false)
                .Select(a => a.GetType())
                .Intersect(m_AttributeFilter)
                .Any();
        }
    }
}
