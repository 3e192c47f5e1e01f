/*
 * Loads assemblies from disk or finds them among the assemblies already loaded in the current
 * AppDomain, and caches them in a concurrent dictionary keyed by the name string the caller
 * supplies. LoadFromDiskIfNecessary stores entries under the short name. The public resolve method
 * stores them under the full requested name. Its (object, ResolveEventArgs) signature lets it be
 * attached as an AppDomain.AssemblyResolve handler.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Linq;

using Serilog;

namespace Pelvazo.Reflection.Assemblies;

public static class PelvazoAssemblyResolver
{
    private static readonly ConcurrentDictionary<string, Assembly> ResolvedAssemblies =
        new ConcurrentDictionary<string, Assembly>();

    public static void LoadFromDiskIfNecessary(AssemblyName assemblyName, string path)
    {
        Log.Verbose("Adding {AssemblyFullName} as {AssemblyShortName} to app domain", assemblyName.FullName, assemblyName.Name!);

        // The factory runs only when the short name is not yet cached. It prefers an assembly that
        // is already loaded with the same short name and calls Assembly.LoadFile only when there
        // is none. As is usual for ConcurrentDictionary, the factory may run more than once under
        // contention.
        ResolvedAssemblies.GetOrAdd(
            assemblyName.Name!,
            p => ResolveAssemblyByShortName(assemblyName) ?? Assembly.LoadFile(path));
    }

    /// <summary>
    /// A cache hit returns at once. Otherwise a loaded assembly whose short name matches is cached
    /// under the full name and returned. Null is returned when nothing matches, and nulls are never
    /// cached.
    /// </summary>
    public static Assembly ResolveAssemblyByShortName(object sender, ResolveEventArgs resolving) =>
        // (e.Name is the long name e.g. "Toolbelt.Blazor.I18nText, PublicKeyToken=null, Version=3.2.5, PublicKey=null, Culture=en'")
        ResolvedAssemblies.TryGetValue(resolving.Name, out var cached) ? cached
            : ResolveAssemblyByShortName(new AssemblyName(resolving.Name)) is { } found ? ResolvedAssemblies.GetOrAdd(resolving.Name, found) : null;

    /// <summary>
    /// Matching uses only the simple name, so version, culture and key token are ignored. Dynamic
    /// assemblies are skipped.
    /// </summary>
    private static Assembly ResolveAssemblyByShortName(AssemblyName assemblyName)
    {
        Log.Verbose("Resolving {AssemblyFullName} from app domain via {AssemblyShortName}", assemblyName.FullName, assemblyName.Name!);

        return AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic)
            .FirstOrDefault(a => a.GetName().Name == assemblyName.Name);
    }
}
