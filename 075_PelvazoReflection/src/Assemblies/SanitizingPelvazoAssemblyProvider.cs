using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Pelvazo.Exceptions;

namespace Pelvazo.Reflection.Assemblies;

/// <summary>
/// Wraps another provider and passes on only assemblies whose exported types can be listed.
/// </summary>
public class SanitizingPelvazoAssemblyProvider : IPelvazoAssemblyProvider
{
    private readonly IPelvazoAssemblyProvider _innerProvider;

    /// <summary>
    /// Each assembly is tested once; the result, including unusable, is kept for later
    /// enumerations.
    /// </summary>
    private readonly ConcurrentDictionary<Assembly, bool> _isUsableAssembly = new ConcurrentDictionary<Assembly, bool>();

    public SanitizingPelvazoAssemblyProvider(IPelvazoAssemblyProvider innerProvider)
    {
        _innerProvider = innerProvider;
    }

    /// <summary>
    /// Enumerates through the assemblies provided from the underlying provider and only returns
    /// assemblies which have been tested to be consumable.
    /// </summary>
    /// <remarks>This provider sanitizes any solutions for builds which include "bad" assemblies,
    /// which for whatever reason are unable to be tested. Any unusable or inconsumable assemblies
    /// from the underling provider will be omitted from this provider.</remarks>
    public IEnumerable<Assembly> Assemblies => _innerProvider.Assemblies.Where(a => _isUsableAssembly.GetOrAdd(a, IsUsable));

    private bool IsUsable(Assembly assembly)
    {
        try
        {
            // An assembly with no exported types also counts as unusable.
            return assembly.GetExportedTypes().Any();
        }
        catch (Exception ex)
        {
            // Exceptions for which AlwaysThrow holds propagate instead of excluding the assembly.
            if (ex.AlwaysThrow()) throw;
            return false;
        }
    }
}
