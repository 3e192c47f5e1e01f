using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Finds an assembly's concrete classes of a base type or interface. Written from its callers
    /// (028 PortalContainerBuilderFactory: the IPlugins to instantiate; OwinPaths: the web services).
    /// </summary>
    public static class AssemblyImplementationExtensions
    {
        public static IEnumerable<Type> GetAllConcreteImplementationsOf<TBase>(this Assembly assembly)
            => assembly.GetTypesSafe().Where(type => type.IsConcreteImplementationOf<TBase>());
    }
}
