/*
 * Instantiates each concrete implementation of T found across the given assemblies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelvazo.Reflection;

namespace GarmeFen.Core;

public static class AssemblyTypeHelper
{
    public static IEnumerable<T> GetAllConcreteImplementations<T>(IReadOnlyList<Assembly> typeLibraries)
    {
        // Lazy: each enumeration creates fresh instances, and each type needs a parameterless
        // constructor.
        return typeLibraries
            .SelectMany(a => a.GetAllConcreteImplementationsOf<T>())
            .Select(implementation => (T)Activator.CreateInstance(implementation));
    }
}
