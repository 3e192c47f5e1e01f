/*
 * Contract for a source of assemblies that holds a single sequence property.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Pelvazo.Reflection.Assemblies
{
    public interface IPelvazoAssemblyProvider
    {
        IEnumerable<Assembly> Assemblies { get; }
    }
}
