/*
 * Exposes a read-only list of assemblies gathered from a directory.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GarmeFen.Portal.Helpers
{
    public interface IDirectoryAssemblyProvider
    {
        IReadOnlyList<Assembly> Assemblies { get; }
    }
}
