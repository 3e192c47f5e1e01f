using System.Collections.Generic;
using System.Reflection;

namespace Pelvazo.Reflection.Assemblies
{
    /// <summary>
    /// Represents one discoverable assembly provider
    /// </summary>
    public interface IAssemblyProvider
    {
        /// <summary>
        /// Assemblies offered by this provider; callers may enumerate them repeatedly.
        /// </summary>
        IEnumerable<Assembly> Assemblies { get; }
    }
}
