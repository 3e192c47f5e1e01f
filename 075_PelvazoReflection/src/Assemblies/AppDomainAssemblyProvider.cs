using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Reflection.Assemblies
{
    /// <summary>
    /// Returns all loaded assemblies in the current AppDomain
    /// </summary>
    /// <remarks>This provider only strives to return the entire list of currently loaded assemblies
    /// in the current AppDomain, there is no further sorting or inspection performed. This provider
    /// will not trigger an initial load and therefore should only be used in circumstances where all
    /// application assemblies are already loaded or not required.</remarks>
    public class AppDomainAssemblyProvider : IAssemblyProvider
    {
        /// <summary>
        /// Dynamic assemblies are left out. The list is read again on each enumeration, so
        /// assemblies loaded later appear.
        /// </summary>
        public IEnumerable<Assembly> Assemblies => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
    }
}
