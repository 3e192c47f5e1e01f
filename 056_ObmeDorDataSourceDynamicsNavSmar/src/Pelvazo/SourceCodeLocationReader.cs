/*
 * Returns SourcePathProvider.Current.Path, from a method marked so the JIT compiles it without
 * optimizations.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Pelvazo.Reflection;

namespace Pelvazo
{
    public static class SourceCodeLocationReader
    {
        [MethodImpl(MethodImplOptions.NoOptimization)]
        public static string SourceCodeLocation()
        {
            return SourcePathProvider.Current.Path;
        }
    }
}
